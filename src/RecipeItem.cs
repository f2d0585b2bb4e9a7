/*
 * One recipe entry in the list: holds its recipe, opens it in RecipeDetails when clicked and can
 * set its label at the end of the current frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeItem : MonoBehaviour
{
    public CraftingRecipe craftingRecipe;

    [SerializeField]
    private Button _button;

    private Text _text;

    public Button button
    {
        get
        {
            if (_button == null)
                _button = GetComponent<Button>();

            return _button;
        }
    }
    public Text text
    {
        get
        {
            if (_text == null)
                _text = GetComponentInChildren<Text>();
            return _text;
        }
    }

    public void ItemClick()
    {
        RecipeDetails.Instance.Set(craftingRecipe);

    }

    public void UpdateText(string str)
    {
        StartCoroutine(UpdateTextAfterAFrame(str));
    }

    System.Collections.IEnumerator UpdateTextAfterAFrame(string str)
    {
        // A write to text earlier in the same frame is overwritten here.
        yield return new WaitForEndOfFrame();
        text.text = str;
    }
}
