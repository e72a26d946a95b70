using ManagedWinapi.Accessibility;

namespace AppExplorer
{
    /// <summary>
    /// One entry of ClsExplore.ElementList, as AddToList fills it. A struct, so an entry read from
    /// the list is a copy that must be stored back after a change.
    /// </summary>
    public struct MyStruct
    {
        public SystemAccessibleObject Acc;
        public int Depth;
        public string Info;
        public string Name;
        public int Role;
        public int State;
    }
}
