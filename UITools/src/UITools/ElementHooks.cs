using System.Windows.Automation;

namespace UITools
{
    /// <summary>
    /// UI Automation handlers that the screen reader installs; 0 as hwnd removes a hook. The
    /// posting hooks post EventMessage to the screen reader's window hwnd (Windows-only).
    /// </summary>
    public partial class Element
    {
        ClassStartMenu StartMenu;   // the focus and selection handlers
        int FocusHwnd = 0;          // the last window FocusHook was given, for FocusHookEnable
        AutomationElement PropertyWin;
        AutomationPropertyChangedEventHandler PropertyHandler;
        AutomationPropertyChangedEventHandler TextChangeHandler;
        AutomationEventHandler MenuHandler;

        // Creates ClassStartMenu for hwnd, or moves it there (0 removes its handlers).
        void StartMenuFor(int hwnd)
        {
            if (StartMenu == null) { StartMenu = new ClassStartMenu(hwnd); }
            else { StartMenu.UpdateReference(hwnd); }
        }

        public int FocusHook(int hwnd, uint EventMessage)
        {
            StartMenuFor(hwnd);
            if (hwnd != 0)
            {
                FocusHwnd = hwnd;
                StartMenu.SetWMCallBack(hwnd, EventMessage);
            }
            return (1);
        }

        /// <summary>
        /// State 0 removes the focus hook; any other value puts it back for the last window.
        /// </summary>
        public int FocusHookEnable(int State)
        {
            if (StartMenu == null) { return (0); }
            StartMenu.UpdateReference(State == 0 ? 0 : FocusHwnd);
            return (1);
        }

        public int SelectionHook(int hwnd)
        {
            StartMenuFor(hwnd);
            return (1);
        }

        /// <summary>
        /// Logs name, value and toggle-state changes in the window hwnd. Returns 0 when the window
        /// is not found.
        /// </summary>
        public int PropertyHook(int hwnd)
        {
            if (PropertyHandler != null)
            {
                Automation.RemoveAutomationPropertyChangedEventHandler(PropertyWin, PropertyHandler);
                PropertyHandler = null;
            }
            if (hwnd == 0) { return (1); }
            PropertyWin = FromHwnd(hwnd);
            if (PropertyWin == null) { return (0); }
            PropertyHandler = new AutomationPropertyChangedEventHandler(OnPropertyChange);
            Automation.AddAutomationPropertyChangedEventHandler(PropertyWin, TreeScope.Subtree, PropertyHandler,
                AutomationElement.NameProperty, ValuePattern.ValueProperty, TogglePattern.ToggleStateProperty);
            return (1);
        }

        void OnPropertyChange(object src, AutomationPropertyChangedEventArgs e)
        {
            AutomationElement el = src as AutomationElement;
            TouchElement.OutputDebugString("UI.Property " + (el != null ? el.Current.Name : "") + ": " + e.NewValue);
        }

        /// <summary>
        /// Posts EventMessage to hwnd when a name or value changes anywhere on the desktop.
        /// </summary>
        public int PropertyTextChangeHook(int hwnd, uint EventMessage)
        {
            if (TextChangeHandler != null)
            {
                Automation.RemoveAutomationPropertyChangedEventHandler(AutomationElement.RootElement, TextChangeHandler);
                TextChangeHandler = null;
            }
            if (hwnd != 0)
            {
                TextChangeHandler = delegate (object src, AutomationPropertyChangedEventArgs e)
                {
                    TouchElement.OutputDebugString("UI.TextChange " + e.NewValue);
                    ClassStartMenu.PostWM(hwnd, EventMessage);
                };
                Automation.AddAutomationPropertyChangedEventHandler(AutomationElement.RootElement, TreeScope.Subtree, TextChangeHandler,
                    AutomationElement.NameProperty, ValuePattern.ValueProperty);
            }
            return (1);
        }

        /// <summary>
        /// Posts EventMessage to hwnd when a menu opens anywhere on the desktop.
        /// </summary>
        public int MenuOpenedHook(int hwnd, uint EventMessage)
        {
            if (MenuHandler != null)
            {
                Automation.RemoveAutomationEventHandler(AutomationElement.MenuOpenedEvent, AutomationElement.RootElement, MenuHandler);
                MenuHandler = null;
            }
            if (hwnd != 0)
            {
                MenuHandler = delegate (object src, AutomationEventArgs e)
                {
                    TouchElement.OutputDebugString("UI.MenuOpened");
                    ClassStartMenu.PostWM(hwnd, EventMessage);
                };
                Automation.AddAutomationEventHandler(AutomationElement.MenuOpenedEvent, AutomationElement.RootElement, TreeScope.Subtree, MenuHandler);
            }
            return (1);
        }
    }
}
