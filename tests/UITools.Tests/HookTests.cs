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
}
