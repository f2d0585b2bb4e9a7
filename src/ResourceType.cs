/// <summary>
/// Four resource kinds; Tree comes first, so it is the default value.
/// </summary>
public enum ResourceType
{
    Tree,
    Rock,
    Bush,
    Flower
}
