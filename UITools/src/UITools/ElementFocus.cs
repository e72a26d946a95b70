/*
 * These members read UI Automation's focused element afresh through Focused on every call, so
 * nothing is cached and two calls can describe different elements if the focus moves between them.
 * ActiveObject climbs the control view from the focused element by an index, and ActiveObjectInfo2
 * and ActiveObjectDetail read whichever element that climb reaches. ElementFromFocus and
 * FocusedElementAbout both route through ActiveObjectInfo at index 0. Members returning an int
 * give 1 when an element was read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;

namespace UITools
{
    /// <summary>
    /// The focused element, as UI Automation reports it. Each member gives 0 or "" when nothing
    /// has the focus.
    /// </summary>
    public partial class Element
    {
        public string FocusedElementName()
        {
            AutomationElement el = Focused();
            return (el != null ? el.Current.Name : "");
        }

        public string FocusedElementValue()
        {
            AutomationElement el = Focused();
            return (el != null ? ValueOf(el) : "");
        }

        public string FocusedElementClassName()
        {
            AutomationElement el = Focused();
            return (el != null ? ClassOf(el) : "");
        }

        public int FocusedElementHwnd()
        {
            AutomationElement el = Focused();
            return (el != null ? HwndOf(el) : 0);
        }

        public string FocusedElementInfo()
        {
            AutomationElement el = Focused();
            return (el != null ? TouchElement.GetElementText(el) : "");
        }

        public int FocusedElementHelp(ref string Help)
        {
            AutomationElement el = Focused();
            // On 0, Help keeps whatever value the caller passed in.
            if (el == null) { return (0); }
            Help = el.Current.HelpText;
            return (1);
        }

        public int FocusedElementRect(ref int x, ref int y, ref int w, ref int h)
        {
            AutomationElement el = Focused();
            if (el == null) { return (0); }
            // Casting to int drops fractions toward zero, so an X of 10.7 becomes 10; on 0 all
            // four outputs stay as passed in.
            Rect r = el.Current.BoundingRectangle;
            x = (int)r.X;
            y = (int)r.Y;
            w = (int)r.Width;
            h = (int)r.Height;
            return (1);
        }

        /// <summary>
        /// Returns the name; Role gets the localized control type, State the marks.
        /// </summary>
        public string ElementFromFocus(ref string Role, ref string State)
        {
            string Name = "";
            // Value is filled by FocusedElementAbout but thrown away; only Name is returned, while
            // Role and State flow straight back to the caller.
            string Value = "";
            FocusedElementAbout(ref Name, ref Value, ref Role, ref State);
            return (Name);
        }

        public int FocusedElementAbout(ref string Name, ref string Value, ref string Role, ref string State)
        {
            return (ActiveObjectInfo(0, ref Name, ref Value, ref Role, ref State));
        }

        /// <summary>
        /// Counts the list items of the focused list, or of the list that holds the focused
        /// element.
        /// </summary>
        public int FocusedListCount()
        {
            AutomationElement el = Focused();
            // A non-list focus moves up exactly one level, so a focused item inside a list yields
            // the list, but an element nested two levels down yields 0.
            if ((el != null) && ((ControlType.List.Id).Equals(el.Current.ControlType.Id) != true))
            {
                el = TreeWalker.ControlViewWalker.GetParent(el);
            }
            if ((el == null) || ((ControlType.List.Id).Equals(el.Current.ControlType.Id) != true)) { return (0); }
            // Only direct children of type ListItem count: a list holding five items, with focus
            // on the third, gives 5.
            return (el.FindAll(TreeScope.Children, new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.ListItem)).Count);
        }

        public int ListItemState()
        {
            AutomationElement el = Focused();
            // This works for any focused element, not only list items: one that is both selected
            // and expanded gives 1 | 4 = 5.
            return (el != null ? StateOf(el) : 0);
        }

        /// <summary>
        /// The names of the selected elements beside the focused one in its container, one a line.
        /// </summary>
        public string SelectionInfo()
        {
            AutomationElement el = Focused();
            // The container is the control-view parent; the focused element is one of its
            // children, so its own name is listed too when it is selected.
            AutomationElement box = el != null ? TreeWalker.ControlViewWalker.GetParent(el) : null;
            List<string> names = new List<string>();
            if (box != null)
            {
                foreach (AutomationElement item in box.FindAll(TreeScope.Children, Condition.TrueCondition))
                {
                    if ((StateOf(item) & 1) != 0) { names.Add(item.Current.Name); }
                }
            }
            return (string.Join("\n", names));
        }

        //---------------------------------------------------------- the focused element and its ancestors

        // Index 0 is the focused element, 1 its parent, and so on up; null past the top.
        static AutomationElement ActiveObject(int Index)
        {
            AutomationElement el = Focused();
            // Index 0 skips the loop; index 2 takes two parents, and a null parent at the top ends
            // the climb early with null.
            for (int i = 0; (i < Index) && (el != null); i++)
            {
                el = TreeWalker.ControlViewWalker.GetParent(el);
            }
            return (el);
        }

        public int ActiveObjectInfo(int Index, ref string Name, ref string Value, ref string Role, ref string State)
        {
            // Hwnd is only a discard slot for ActiveObjectInfo2.
            int Hwnd = 0;
            return (ActiveObjectInfo2(Index, ref Name, ref Value, ref Role, ref State, ref Hwnd));
        }

        public int ActiveObjectInfo2(int Index, ref string Name, ref string Value, ref string Role, ref string State, ref int Hwnd)
        {
            AutomationElement el = ActiveObject(Index);
            // On 0 none of the output strings are changed.
            if (el == null) { return (0); }
            Name = el.Current.Name;
            Value = ValueOf(el);
            Role = el.Current.LocalizedControlType;
            // MarksOf gives "_checked", "_selected", both in that order, or ""; the expanded flag
            // is not reflected here.
            State = MarksOf(el);
            // An element without its own handle gets that of its nearest windowed ancestor, or 0.
            Hwnd = HwndOf(el);
            return (1);
        }

        /// <summary>
        /// RetString by Field: 0 name, 1 value, 2 role, 3 state, 4 class, 5 help text; RetInt the
        /// control type's id.
        /// </summary>
        public int ActiveObjectDetail(int Index, int Field, ref string RetString, ref int RetInt)
        {
            AutomationElement el = ActiveObject(Index);
            if (el == null) { return (0); }
            switch (Field)
            {
                case 0: RetString = el.Current.Name; break;
                case 1: RetString = ValueOf(el); break;
                case 2: RetString = el.Current.LocalizedControlType; break;
                case 3: RetString = MarksOf(el); break;
                case 4: RetString = ClassOf(el); break;
                case 5: RetString = el.Current.HelpText; break;
                // An unknown Field still returns 1, with an empty RetString.
                default: RetString = ""; break;
            }
            // RetInt is set for every Field, the unknown ones included.
            RetInt = el.Current.ControlType.Id;
            return (1);
        }
    }
}
