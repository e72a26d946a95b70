/*
 * Static fields that hold the title, description, role, state and index of one element for the
 * whole program.
 */
namespace AppExplorer
{
    public static class ActiveElement
    {
        public static string Title;
        public static string Description;
        public static int Role;
        public static int State;
        public static int Index;
    }
}
