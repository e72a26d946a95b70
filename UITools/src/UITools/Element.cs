using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Forms;

namespace UITools
{
    /// <summary>
    /// What the screen reader creates to drive UITools. The touch members act on TouchElement's
    /// held element, the others on UI Automation's focused element or on a window by its handle.
    /// </summary>
    [ComVisible(true)]
    public partial class Element : ImyElement
    {
        public Element() { }

        public string GetInfo()
        {
            AssemblyName an = typeof(Element).Assembly.GetName();
            return (an.Name + " " + an.Version.ToString());
        }

        public int IsProcess(string ProcessName) { return (Process.GetProcessesByName(ProcessName).Length); }

        public string CurrentInputLang() { return (InputLanguage.CurrentInputLanguage.Culture.Name); }

        //---------------------------------------------------------- touch and point

        public string TouchElementByPoint(int x, int y) { return (TouchElement.ElementByPoint(x, y)); }

        /// <summary>
        /// A handle that UI Automation does not know keeps the element held before.
        /// </summary>
        public int TouchElementByHwnd(int hwnd)
        {
            try { TouchElement.SetElementByHwnd(hwnd); }
            catch { }
            return (TouchHeld());
        }

        public int TouchElementByFocus()
        {
            TouchElement.SetElementByFocus();
            return (TouchHeld());
        }

        public int SetElementByPoint(int x, int y)
        {
            TouchElement.SetElementByPoint(x, y);
            return (TouchHeld());
        }

        public string TouchElementNavig(int Dir) { return (TouchElement.ElementNavig(Dir)); }

        public int TouchElementLocation(ref int left, ref int right, ref int top, ref int bottom)
        {
            Rect r = Rect.Empty;
            int res = TouchElement.GetElementLocation(ref r);
            if (res == 1)
            {
                left = (int)r.Left;
                right = (int)r.Right;
                top = (int)r.Top;
                bottom = (int)r.Bottom;
            }
            return (res);
        }

        public string TouchElementClass() { return (TouchElement.GetElementClass()); }
        public string TouchElementRole() { return (TouchElement.GetElementRole()); }
        public int Scroll(int Dir) { return (TouchElement.ScrollElement(Dir)); }

        public int NavAccFromPoint(int x, int y) { return (AccNav.AccFromPoint(x, y)); }
        public string NavAccClass(int x, int y) { return (AccNav.AccClass(x, y)); }
        public string NavAccName() { return (AccNav.AccName()); }

        /// <summary>
        /// The innermost named MSAA object under the point, through TouchElement's MSAA walk of
        /// the window there.
        /// </summary>
        public string ElementFromPoint(int x, int y) { return (TouchElement.AccElementFromPoint(x, y)); }

        // 1 while TouchElement holds an element: only then does it have a location.
        static int TouchHeld()
        {
            Rect r = Rect.Empty;
            return (TouchElement.GetElementLocation(ref r));
        }

        //---------------------------------------------------------- reading an element

        // UI Automation's focused element, null when there is none or the call fails.
        static AutomationElement Focused()
        {
            AutomationElement el = null;
            try { el = AutomationElement.FocusedElement; }
            catch { }
            return (el);
        }

        // The element of a window handle, null when UI Automation does not know it.
        static AutomationElement FromHwnd(int hwnd)
        {
            AutomationElement el = null;
            try { el = AutomationElement.FromHandle((IntPtr)hwnd); }
            catch { }
            return (el);
        }

        static string ValueOf(AutomationElement El)
        {
            object vp;
            string val = "";
            if (El.TryGetCurrentPattern(ValuePattern.Pattern, out vp)) { val = (vp as ValuePattern).Current.Value; }
            if (val == null) { val = ""; }
            return (val);
        }

        /// <summary>
        /// The element's state as flags: 1 selected, 2 checked, 4 expanded.
        /// </summary>
        static int StateOf(AutomationElement El)
        {
            object p;
            int state = 0;
            if (El.TryGetCurrentPattern(SelectionItemPattern.Pattern, out p) && (p as SelectionItemPattern).Current.IsSelected) { state |= 1; }
            if (El.TryGetCurrentPattern(TogglePattern.Pattern, out p) && (p as TogglePattern).Current.ToggleState == ToggleState.On) { state |= 2; }
            if (El.TryGetCurrentPattern(ExpandCollapsePattern.Pattern, out p) && (p as ExpandCollapsePattern).Current.ExpandCollapseState == ExpandCollapseState.Expanded) { state |= 4; }
            return (state);
        }

        // The marks that GetElementText puts after an element's text, "_checked_selected" at most.
        static string MarksOf(AutomationElement El)
        {
            int state = StateOf(El);
            string marks = "";
            if ((state & 2) != 0) { marks += "_checked"; }
            if ((state & 1) != 0) { marks += "_selected"; }
            return (marks);
        }

        // The class of the element or of its nearest ancestor that has one, as GetElementClass
        // finds it; "" when none has.
        static string ClassOf(AutomationElement El)
        {
            for (AutomationElement ctrl = El; ctrl != null; ctrl = TreeWalker.ControlViewWalker.GetParent(ctrl))
            {
                string cls = ctrl.Current.ClassName;
                if (!String.IsNullOrEmpty(cls)) { return (cls); }
            }
            return ("");
        }

        // The window handle of the element or of its nearest ancestor that has one; 0 when none.
        static int HwndOf(AutomationElement El)
        {
            for (AutomationElement ctrl = El; ctrl != null; ctrl = TreeWalker.ControlViewWalker.GetParent(ctrl))
            {
                if (ctrl.Current.NativeWindowHandle != 0) { return (ctrl.Current.NativeWindowHandle); }
            }
            return (0);
        }

        // The first element of El's subtree with the class; null when there is none or no El.
        static AutomationElement ByClass(AutomationElement El, string cls)
        {
            if (El == null) { return (null); }
            AutomationElementCollection found = El.FindAll(TreeScope.Element | TreeScope.Descendants, new PropertyCondition(AutomationElement.ClassNameProperty, cls));
            return (found.Count > 0 ? found[0] : null);
        }
    }
}
