/// <summary>
/// Item grades in rising order; tests expect generated loot to be sorted by this value.
/// </summary>
public enum itemsGrade
{
    Map,
    Low,
    Normal,
    Rare
}
