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

    /// <summary>
    /// Only seventeen control types exist in this stub, so FromTag throws on any other tag; UI
    /// Automation defines more, such as ComboBox, Tab and Slider.
    /// </summary>
    public class ControlType : AutomationIdentifier
    {
        static readonly Dictionary<int, ControlType> byId = new Dictionary<int, ControlType>();

        // UI Automation id, name, and the MSAA role (System.Windows.Forms.AccessibleRole numbering) that get_accRole gives.
        public static readonly ControlType Button = New(50000, "Button", 43);          // PushButton
        public static readonly ControlType CheckBox = New(50002, "CheckBox", 44);      // CheckButton
        public static readonly ControlType Edit = New(50004, "Edit", 42);              // Text
        public static readonly ControlType Hyperlink = New(50005, "Hyperlink", 30);    // Link
        public static readonly ControlType ListItem = New(50007, "ListItem", 34);
        public static readonly ControlType List = New(50008, "List", 33);
        public static readonly ControlType Menu = New(50009, "Menu", 11);              // MenuPopup
        public static readonly ControlType MenuBar = New(50010, "MenuBar", 2);
        public static readonly ControlType MenuItem = New(50011, "MenuItem", 12);
        public static readonly ControlType ScrollBar = New(50014, "ScrollBar", 3);
        public static readonly ControlType StatusBar = New(50017, "StatusBar", 23);
        public static readonly ControlType Text = New(50020, "Text", 41);              // StaticText
        public static readonly ControlType Tree = New(50023, "Tree", 35);              // Outline
        public static readonly ControlType TreeItem = New(50024, "TreeItem", 36);      // OutlineItem
        public static readonly ControlType Group = New(50026, "Group", 20);            // Grouping
        public static readonly ControlType Window = New(50032, "Window", 9);
        public static readonly ControlType Pane = New(50033, "Pane", 16);

        internal readonly int MsaaRole;

        ControlType(int id, string name, int msaaRole) : base(id, "ControlType." + name)
        {
            MsaaRole = msaaRole;
            // "CheckBox" -> "check box", as UI Automation's English names.
            LocalizedControlType = Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant();
        }

        static ControlType New(int id, string name, int msaaRole) => byId[id] = new ControlType(id, name, msaaRole);

        public string LocalizedControlType { get; }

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

    /// <summary>
    /// This stub has no FalseCondition, AndCondition, OrCondition or NotCondition, all of which UI
    /// Automation provides.
    /// </summary>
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
