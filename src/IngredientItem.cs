/*
 * Displays one recipe requirement with icon, name and a green or red background showing whether
 * the backpack covers it. Set(CraftingIngredient) shows 'name have/need' and hides lineImage,
 * while Set(ItemType) shows only the name, counts the item present if the backpack holds it or the
 * player has it as a crafting object, and shows lineImage. Child Image and Text components are
 * looked up on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientItem : MonoBehaviour
{
     private Image _icon;
     private Image _bgrImage;
     private Text _text;
    public bool isEnough = false;
    public CraftingIngredient ingredient;
     public ItemType Type;
    string Recname;
    public Image lineImage;
    public Color greenColor = Color.green;
    public Color redColor = Color.red;

    public Image icon
    {
        get
        {
            if (_icon == null)
                _icon = transform.Find("Image").GetComponent<Image>();
            return _icon;
        }
    }
    public Image bgrImage
    {
        get
        {
            if (_bgrImage == null)
                _bgrImage = GetComponent<Image>();
            return _bgrImage;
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
    public void SetIcon(ItemType type)
    {
        SetIcon(ItemsSetup.Instance.GetItemSprite(type));
    }

    public void SetIcon(Sprite sprite)
    {
        icon.sprite = sprite;
    }

    public string GetName(ItemType type)
    {
        var stats = ItemsSetup.Instance.GetStats(type);
        return stats.itemName;
    }

    public void SetCount(int count)
    {
        // E.g. Recname Wood, 3 held and 5 needed gives 'Wood 3/5' with the red colour; holding
        // exactly the needed count is enough.
        text.text = string.Format("{0} {1}/{2}", Recname, count.ToString(), ingredient.count.ToString());
        if (count < ingredient.count)
        {
            bgrImage.color = redColor;
            isEnough = false;
        }
        else
        {
            bgrImage.color = greenColor;
            isEnough = true;
        }
    }
    public void SetCountNeed(int count)
    {
        text.text = Recname;
        if (count == 0)
        {
            bgrImage.color = redColor;
            isEnough = false;
        }
        else
        {
            bgrImage.color = greenColor;
            isEnough = true;
        }
    }

    public void UpdateCount()
    {
        int count;
        // Items absent from the backpack count as zero.
        if (InventoryBackpack.Instance.HaveItem(ingredient.type))
            count = InventoryBackpack.Instance.GetItemCount(ingredient.type);
        else
            count = 0;

        SetCount(count);
    }

    public void UpdateContains()
    {
        int count;
        if (InventoryBackpack.Instance.HaveItem(Type))
            count = InventoryBackpack.Instance.GetItemCount(Type);
        else if (GameController.Instance.playerController.GetCraftingObject(Type) >= 0)
            count = 1;
        else
            count = 0;
        SetCountNeed(count);
    }

    public void SetIngredient(CraftingIngredient ingr)
    {
        ingredient = ingr;
    }

    public void Set(CraftingIngredient ingr)
    {
        Type = ingr.type;
        SetIngredient(ingr);
        SetIcon(ingr.type);
        // Recname must be set before UpdateCount, because SetCount writes it into the label.
        Recname = GetName(ingr.type);
        UpdateCount();
        lineImage.enabled = false;

    }

    public void Set(ItemType ingr)
    {
        Type = ingr;
        SetIcon(ingr);
        Recname = GetName(ingr);
        lineImage.enabled = true;
        UpdateContains();
    }

    /// <summary>
    /// Leaves Type, Recname and lineImage as earlier calls set them; the label uses the current
    /// Recname.
    /// </summary>
    public void Set(CraftingIngredient ingr, int count)
    {
        SetIngredient(ingr);
        SetIcon(ingr.type);
        SetCount(count);
    }
}
