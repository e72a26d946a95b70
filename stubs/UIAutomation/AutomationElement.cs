// Stand-in for UI Automation's AutomationElement on the stand-in desktop: one instance per desktop node, which is also its MSAA IAccessible.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Accessibility;

namespace System.Windows.Automation
{
    public sealed class AutomationElement : IAccessible
    {
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty(30003, "AutomationElementIdentifiers.ControlTypeProperty");
        public static readonly AutomationProperty NameProperty = new AutomationProperty(30005, "AutomationElementIdentifiers.NameProperty");
        public static readonly AutomationProperty ClassNameProperty = new AutomationProperty(30012, "AutomationElementIdentifiers.ClassNameProperty");
        public static readonly AutomationProperty IsRangeValuePatternAvailableProperty = new AutomationProperty(30033, "AutomationElementIdentifiers.IsRangeValuePatternAvailableProperty");
        public static readonly AutomationProperty IsSelectionItemPatternAvailableProperty = new AutomationProperty(30036, "AutomationElementIdentifiers.IsSelectionItemPatternAvailableProperty");
        public static readonly AutomationProperty IsTogglePatternAvailableProperty = new AutomationProperty(30041, "AutomationElementIdentifiers.IsTogglePatternAvailableProperty");
        public static readonly AutomationProperty IsValuePatternAvailableProperty = new AutomationProperty(30043, "AutomationElementIdentifiers.IsValuePatternAvailableProperty");
        public static readonly AutomationEvent MenuOpenedEvent = new AutomationEvent(20003, "AutomationElementIdentifiers.MenuOpenedEvent");
        public static readonly object NotSupported = new object();

        // The node's data, filled from the XML by StandInDesktop.Fill.
        internal ControlType type;
        internal string name = "", className = "", automationId = "", helpText = "";
        internal Rect rect = Rect.Empty;
        internal int hwnd;
        internal string value;              // null: no Value pattern
        internal ToggleState? toggle;       // null: no Toggle pattern
        internal bool? selected;            // null: no SelectionItem pattern
        internal double[] range;            // min, max, value, largechange; null: no RangeValue pattern
        internal int page;                  // 1 or -1 on a scroll bar's page button
        internal int? caret;                // the caret's offset in value; null: no Text pattern
        internal string[] font;             // name, size, color of the field's text; null: not given
        internal bool? expanded;            // null: no ExpandCollapse pattern
        internal bool inControl = true, inContent = true;
        internal AutomationElement parent;
        internal readonly List<AutomationElement> children = new List<AutomationElement>();

        internal AutomationElement(ControlType type)
        {
            this.type = type;
        }

        public static AutomationElement RootElement => StandInDesktop.Root;
        public static AutomationElement FocusedElement => StandInDesktop.Focused;

        public static AutomationElement FromHandle(IntPtr hwnd) =>
            StandInDesktop.FromHandle((int)hwnd.ToInt64()) ?? throw new ElementNotAvailableException("No element has the window handle " + hwnd + ".");

        public static AutomationElement FromPoint(Point pt) => StandInDesktop.Hit(StandInDesktop.Root, pt.X, pt.Y) ?? StandInDesktop.Root;

        public AutomationElementInformation Current => new AutomationElementInformation(this);

        public void SetFocus() => StandInDesktop.SetFocus(this);

        /// <summary>
        /// Only eight properties are offered here; UI Automation's Current also has others, such as
        /// IsEnabled, ProcessId and HasKeyboardFocus.
        /// </summary>
        public struct AutomationElementInformation
        {
            readonly AutomationElement e;

            internal AutomationElementInformation(AutomationElement e)
            {
                this.e = e;
            }

            public string Name => e.name;
            public string ClassName => e.className;
            public ControlType ControlType => e.type;
            public string AutomationId => e.automationId;
            public Rect BoundingRectangle => e.rect;
            public int NativeWindowHandle => e.hwnd;
            public string LocalizedControlType => e.type.LocalizedControlType;
            public string HelpText => e.helpText;
        }

        // Raw view, tree order.
        public AutomationElementCollection FindAll(TreeScope scope, Condition condition)
        {
            List<AutomationElement> found = new List<AutomationElement>();
            if ((scope & TreeScope.Element) != 0 && condition.Matches(this))
            {
                found.Add(this);
            }
            IEnumerable<AutomationElement> below = (scope & TreeScope.Descendants) != 0 ? StandInDesktop.Subtree(this).Skip(1)
                : (scope & TreeScope.Children) != 0 ? children
                : Enumerable.Empty<AutomationElement>();
            found.AddRange(below.Where(condition.Matches));
            return new AutomationElementCollection(found);
        }

        public object GetCurrentPropertyValue(AutomationProperty property)
        {
            if (property == NameProperty) return name;
            if (property == ClassNameProperty) return className;
            if (property == ControlTypeProperty) return type;
            if (property == IsValuePatternAvailableProperty) return Supports(ValuePattern.Pattern);
            if (property == IsTogglePatternAvailableProperty) return Supports(TogglePattern.Pattern);
            if (property == IsSelectionItemPatternAvailableProperty) return Supports(SelectionItemPattern.Pattern);
            if (property == IsRangeValuePatternAvailableProperty) return Supports(RangeValuePattern.Pattern);
            // Only the seven properties above are answered, and any other throws ArgumentException
            // in this stub. UI Automation returns a value for every property it defines.
            throw new ArgumentException("The stand-in does not know the property " + property?.ProgrammaticName + ".", nameof(property));
        }

        internal bool Supports(AutomationPattern p) =>
            p == ValuePattern.Pattern ? value != null
            : p == TogglePattern.Pattern ? toggle != null
            : p == SelectionItemPattern.Pattern ? selected != null
            : p == RangeValuePattern.Pattern ? range != null
            : p == TextPattern.Pattern ? caret != null
            : p == ExpandCollapsePattern.Pattern ? expanded != null
            : p == InvokePattern.Pattern && (type == ControlType.Button || type == ControlType.MenuItem || type == ControlType.Hyperlink);

        public object GetCurrentPattern(AutomationPattern pattern) =>
            TryGetCurrentPattern(pattern, out object p) ? p : throw new InvalidOperationException("The element does not support " + pattern.ProgrammaticName + ".");

        public bool TryGetCurrentPattern(AutomationPattern pattern, out object patternObject)
        {
            patternObject = !Supports(pattern) ? null
                : pattern == ValuePattern.Pattern ? new ValuePattern(this)
                : pattern == TogglePattern.Pattern ? new TogglePattern(this)
                : pattern == SelectionItemPattern.Pattern ? new SelectionItemPattern(this)
                : pattern == RangeValuePattern.Pattern ? new RangeValuePattern(this)
                : pattern == TextPattern.Pattern ? new TextPattern(this)
                : pattern == ExpandCollapsePattern.Pattern ? new ExpandCollapsePattern(this)
                : (object)new InvokePattern(this);
            return patternObject != null;
        }

        // ---- MSAA view of the same node: child id 0 (or none) is the element, n > 0 its n-th child.

        AutomationElement Target(object childID)
        {
            int n = childID == null || childID is Reflection.Missing ? 0 : Convert.ToInt32(childID);
            if (n == 0)
            {
                return this;
            }
            if (n < 0 || n > children.Count)
            {
                throw new ArgumentException("No child " + n + ".", nameof(childID));
            }
            return children[n - 1];
        }

        // Not focusable: containers and static kinds; anything that has the focus is focusable.
        static readonly ControlType[] notFocusable =
        {
            ControlType.Pane, ControlType.Window, ControlType.Text, ControlType.Group,
            ControlType.StatusBar,
        };

        string DefaultAction() =>
            Supports(InvokePattern.Pattern) ? "Press" : toggle != null ? "Toggle" : selected != null ? "Select" : null;

        object IAccessible.accParent => parent;
        int IAccessible.accChildCount => children.Count;
        object IAccessible.get_accChild(object childID) => Target(childID);
        string IAccessible.get_accName(object childID) => Target(childID).name;
        void IAccessible.set_accName(object childID, string newName) => throw new NotImplementedException();
        string IAccessible.get_accDescription(object childID) => Target(childID).helpText;
        string IAccessible.get_accHelp(object childID) => throw new NotImplementedException();
        string IAccessible.get_accKeyboardShortcut(object childID) => throw new NotImplementedException();
        object IAccessible.get_accRole(object childID) => Target(childID).type.MsaaRole;
        string IAccessible.get_accDefaultAction(object childID) => throw new NotImplementedException();
        void IAccessible.set_accValue(object childID, string newValue) => throw new NotImplementedException();

        string IAccessible.get_accValue(object childID)
        {
            AutomationElement e = Target(childID);
            return e.value ?? e.range?[2].ToString(CultureInfo.InvariantCulture);
        }

        int IAccessible.get_accHelpTopic(out string pszHelpFile, object childID) => throw new NotImplementedException();

        object IAccessible.get_accState(object childID)
        {
            AutomationElement e = Target(childID);
            bool hasFocus = e == StandInDesktop.Focused;
            int s = hasFocus ? 0x4 : 0;                                             // focused
            if (hasFocus || Array.IndexOf(notFocusable, e.type) < 0) s |= 0x100000; // focusable
            if (e.selected != null) s |= 0x200000;                                  // selectable
            if (e.selected == true) s |= 0x2;                                       // selected
            if (e.toggle == ToggleState.On) s |= 0x10;                              // checked
            if (e.toggle == ToggleState.Indeterminate) s |= 0x20;                   // mixed
            return s;
        }

        void IAccessible.accLocation(out int pxLeft, out int pyTop, out int pcxWidth, out int pcyHeight, object childID)
        {
            Rect r = Target(childID).rect;
            bool empty = r.IsEmpty;
            pxLeft = empty ? 0 : (int)r.X;
            pyTop = empty ? 0 : (int)r.Y;
            pcxWidth = empty ? 0 : (int)r.Width;
            pcyHeight = empty ? 0 : (int)r.Height;
        }

        object IAccessible.accHitTest(int xLeft, int yTop) => throw new NotImplementedException();
        object IAccessible.accFocus => throw new NotImplementedException();
        object IAccessible.accSelection => throw new NotImplementedException();

        void IAccessible.accDoDefaultAction(object childID)
        {
            AutomationElement e = Target(childID);
            switch (e.DefaultAction())
            {
                case "Press": StandInDesktop.Invoke(e); break;
                case "Toggle": StandInDesktop.Toggle(e); break;
                case "Select": StandInDesktop.Select(e); break;
                default: throw new InvalidOperationException("The element has no default action.");
            }
        }

        // Flag 1 takes the focus.
        void IAccessible.accSelect(int flagsSelect, object childID)
        {
            AutomationElement e = Target(childID);
            // Other flags, such as MSAA's take-selection flag 2, are ignored here, so accSelect
            // never changes the selection.
            if ((flagsSelect & 1) != 0) StandInDesktop.SetFocus(e);
        }

        object IAccessible.accNavigate(int navDir, object childID) => throw new NotImplementedException();
    }

    /// <summary>
    /// Only enumeration, Count and the indexer exist here; the UI Automation collection also
    /// implements ICollection, with CopyTo and SyncRoot.
    /// </summary>
    public class AutomationElementCollection : IEnumerable
    {
        readonly List<AutomationElement> items;

        internal AutomationElementCollection(List<AutomationElement> items)
        {
            this.items = items;
        }

        public int Count => items.Count;
        public AutomationElement this[int index] => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class ElementNotAvailableException : InvalidOperationException
    {
        public ElementNotAvailableException(string message) : base(message) { }
    }
}
