// Stand-in for UI Automation's text pattern (TextPattern, TextPatternRange) over a stand-in field: its value text, its caret and one font for the whole text.
namespace System.Windows.Automation
{
    public enum TextUnit
    {
        Character,
        Format,
        Word,
        Line,
        Paragraph,
        Page,
        Document,
    }

    public enum TextPatternRangeEndpoint
    {
        Start,
        End,
    }

    public sealed class AutomationTextAttribute : AutomationIdentifier
    {
        internal AutomationTextAttribute(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public class TextPattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10014, "TextPatternIdentifiers.Pattern");
        public static readonly AutomationTextAttribute FontNameAttribute = new AutomationTextAttribute(40005, "TextPatternIdentifiers.FontNameAttribute");
        public static readonly AutomationTextAttribute FontSizeAttribute = new AutomationTextAttribute(40006, "TextPatternIdentifiers.FontSizeAttribute");
        public static readonly AutomationTextAttribute ForegroundColorAttribute = new AutomationTextAttribute(40008, "TextPatternIdentifiers.ForegroundColorAttribute");

        readonly AutomationElement element;

        internal TextPattern(AutomationElement element)
        {
            this.element = element;
        }

        public TextPatternRange DocumentRange => new TextPatternRange(element, 0, (element.value ?? "").Length);

        // The caret is the one selection, an empty range.
        public TextPatternRange[] GetSelection() => new[] { new TextPatternRange(element, element.caret.Value, element.caret.Value) };
    }

    // Offsets into the field's text; start <= end.
    public class TextPatternRange
    {
        readonly AutomationElement element;
        int start, end;

        internal TextPatternRange(AutomationElement element, int start, int end)
        {
            this.element = element;
            this.start = start;
            this.end = end;
        }

        public TextPatternRange Clone() => new TextPatternRange(element, start, end);

        // A negative maxLength takes the whole range.
        public string GetText(int maxLength)
        {
            string t = (element.value ?? "").Substring(start, end - start);
            return maxLength < 0 || maxLength >= t.Length ? t : t.Substring(0, maxLength);
        }

        // A line runs from after one '\n' to the next '\n', which it leaves out.
        public void ExpandToEnclosingUnit(TextUnit unit)
        {
            if (unit != TextUnit.Line)
            {
                throw new NotSupportedException("The stand-in expands a range only to its line.");
            }
            string t = element.value ?? "";
            start = start == 0 ? 0 : t.LastIndexOf('\n', start - 1) + 1;
            int n = t.IndexOf('\n', end);
            end = n < 0 ? t.Length : n;
        }

        // Moving one endpoint past the other moves both, as in UI Automation.
        public void MoveEndpointByRange(TextPatternRangeEndpoint endpoint, TextPatternRange targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            int p = targetEndpoint == TextPatternRangeEndpoint.Start ? targetRange.start : targetRange.end;
            if (endpoint == TextPatternRangeEndpoint.Start)
            {
                start = p;
                end = Math.Max(end, p);
            }
            else
            {
                end = p;
                start = Math.Min(start, p);
            }
        }

        // The field's font="name,size,color" gives the whole text's font; without it, or for another attribute, NotSupported.
        public object GetAttributeValue(AutomationTextAttribute attribute)
        {
            string[] f = element.font;
            return f == null ? AutomationElement.NotSupported
                : attribute == TextPattern.FontNameAttribute ? f[0]
                : attribute == TextPattern.FontSizeAttribute ? double.Parse(f[1], Globalization.CultureInfo.InvariantCulture)
                : attribute == TextPattern.ForegroundColorAttribute ? (object)int.Parse(f[2], Globalization.CultureInfo.InvariantCulture)
                : AutomationElement.NotSupported;
        }
    }
}
