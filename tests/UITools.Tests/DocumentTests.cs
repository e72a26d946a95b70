using System.Windows.Automation;
using UITools;
using Xunit;

public class DocumentTests
{
    /// <summary>
    /// The pane marked control='false' is left out while its button is listed. The entries are
    /// therefore Form, Send, Copy and More, and Send sits at depth 1 like the window's direct
    /// children.
    /// </summary>
    const string Form =
        "<Window name='Form' hwnd='700'>" +
        "  <Pane name='Inner' control='false'><Button name='Send'/></Pane>" +
        "  <CheckBox name='Copy' toggle='off' focused='true'/>" +
        "  <TreeItem name='More' expanded='false'/>" +
        "</Window>";

    [Fact]
    public void WindowIsListedWithDepthsRolesAndFocus()
    {
        Desk.Load(Form);
        ImyElement el = new Element();
        string info = "";
        Assert.Equal(4, el.WindowContent(1, 1, 700, ref info));
        Assert.Equal("Form\n  Send\n  Copy\n  More", info);

        int role = 0, state = 0, depth = 0;
        Assert.Equal(1, el.GetDocumentElement(1, ref info, ref role, ref state, ref depth));
        Assert.Equal("Send", info);
        Assert.Equal(ControlType.Button.Id, role);
        Assert.Equal(1, depth);
        string roleText = "";
        Assert.Equal(1, el.GetDocumentUIElement(2, ref info, ref roleText, ref state, ref depth));
        Assert.Equal("check box", roleText);
        Assert.Equal(1, el.ElementDepth(3));
        // Copy carries focused='true', so entry 2 is the focused one.
        Assert.Equal(2, el.GetDocumentFocusedElement());

        Assert.ThrowsAny<System.SystemException>(() => el.GetDocument(0, 1, 700, ref info));   // the MSAA walk is Windows-only
        // After the failed GetDocument, reading entry 0 gives -1.
        Assert.Equal(-1, el.GetDocumentElement(0, ref info, ref role, ref state, ref depth));
    }

    [Fact]
    public void ActionDoesWhatTheEntryHasOrGivesItTheFocus()
    {
        Desk.Load(Form);
        ImyElement el = new Element();
        string info = "";
        int role = 0, state = 0, depth = 0;
        el.GetDocument(1, 1, 700, ref info);
        // On the check box the action toggles it, as the '_checked' suffix shows. On the tree item
        // it expands it, giving state 4. The window at 0 has nothing to do and returns 0.
        Assert.Equal(1, el.ElementAction(2, 0));
        el.GetDocumentElement(2, ref info, ref role, ref state, ref depth);
        Assert.Equal("Copy _checked", info);
        Assert.Equal(1, el.ElementAction(3, 0));
        el.GetDocumentElement(3, ref info, ref role, ref state, ref depth);
        Assert.Equal(4, state);
        Assert.Equal(0, el.ElementAction(0, 0));

        // With second argument 1 the button takes the focus, and the focused entry becomes 1.
        Assert.Equal(1, el.ElementAction(1, 1));
        Assert.Equal(1, el.GetDocumentFocusedElement());
    }
}
