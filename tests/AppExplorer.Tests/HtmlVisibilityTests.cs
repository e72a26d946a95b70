/*
 * Tests ClsHTML's visibility check, and what it keeps of earlier element and page state, using
 * fake MSHTML objects built on RealProxy. Element builds a page element whose computed style
 * starts visible: auto sizes and offsets, display block and visibility inherit. Each test then
 * changes values in that style table. Visible calls IsHTMLElementVisible through reflection
 * because its parameter type cannot be named here. The last test writes ClsHTML's static fields
 * ThisElem and document directly, then checks that a failed lookup does not fall back on them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Automation;
using AppExplorer;
using ManagedWinapi.Accessibility;
using Xunit;

/// <summary>
/// The MSHTML interfaces are embedded interop types that no other assembly can name, so a page
/// element is a proxy that answers their property reads from a table.
/// </summary>
public class HtmlVisibilityTests
{
    /// <summary>
    /// CanCastTo always answers true, so the transparent proxy can be cast to any MSHTML interface
    /// the code asks for. Invoke strips a 'get_' prefix and returns the table's value for that
    /// name. A name absent from the table, which includes every setter and method call, returns
    /// null.
    /// </summary>
    class Fake : RealProxy, IRemotingTypeInfo
    {
        public readonly Dictionary<string, object> Props = new Dictionary<string, object>();
        public Fake() : base(Html("IHTMLElement")) { }
        public string TypeName { get; set; }
        public bool CanCastTo(Type t, object o) { return true; }
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object v;
            Props.TryGetValue(call.MethodName.Replace("get_", ""), out v);
            return new ReturnMessage(v, null, 0, null, call);
        }
    }

    /// <summary>
    /// The type is looked up by name in ClsHTML's assembly, where the embedded types live; an
    /// absent name gives null.
    /// </summary>
    static Type Html(string name) { return typeof(ClsHTML).Assembly.GetType("MSHTML." + name); }

    static Fake Element(object parent = null)
    {
        var style = new Fake();
        foreach (var p in new[] { "left", "top", "width", "height" }) style.Props[p] = "auto";
        style.Props["display"] = "block";
        style.Props["visibility"] = "inherit";
        var e = new Fake();
        // currentStyle and style lead to one table, so an edit through Style(e) is what the code
        // reads as the computed style.
        e.Props["currentStyle"] = style.GetTransparentProxy();
        // A null parent ends any walk up the ancestors.
        e.Props["parentElement"] = parent;
        e.Props["style"] = style;
        return e;
    }

    static bool Visible(Fake e)
    {
        return (bool)typeof(ClsHTML).GetMethod("IsHTMLElementVisible").Invoke(null, new[] { e.GetTransparentProxy() });
    }

    static Dictionary<string, object> Style(Fake e) { return ((Fake)e.Props["style"]).Props; }

    /// <summary>
    /// A large negative left offset on its own keeps the element visible; the next test shows that
    /// both offsets negative hide it.
    /// </summary>
    [Theory]
    [InlineData("visibility", "hidden", false)]
    [InlineData("display", "none", false)]
    [InlineData("width", "0px", false)]
    [InlineData("height", "0px", false)]
    [InlineData("left", "-9999px", true)]
    public void OneStyleDecides(string property, string value, bool visible)
    {
        var e = Element();
        Style(e)[property] = value;
        Assert.Equal(visible, Visible(e));
    }

    [Fact]
    public void BothOffsetsNegativeMoveTheElementOffThePage()
    {
        var e = Element();
        Style(e)["left"] = "-9999px";
        Style(e)["top"] = "-10px";
        Assert.False(Visible(e));
    }

    [Fact]
    public void AHiddenAncestorHidesTheElement()
    {
        var hidden = Element();
        Style(hidden)["display"] = "none";
        // The hidden element is the grandparent: e's parent is a plain visible element whose own
        // parent is hidden.
        var e = Element(Element(hidden.GetTransparentProxy()).GetTransparentProxy());
        Assert.False(Visible(e));
    }

    [Fact]
    public void AFailedConversionOrAWindowWithoutAPageKeepsNothingOfAnEarlierOne()
    {
        StandInDesktop.LoadXml("<Desktop><Button name='OK'/></Desktop>");
        var ok = new SystemAccessibleObject(StandInDesktop.Find("OK"), 0);   // htmlnav.dll can't convert it here
        var earlier = Element();
        earlier.Props["tagName"] = "INPUT";
        earlier.Props["sourceIndex"] = 7;
        // ThisElem is set again before each call, so every call starts with the earlier INPUT
        // element (source index 7) in place, and neither result may come from it.
        var thisElem = typeof(ClsHTML).GetField("ThisElem");

        thisElem.SetValue(null, earlier.GetTransparentProxy());
        Assert.Equal(0, ClsHTML.SourceIndex(ok));
        thisElem.SetValue(null, earlier.GetTransparentProxy());
        Assert.EndsWith("no element ", ClsHTML.GetElementTagName(ok));

        var all = new Fake();
        all.Props["length"] = 5;
        var page = new Fake();
        page.Props["all"] = all.GetTransparentProxy();
        typeof(ClsHTML).GetField("document").SetValue(null, page.GetTransparentProxy());
        // The fake page reports five elements, yet LoadDoc returns 0.
        Assert.Equal(0, ClsHTML.LoadDoc(IntPtr.Zero));   // a window with no page
    }
}
