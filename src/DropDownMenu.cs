/*
 * A single market panel that OpenWindow fills from a market item. It remembers which item opened
 * it and shows that item's name as the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDownMenu : MonoBehaviour
{
    private static DropDownMenu _instance;
    public static DropDownMenu Instance
    {
        get
        {
            // FindObjectOfType skips inactive objects by default. The first active DropDownMenu
            // found is cached.
            if (_instance == null)
                _instance = FindObjectOfType<DropDownMenu>();
            return _instance;
        }
    }

    public GameObject panel;
    public Text title;
    public MarketItem current;

    public void OpenWindow(MarketItem mi)
    {
        current = mi;
        title.text = mi.item.itemName;
        panel.SetActive(true);
    }
}
