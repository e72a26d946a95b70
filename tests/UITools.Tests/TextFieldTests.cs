/*
 * Checks how the focused text field is read: the caret line and offset, the caret's line and
 * column, the field's class, its font and colour, and the label just before it. Every answer
 * follows whichever loaded element carries focused='true'.
 */
using System.Windows.Automation;
using UITools;
using Xunit;

public class TextFieldTests
{
    const string Note =
        "<Window name='Note' hwnd='400'>" +
        "  <Text name='Body:'/>" +
        "  <Edit name='Body' class='RichEdit' hwnd='401' value='one&#10;two three&#10;four' caret='8' font='Arial,12,255' focused='true'/>" +
        "  <Button name='Save' hwnd='402'/>" +
        "</Window>";

    [Fact]
    public void CaretLineAndFontOfTheFocusedField()
    {
        Desk.Load(Note);
        ImyElement el = new Element();
        string line = "";
        // Caret 8 in "one\ntwo three\nfour" lies past "one\n" (4 characters), so it sits at column
        // 4 of the line "two three".
        Assert.Equal(4, el.FocusedTextArea(ref line));
        Assert.Equal("two three", line);
        // This call answers the raw caret offset and the whole value instead of a single line.
        Assert.Equal(8, el.FocusedTextAreaAT(ref line));
        Assert.Equal("one\ntwo three\nfour", line);

        int pos = 0, posOnLine = 0, linePos = 0, lineCount = 0;
        Assert.Equal(1, el.TextFieldPos(ref pos, ref posOnLine, ref linePos, ref lineCount));
        Assert.Equal(new[] { 8, 4, 2, 3 }, new[] { pos, posOnLine, linePos, lineCount });
        string cls = "";
        Assert.Equal(1, el.TextFieldFromEvent(ref cls, ref pos, ref line));
        Assert.Equal(new[] { "RichEdit", "two three" }, new[] { cls, line });

        string font = "";
        int color = 0;
        Assert.Equal(1, el.TextFieldFont(ref font, ref color));
        // The font attribute's first two parts come back joined by a space, and its third part
        // becomes the colour.
        Assert.Equal("Arial 12", font);
        Assert.Equal(255, color);

        StandInDesktop.SetFocus(StandInDesktop.Find("Save"));
        // Once focus moves to the button, no focused text area is left and the answer is -1.
        Assert.Equal(-1, el.FocusedTextArea(ref line));
    }

    [Fact]
    public void FieldThatDoesNotTellItsFontAnswersZero()
    {
        // This edit has no font attribute, so the call must report 0 rather than 1.
        Desk.Load("<Edit name='Plain' value='x' caret='0' focused='true'/>");
        string font = "";
        int color = 0;
        Assert.Equal(0, new Element().TextFieldFont(ref font, ref color));
    }

    [Fact]
    public void LabelIsTheTextJustBeforeTheField()
    {
        Desk.Load(Note);
        ImyElement el = new Element();
        Assert.Equal("Body:", el.SearchEditLabel(401));
        // Handle 402 is the button, which has no text label before it, so the answer is empty.
        Assert.Equal("", el.SearchEditLabel(402));
    }
}
