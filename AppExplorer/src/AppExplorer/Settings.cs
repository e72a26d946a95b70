/*
 * Holds one global AutoRefresh flag for the whole program.
 */
namespace AppExplorer
{
    public static class Settings
    {
        public static bool AutoRefresh;
    }
}
