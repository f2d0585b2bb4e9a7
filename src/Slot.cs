/// <summary>
/// Wear slots, used as keys of worn clothes; Body is the default value.
/// </summary>
public enum Slot
{
    Body,
    Feet
}
