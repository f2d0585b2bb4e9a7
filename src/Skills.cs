/// <summary>
/// Skill kinds; tests find a skill by comparing its skillType with these.
/// </summary>
public enum Skills
{
    Squirrel,
    Building,
    Crafting,
    Clothier,
    Gunsmith,
    Cooking
}
