/// <summary>
/// Recipe lists; None comes first, so a field never assigned holds None.
/// </summary>
public enum RecipeList
{
    None,
    Buildings,
    Crafting,
    Clothes,
    Weapons,
    Cook,
    Chemistry
}
