using System.Collections.Generic;
using System.Text;
using System.Windows.Automation;
using System.Windows.Forms;
using ManagedWinapi.Accessibility;

namespace UITools
{
    /// <summary>
    /// A window's elements as a list that the screen reader reads entry by entry. GetDocument
    /// builds it through MSAA (RefMethod 0, TouchElement's walk, Windows-only) or through UI
    /// Automation (RefMethod 1). An index outside the list answers -1.
    /// </summary>
    public partial class Element
    {
        int DocMethod = 1;      // how the list was built: 0 MSAA, else UI Automation
        int DocCount = 0;
        List<AutomationElement> UiDoc = new List<AutomationElement>();
        List<int> UiDepth = new List<int>();

        /// <summary>
        /// ViewType picks UI Automation's view: 0 raw, 1 control, 2 content. The window is entry 0
        /// at depth 0. Info and the result give the count.
        /// </summary>
        public int GetDocument(int RefMethod, int ViewType, int hwnd, ref string Info)
        {
            DocMethod = RefMethod;
            UiDoc.Clear();
            UiDepth.Clear();
            DocCount = 0;
            if (RefMethod == 0) { DocCount = TouchElement.AccWalk(hwnd); }
            else
            {
                TreeWalker walker = TreeWalker.ContentViewWalker;
                if (ViewType == 0) { walker = TreeWalker.RawViewWalker; }
                else if (ViewType == 1) { walker = TreeWalker.ControlViewWalker; }
                AutomationElement win = FromHwnd(hwnd);
                if (win != null) { Walk(walker, win, 0); }
                DocCount = UiDoc.Count;
            }
            Info = DocCount.ToString();
            return (DocCount);
        }

        // Pre-order, each element with its depth.
        void Walk(TreeWalker Walker, AutomationElement El, int Depth)
        {
            UiDoc.Add(El);
            UiDepth.Add(Depth);
            for (AutomationElement c = Walker.GetFirstChild(El); c != null; c = Walker.GetNextSibling(c))
            {
                Walk(Walker, c, Depth + 1);
            }
        }

        /// <summary>
        /// Builds the list and gives its text in Info, one entry a line, indented two spaces a
        /// level.
        /// </summary>
        public int WindowContent(int RefMethod, int ViewType, int hwnd, ref string Info)
        {
            int count = GetDocument(RefMethod, ViewType, hwnd, ref Info);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                if (i > 0) { sb.Append('\n'); }
                sb.Append(' ', 2 * ElementDepth(i)).Append(EntryText(i));
            }
            Info = sb.ToString();
            return (count);
        }

        bool InDoc(int i) { return ((i >= 0) && (i < DocCount)); }

        string EntryText(int i)
        {
            if (DocMethod == 0)
            {
                string name = TouchElement.AccEntry(i).Name;
                if (name == null) { name = ""; }
                return (name);
            }
            return (TouchElement.GetElementText(UiDoc[i]));
        }

        /// <summary>
        /// Role is the MSAA role or the control type's id, State the MSAA state or StateOf's flags.
        /// </summary>
        public int GetDocumentElement(int ElementIndex, ref string Info, ref int Role, ref int State, ref int Depth)
        {
            if (!InDoc(ElementIndex)) { return (-1); }
            Info = EntryText(ElementIndex);
            Depth = ElementDepth(ElementIndex);
            if (DocMethod == 0)
            {
                SystemAccessibleObject sao = TouchElement.AccEntry(ElementIndex);
                Role = sao.RoleIndex;
                State = sao.State;
            }
            else
            {
                Role = UiDoc[ElementIndex].Current.ControlType.Id;
                State = StateOf(UiDoc[ElementIndex]);
            }
            return (1);
        }

        public int GetDocumentUIElement(int ElementIndex, ref string Info, ref string strRole, ref int State, ref int Depth)
        {
            int Role = 0;
            int res = GetDocumentElement(ElementIndex, ref Info, ref Role, ref State, ref Depth);
            if (res == 1) { GetElementRoleText(ElementIndex, ref strRole); }
            return (res);
        }

        public int ElementDepth(int ElementIndex)
        {
            if (!InDoc(ElementIndex)) { return (-1); }
            return (DocMethod == 0 ? TouchElement.AccDepth(ElementIndex) : UiDepth[ElementIndex]);
        }

        public int GetElementRoleText(int ElementIndex, ref string Info)
        {
            if (!InDoc(ElementIndex)) { return (-1); }
            Info = DocMethod == 0 ? TouchElement.AccEntry(ElementIndex).RoleString : UiDoc[ElementIndex].Current.LocalizedControlType;
            return (1);
        }

        public int GetDocumentFocusedElement()
        {
            if (DocMethod != 0) { return (UiDoc.IndexOf(Focused())); }
            for (int i = 0; i < DocCount; i++)
            {
                if ((TouchElement.AccEntry(i).State & (int)AccessibleStates.Focused) != 0) { return (i); }
            }
            return (-1);
        }

        /// <summary>
        /// Action 0 does the entry's default action, 1 gives it the focus. Returns 1 when done, 0
        /// when the entry has no such action.
        /// </summary>
        public int ElementAction(int ElementIndex, int Action)
        {
            if (!InDoc(ElementIndex)) { return (-1); }
            if (DocMethod == 0)
            {
                SystemAccessibleObject sao = TouchElement.AccEntry(ElementIndex);
                try
                {
                    if (Action == 0) { sao.DoDefaultAction(); return (1); }
                    if (Action == 1) { sao.IAccessible.accSelect((int)AccessibleSelection.TakeFocus, sao.ChildID); return (1); }
                }
                catch { }
                return (0);
            }

            AutomationElement el = UiDoc[ElementIndex];
            object p;
            if (Action == 1) { el.SetFocus(); return (1); }
            if (Action != 0) { return (0); }
            // The first of these patterns that the entry has: invoke, toggle, select, expand.
            if (el.TryGetCurrentPattern(InvokePattern.Pattern, out p)) { (p as InvokePattern).Invoke(); }
            else if (el.TryGetCurrentPattern(TogglePattern.Pattern, out p)) { (p as TogglePattern).Toggle(); }
            else if (el.TryGetCurrentPattern(SelectionItemPattern.Pattern, out p)) { (p as SelectionItemPattern).Select(); }
            else if (el.TryGetCurrentPattern(ExpandCollapsePattern.Pattern, out p)) { (p as ExpandCollapsePattern).Expand(); }
            else { return (0); }
            return (1);
        }
    }
}
