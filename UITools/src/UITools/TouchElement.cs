//first try to cover mostly useful methods for controls on:
//- windowsdesktop app's window's hand-made controls 
//- windows desktop app's window standard icons
//- windows desktop enumeration on every window and querrying its controls for url
//- touch-explore foreign app's controls

using System;
using System.Windows.Automation;       // info:http://msdn.microsoft.com/en-us/library/ms750506.aspx
using System.Collections.Generic;      // info:http://msdn.microsoft.com/en-us/library/z0xs4x1h.aspx
using System.Runtime.InteropServices; // win api functions for enum wnd
using System.Text;                    // win api functions for GetClassName
using System.Windows;                // for Rect coordinates possible se
using System.Diagnostics;           // dbg outputs
using System.Windows.Forms;
using ManagedWinapi.Accessibility;

namespace UITools
{
    static partial class TouchElement
    {
        [DllImport("htmlnav.dll")]
        public static extern int IHTMLConvertToIACC(MSHTML.IHTMLElement ppvObject, ref Accessibility.IAccessible ppacc, ref int iChildStart);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern  void OutputDebugString(string message);

        [DllImportAttribute("user32.dll", EntryPoint = "GetClassNameA")]
        public static extern int GetClassName(IntPtr hwnd, StringBuilder lpClassName, int nMaxCount); 

        [DllImport("oleacc.dll")]
        public static extern UInt32 AccessibleChildren(
        Accessibility.IAccessible paccContainer, // Standard interface pointer.
        Int32 iChildStart,  // First child of interest.
        Int32 cChildren, // Number of children desired.
        [Out] object[] rgvarChildren, // Pointer to an array of // VARIANTs in which to place the returned data.
        out Int32 pcObtained); // Pointer to the number of // children returned.

        [DllImport("user32.dll")]
        static extern IntPtr WindowFromPoint(System.Drawing.Point Point);   // POINT by value, as one 64-bit argument on x64

        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessageA")]
        public static extern int RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", EntryPoint = "SendMessageTimeoutA")]
        public static extern int SendMessageTimeout(IntPtr hwnd, int msg, int wParam, int lParam, int fuFlags, int uTimeout, out int lpdwResult);

        [DllImport("OLEACC.dll")]
        public static extern int ObjectFromLresult(int lResult, ref Guid riid, int wParam, ref MSHTML.IHTMLDocument2 ppvObject);

        public const int SMTO_ABORTIFHUNG = 2;
        public static Guid IID_IHTMLDocument = new Guid("626FC520-A41E-11CF-A731-00A0C9082637");




        static AutomationElement TouchEl; // moved from func params for easier access
        public static bool NavOK = false;
        static int xpos = 0;
        static int ypos = 0;
        static bool bBusy = false;
        static AutomationElementCollection elementCollection;    // this is getting collection for non-hwnd controls
        static bool CollUpdated = false;    // if collection is updated, no need to refresh
        static int Enum_Hwnd = 0;
        static bool Enum_Caching = false;   // if this on, do not get Roles every time, only the handle window

        static int Enum_HTML_CNT = 0;   // only update the saved objects if number of HTML elements changed (even it's quite uncertain to track)
        static List<int> ElementDepthList;  // for readng out tree traversing method - for desktop controls not for acc enum

        static List<SystemAccessibleObject> AccList = null;  // the objects of that enumeration, AccVarList's child id within each
        static List<object> AccVarList = null;   // in enumeration (of controls) we need to get back that caller item could be an acc obj or integer (within obj)
                                                 // so saving the index as well

        public static void SetElementByFocus()
        {
            // AutomationElement.FocusedElement can throw when the focused element cannot be
            // reached, and the empty catch swallows that, so TouchEl keeps its previous element
            // whenever no focused element is obtained.
            AutomationElement el = null;
            try
            {
                el = AutomationElement.FocusedElement;
            }
            catch { }

            if (el != null)
            {
                TouchEl = el;
            }
        }
        public static void SetElementByHwnd(int hwnd)
        {
            // Wraps the given window handle as an automation element and makes it the current
            // element; the int is widened to IntPtr first.
            TouchEl = AutomationElement.FromHandle((IntPtr)hwnd);
        }

        public static void SetElementByPoint(int x, int y)
        {
            // AutomationElement.FromPoint takes screen coordinates and returns the element found
            // at that spot, which becomes the current element for the navigation and query methods
            // below.
            TouchEl = AutomationElement.FromPoint(new Point(x, y));
        }
        // this routine is enumerating all controls on the given window and saves the hits positioned under the point
        // for this enumeration the initial elem should be setup before that (eg. real desktop window obj by point)
        public static string ElementByPoint(int x, int y) 
        {
            // Returns the text of the element under the screen point, or an empty string when
            // nothing with text is hit; the route depends on the class names met while climbing
            // from the window under the point towards the root.
            string hit = "";
            Point TapPoint = new System.Windows.Point(x, y);
            xpos = x;
            ypos = y;

            IntPtr ptAppWin = WindowFromPoint(new System.Drawing.Point(x, y));    // because AutomationElement.FromPoint gets desktop element only
            bool bRecurse = false;  // mimo5
            bool bHTML = false;     // mimo5
            // Reset on every call so that MetroByPoint keeps its cached collection only when this
            // walk meets an Internet Explorer_Server window.
            Enum_Caching = false;

            // ENUMERATIONS  (up until these won't recurse anyway so no need to make it recursive)

            AutomationElement TouchWin = AutomationElement.FromHandle(ptAppWin);
            AutomationElement trvElem = TouchWin; // DON'T WANT TO LOOSE THE ORIGINAL ONE : TouchEl;
            // Climbs the raw view from the window under the point; the first class below that sets
            // bRecurse ends the climb, and so does running out of parents at the root.
            while (trvElem != null)
            {
                string sClass = trvElem.Current.ClassName;

                // Enum_Caching serves less querries - as Roles won't change for same window, only recollect the list on window change
                if (sClass.Equals("ImmersiveLauncher")) { bRecurse = true; }
                if (sClass.Equals("SearchPane")) { bRecurse = true; }
                if (sClass.Equals("Windows.UI.Core.CoreWindow")) { bRecurse = true; }
                // This branch does not stop the climb, and the string GetDocURL returns is
                // dropped; the call matters because it clears CollUpdated when the page's element
                // count has changed.
                if (sClass.Equals("Internet Explorer_Server")) { Enum_Caching = true; GetDocURL(ptAppWin.ToInt32()); } // no limit as it works as fast as it can - like in traditional desktop apps
                if (sClass.Equals("NativeHWNDHost")) { bRecurse = true; } // does not work for Opera yet
                if (sClass.Equals("Shell_CharmWindow")) { bRecurse = true; }
                if (sClass.Equals("Shell_Flyout")) { bRecurse = true; Debug.Print("----appbar---"); }
                if (sClass.Equals("Shell_Dialog")) { bRecurse = true; Debug.Print("----dialog---"); }
                if (sClass.Equals("IPTip_Main_Window")) { bRecurse = true; Debug.Print("----keyboard---"); }

                if (sClass.Equals("Shell_LightDismissOverlay"))
                {
                    // The overlay class short-circuits everything: the fixed marker string goes
                    // back to the caller at once, without any hit-testing and without touching
                    // TouchEl.
                    hit = "mimo"; return hit; // overlay for Shell surfaces such as Start menu
                }

                if (bRecurse || bHTML) { break; }
                // RawViewWalker shows every element, including those the control view hides, so no
                // class name on the chain is skipped; GetParent returns null above the root, which
                // ends the loop.
                trvElem = TreeWalker.RawViewWalker.GetParent(trvElem);
            }

            // Shell and immersive surfaces are hit-tested by scanning every descendant of the
            // window under the point, because a single point query does not reach into them.
            if (bRecurse) {  hit = MetroByPoint(x, y, TouchWin);  }
            else if (bHTML) { hit = HTMLByPoint(x, y, ptAppWin.ToInt32()); }
            else
            {
                // for traditional desktop apps the touch-pointed window is a simple user-made window as control
                TouchEl = AutomationElement.FromPoint(TapPoint);   // desktop is always ON
                // TouchEl was just replaced, so even a hit with no text leaves it pointing at the
                // element under the point.
                if (TouchEl != null)
                {   hit = GetElementText(TouchEl);  }
            }

            return hit;
        }



        // GetDocURL() does the same as HTMLByPoint only for getting the element count but not hit-testing
        // (this is faster for just getting this webpage entered whats the child count)
        public static string GetDocURL(int hwn)
        {
            // Returns "html" when no document is reached, or "html" plus the document's total
            // element count, for example "html 250" for a page with 250 elements.
            string eHTM = "html";

            IntPtr ptAppWin = (IntPtr)hwn;
            MSHTML.IHTMLDocument2 htmlDocument = null;
            if (!(ptAppWin.Equals(IntPtr.Zero)))
            {
                // The registered message id is the same in every process for the same string, and
                // 0 means registration failed, in which case nothing is sent.
                int htmlGetObjectMsg = RegisterWindowMessage("WM_HTML_GETOBJECT");
                int result;
                if (htmlGetObjectMsg != 0)
                {
                    // With SMTO_ABORTIFHUNG and a 1000 ms timeout the call gives up on a hung or
                    // slow window instead of blocking; a zero result then means no document is
                    // obtained.
                    SendMessageTimeout(ptAppWin, htmlGetObjectMsg, 0, 0, SMTO_ABORTIFHUNG, 1000, out result);
                    if (result != 0)
                    {
                        // Converts the lResult from the window into an IHTMLDocument2 pointer;
                        // htmlDocument stays null if that fails.
                        ObjectFromLresult(result, ref IID_IHTMLDocument, 0, ref htmlDocument);
                        if (htmlDocument == null)
                        { OutputDebugString("------- No IHTMLDocument Found!  "); }
                        else
                        {
                            OutputDebugString("-------GetDocURL  ");

                            eHTM += " " + htmlDocument.all.length.ToString();

                            // A changed element count marks the cached MetroByPoint collection
                            // stale, so the next MetroByPoint call runs FindAll again even while
                            // Enum_Caching is on.
                            if (htmlDocument.all.length != Enum_HTML_CNT)
                            {
                                CollUpdated = false;
                                Enum_HTML_CNT = htmlDocument.all.length;
                            }
                        }

                    }
                }
            }
            return eHTM; 
        }

        public static string HTMLByPoint(int x, int y, int hwn)
        {

            // Returns the inner text of the HTML element at the point, or "html" when the document
            // cannot be obtained; it reaches the document the same way as GetDocURL.
            string eHTM = "html";

            IntPtr ptAppWin = (IntPtr)hwn;
            MSHTML.IHTMLDocument2 htmlDocument = null;
            if (!(ptAppWin.Equals(IntPtr.Zero)))
            {
                int htmlGetObjectMsg = RegisterWindowMessage("WM_HTML_GETOBJECT");
                int result;
                if (htmlGetObjectMsg != 0)
                {
                    SendMessageTimeout(ptAppWin, htmlGetObjectMsg, 0, 0, SMTO_ABORTIFHUNG, 1000, out result);
                    if (result != 0)
                    {
                        ObjectFromLresult(result, ref IID_IHTMLDocument, 0, ref htmlDocument);
                        if (htmlDocument == null)
                        { OutputDebugString("------- No IHTMLDocument Found!  "); }
                        else
                        {
                            // elementFromPoint does the hit-test inside the page itself, so no
                            // automation tree walk is needed here.
                            MSHTML.IHTMLElement ihTElm = htmlDocument.elementFromPoint(x, y);
                            // Only innerText is returned; the markup, tag, class and source index
                            // that follow are written to the debugger output and nothing else.
                            eHTM = ihTElm.innerText;    // item's text
                            OutputDebugString("------- MetroByPointHTML.Doc.OK:");
                            OutputDebugString(eHTM);
                            OutputDebugString("------- innerHTML");
                            OutputDebugString(ihTElm.innerHTML);
                            OutputDebugString("------- outerHTML");
                            OutputDebugString(ihTElm.outerHTML);
                            OutputDebugString(ihTElm.tagName + " " + ihTElm.className);
                            OutputDebugString("ID." + ihTElm.sourceIndex.ToString());
                        }



                    }
                }
            }
            return eHTM;
        }

        // per sample code recreated from http://msdn.microsoft.com/en-us/library/windows/desktop/dd373640(v=vs.85).aspx
        public static string MetroByPoint(int x, int y, System.Windows.Automation.AutomationElement El_handle)
        {
            xpos = x;
            ypos = y;

            string hit = "";
            // Without caching the collection is always refetched; with caching it is reused until
            // GetDocURL reports a different element count.
            if (! Enum_Caching)
            {   CollUpdated = false;    }
            if (El_handle != null)
            {
                if (! CollUpdated)
                {
                    OutputDebugString(" - REFRESH - ");
                    // Element, Children and Descendants together take the root and its whole
                    // subtree, so the first hit-test after a refresh pays for one full walk, and
                    // later calls while CollUpdated stays true reuse it.
                    elementCollection = El_handle.FindAll(TreeScope.Element | TreeScope.Children | TreeScope.Descendants, Condition.TrueCondition);
                    
                    CollUpdated = true;
                }
                OutputDebugString(" .Metro.SearchCount:" + elementCollection.Count.ToString());
                if (elementCollection.Count > 0)
                {
                    bBusy = true;
                    // Every element is tested, and a later match with text overwrites an earlier
                    // one, so the last matching element in the collection wins; the bounds are
                    // strict, so for a rectangle from 10 to 50 across, x = 10 or x = 50 misses and
                    // x = 11 hits.
                    for (int count = 0; count < elementCollection.Count; count++)
                    {
                            //-------- does not return rect if Invoker was called with CoUninitialize and re-CoInitializeEx before getting Rect value.
                            Rect pRect = elementCollection[count].Current.BoundingRectangle;
                            if ((xpos > pRect.Left) && (xpos < pRect.Right) && (ypos > pRect.Top) && (ypos < pRect.Bottom))
                            {
                                string hitel = GetElementText(elementCollection[count]);
                                // Matches with empty text are passed over, so a named container
                                // stays the result rather than an unnamed child inside it.
                                if (hitel.Length > 0)
                                {
                                    TouchEl = elementCollection[count];
                                    hit = hitel;
                                }
                            }
                    }
                    bBusy = false;
                }
            }
            return hit;
        }





        public static int ScrollElement(int Dir)
        {
            // Returns -1 when no scroll bar is found, otherwise the scroll bar's position; a
            // direction code other than 3, 9, 6 or 12 never selects a scroll bar and so always
            // gives -1.
            int pos = -1;
            AutomationElement Scroller = null;
            OutputDebugString("---UI.Scroll----" + Dir.ToString());

            int Cap = 0;    // making it safe

            AutomationElement WindowEl = TouchEl;
            while (WindowEl != null)
            {
                // Climbs from the current element through the control view towards the nearest
                // element whose control type is Window; TouchEl itself is used when it is already
                // a window.
                if ((ControlType.Window.Id).Equals(WindowEl.Current.ControlType.Id) != true)
                {
                    WindowEl = TreeWalker.ControlViewWalker.GetParent(WindowEl);
                }
                if (WindowEl != null)
                {
                    if ((ControlType.Window.Id).Equals(WindowEl.Current.ControlType.Id) == true) //found a window for sure
                    {
                        PropertyCondition scrollBarCond = new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.ScrollBar);
                        // All scroll bars anywhere under the window, the window included, are
                        // collected and then filtered by AutomationId and direction.
                        AutomationElementCollection elementCollection = WindowEl.FindAll(TreeScope.Element | TreeScope.Children | TreeScope.Descendants, scrollBarCond);

                        if (elementCollection.Count > 0) // found some scroller - can be multiple so we have to find the one which has collapsable column
                        {
                            for (int count = 0; count < elementCollection.Count; count++)
                            {
                                // A horizontal scroll bar is picked out by its exact AutomationId;
                                // codes 3 and 9 use the first such bar in the collection.
                                if (elementCollection[count].Current.AutomationId.Equals("HorizontalScrollBar"))
                                {
                                    // Codes 6 and 12 skip horizontal bars here, so they fall to
                                    // the next scroll bar in the collection that is not
                                    // horizontal.
                                    if ((Dir != 3) && (Dir != 9)) { continue; }

                                    OutputDebugString(" .Scrolls:Horiz");
                                    Scroller = elementCollection[count];

                                    PropertyCondition buttonCond = new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Button);
                                    AutomationElementCollection buttonCollection = Scroller.FindAll(TreeScope.Element | TreeScope.Children | TreeScope.Descendants, buttonCond);
                                    for (int countb = 0; countb < buttonCollection.Count; countb++)
                                    {
                                        if (Dir == 3)
                                        {
                                            // Buttons are matched by exact Name against three
                                            // fixed strings, and every button that matches is
                                            // invoked, so two matching buttons mean two page
                                            // steps.
                                            if ((buttonCollection[countb].Current.Name.Equals("O stránku doprava")) ||
                                                (buttonCollection[countb].Current.Name.Equals("Vpřed o velkou část")) || 
                                                (buttonCollection[countb].Current.Name.Equals("Forward by large amount")))
                                            { ((InvokePattern)buttonCollection[countb].GetCurrentPattern(InvokePattern.Pattern)).Invoke(); }
                                        }

                                        if (Dir == 9)
                                        {
                                            if ((buttonCollection[countb].Current.Name.Equals("O stránku doleva")) ||
                                                (buttonCollection[countb].Current.Name.Equals("Zpět o velkou část")) ||
                                                (buttonCollection[countb].Current.Name.Equals("Back by large amount")))
                                            { ((InvokePattern)buttonCollection[countb].GetCurrentPattern(InvokePattern.Pattern)).Invoke(); }
                                        }
                                    }

                                    // Only the first horizontal scroll bar is used.
                                    break;

                                }

                                // Any scroll bar reached here is not horizontal by AutomationId,
                                // and the first one found serves codes 6 and 12.
                                if (Dir == 6 || Dir == 12)
                                {
                                    Scroller = elementCollection[count];

                                    PropertyCondition buttonCond = new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Button);
                                    AutomationElementCollection buttonCollection = Scroller.FindAll(TreeScope.Element | TreeScope.Children | TreeScope.Descendants, buttonCond);
                                    for (int countb = 0; countb < buttonCollection.Count; countb++)
                                    {
                                        if (Dir == 12)
                                        {
                                            if ((buttonCollection[countb].Current.Name.Equals("O stránku nahoru")) ||
                                                 (buttonCollection[countb].Current.Name.Equals("Zpět o velkou část")) ||
                                                 (buttonCollection[countb].Current.Name.Equals("Back by large amount")))
                                            { ((InvokePattern)buttonCollection[countb].GetCurrentPattern(InvokePattern.Pattern)).Invoke(); }
                                        }

                                        if (Dir == 6)
                                        {
                                            if ((buttonCollection[countb].Current.Name.Equals("O stránku dolů")) ||
                                                 (buttonCollection[countb].Current.Name.Equals("Vpřed o velkou část")) ||
                                                 (buttonCollection[countb].Current.Name.Equals("Forward by large amount")))
                                            {
                                                ((InvokePattern)buttonCollection[countb].GetCurrentPattern(InvokePattern.Pattern)).Invoke();
                                            }
                                        }
                                    }

                                    // Only the first matching scroll bar is used.
                                    break;

                                }
                            }
                        }
                        // The search stops at the first window reached, whether or not it holds a
                        // scroll bar; outer windows are not searched.
                        break;
                    }
                }
                if (WindowEl == null) { break; }   // past the desktop: no window
                Cap++;
                // Caps the climb at about 50 steps, so a long parent chain or a repeating one
                // cannot keep the loop going.
                if (Cap > 50) { break; }
                WindowEl = TreeWalker.ControlViewWalker.GetParent(WindowEl);
            }


            if (Scroller != null)
            {
                // The value pattern gives a raw position, which is converted to an integer and
                // returned unless the range value pattern below replaces it.
                if ((bool)Scroller.GetCurrentPropertyValue(AutomationElement.IsValuePatternAvailableProperty))
                {
                    ValuePattern patternSc = Scroller.GetCurrentPattern(ValuePattern.Pattern) as ValuePattern;
                    pos = Convert.ToInt32(patternSc.Current.Value);
                }

                // The range value pattern takes precedence. With a nonzero Maximum the result
                // becomes a percentage, for example Value 30 and Maximum 120 give 0.25 and so 25;
                // a zero Maximum leaves the raw Value.
                if ((bool)Scroller.GetCurrentPropertyValue(AutomationElement.IsRangeValuePatternAvailableProperty))
                {
                    RangeValuePattern rPtn = Scroller.GetCurrentPattern(RangeValuePattern.Pattern) as RangeValuePattern;
                    pos = Convert.ToInt32(rPtn.Current.Value);
                    if (rPtn.Current.Maximum != 0)
                    {
                        double onePercent = rPtn.Current.Value / rPtn.Current.Maximum;
                        pos = Convert.ToInt32(onePercent * 100);
                    }
                }
            }
            return pos;
        }

        public static string ElementNavig(int Dir)
        {
            // This fixed string is returned unchanged when no target element is found.
            string hit = "prázdné";
            OutputDebugString(" ElementNavig." + Dir.ToString());

            AutomationElement toel = null;
            if (TouchEl != null)
            {
                // Next in depth-first order: the first child, else the next sibling, else the next
                // sibling of the nearest ancestor that has one.
                if (Dir == 1)   // Next Navigation on same level
                {
                    toel = TreeWalker.ControlViewWalker.GetFirstChild(TouchEl);
                    if (toel == null)
                    {
                        toel = TreeWalker.ControlViewWalker.GetNextSibling(TouchEl);
                    }

                    // if not any child-sibling move up to parent next element; if found more children in this - move out in it again; if not a child-next element goto up again
                    int Cap = 0;
                    AutomationElement el = TouchEl;
                    // Climbs one ancestor per pass until some ancestor has a next sibling;
                    // reaching the root or 50 steps ends it with no target.
                    while (toel == null)
                    {
                        el = TreeWalker.ControlViewWalker.GetParent(el);
                        if (el != null)
                        {
                            toel = TreeWalker.ControlViewWalker.GetNextSibling(el);
                            if (toel != null)
                            {
                                // Reaching a window here only writes a trace line; the sibling
                                // window is still taken as the target.
                                if ((ControlType.Window.Id).Equals(toel.Current.ControlType.Id) == true) //found a window for sure
                                {
                                    OutputDebugString(" ..next.window.NavigOnWindow");
                                }
                            }
                        }
                        Cap++;
                        if (Cap > 50) { break; }
                        // Past the root there is no parent to ask: nothing is next.
                        if (el == null) { break; }
                    }
                }

                // Previous in depth-first order: the deepest last descendant of the previous
                // sibling, else the parent.
                if (Dir == -1)   // Prev Navigation on same level
                {
                    toel = TreeWalker.ControlViewWalker.GetPreviousSibling(TouchEl);
                    if (toel != null)
                    {
                        // Follows last children downwards until there are none, so the target is
                        // the final leaf of the previous sibling's subtree.
                        AutomationElement el = TreeWalker.ControlViewWalker.GetLastChild(toel);
                        while (el != null)
                        {
                            toel = el;
                            el = TreeWalker.ControlViewWalker.GetLastChild(el);
                            if (el != null)
                            { toel = el; }
                        }
                    }
                    if (toel == null)
                    {
                        // With no previous sibling, stepping back lands on the parent, which comes
                        // before the element in depth-first order.
                        toel = TreeWalker.ControlViewWalker.GetParent(TouchEl);
                    }
                }

                // Climbs the content view, not the control view, to the nearest ancestor whose
                // control type is Window; TouchEl itself is not a candidate.
                if (Dir == -10)   // Go up to the parent window
                {
                    OutputDebugString("  .Win-Top");
                    int Cap = 0;
                    AutomationElement el = TouchEl;
                    while (toel == null)
                    {
                        el = TreeWalker.ContentViewWalker.GetParent(el);
                        if (el != null)
                        {
                            if ((ControlType.Window.Id).Equals(el.Current.ControlType.Id) == true) //found a window for sure
                            {
                                toel = el;
                                break;
                            }
                        }
                        Cap++;
                        if (Cap > 50) { break; }
                        if (el == null) { break; }
                    }
                }
                
                // Finds the nearest Window, TouchEl itself included, then follows last children
                // down to the deepest one, which is the last element of that window in depth-first
                // order.
                if (Dir == 10)   // Dive down to the last child of the parent window
                {
                    OutputDebugString(" .Win-Bottom");
                    int Cap = 0;
                    AutomationElement el = TouchEl;
                    AutomationElement trvEl = TouchEl;
                    while (toel == null)
                    {
                        // A window is not moved past, so when TouchEl is already a window the
                        // descent starts from it.
                        if ((ControlType.Window.Id).Equals(el.Current.ControlType.Id) != true)
                        {
                            el = TreeWalker.ControlViewWalker.GetParent(el);
                        }
                        if (el != null)
                        {
                            if ((ControlType.Window.Id).Equals(el.Current.ControlType.Id) == true) //found a window for sure
                            {
                                OutputDebugString("  .Win-gotWin " + el.Current.Name);
                                trvEl = el; 
                                // toel keeps the last non-null element, so a window with no
                                // children becomes its own target.
                                while (trvEl != null)
                                {
                                    toel = trvEl;
                                    OutputDebugString("  .Win-LastChild " + toel.Current.Name);
                                    trvEl = TreeWalker.ControlViewWalker.GetLastChild(trvEl);
                                }
                                break;
                            }
                        }
                        Cap++;
                        if (Cap > 50) { break; }
                        if (el == null) { break; }
                    }
                }
            }
            // On success the target becomes the current element, and later navigation continues
            // from there.
            if (toel != null)
            {
                string toelT = GetElementText(toel);
                OutputDebugString("  .navig-found " + toelT);
                TouchEl = toel;
                hit = toelT;
                NavOK = true;
            }
            else
            {
                // On failure TouchEl keeps its element and the caller gets the fixed default
                // string.
                NavOK = false;
            }

            return hit;
        }
        /// <summary>
        /// Returns 1 and fills the rectangle in screen coordinates when there is a current element;
        /// otherwise returns 0 and leaves the caller's rectangle as it was.
        /// </summary>
        public static int GetElementLocation(ref Rect pRect)
        {

            int hit = 0;
            if (TouchEl != null)
            {
                pRect = TouchEl.Current.BoundingRectangle;
                hit = 1;
            }
            return hit;
        }

        public static string GetElementRole()
        {
            string role = "";
            if (TouchEl != null)
            {
                try
                {
                    // ProgrammaticName is a string such as "ControlType.Button"; any failure
                    // reading it leaves the empty string.
                    role = TouchEl.Current.ControlType.ProgrammaticName.ToString();
                }
                catch { }
            }
            return role;
        }

        public static string GetElementClass()
        {
            // Returned when no element is set, when no ancestor has a non-empty class name, or
            // when a read throws.
            string cls = "class-???";
            if (TouchEl != null)
            {
                try
                {
                    AutomationElement ctrl = TouchEl;
                    // The first element with a non-empty class name, walking up through the
                    // control view from the current element, gives the result.
                    while (ctrl != null)
                    {
                        string clsName = ctrl.GetCurrentPropertyValue(AutomationElement.ClassNameProperty) as string;
                        // A null class name throws here, and the catch ends the search with the
                        // default still in place.
                        if (clsName.Length > 0)
                        {
                            cls = clsName;
                            break;
                        } 
                        ctrl = TreeWalker.ControlViewWalker.GetParent(ctrl);
                    }
                }
                catch { }
            }
            return cls;
        }


        // this came from extraction by targeted accessible scope for a window
        // so the element might be a point-pinpointed button, check boxz, etc 
        internal static string GetElementText(AutomationElement El)
        {
            // Builds a spoken label from Name, Value and toggle or selection state, for example
            // "Volume 40" or "Wrap _checked"; it empties nothing and returns "" when none of these
            // is available.
            string txt = "";  // might be all value 
            string val_Name = "";
            string val_Value = "";
            string val_Role = "";
            string val_Class = "";
            string val_Extra = "";

            AutomationElement.AutomationElementInformation el;
            // Each property is read in its own try, so an element that fails on one property can
            // still yield the others.
            try { el = El.Current; val_Name = el.Name; }
            catch { }

            try
            {
                if ((bool)El.GetCurrentPropertyValue(AutomationElement.IsValuePatternAvailableProperty))
                {
                    ValuePattern.ValuePatternInformation cur = (El.GetCurrentPattern(ValuePattern.Pattern) as ValuePattern).Current;
                    val_Value = cur.Value.ToString();
                }
            }
            catch { }


            try
            {
                el = El.Current;
                val_Role = el.LocalizedControlType.ToString();
            }
            catch { }



            try
            {
                el = El.Current;
                val_Class = el.ClassName;
            }
            catch { }

            // For an element of class UIProperty inside a list item, the label comes from its
            // value or from the list item's name, and the role comes from the list item.
            if (val_Class.Equals("UIProperty"))
            {
                AutomationElement Parent = TreeWalker.ControlViewWalker.GetParent(El);
                if (El != Parent)
                {
                    string val_NameP = "";
                    el = Parent.Current;
                    if ((ControlType.ListItem.Id).Equals(el.ControlType.Id) == true) //found a list item
                    {
                        try { el = Parent.Current; val_NameP = el.Name; }
                        catch { }

                        // A non-empty value replaces the name and is cleared, so it is not
                        // appended twice; for value "42" the label becomes "42" and not the
                        // original name followed by "42".
                        if (val_Value.Length > 0)
                        { val_Name = val_Value; val_Value = "";
                        el = Parent.Current;
                        val_Role = el.LocalizedControlType.ToString();
                        }
                        else if (val_NameP.Length > 0)
                        {
                            val_Name = val_NameP;
                            el = Parent.Current;
                            val_Role = el.LocalizedControlType.ToString();
                        }
                    }
                }
            }

            object tgGv;
            // The availability property is checked before the pattern is requested; only
            // ToggleState.On adds a marker, so Off and Indeterminate add nothing.
            if ((bool)El.GetCurrentPropertyValue(AutomationElement.IsTogglePatternAvailableProperty))
            {
                if (El.TryGetCurrentPattern(TogglePattern.Pattern, out tgGv))
                {
                    TogglePattern.TogglePatternInformation tgPtn = (tgGv as TogglePattern).Current;
                    if (tgPtn.ToggleState == ToggleState.On)
                    {
                        val_Extra = val_Extra + "_checked";
                    }
                }
            }

            object selGv;
            // A selected item appends its marker directly after any toggle marker, so both
            // together read "_checked_selected".
            if ((bool)El.GetCurrentPropertyValue(AutomationElement.IsSelectionItemPatternAvailableProperty))
            {
                if (El.TryGetCurrentPattern(SelectionItemPattern.Pattern, out selGv))
                {
                    if ((selGv as SelectionItemPattern).Current.IsSelected)
                    {
                        val_Extra = val_Extra + "_selected";
                    }
                }
            }

            // Name first, then Value only when it differs from Name, then the markers, each joined
            // by one space; Name "40" with Value "40" gives just "40".
            if (val_Name.Length > 0)
            { txt = val_Name; }
            // This check stops a value that merely repeats the name from being spoken twice.
            if ((val_Value.Length > 0) && (! val_Value.Equals(val_Name)))
            {
                if (txt.Length > 0)  { txt = txt + " "; }
                txt = txt + val_Value;
            }
            if (val_Extra.Length > 0)
            {
                if (txt.Length > 0) { txt = txt + " "; }
                txt = txt + val_Extra;
            }

            return txt;
        }




        private static void AccTree(int Index)
        {
            string str1 = "";
            // Writes to the debugger each entry in AccList that has a non-empty name; entries
            // whose name read fails count as empty.
            int count = AccList.Count;
            OutputDebugString("AccTree " + count.ToString());
            for (int i = 0; i < count; i++)
            {
                str1 = "";

                try { str1 = AccList[i].Name; }
                catch { str1 = ""; }
                if (str1 == null) { str1 = ""; }

                if (str1.Length > 0)
                { OutputDebugString(str1); }
            }
        }
        /// <summary>
        /// Hit-tests the entries that ParseClientAreaElement stored in AccList and AccVarList and
        /// returns the name of the innermost named entry whose box holds the point, or "" when none
        /// does.
        /// </summary>
        private static string AccTreeFromPoint(int xpos, int ypos)
        {
            string str1 = "";
            int left = 0;
            int top = 0;
            int right = 0;
            int bottom = 0;

            // Sentinels that any real box fits inside, so the first named hit is always accepted
            // as nested.
            int leftPrev = -100000;
            int topPrev = -100000;
            int rightPrev = 100000;
            int bottomPrev = 100000;


            string hitAcc = "";

            int count = AccList.Count;
            OutputDebugString("---------AccTreeFromPoint-------------- " + xpos.ToString() + " " + ypos.ToString());
            for (int i = 0; i < count; i++)
            {
                str1 = "";
                // A non-null entry is a simple child id, queried through its parent's IAccessible;
                // a null entry means the object itself.
                object varI = AccVarList[i];
                if (varI != null)   // int typed
                {
                    try
                    {
                        // accLocation returns left, top, width and height, so right and bottom
                        // hold sizes until they are turned into edges below.
                        AccList[i].IAccessible.accLocation(out left, out top, out right, out bottom, varI);
                        str1 = AccList[i].IAccessible.get_accName(varI);
                    }
                    catch { str1 = ""; }
                }
                else
                {
                    try
                    {
                        int RoleI = AccList[i].RoleIndex;
                        String RoleS = AccList[i].RoleString;

                        // Buttons and graphics only add trace output; their names are handled like
                        // any other entry's.
                        if (RoleI == (int)AccessibleRole.PushButton)
                        {
                            OutputDebugString(" + Button " + AccList[i].Description);
                            string BVal = AccList[i].Value;
                            if (!string.IsNullOrEmpty(BVal)) { OutputDebugString(" + Button.Value " + BVal); }
                        }

                        if (RoleI == (int)AccessibleRole.Graphic)
                        {
                            OutputDebugString(" + graph " + AccList[i].Description);
                            string BVal = AccList[i].Value;
                            if (!string.IsNullOrEmpty(BVal)) { OutputDebugString(" + graph.Value " + BVal);}
                        }



                        str1 = AccList[i].Name;
                        if (str1 != null) { OutputDebugString(str1); } // pass all the elems which have a nice name
                        // Width and height, as accLocation gives them above: the edges follow
                        // from left and top below.
                        System.Drawing.Rectangle rect = AccList[i].Location;
                        left = rect.Left;
                        top = rect.Top;
                        right = rect.Width;
                        bottom = rect.Height;
                    }
                    catch { str1 = ""; }
                }
                // A null name counts as empty, and unnamed entries never become a hit.
                if (str1 == null) { str1 = ""; }
                OutputDebugString("Role " + AccList[i].RoleString);
                if (str1.Length > 0)
                {
                    // Turns width and height into edges; a box at left 100 with width 50 spans 100
                    // to 150.
                    right = left + right;
                    bottom = top + bottom;
                    if (((xpos > left) && (xpos < right) && (ypos > top) && (ypos < bottom)))
                    {
                        OutputDebugString(str1);
                        OutputDebugString("   - LOC:" + left.ToString() + " " + top.ToString() + " " + right.ToString() + " " + bottom.ToString());
                        OutputDebugString(" +++++++++++ LOC HIT ??");
                        bool evalHit = false;
                        // A hit replaces the current best only if its box lies inside the best box
                        // so far. Since ParseClientAreaElement stores parents before their
                        // children, deeper matches usually narrow the result.
                        if ((left >= leftPrev) && (top >= topPrev) && (right <= rightPrev) && (bottom <= bottomPrev))
                        {
                            evalHit = true;
                            OutputDebugString(" +++++++++++ LOC HIT (inside)");
                        }
                        // right side could have both (but not likely as left/top is always checked)
                        else if ((left >= leftPrev) && (top >= topPrev) && (right - rightPrev < 10) && (bottom <= bottomPrev))
                        {
                            // Allows a nested box to reach up to 9 pixels past the best box's
                            // right edge; with a best of 0,0,200,100, a box of 10,10,205,50 is
                            // accepted because 205 minus 200 is 5.
                            evalHit = true;     // right side is way smaller whilst the left or top overlap; or the deeper/smaller (child's) bottom/right surelly wins
                            OutputDebugString(" +++++++++++ LOC HIT (right - slight overlap)");
                        }
                        if (evalHit)
                        {
                            // The accepted box becomes the bound that later hits must nest in.
                            leftPrev = left;
                            topPrev = top;
                            rightPrev = right;
                            bottomPrev = bottom;
                            hitAcc = str1;

                        }

                    }
                }
            }
            return hitAcc;

        }
        /// <summary>
        /// Appends the object, then its children, to AccList, AccVarList and ElementDepthList in
        /// depth-first order, keeping the three lists index-aligned; all three must exist before
        /// the first call.
        /// </summary>
        private static void ParseClientAreaElement(StringBuilder sb, SystemAccessibleObject sao, int depth)
        {
            AccList.Add(sao);
            AccVarList.Add(null);
            ElementDepthList.Add(depth);

            int numChildren = sao.IAccessible.accChildCount;
            int numChildrenAvailable;
            // The buffer is twice the reported child count, which leaves room if the count is low;
            // unused slots stay null and are skipped.
            object[] accessibleChildren = new object[(numChildren * 2)];

            uint acCResult = AccessibleChildren(sao.IAccessible, 0, (numChildren * 2), accessibleChildren, out numChildrenAvailable);
            // 0 and 1 are the HRESULT success codes S_OK and S_FALSE, the latter when fewer
            // children came back than were requested; any other result adds no children.
            if ((acCResult == 0) || (acCResult == 1))
            {
                // A lone negative integer is an error result, not a child id, and is skipped, as in
                // ClsExplore and ClsHTML. Any other result, a lone simple child too, is walked slot
                // by slot.
                if (!((numChildrenAvailable == 1) && (accessibleChildren[0] is int) && ((int)accessibleChildren[0] < 0)))
                {
                    for (int i = 0; i < accessibleChildren.Length; i++)
                    {
                        if (accessibleChildren[i] != null)
                        {
                            try
                            {
                                // A simple child has no IAccessible of its own, so its parent is
                                // stored again beside the child id, and that id is used in later
                                // queries.
                                if (accessibleChildren[i] is int)
                                {
                                    object varValue = accessibleChildren[i];
                                    AccList.Add(sao);
                                    AccVarList.Add(varValue);
                                    ElementDepthList.Add(depth);
                                }
                                else   //Component)
                                {
                                    // A child that is a full accessible object is wrapped with
                                    // child id 0 to mean the object itself and walked recursively
                                    // one level deeper.
                                    SystemAccessibleObject sao1 = new SystemAccessibleObject((Accessibility.IAccessible)accessibleChildren[i], 0 /*CHILDID_SELF*/);
                                    ParseClientAreaElement(sb, sao1, depth + 1);
                                }
                            }
                            catch (System.InvalidCastException expCast)
                            { }       // string data
                        }
                    }
                }
            }

        }
    }
}
