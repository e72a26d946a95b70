/*
 * Tests UITools.Events, a list of events that Add fills, IsEvent and IsEventHwnd search, and Clear
 * or an overflow empties.
 */
using UITools;
using Xunit;

public class EventsTests
{
    [Fact]
    public void AddedEventsAreCountedFoundAndCleared()
    {
        var events = new Events();
        // Add returns the count after adding.
        Assert.Equal(1, events.Add(32773, 100, -4, 0, "Soubor", 9));
        Assert.Equal(2, events.Add(32774, 200, -4, 0, "Úpravy", 9));

        Assert.Equal(2, events.Count());
        Assert.True(events.IsEvent(32774));
        Assert.False(events.IsEvent(32775));
        // IsEventHwnd matches only when the event number and the window handle both agree.
        Assert.True(events.IsEventHwnd(32773, 100));
        Assert.False(events.IsEventHwnd(32773, 200));

        events.Clear();
        Assert.Equal(0, events.Count());
        Assert.False(events.IsEvent(32773));
    }

    [Fact]
    public void ListIsEmptiedOnceItHoldsMoreThanAThousand()
    {
        var events = new Events();
        for (int i = 0; i < 1001; i++) events.Add(i, 1, 0, 0, "", 0);
        Assert.Equal(1001, events.Count());

        // The limit is checked at the next Add. With 1001 held, the list is emptied, 0 is returned
        // and 5000 is not stored; the Add after that stores it as the first entry.
        Assert.Equal(0, events.Add(5000, 1, 0, 0, "", 0));
        Assert.False(events.IsEvent(5000));
        Assert.Equal(1, events.Add(5000, 1, 0, 0, "", 0));
    }
}
