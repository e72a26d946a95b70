// Stand-in for UI Automation's identifiers, control types, tree scopes and conditions (UIAutomationTypes, UIAutomationClient) on the stand-in desktop.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Windows.Automation
{
    public class AutomationIdentifier
    {
        internal AutomationIdentifier(int id, string programmaticName)
        {
            Id = id;
            ProgrammaticName = programmaticName;
        }

        public int Id { get; }
        public string ProgrammaticName { get; }
    }

    public sealed class AutomationProperty : AutomationIdentifier
    {
        internal AutomationProperty(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public sealed class AutomationPattern : AutomationIdentifier
    {
        internal AutomationPattern(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public sealed class AutomationEvent : AutomationIdentifier
    {
        internal AutomationEvent(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public class ControlType : AutomationIdentifier
    {
        static readonly Dictionary<int, ControlType> byId = new Dictionary<int, ControlType>();

        // UI Automation id, name, and the MSAA role (System.Windows.Forms.AccessibleRole numbering) that get_accRole gives.
        public static readonly ControlType Button = New(50000, "Button", 43);          // PushButton
        public static readonly ControlType Calendar = New(50001, "Calendar", 10);      // Client
        public static readonly ControlType CheckBox = New(50002, "CheckBox", 44);      // CheckButton
        public static readonly ControlType ComboBox = New(50003, "ComboBox", 46);
        public static readonly ControlType Edit = New(50004, "Edit", 42);              // Text
        public static readonly ControlType Hyperlink = New(50005, "Hyperlink", 30);    // Link
        public static readonly ControlType Image = New(50006, "Image", 40);            // Graphic
        public static readonly ControlType ListItem = New(50007, "ListItem", 34);
        public static readonly ControlType List = New(50008, "List", 33);
        public static readonly ControlType Menu = New(50009, "Menu", 11);              // MenuPopup
        public static readonly ControlType MenuBar = New(50010, "MenuBar", 2);
        public static readonly ControlType MenuItem = New(50011, "MenuItem", 12);
        public static readonly ControlType ProgressBar = New(50012, "ProgressBar", 48);
        public static readonly ControlType RadioButton = New(50013, "RadioButton", 45);
        public static readonly ControlType ScrollBar = New(50014, "ScrollBar", 3);
        public static readonly ControlType Slider = New(50015, "Slider", 51);
        public static readonly ControlType Spinner = New(50016, "Spinner", 52);        // SpinButton
        public static readonly ControlType StatusBar = New(50017, "StatusBar", 23);
        public static readonly ControlType Tab = New(50018, "Tab", 60);                // PageTabList
        public static readonly ControlType TabItem = New(50019, "TabItem", 37);        // PageTab
        public static readonly ControlType Text = New(50020, "Text", 41);              // StaticText
        public static readonly ControlType ToolBar = New(50021, "ToolBar", 22);
        public static readonly ControlType ToolTip = New(50022, "ToolTip", 13);
        public static readonly ControlType Tree = New(50023, "Tree", 35);              // Outline
        public static readonly ControlType TreeItem = New(50024, "TreeItem", 36);      // OutlineItem
        public static readonly ControlType Custom = New(50025, "Custom", 10);          // Client
        public static readonly ControlType Group = New(50026, "Group", 20);            // Grouping
        public static readonly ControlType Thumb = New(50027, "Thumb", 39);            // Indicator
        public static readonly ControlType DataGrid = New(50028, "DataGrid", 10);      // Client
        public static readonly ControlType DataItem = New(50029, "DataItem", 29);      // Cell
        public static readonly ControlType Document = New(50030, "Document", 15);
        public static readonly ControlType SplitButton = New(50031, "SplitButton", 62);
        public static readonly ControlType Window = New(50032, "Window", 9);
        public static readonly ControlType Pane = New(50033, "Pane", 16);
        public static readonly ControlType Header = New(50034, "Header", 25);          // ColumnHeader, as HeaderItem
        public static readonly ControlType HeaderItem = New(50035, "HeaderItem", 25);  // ColumnHeader
        public static readonly ControlType Table = New(50036, "Table", 24);
        public static readonly ControlType TitleBar = New(50037, "TitleBar", 1);
        public static readonly ControlType Separator = New(50038, "Separator", 21);

        internal readonly int MsaaRole;

        ControlType(int id, string name, int msaaRole) : base(id, "ControlType." + name)
        {
            MsaaRole = msaaRole;
            // "CheckBox" -> "check box", as UI Automation's English names.
            LocalizedControlType = Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant();
        }

        static ControlType New(int id, string name, int msaaRole) => byId[id] = new ControlType(id, name, msaaRole);

        public string LocalizedControlType { get; }

        public static ControlType LookupById(int id) => byId.TryGetValue(id, out ControlType t) ? t : null;

        // The XML tag is the programmatic name without "ControlType.".
        internal static ControlType FromTag(string tag) =>
            byId.Values.FirstOrDefault(t => t.ProgrammaticName == "ControlType." + tag)
            ?? throw new FormatException("<" + tag + "> is not a control type.");
    }

    [Flags]
    public enum TreeScope
    {
        Element = 1,
        Children = 2,
        Descendants = 4,
        Parent = 8,
        Ancestors = 16,
        Subtree = 7,
    }

    public abstract class Condition
    {
        public static readonly Condition TrueCondition = new AlwaysTrue();

        internal abstract bool Matches(AutomationElement e);

        sealed class AlwaysTrue : Condition
        {
            internal override bool Matches(AutomationElement e) => true;
        }
    }

    public class PropertyCondition : Condition
    {
        readonly AutomationProperty property;
        readonly object value;

        public PropertyCondition(AutomationProperty property, object value)
        {
            this.property = property ?? throw new ArgumentNullException(nameof(property));
            this.value = value;
        }

        // A control type matches by its id.
        internal override bool Matches(AutomationElement e)
        {
            object v = e.GetCurrentPropertyValue(property);
            return value is ControlType t ? v is ControlType vt && vt.Id == t.Id : Equals(v, value);
        }
    }
}
