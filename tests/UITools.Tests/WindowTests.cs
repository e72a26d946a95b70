/*
 * Reads text out of windows found by handle: dialog texts, the status bar, a name-and-value
 * listing with an optional control type filter, and the lists inside core windows. Each test loads
 * its own desktop. Unknown handles or missing parts answer an empty string or 0 instead of
 * failing.
 */
using UITools;
using Xunit;

public class WindowTests
{
    const string Windows =
        "<Window name='Editor' hwnd='600'>" +
        "  <Edit name='Body' value='draft'/>" +
        "  <StatusBar name='Ready'><Text name='Line 1'/><Text name='Col 5'/></StatusBar>" +
        "</Window>" +
        "<Window name='Error' class='#32770' hwnd='500'>" +
        "  <Text name='File not found.'/><Button name='OK'/><Pane><Text name='Try again?'/></Pane>" +
        "</Window>";

    [Fact]
    public void DialogAndStatusBarAreRead()
    {
        Desk.Load(Windows);
        ImyElement el = new Element();
        // The dialog text is the window name followed by every Text name, including one nested in
        // a pane. The OK button is left out.
        Assert.Equal("Error\nFile not found.\nTry again?", el.GetDialog(500));
        // The status bar's own name and its children's names are joined with spaces.
        Assert.Equal("Ready Line 1 Col 5", el.StatusBarFromHwnd(600));
        string text = "";
        int hwnd = 0;
        // Only the window of class #32770 is a dialog, so its text and handle are reported.
        Assert.Equal(1, el.AlertInfo(ref text, ref hwnd));
        Assert.Equal("Error\nFile not found.\nTry again?", text);
        Assert.Equal(500, hwnd);
    }

    [Fact]
    public void DialogTakesAtMostItemMaxTexts()
    {
        Desk.Load(Windows);
        // With an item limit of 1, only the first text follows the window name.
        Assert.Equal("Error\nFile not found.", new Element().GetWindowAsDialog(500, 1));
    }

    [Fact]
    public void WindowTextListsNameAndValueFilteredByControlType()
    {
        Desk.Load(Windows);
        ImyElement el = new Element();
        // Each line is an element's name followed by any value. Filter 0 keeps everything, and the
        // window's own name is left out.
        Assert.Equal("Body draft\nReady\nLine 1\nCol 5", el.GetWindowText(600, 0));
        // 50020 is the UI Automation Text control type id, so only the two Text items remain.
        Assert.Equal("Line 1\nCol 5", el.GetWindowText(600, 50020));
    }

    [Fact]
    public void CoreWindowsListTheirNamesAndTheSearchResultsFollowTheKeys()
    {
        Desk.Load("<Window name='Start' hwnd='900'><Pane name='Core' class='Windows.UI.Core.CoreWindow'><Text name='Apps'/>" +
            "<Pane class='SearchPane'><List><ListItem name='Mail' focused='true'/><ListItem name='Maps'/></List></Pane></Pane></Window>");
        ImyElement el = new Element();
        Assert.Equal("Apps\nMail\nMaps", el.GetUiCoreWindow(900));
        Assert.Equal("Mail\nMaps", el.GetUiCoreSearchSourceWindow(900));
        // Focus starts on Mail. Key 40 moves it to Maps, a second 40 finds nothing past the end,
        // 38 returns to Mail, and 13 answers empty.
        Assert.Equal("Maps", el.GetUiCoreSearchWindow(900, 40));
        Assert.Equal("", el.GetUiCoreSearchWindow(900, 40));
        Assert.Equal("Mail", el.GetUiCoreSearchWindow(900, 38));
        Assert.Equal("", el.GetUiCoreSearchWindow(900, 13));
        // Handle 600 is not loaded in this test, so no core window is found.
        Assert.Equal("", el.GetUiCoreWindow(600));
    }

    [Fact]
    public void IsProcessCountsTheRunningProcess()
    {
        ImyElement el = new Element();
        // The test's own process is certainly running, so the count must be positive.
        Assert.True(el.IsProcess(System.Diagnostics.Process.GetCurrentProcess().ProcessName) > 0);
        Assert.Equal(0, el.IsProcess("no-such-process-here"));
    }

    [Fact]
    public void UnknownWindowAndNoDialogAnswerNothing()
    {
        Desk.Load("<Window name='Editor' hwnd='600'/>");
        ImyElement el = new Element();
        Assert.Equal("", el.GetDialog(999));
        Assert.Equal("", el.StatusBarFromHwnd(600));
        string text = "";
        int hwnd = 0;
        Assert.Equal(0, el.AlertInfo(ref text, ref hwnd));
    }
}
