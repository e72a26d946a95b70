using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Forms;

namespace UITools
{
    /// <summary>
    /// Windows and dialogs by window handle. Lists come one item a line, "" when the window is not
    /// found.
    /// </summary>
    public partial class Element
    {
        // The window's descendants of the control type, in tree order.
        static AutomationElementCollection AllOfType(AutomationElement El, ControlType Type)
        {
            return (El.FindAll(TreeScope.Descendants, new PropertyCondition(AutomationElement.ControlTypeProperty, Type)));
        }

        /// <summary>
        /// The status bar's own text and its parts' texts, one after another.
        /// </summary>
        public string StatusBarFromHwnd(int hwnd)
        {
            AutomationElement win = FromHwnd(hwnd);
            AutomationElementCollection bars = win != null ? AllOfType(win, ControlType.StatusBar) : null;
            List<string> texts = new List<string>();
            if ((bars != null) && (bars.Count > 0))
            {
                foreach (AutomationElement part in bars[0].FindAll(TreeScope.Element | TreeScope.Descendants, Condition.TrueCondition))
                {
                    string txt = TouchElement.GetElementText(part);
                    if (txt.Length > 0) { texts.Add(txt); }
                }
            }
            return (string.Join(" ", texts));
        }

        public string GetDialog(int hwnd) { return (GetWindowAsDialog(hwnd, int.MaxValue)); }

        /// <summary>
        /// The window's title, then the names of at most ItemMax of its text elements.
        /// </summary>
        public string GetWindowAsDialog(int hwnd, int ItemMax)
        {
            AutomationElement win = FromHwnd(hwnd);
            return (win != null ? DialogText(win, ItemMax) : "");
        }

        static string DialogText(AutomationElement Win, int ItemMax)
        {
            List<string> lines = new List<string>();
            lines.Add(Win.Current.Name);
            foreach (AutomationElement txt in AllOfType(Win, ControlType.Text))
            {
                if (lines.Count > ItemMax) { break; }
                lines.Add(txt.Current.Name);
            }
            return (string.Join("\n", lines));
        }

        /// <summary>
        /// The name and value of each element of the window, one a line; Filter 0 takes all, else
        /// the elements whose control type id is Filter.
        /// </summary>
        public string GetWindowText(int hwnd, int Filter)
        {
            AutomationElement win = FromHwnd(hwnd);
            List<string> lines = new List<string>();
            if (win != null)
            {
                foreach (AutomationElement el in win.FindAll(TreeScope.Descendants, Condition.TrueCondition))
                {
                    if ((Filter != 0) && (el.Current.ControlType.Id != Filter)) { continue; }
                    string val = ValueOf(el);
                    lines.Add(val.Length > 0 ? el.Current.Name + " " + val : el.Current.Name);
                }
            }
            return (string.Join("\n", lines));
        }

        /// <summary>
        /// The first dialog box (class #32770) among the desktop's windows: its text as GetDialog
        /// gives it, and its handle.
        /// </summary>
        public int AlertInfo(ref string RetString, ref int RetInt)
        {
            AutomationElementCollection dlgs = AutomationElement.RootElement.FindAll(TreeScope.Children, new PropertyCondition(AutomationElement.ClassNameProperty, "#32770"));
            if (dlgs.Count == 0) { return (0); }
            RetString = DialogText(dlgs[0], int.MaxValue);
            RetInt = dlgs[0].Current.NativeWindowHandle;
            return (1);
        }

        //---------------------------------------------------------- Windows.UI.Core.CoreWindow

        static AutomationElement SearchPane(int hwnd)
        {
            return (ByClass(ByClass(FromHwnd(hwnd), "Windows.UI.Core.CoreWindow"), "SearchPane"));
        }

        static string Names(AutomationElementCollection Els)
        {
            List<string> names = new List<string>();
            foreach (AutomationElement el in Els)
            {
                if (el.Current.Name.Length > 0) { names.Add(el.Current.Name); }
            }
            return (string.Join("\n", names));
        }

        public string GetUiCoreWindow(int hwnd)
        {
            AutomationElement core = ByClass(FromHwnd(hwnd), "Windows.UI.Core.CoreWindow");
            return (core != null ? Names(core.FindAll(TreeScope.Descendants, Condition.TrueCondition)) : "");
        }

        public string GetUiCoreSearchSourceWindow(int hwnd)
        {
            AutomationElement pane = SearchPane(hwnd);
            return (pane != null ? Names(AllOfType(pane, ControlType.ListItem)) : "");
        }

        /// <summary>
        /// Moves the focus to the search result after (KeyCode 40, down) or before (38, up) the
        /// focused one and returns its text; "" when there is none there.
        /// </summary>
        public string GetUiCoreSearchWindow(int hwnd, int KeyCode)
        {
            AutomationElement pane = SearchPane(hwnd);
            if (pane == null) { return (""); }
            List<AutomationElement> results = new List<AutomationElement>();
            foreach (AutomationElement item in AllOfType(pane, ControlType.ListItem)) { results.Add(item); }

            int i = results.IndexOf(Focused());
            if (KeyCode == (int)Keys.Down) { i++; }
            else if (KeyCode == (int)Keys.Up) { i--; }
            else { return (""); }
            if ((i < 0) || (i >= results.Count)) { return (""); }

            results[i].SetFocus();
            return (TouchElement.GetElementText(results[i]));
        }
    }
}
