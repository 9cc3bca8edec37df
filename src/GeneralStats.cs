/*
 * Settings shared by the whole game. In LowendMode the city renders only its nearest tiles.
 */
public static class GeneralStats
{
    public static bool LowendMode;
}
