/*
 * Shows a panel offering a money payout or a shop item reward for watching an ad, using one
 * instance found lazily in the scene. Callers open it with a price or a market item. The ad
 * callbacks then either pay the stored price through the game controller or hand the reward to the
 * stored item, and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NoMoneyWindow : MonoBehaviour
{
    public bool opened;

    private static NoMoneyWindow _instance;
    public static NoMoneyWindow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NoMoneyWindow>();
            }

            return _instance;
        }
    }

    #region EngineReferences
    [Header("References")]
    public GameObject panel;
    public Text priceText;
    #endregion

    public int priceValue;

    public void AfterWatchADS()
    {
        // Pays whatever price the last OpenWindow call stored. After opening for a market item,
        // that is 0.
        GameController.Instance.GimmeMoney(priceValue);
        CloseWindow();
    }

    public MarketItem mi;

    public void TapRewardShop()
    {
        AnalyticsManager.Instance.pSetEventStr("Tap Reward Shop");
    }

    public void OpenWindow(MarketItem marketItem)
    {
        mi = marketItem;

        // Opening for a market item stores the item and sets the price to 0.
        OpenWindow(null, 0);
    }

    public void AfterAds()
    {
        // Requires a market item to have been stored through OpenWindow(MarketItem) first.
        mi.AfterAds();
        AnalyticsManager.Instance.pSetEventStr("Reward Shop Earned");
        CloseWindow();
    }

    public void OpenWindow(int price)
    {
        OpenWindow(null, price);
    }

    public void OpenWindow(UnityAction after, int price)
    {
        opened = true;
        priceValue = price;
        panel.SetActive(true);
        // The opening animation plays only when an Animation component is present.
        if (GetComponent<Animation>())
            GetComponent<Animation>().Play();
    }

    public void CloseWindow()
    {
        panel.SetActive(false);
    }
}
