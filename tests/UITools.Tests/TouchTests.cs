/*
 * Drives the element the object holds, which is set by window handle or by screen point, through
 * the tree. It steps forward and back, reads the role, class and edges, and presses scroll bar
 * page buttons. The navigation calls change the held element, so each assertion depends on the
 * ones before it. "prázdné" is the answer whenever no element is found.
 */
using System.Windows.Automation;
using UITools;
using Xunit;

public class TouchTests
{
    /// <summary>
    /// Rects are left, top, width, height, which the location test turns into edges.
    /// </summary>
    const string Notepad =
        "<Window name='Notepad' class='Notepad' hwnd='100' rect='0,0,400,300'>" +
        "  <Button name='Open' rect='10,10,80,20'/>" +
        "  <Group name='Options' rect='10,40,200,100'><CheckBox name='Wrap' rect='20,50,80,20' toggle='on'/></Group>" +
        "</Window>";

    [Fact]
    public void NavigationGoesAllFourWays()
    {
        Desk.Load(Notepad);
        ImyElement el = new Element();
        Assert.Equal(1, el.TouchElementByHwnd(100));
        // Steps walk the tree depth-first from the window, so the group comes before the check box
        // it holds. A toggled check box adds " _checked" to its name.
        Assert.Equal("Open", el.TouchElementNavig(1));
        Assert.Equal("Options", el.TouchElementNavig(1));
        Assert.Equal("Wrap _checked", el.TouchElementNavig(1));
        Assert.Equal("Options", el.TouchElementNavig(-1));
        // A large negative step lands on the first element, and a large positive one lands on the
        // last.
        Assert.Equal("Notepad", el.TouchElementNavig(-10));
        Assert.Equal("Wrap _checked", el.TouchElementNavig(10));
    }

    [Fact]
    public void NavigationPastTheEndsFindsNothingAndKeepsTheElement()
    {
        Desk.Load(Notepad);
        ImyElement el = new Element();
        el.TouchElementByHwnd(100);
        Assert.Equal("Wrap _checked", el.TouchElementNavig(10));
        // Past the last element the answer is "prázdné", and the held element stays the check box,
        // as its role shows.
        Assert.Equal("prázdné", el.TouchElementNavig(1));
        Assert.Equal("ControlType.CheckBox", el.TouchElementRole());

        el.TouchElementByHwnd(100);
        // From the window itself, even a large backward step finds nothing.
        Assert.Equal("prázdné", el.TouchElementNavig(-10));
        el.SetElementByPoint(1000, 1000);
        Assert.Equal("prázdné", el.TouchElementNavig(10));
        Assert.Equal("prázdné", el.TouchElementNavig(-1));
        // A point outside every window holds a pane that has no neighbour in either direction.
        Assert.Equal("ControlType.Pane", el.TouchElementRole());
    }

    [Fact]
    public void ScrollPressesThePageButtonsOfBothBars()
    {
        Desk.Load(
            "<Window name='Viewer' hwnd='200' rect='0,0,400,300'>" +
            "  <ScrollBar id='HorizontalScrollBar' range='0,200,100,20'>" +
            "    <Button name='O stránku doleva' page='-1'/><Button name='O stránku doprava' page='1'/></ScrollBar>" +
            "  <ScrollBar id='VerticalScrollBar' range='0,100,0,10'>" +
            "    <Button name='Back by large amount' page='-1'/><Button name='Forward by large amount' page='1'/></ScrollBar>" +
            "</Window>");
        ImyElement el = new Element();
        el.TouchElementByHwnd(200);
        // Each call presses a page button and moves a bar. The expected positions therefore follow
        // each bar's range attribute and the calls made before. The page buttons are found under
        // both naming schemes.
        Assert.Equal(10, el.Scroll(6));
        Assert.Equal(0, el.Scroll(12));
        Assert.Equal(60, el.Scroll(3));
        Assert.Equal(50, el.Scroll(9));
    }

    [Fact]
    public void ScrollWithoutAScrollBarAnswersMinusOne()
    {
        Desk.Load(Notepad);
        ImyElement el = new Element();
        el.TouchElementByHwnd(100);
        // Neither the window nor the desktop pane holds a scroll bar, so both calls answer -1.
        Assert.Equal(-1, el.Scroll(6));
        el.SetElementByPoint(1000, 1000);             // the desktop, in no window
        Assert.Equal(-1, el.Scroll(6));
    }

    [Fact]
    public void PointOverAControlHoldsIt()
    {
        Desk.Load(Notepad);
        ImyElement el = new Element();
        Assert.Equal(1, el.SetElementByPoint(15, 15));
        Assert.Equal("ControlType.Button", el.TouchElementRole());
        // The class comes from the enclosing window, because the button has no class of its own.
        Assert.Equal("Notepad", el.TouchElementClass());
        int left = 0, right = 0, top = 0, bottom = 0;
        Assert.Equal(1, el.TouchElementLocation(ref left, ref right, ref top, ref bottom));
        // Open at 10,10 with size 80 by 20 gives left 10, right 90, top 10 and bottom 30.
        Assert.Equal(new[] { 10, 90, 10, 30 }, new[] { left, right, top, bottom });

        // Point 25,55 lies inside both the group and the check box, and the innermost element,
        // Wrap, is chosen.
        Assert.Equal(1, el.NavAccFromPoint(25, 55));
        Assert.Equal("Wrap", el.NavAccName());
        Assert.Equal("Notepad", el.NavAccClass(25, 55));

        el.SetElementByPoint(500, 500);               // beside every window: the desktop
        Assert.Equal("class-???", el.TouchElementClass());
    }
}
