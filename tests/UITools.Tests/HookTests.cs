using System.Windows.Automation;
using UITools;
using Xunit;

public class HookTests
{
    const string Dialog =
        "<Window name='Print' hwnd='800'><Button name='OK' focused='true'/><Button name='Cancel'/></Window>";

    static string MoveFocus(string name)
    {
        return Desk.Stdout(() => StandInDesktop.SetFocus(StandInDesktop.Find(name)));
    }

    [Fact]
    public void FocusHookFiresWhenTheFocusMoves()
    {
        Desk.Load(Dialog);
        ImyElement el = new Element();
        el.FocusHook(4242, 0x8001);
        string output = MoveFocus("Cancel");
        el.FocusHook(0, 0);
        Assert.Contains("UI.StartMenu.FOCUS EVENT.Entry", output);
    }

    [Fact]
    public void FocusHookIsRemovedAndPutBack()
    {
        Desk.Load(Dialog);
        ImyElement el = new Element();
        el.FocusHook(4242, 0x8001);
        // FocusHookEnable(0) mutes the hook without removing it and 1 brings it back; FocusHook(0,
        // 0) then removes it.
        el.FocusHookEnable(0);
        string off = MoveFocus("Cancel");
        el.FocusHookEnable(1);
        string back = MoveFocus("OK");
        el.FocusHook(0, 0);
        string removed = MoveFocus("Cancel");

        Assert.DoesNotContain("FOCUS EVENT", off);
        Assert.Contains("FOCUS EVENT", back);
        Assert.DoesNotContain("FOCUS EVENT", removed);
    }

    [Fact]
    public void SelectionPropertyTextAndMenuHooksHearTheirEventsUntilRemoved()
    {
        Desk.Load("<Window name='Files' hwnd='810'><List><ListItem name='a.txt' selected='true'/><ListItem name='b.txt' selected='false'/></List>" +
            "<Edit name='Path' value='C:'/><Menu name='File'/></Window>");
        ImyElement el = new Element();
        // The selection and property hooks take the window handle 810, and zero removes them; the
        // other two are removed with zero arguments.
        el.SelectionHook(810);
        el.PropertyHook(810);
        el.PropertyTextChangeHook(4242, 0x8002);
        el.MenuOpenedHook(4242, 0x8003);
        string on = Desk.Stdout(Act);
        el.SelectionHook(0);
        el.PropertyHook(0);
        el.PropertyTextChangeHook(0, 0);
        el.MenuOpenedHook(0, 0);
        string off = Desk.Stdout(Act);

        // Selecting b.txt, setting Path to D: and opening File each produce their line, and after
        // removal the same actions write nothing.
        Assert.Contains("Sel.Name:b.txt", on);
        Assert.Contains("UI.Property Path: D:", on);
        Assert.Contains("UI.TextChange D:", on);
        Assert.Contains("UI.MenuOpened", on);
        Assert.Equal("", off);
    }

    static void Act()
    {
        StandInDesktop.Select(StandInDesktop.Find("b.txt"));
        StandInDesktop.SetValue(StandInDesktop.Find("Path"), "D:");
        StandInDesktop.OpenMenu(StandInDesktop.Find("File"));
    }
}
