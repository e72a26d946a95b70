using System;
using System.Windows.Automation;

namespace UITools
{
    /// <summary>
    /// The focused text field, read through UI Automation's text pattern: its text, the caret's
    /// offset and the line that holds the caret.
    /// </summary>
    public partial class Element
    {
        /// <summary>
        /// Returns 1 and fills the outputs when the focused element has the text pattern, else 0.
        /// Pos is the caret's offset in the field, PosOnLine in its line; LinePos counts lines
        /// from 1.
        /// </summary>
        static int ReadTextField(ref AutomationElement El, ref string Text, ref string Line, ref int Pos, ref int PosOnLine, ref int LinePos)
        {
            object tp;
            El = Focused();
            if ((El == null) || !El.TryGetCurrentPattern(TextPattern.Pattern, out tp)) { return (0); }
            try
            {
                TextPatternRange doc = (tp as TextPattern).DocumentRange;
                TextPatternRange caret = (tp as TextPattern).GetSelection()[0];
                TextPatternRange line = caret.Clone();
                line.ExpandToEnclosingUnit(TextUnit.Line);

                // An offset is the length of the text from a start up to the caret.
                Text = doc.GetText(-1);
                Line = line.GetText(-1);
                Pos = TextBefore(doc, caret).Length;
                PosOnLine = TextBefore(line, caret).Length;
                LinePos = TextBefore(doc, line).Split('\n').Length;
            }
            catch { return (0); }
            return (1);
        }

        // The text from the start of From to the start of To.
        static string TextBefore(TextPatternRange From, TextPatternRange To)
        {
            TextPatternRange r = From.Clone();
            r.MoveEndpointByRange(TextPatternRangeEndpoint.End, To, TextPatternRangeEndpoint.Start);
            return (r.GetText(-1));
        }

        /// <summary>
        /// Line gets the line that holds the caret; the result is the caret's offset in it, or -1
        /// without a text field, as ClsHTML.GetLine answers for a page's input field.
        /// </summary>
        public int FocusedTextArea(ref string Line)
        {
            AutomationElement el = null;
            string text = "";
            int pos = 0, posOnLine = 0, linePos = 0;
            if (ReadTextField(ref el, ref text, ref Line, ref pos, ref posOnLine, ref linePos) == 0) { return (-1); }
            return (posOnLine);
        }

        /// <summary>
        /// Line gets the field's whole text; the result is the caret's offset in it, or -1.
        /// </summary>
        public int FocusedTextAreaAT(ref string Line)
        {
            AutomationElement el = null;
            string line = "";
            int pos = 0, posOnLine = 0, linePos = 0;
            if (ReadTextField(ref el, ref Line, ref line, ref pos, ref posOnLine, ref linePos) == 0) { return (-1); }
            return (pos);
        }

        public int TextFieldFromEvent(ref string Class, ref int SelPos, ref string Line)
        {
            AutomationElement el = null;
            string text = "";
            int posOnLine = 0, linePos = 0;
            int res = ReadTextField(ref el, ref text, ref Line, ref SelPos, ref posOnLine, ref linePos);
            if (res == 1) { Class = el.Current.ClassName; }
            return (res);
        }

        public int TextFieldPos(ref int Pos, ref int PosOnLine, ref int LinePos, ref int LineCount)
        {
            AutomationElement el = null;
            string text = "", line = "";
            int res = ReadTextField(ref el, ref text, ref line, ref Pos, ref PosOnLine, ref LinePos);
            if (res == 1) { LineCount = text.Split('\n').Length; }
            return (res);
        }

        /// <summary>
        /// FontInfo gets the font's name and size at the caret, as "Arial 12", and FontColor its
        /// colour; 0 when there is no text field or it does not tell its font.
        /// </summary>
        public int TextFieldFont(ref string FontInfo, ref int FontColor)
        {
            object tp;
            AutomationElement el = Focused();
            if ((el == null) || !el.TryGetCurrentPattern(TextPattern.Pattern, out tp)) { return (0); }
            TextPatternRange caret = (tp as TextPattern).GetSelection()[0];
            object name = caret.GetAttributeValue(TextPattern.FontNameAttribute);
            if (name == AutomationElement.NotSupported) { return (0); }
            FontInfo = name + " " + Convert.ToString(caret.GetAttributeValue(TextPattern.FontSizeAttribute));
            FontColor = Convert.ToInt32(caret.GetAttributeValue(TextPattern.ForegroundColorAttribute));
            return (1);
        }

        /// <summary>
        /// The label of the edit field hwnd: the name of the text element just before it among its
        /// siblings, "" when the element there is no text.
        /// </summary>
        public string SearchEditLabel(int hwnd)
        {
            AutomationElement el = FromHwnd(hwnd);
            AutomationElement label = el != null ? TreeWalker.ControlViewWalker.GetPreviousSibling(el) : null;
            if ((label == null) || ((ControlType.Text.Id).Equals(label.Current.ControlType.Id) != true)) { return (""); }
            return (label.Current.Name);
        }
    }
}
