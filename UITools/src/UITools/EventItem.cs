/*
 * Holds one recorded event: its ID, window handle, object, child and role.
 */
namespace UITools
{
    class EventItem
    {
        public long Event;
        public long Hwnd;
        public long ObjectID;
        public long ChildID;
        public string Name;
        public long Role;
    }
}
