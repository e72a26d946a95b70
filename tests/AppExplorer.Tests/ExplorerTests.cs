/*
 * Tests of Explorer's reading cursor, searches, table moves, entry details and the suppression
 * rules of ClsExplore.CleanElementList. ClsExplore keeps its entry list, status list and cursor
 * index in static members, so the constructor reloads the desktop and clears them before every
 * test. A test that lays out a second list clears them again first. Each test fills the list with
 * Page, then calls Explorer through ImyExplorer and checks what comes back through ref arguments
 * and through the cursor read with ClsExplore.GetElIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;
using System.Windows.Forms;
using AppExplorer;
using ManagedWinapi.Accessibility;
using Xunit;

/// <summary>
/// Reading a page lists only the pane here (oleacc's AccessibleChildren is Windows-only), so each
/// test lays the page's list out as ParseClientAreaElement and CleanElementList would, over a
/// stand-in desktop, and drives it through Explorer as the screen reader does.
/// </summary>
public class ExplorerTests
{
    /// <summary>
    /// Window 10 holds the page pane of class Internet Explorer_Server. Page looks entry names up
    /// here, and ElementLocation hands back these rects, so Odeslat reads (10, 60, 80, 24) and Domů
    /// starts at (10, 30).
    /// </summary>
    const string Desktop =
        "<Desktop><Window name='Prohlížeč' hwnd='10' rect='0,0,800,600'>" +
        "<Pane name='Stránka' class='Internet Explorer_Server' hwnd='11' rect='0,20,800,580'>" +
        "<Hyperlink name='Domů' rect='10,30,60,20'/><Button name='Odeslat' help='Odešle formulář' rect='10,60,80,24'/>" +
        "<Text name='Nadpis' rect='10,90,300,20'/></Pane></Window></Desktop>";

    readonly ImyExplorer ex;
    /// <summary>
    /// Read passes these fields by ref, so after each call they hold what GetElement gave back, and
    /// the assertions read them there.
    /// </summary>
    string info = "";
    int role, action, index, sub;

    /// <summary>
    /// Without the Clear calls, entries from the previous test would stay in the static lists that
    /// Page adds to.
    /// </summary>
    public ExplorerTests()
    {
        StandInDesktop.LoadXml(Desktop);
        ClsExplore.ElementList.Clear();
        ClsExplore.ElementStatus.Clear();
        ex = new Explorer();
        ClsExplore.SetElIndex(0);
    }

    /// <summary>
    /// Entries "Role:Name:Depth"; Acc is the desktop element of that name, else the page, whose
    /// object its simple children share.
    /// </summary>
    static void Page(params string[] entries)
    {
        // One SystemAccessibleObject per element name, so entries naming the same element, or
        // falling back to the page, reuse one object.
        var objects = new Dictionary<string, SystemAccessibleObject>();
        foreach (string entry in entries)
        {
            // The parts are role, name and depth. A name holding ':' would split wrongly, and a
            // role that is no AccessibleRole member makes Enum.Parse throw.
            string[] p = entry.Split(':');
            string el = StandInDesktop.Find(p[1]) != null ? p[1] : "Stránka";
            if (!objects.ContainsKey(el)) objects[el] = new SystemAccessibleObject(StandInDesktop.Find(el), 0);
            var role = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), p[0]);
            // The depth goes in twice, as a number and as text, and the state is read from the
            // shared object.
            ClsExplore.AddToList(objects[el], int.Parse(p[2]), p[2], p[1], (int)role, objects[el].State);
        }
        // Cleaning runs once, after the whole list is in, since an entry's status depends on its
        // neighbours, as the CleanElementListSuppressesRepeatedText rows show.
        ClsExplore.CleanElementList();
    }

    /// <summary>
    /// From the calls below: 2 jumps to the first readable entry, -2 to the last, 1 and -1 step
    /// forward and back, and 0 rereads the entry under the cursor.
    /// </summary>
    int Read(int iSelect)
    {
        return ex.GetElement(iSelect, ref info, ref role, ref action, ref index, ref sub);
    }

    [Fact]
    public void ReadingCursorPassesOverSuppressedAndEmptyEntries()
    {
        // Indices: 0 page client, 1 první část, 2 empty text, 3 Domů, 4 Odeslat, 5 Nadpis. The
        // cursor skips 0 and 2.
        Page("Client:Stránka:1", "StaticText:první část:2", "StaticText::2", "Link:Domů:2", "PushButton:Odeslat:2", "StaticText:Nadpis:2");

        Read(2);
        Assert.Equal(("první část", 1, 1), (info, index, sub));
        Read(-1);                                     // only the suppressed client before it
        Read(0);
        Assert.Equal(("první část", 1), (info, index));
        // From 1, the step forward skips the empty entry 2 and lands on the link at 3.
        Read(1);
        Assert.Equal(("Domů", 3, 0, (int)AccessibleRole.Link), (info, index, sub, role));
        Assert.Equal(0, action);                       // the link took the focus
        Assert.Same(StandInDesktop.Find("Domů"), AutomationElement.FocusedElement);
        // -2 jumps to the last entry, index 5.
        Read(-2);
        Assert.Equal(("Nadpis", 5, 1), (info, index, action));
        Read(-1);
        Assert.Equal(("Odeslat", 4), (info, index));
        // CachedDetails holds the entry last read as text: 0 name, 1 help, 2 role, 3 state and 4
        // index.
        Assert.Equal("Odešle formulář", ex.CachedDetails(1));
        Assert.Equal(((int)AccessibleStates.Focusable).ToString(), ex.CachedDetails(3));
        Read(0);
        Assert.Equal(("Odeslat", 4), (info, index));
        Read(1);
        Assert.Equal(("Nadpis", 1), (info, action));   // no focus taken: the reader speaks it
        Read(1);                                      // past the end the cursor stays
        Assert.Equal(("Nadpis", 5), (info, index));
        Assert.Equal("Nadpis", ex.CachedDetails(0));
        Assert.Equal(((int)AccessibleRole.StaticText).ToString(), ex.CachedDetails(2));
        Assert.Equal("5", ex.CachedDetails(4));

        // Page adds to the lists, so they are emptied before the second layout.
        ClsExplore.ElementList.Clear();
        ClsExplore.ElementStatus.Clear();
        Page("Client:Stránka:1", "StaticText::2");
        Assert.Equal(1, ex.DocFindFirstVisible());    // nothing readable: the cursor stays on the last entry
    }

    [Fact]
    public void ReadingAPageListsThePaneThatHoldsTheFocus()
    {
        Page("Client:Stránka:1", "StaticText:první část:2", "Link:Domů:2", "StaticText:Nadpis:2");
        // This leaves the cursor on index 3, which the end of the test checks after the list
        // shrinks.
        Read(-2);
        StandInDesktop.Find("Prohlížeč").SetFocus();
        Assert.Equal(0, ex.GetDocument(10, ref info));
        Assert.Equal("načteno 4", ex.GetInfo());      // no page there: the list stays

        // Focus inside the pane (hwnd 11) makes GetDocument list the page again, and here that
        // yields just the pane as entry 0.
        StandInDesktop.Find("Domů").SetFocus();
        ex.GetDocument(10, ref info);
        Assert.Equal("načteno 1", ex.GetInfo());
        int r = 0, state = 0, depth = 0;
        ex.GetDocumentElement(0, ref info, ref r, ref state, ref depth);
        Assert.Equal("Stránka", info);
        Read(1);                                      // the entry last read lies past the new list
        Assert.Equal(3, index);
    }

    [Fact]
    public void FindElementAndFindElementTextSearchBothWaysAndStayWhenNothingIsFound()
    {
        // Indices: 1 link Domů, 2 button, 3 link with no name whose deeper entry 4 holds Kontakt,
        // 5 konec.
        Page("Client:Stránka:1", "Link:Domů:2", "PushButton:Odeslat:2", "Link::2", "StaticText:Kontakt:3", "StaticText:konec:2");
        int act = -1;

        // The second argument sets the direction: 1 searches forward from the cursor, -1 back.
        ex.FindElement("link", 1, ref info, ref act);
        Assert.Equal(("Domů", 1, 2), (info, ClsExplore.GetElIndex(), act));   // focusable: focus requested
        ex.FindElement("link", 1, ref info, ref act);
        Assert.Equal(("Kontakt", 3), (info, ClsExplore.GetElIndex()));       // empty name: the children's text
        ex.FindElement("button", -1, ref info, ref act);
        Assert.Equal(("Odeslat", 2), (info, ClsExplore.GetElIndex()));
        // From 2 back, the first link is Domů at 1. The second call finds none before it, and the
        // cursor stays at 1.
        ex.FindElement("link", -1, ref info, ref act);
        ex.FindElement("link", -1, ref info, ref act);
        Assert.Equal(("Domů", 1), (info, ClsExplore.GetElIndex()));

        // With the first flag false the match ignores case, so 'KONT' finds Kontakt at 4, and a
        // hit returns 0. The last flag picks forward (true) or back (false), as the 'dom' search
        // from 4 back to 1 shows.
        Assert.Equal(0, ex.FindElementText("KONT", false, true, ref info));
        Assert.Equal(("Kontakt", 4), (info, ClsExplore.GetElIndex()));
        // With the first flag true, the same search from 4 finds nothing, and the cursor stays at
        // 4.
        ex.SetHook(true, 4096);
        Assert.Contains("PlaySound", Desk.Stdout(() => ex.FindElementText("KONT", true, true, ref info)));
        Assert.Equal(4, ClsExplore.GetElIndex());
        ex.SetHook(false, 4096);                       // the not-found sound goes only with the hook on
        Assert.DoesNotContain("PlaySound", Desk.Stdout(() => ex.FindElementText("KONT", true, true, ref info)));
        Assert.Equal(0, ex.FindElementText("dom", false, false, ref info));
        Assert.Equal(("Domů", 1), (info, ClsExplore.GetElIndex()));
        // Back from 1 there is no Kontakt, so the call returns -1 and the cursor stays.
        Assert.Equal(-1, ex.FindElementText("Kontakt", false, false, ref info));
        Assert.Equal(1, ClsExplore.GetElIndex());
    }

    [Fact]
    public void ListElementNamesEveryEntryOfTheType()
    {
        // Of three Link entries, only two are named: Domů and, for the unnamed link at 3, its
        // child text Kontakt. The unnamed link at 5, which has no deeper entry, is not counted.
        // Each name ends with '\n'.
        Page("Client:Stránka:1", "Link:Domů:2", "PushButton:Odeslat:2", "Link::2", "StaticText:Kontakt:3", "Link::2", "StaticText:konec:2");
        Assert.Equal(2, ex.ListElement("link", ref info));
        Assert.Equal("Domů\nKontakt\n", info);
        // With no radio entries the count is 0 and info is emptied.
        Assert.Equal(0, ex.ListElement("radio", ref info));
        Assert.Equal("", info);
    }

    [Fact]
    public void TableNavigMovesBetweenCellsAndStopsAtTheEdges()
    {
        // Indices: 0 table, rows at 1 and 4, cells A1 2, B1 3, 5 (text A2 at 6), B2 7, and 8
        // outside the table. The key codes are the Windows arrow keys: 37 left, 38 up, 39 right,
        // 40 down.
        Page("Table::1", "Row::2", "Cell:A1:3", "Cell:B1:3", "Row::2", "Cell::3", "StaticText:A2:4", "Cell:B2:3", "StaticText:mimo:1");
        ClsExplore.SetElIndex(2);

        Assert.Equal(0, ex.TableNavig(39, ref info));
        Assert.Equal(("B1", 3), (info, ClsExplore.GetElIndex()));
        Assert.Equal(0, ex.TableNavig(40, ref info));
        Assert.Equal("B2", info);
        // Left from B2 reaches the unnamed cell at 5, which reads as its text A2.
        Assert.Equal(0, ex.TableNavig(37, ref info));
        Assert.Equal(("A2", 5), (info, ClsExplore.GetElIndex()));
        // In the left column and on the last row nothing moves: each call returns -1 and the
        // cursor stays at 5.
        Assert.Equal(-1, ex.TableNavig(37, ref info));
        Assert.Equal(-1, ex.TableNavig(40, ref info));
        Assert.Equal(5, ClsExplore.GetElIndex());
        Assert.Equal(0, ex.TableNavig(38, ref info));
        Assert.Equal("A1", info);

        // Entry 8 lies outside the table, so moves from it fail.
        ClsExplore.SetElIndex(8);
        Assert.Equal(-1, ex.TableNavig(39, ref info));
    }

    [Fact]
    public void DetailsLocationAndActionsOfAnEntry()
    {
        // Indices: 1 link, 2 its text at depth 3, 3 button, 4 text, 5 konec. Index 6 is past the
        // end.
        Page("Client:Stránka:1", "Link:Domů:2", "StaticText:Domů:3", "PushButton:Odeslat:2", "StaticText:Nadpis:2", "StaticText:konec:1");
        string name = "", value = "", attribs = "", srole = "";
        int r = 0, state = 0, x = 0, y = 0, w = 0, h = 0;

        ex.ElementDetails(3, ref name, ref value, ref attribs, ref srole, ref r, ref state);
        // The value text joins the index and the role number; 43 is AccessibleRole.PushButton.
        Assert.Equal(("Odeslat", "3 role 43", (int)AccessibleRole.PushButton), (name, value, r));

        Assert.Equal(0, ex.ElementLocation(3, ref x, ref y, ref w, ref h));
        Assert.Equal((10, 60, 80, 24), (x, y, w, h));
        // Index 6 lies past the last entry (5) and returns -1.
        Assert.Equal(-1, ex.ElementLocation(6, ref x, ref y, ref w, ref h));
        // An index of -1 reads the entry under the cursor, set to 1 here, so Domů's (10, 30) comes
        // back.
        ClsExplore.SetElIndex(1);
        ex.ElementLocation(-1, ref x, ref y, ref w, ref h);
        Assert.Equal((10, 30), (x, y));

        int depth = 0;
        Assert.Equal(0, ex.GetDocumentElement(2, ref info, ref r, ref state, ref depth));
        Assert.Equal(("Domů", 3), (info, depth));
        Assert.Equal(-1, ex.GetDocumentElement(6, ref info, ref r, ref state, ref depth));

        var acts = new List<int>();
        foreach (int i in new[] { 1, 2, 3, 4 })
        {
            // ElementAction moves the cursor to the entry it acts on and returns 0.
            // CheckElementAction then reports whether that entry has an action.
            Assert.Equal(0, ex.ElementAction(i, 0));
            Assert.Equal(i, ClsExplore.GetElIndex());
            acts.Add(ex.CheckElementAction());
        }
        Assert.Equal(new[] { 1, 1, 1, 0 }, acts);       // link, inside a link, button, text
        Assert.Equal(-1, ex.ElementAction(6, 1));
    }

    [Theory]
    [InlineData("Client:Stránka:1|StaticText:x:2", "01")]
    [InlineData("ListItem:Domů Kontakt:1|StaticText:Domů:2|StaticText:Kontakt:2|StaticText:x:1", "0111")]
    [InlineData("ListItem:Domů:1|StaticText:Domů:2|StaticText:x:1", "101")]
    [InlineData("Grouping:Odeslat formulář:1|StaticText:formulář:2|StaticText:x:1", "011")]
    [InlineData("Link:Domů:1|StaticText:Domů:2|StaticText:x:1", "011")]
    [InlineData("StaticText:Jméno:1|Text:Jméno:2|StaticText:x:1", "101")]
    [InlineData("CheckButton:Souhlas:3|Cell::2|StaticText:Souhlas:3|Text:Souhlas:3|StaticText:x:1", "10001")]
    [InlineData("CheckButton:Souhlas:2|StaticText:Souhlas:2|StaticText:x:1", "101")]
    [InlineData("StaticText:Jméno:3|Cell::2|Text:Jméno:3|StaticText:x:1", "1001")]
    [InlineData("Cell:Cena 100:1|Text:100:2|StaticText:x:1", "011")]
    [InlineData("Cell: :1|Text:\u00a0:2|StaticText:x:1", "011")]
    [InlineData("Pane:Hledat:1|Text:Hledat:2|StaticText:x:1", "011")]
    [InlineData("Text:Více o nás:1|Link:Více:2|StaticText:x:1", "011")]
    [InlineData("Text:A:1|Text:A:2|StaticText:x:1", "011")]
    [InlineData("Text:Menu:1|Grouping:Menu:1|StaticText:x:1", "011")]
    public void CleanElementListSuppressesRepeatedText(string entries, string status)
    {
        // After Page cleans the list, ElementStatus holds one '0' or '1' per entry, and '0' marks
        // an entry the reader passes over, like the page client in the first row. A list item
        // named 'Domů' is kept and its child repeating the name is dropped ('101'). 'Domů
        // Kontakt', spread over two children, is dropped and both children are kept ('0111').
        Page(entries.Split('|'));
        Assert.Equal(status, string.Concat(ClsExplore.ElementStatus));
    }
}
