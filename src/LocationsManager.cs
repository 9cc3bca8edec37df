/*
 * A stage tile whose name holds standardLocationKeyword starts a named location; the text after
 * the keyword is the location's StringMap key.
 */
public static class LocationsManager
{
    public const string standardLocationKeyword = "_LOC_";
}
