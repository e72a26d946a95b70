/*
 * Tests what Element reports about the focused element, its list and its ancestors in the Settings
 * dialog, where Desk.Load puts the focus on the Green list item. Moving the focus with
 * StandInDesktop.SetFocus switches the subject of the later calls.
 */
using System.Windows.Automation;
using UITools;
using Xunit;

public class FocusTests
{
    /// <summary>
    /// Only the window and the Owner edit carry a class and a handle, while Green has help text and
    /// a rect of its own.
    /// </summary>
    const string Settings =
        "<Window name='Settings' class='#32770' hwnd='300' rect='0,0,400,300'>" +
        "  <List name='Colors'>" +
        "    <ListItem name='Red' selected='true'/>" +
        "    <ListItem name='Green' selected='false' focused='true' help='A colour' rect='10,30,100,20'/>" +
        "    <ListItem name='Blue' selected='true'/>" +
        "  </List>" +
        "  <Edit name='Owner' class='Edit' hwnd='301' value='Eva'/>" +
        "</Window>";

    [Fact]
    public void FocusedElementIsDescribed()
    {
        Desk.Load(Settings);
        ImyElement el = new Element();
        Assert.Equal("Green", el.FocusedElementName());
        // Green has no class or handle of its own, and these calls return the window's #32770 and
        // 300.
        Assert.Equal("#32770", el.FocusedElementClassName());
        Assert.Equal(300, el.FocusedElementHwnd());
        Assert.Equal("Green", el.FocusedElementInfo());
        string help = "";
        Assert.Equal(1, el.FocusedElementHelp(ref help));
        Assert.Equal("A colour", help);
        int x = 0, y = 0, w = 0, h = 0;
        Assert.Equal(1, el.FocusedElementRect(ref x, ref y, ref w, ref h));
        Assert.Equal(new[] { 10, 30, 100, 20 }, new[] { x, y, w, h });
        string role = "", state = "";
        Assert.Equal("Green", el.ElementFromFocus(ref role, ref state));
        Assert.Equal("list item", role);
        // Green is not selected, so its state text is empty.
        Assert.Equal("", state);

        StandInDesktop.SetFocus(StandInDesktop.Find("Owner"));   // a field with its own class and handle
        string name = "", value = "";
        Assert.Equal(1, el.FocusedElementAbout(ref name, ref value, ref role, ref state));
        Assert.Equal(new[] { "Owner", "Eva", "edit", "" }, new[] { name, value, role, state });
        Assert.Equal("Eva", el.FocusedElementValue());
        Assert.Equal("Edit", el.FocusedElementClassName());
        Assert.Equal(301, el.FocusedElementHwnd());
    }

    [Fact]
    public void ListOfTheFocusedItemIsCountedAndItsSelectionListed()
    {
        Desk.Load(Settings);
        ImyElement el = new Element();
        // The count is the three items of Colors, whether the focus is on an item or on the list
        // itself; from the Owner edit it is 0.
        Assert.Equal(3, el.FocusedListCount());
        // Only the selected items are listed, joined by '\n' with none after the last.
        Assert.Equal("Red\nBlue", el.SelectionInfo());
        // Green is unselected, so 0.
        Assert.Equal(0, el.ListItemState());

        StandInDesktop.SetFocus(StandInDesktop.Find("Colors"));
        Assert.Equal(3, el.FocusedListCount());
        StandInDesktop.SetFocus(StandInDesktop.Find("Owner"));
        Assert.Equal(0, el.FocusedListCount());
    }

    [Fact]
    public void ItemStateFlagsAddUp()
    {
        Desk.Load("<Tree><TreeItem name='Fruit' selected='true' toggle='on' expanded='true' focused='true'/></Tree>");
        ImyElement el = new Element();
        // Selected, toggled on and expanded together give 7, while the state text names only
        // checked and selected.
        Assert.Equal(7, el.ListItemState());
        string role = "", state = "";
        el.ElementFromFocus(ref role, ref state);
        Assert.Equal("_checked_selected", state);
    }

    [Fact]
    public void ActiveObjectClimbsFromTheFocusedElement()
    {
        Desk.Load(Settings);
        ImyElement el = new Element();
        string name = "", value = "", role = "", state = "";
        int hwnd = 0;
        // Climbing 2 levels from Green passes Colors and reaches the Settings window, handle 300.
        // Climbing 4 levels fails and gives 0.
        Assert.Equal(1, el.ActiveObjectInfo2(2, ref name, ref value, ref role, ref state, ref hwnd));
        Assert.Equal(new[] { "Settings", "window" }, new[] { name, role });
        Assert.Equal(300, hwnd);
        Assert.Equal(0, el.ActiveObjectInfo(4, ref name, ref value, ref role, ref state));

        // One level up is Colors. Fields 0 to 5 give its name, an empty value, role 'list', an
        // empty state, the class #32770 and an empty last field, and id is the List control type
        // for each.
        string[] expected = { "Colors", "", "list", "", "#32770", "" };
        for (int field = 0; field < expected.Length; field++)
        {
            string s = "?";
            int id = 0;
            Assert.Equal(1, el.ActiveObjectDetail(1, field, ref s, ref id));
            Assert.Equal(expected[field], s);
            Assert.Equal(ControlType.List.Id, id);
        }
    }
}
