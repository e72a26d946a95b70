// Stand-in for UI Automation's control patterns (Value, Toggle, SelectionItem, Invoke, RangeValue, ExpandCollapse) over the stand-in desktop's elements.
namespace System.Windows.Automation
{
    public enum ToggleState
    {
        Off,
        On,
        Indeterminate,
    }

    public class ValuePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10002, "ValuePatternIdentifiers.Pattern");
        public static readonly AutomationProperty ValueProperty = new AutomationProperty(30045, "ValuePatternIdentifiers.ValueProperty");

        readonly AutomationElement element;

        internal ValuePattern(AutomationElement element)
        {
            this.element = element;
        }

        public ValuePatternInformation Current => new ValuePatternInformation(element);

        public struct ValuePatternInformation
        {
            readonly AutomationElement e;

            internal ValuePatternInformation(AutomationElement e)
            {
                this.e = e;
            }

            public string Value => e.value;
        }
    }

    public class TogglePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10015, "TogglePatternIdentifiers.Pattern");
        public static readonly AutomationProperty ToggleStateProperty = new AutomationProperty(30086, "TogglePatternIdentifiers.ToggleStateProperty");

        readonly AutomationElement element;

        internal TogglePattern(AutomationElement element)
        {
            this.element = element;
        }

        public TogglePatternInformation Current => new TogglePatternInformation(element);

        public void Toggle() => StandInDesktop.Toggle(element);

        public struct TogglePatternInformation
        {
            readonly AutomationElement e;

            internal TogglePatternInformation(AutomationElement e)
            {
                this.e = e;
            }

            public ToggleState ToggleState => e.toggle.Value;
        }
    }

    public class SelectionItemPattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10010, "SelectionItemPatternIdentifiers.Pattern");
        public static readonly AutomationEvent ElementSelectedEvent = new AutomationEvent(20012, "SelectionItemPatternIdentifiers.ElementSelectedEvent");

        readonly AutomationElement element;

        internal SelectionItemPattern(AutomationElement element)
        {
            this.element = element;
        }

        public SelectionItemPatternInformation Current => new SelectionItemPatternInformation(element);

        public void Select() => StandInDesktop.Select(element);

        public struct SelectionItemPatternInformation
        {
            readonly AutomationElement e;

            internal SelectionItemPatternInformation(AutomationElement e)
            {
                this.e = e;
            }

            public bool IsSelected => e.selected == true;
        }
    }

    public class InvokePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10000, "InvokePatternIdentifiers.Pattern");

        readonly AutomationElement element;

        internal InvokePattern(AutomationElement element)
        {
            this.element = element;
        }

        public void Invoke() => StandInDesktop.Invoke(element);
    }

    public class RangeValuePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10003, "RangeValuePatternIdentifiers.Pattern");

        readonly AutomationElement element;

        internal RangeValuePattern(AutomationElement element)
        {
            this.element = element;
        }

        public RangeValuePatternInformation Current => new RangeValuePatternInformation(element);

        public struct RangeValuePatternInformation
        {
            readonly AutomationElement e;

            internal RangeValuePatternInformation(AutomationElement e)
            {
                this.e = e;
            }

            /// <summary>
            /// The UI Automation structure also carries Minimum, SmallChange, LargeChange and
            /// IsReadOnly, which this stub lacks; Maximum and Value come from slots 1 and 2 of the
            /// range array.
            /// </summary>
            public double Maximum => e.range[1];
            public double Value => e.range[2];
        }
    }

    public enum ExpandCollapseState
    {
        Collapsed,
        Expanded,
        PartiallyExpanded,
        LeafNode,
    }

    public class ExpandCollapsePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10005, "ExpandCollapsePatternIdentifiers.Pattern");

        readonly AutomationElement element;

        internal ExpandCollapsePattern(AutomationElement element)
        {
            this.element = element;
        }

        public ExpandCollapsePatternInformation Current => new ExpandCollapsePatternInformation(element);

        /// <summary>
        /// Expand here only sets the flag and never fails, whereas UI Automation throws
        /// InvalidOperationException for a leaf node.
        /// </summary>
        public void Expand() => element.expanded = true;

        public struct ExpandCollapsePatternInformation
        {
            readonly AutomationElement e;

            internal ExpandCollapsePatternInformation(AutomationElement e)
            {
                this.e = e;
            }

            /// <summary>
            /// Only Expanded or Collapsed come back here, from the expanded flag alone, whereas UI
            /// Automation can also report PartiallyExpanded and LeafNode.
            /// </summary>
            public ExpandCollapseState ExpandCollapseState => e.expanded == true ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
        }
    }
}
