/// <summary>
/// Serializable record linking a clothing item type to its slot and warmth.
/// </summary>
[System.Serializable]
public class ClothesStats
{
    public ItemType type;
    public Slot slot;
    public float warmth;
}
