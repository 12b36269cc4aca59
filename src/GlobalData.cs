/// <summary>
/// Game state shared by the menus and the race.
/// </summary>
public static class GlobalData
{
    public static bool isSound = true;
    public static int HorseSelect;
    public static int HorseNo;
    public static int Life;
    public static bool LateAdd;
    public static bool process;
    public static bool LBoost;
    public static bool fillArea = true;
}
