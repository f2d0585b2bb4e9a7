/// <summary>
/// Static cheats flag shared across the program, false at start.
/// </summary>
public static class GlobalSettings
{
    public static bool cheats = false;
}
