/// <summary>
/// Serializable record of a name, an item name and four integer counts.
/// </summary>
[System.Serializable]
public class FieldMarket
{
    public string name;
    public string itemName;
    public int woods;
    public int stones;
    public int leafs;
    public int ads;
}
