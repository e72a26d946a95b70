/*
 * Keeps a COM-visible list of events, each made from a window event's numbers, and answers whether
 * an event ID, or an ID paired with a window, has been recorded. The list empties itself when it
 * grows past its cap.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace UITools
{
    [ComVisible(true)]
    public class Events : ImyEvents
    {
        List<EventItem> EventList = new List<EventItem>();
        /// <summary>
        /// The list can hold up to MaxCount + 1 items before it is cleared.
        /// </summary>
        int MaxCount = 1000;
        
        public string GetInfo() { return("olala"); }
        public Events() { }
        
        /// <summary>
        /// Trace: at 1000 items the event is added, giving 1001; the next call finds 1001 &gt;
        /// 1000, clears the list, drops its own event and returns 0. The Name argument is not
        /// copied into the item.
        /// </summary>
        public int Add(long EventID, long Hwnd, long ObjectID, long ChildID, string Name, long Role)
        {
            if (EventList.Count > MaxCount) { EventList.Clear(); }
            else
            {
                EventItem x = new EventItem();
                x.Event = EventID;
                x.Hwnd=Hwnd;
                x.ObjectID=ObjectID;
                x.ChildID=ChildID;
                x.Role=Role;
                EventList.Add(x);    
            }
            return (EventList.Count);
        }

        public void Clear() { EventList.Clear(); }
        public int Count() { return (EventList.Count); }
        
        /// <summary>
        /// Each check scans the whole list in order, so its cost grows with the count, up to the
        /// cap.
        /// </summary>
        public bool IsEvent(long EventID) { return (EventList.Any(EventItem => EventItem.Event == EventID)); }
        public bool IsEventHwnd(long EventID, long Hwnd) {
            return(EventList.Any(EventItem => EventItem.Event == EventID && EventItem.Hwnd == Hwnd));
        }

    }
}
