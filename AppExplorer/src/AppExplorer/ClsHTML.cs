/*
 * Bridges Windows accessibility objects and window handles to the MSHTML page model. Accessible
 * objects are turned into IHTMLElement through IACCConvertToIHTML and then queried for their tag,
 * markup, source index, visibility or page URL, or are scrolled or focused. Windows are turned
 * into IHTMLDocument2 by sending the registered WM_HTML_GETOBJECT message and passing the reply to
 * ObjectFromLresult. EnumHTMLDoc and EnumHTMLDocFromEvent create a new Docs list, which GetDocElem
 * and the recursive parsers append to and GetHTMLDoc reads, so one of them must run first.
 * LoadDoc, GetLine and GetElement set the cached document that GetActiveElement reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Automation;
using System.Runtime.InteropServices;
using MSHTML;
using Accessibility;
using System.Linq;
using ManagedWinapi.Accessibility;
using System.Windows.Forms;

namespace AppExplorer
{
    /// <summary>
    /// All state is static and shared between calls. document holds the last page fetched through
    /// WM_HTML_GETOBJECT (null when the window last asked supplied none), and Docs holds the last
    /// enumeration. Calls must not overlap.
    /// </summary>
    public static class ClsHTML
    {
        /// <summary>
        /// Flag for SendMessageTimeout: the call returns without waiting out the timeout when the
        /// target thread is hung.
        /// </summary>
        public const int SMTO_ABORTIFHUNG = 0x2;

        /// <summary>
        /// Callback shape for EnumChildWindows; lParam is passed by reference so the callback can
        /// write back through it.
        /// </summary>
        public delegate int EnumProc(IntPtr hWnd, ref IntPtr lParam);
        /// <summary>
        /// MSAA state bit flags, tested against an accessible object's state mask.
        /// </summary>
        const int STATE_SYSTEM_LINKED = 0x400000;
        const int STATE_SYSTEM_READONLY = 0x40;
        const int STATE_SYSTEM_CHECKED = 0x10;
        const int STATE_SYSTEM_FOCUSED = 0x4;
        const int STATE_SYSTEM_FOCUSABLE = 0x100000;

        /// <summary>
        /// MSAA role numbers as get_accRole and RoleIndex report them; ParseDoc and
        /// EnumHTMLDocFromEvent compare against ROLE_SYSTEM_PANE.
        /// </summary>
        const int ROLE_SYSTEM_PANE = 0x10;
        const int ROLE_SYSTEM_TEXT = 0x2a;
        const int ROLE_SYSTEM_PUSHBUTTON = 0x2b;
        const int ROLE_SYSTEM_CHECKBUTTON = 0x2c;
        const int ROLE_SYSTEM_RADIOBUTTON = 0x2d;
        const int ROLE_SYSTEM_STATICTEXT = 0x29;
        const int ROLE_SYSTEM_LIST = 0x21;
        const int ROLE_SYSTEM_LISTITEM = 0x22;
        const int ROLE_SYSTEM_GRAPHIC = 0x28;
        const int ROLE_SYSTEM_LINK = 0x1e;

        /// <summary>
        /// Interface id passed by ref to ObjectFromLresult to ask for the page interface.
        /// </summary>
        public static Guid IID_IHTMLDocument =
             new Guid("626FC520-A41E-11CF-A731-00A0C9082637");

        /// <summary>
        /// Written by documentFromDOM and DocElementCount; documentFromDOM clears it first,
        /// DocElementCount does not.
        /// </summary>
        public static IHTMLDocument2 document = null;
        /// <summary>
        /// The page's focused element as last read by GetLine.
        /// </summary>
        public static IHTMLElement ActElem = null;
        /// <summary>
        /// ThisElem is shared by every method that converts an accessible object, so it holds the
        /// element from the most recent conversion in any of them, or null when that one failed.
        /// </summary>
        public static IHTMLElement ThisElem = null;

        /// <summary>
        /// Created anew by EnumHTMLDoc and EnumHTMLDocFromEvent; GetDocElem and ParseHTMLDoc add to
        /// it, so calling them while it is null throws.
        /// </summary>
        public static List<IHTMLDocument2> Docs = null;
        public static List<string> Results = null;
        public static List<int> Keys = null;

        private static int ListLevelEnum = 0; ///////////////
        private static int refListLevel = 0;  ///////////////

        private static int ParseLinkDepth = 0; ///////////////
        /// <summary>
        /// Number of documents ParseHTMLDoc visited during the current GetDocument call; reset at
        /// its start.
        /// </summary>
        private static int CntHTMLDoc = 0; ///////////////
        private static string ParseLinkName = ""; ///////////////

        /// <summary>
        /// Fills rgvarChildren with entries that are either IAccessible objects or Int32 child ids;
        /// pcObtained gets the number filled.
        /// </summary>
        [DllImport("oleacc.dll", EntryPoint = "AccessibleChildren")]
        public static extern uint
              AccessibleChildren(Accessibility.IAccessible paccContainer, int iChildStart,
                int cChildren, [Out]Object[] rgvarChildren, out int pcObtained);

        /// <summary>
        /// Gives the accessible object that raised a WinEvent, plus the child id within it in
        /// pvarChild.
        /// </summary>
        [DllImport("oleacc.dll")]
        public static extern uint AccessibleObjectFromEvent(IntPtr hwnd,
           uint dwObjectID, uint dwChildID,
           out Accessibility.IAccessible ppacc, [MarshalAs(UnmanagedType.Struct)] out object pvarChild
        );

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static
        extern int GetClassName(IntPtr hwnd,
                                System.Text.StringBuilder lpClassName,
                                int nMaxCount);
        [DllImport("user32.dll")]
        public static extern int EnumChildWindows(IntPtr hWndParent,
                                EnumProc lpEnumFunc,
                                ref IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int
        RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int
        SendMessageTimeout(IntPtr hwnd,
                                    int msg,
                                    int wParam,
                                    int lParam,
                                    int fuFlags,
                                    int uTimeout,
                                    out int lpdwResult);

        /// <summary>
        /// Turns the LRESULT of WM_HTML_GETOBJECT into a page object of the interface named by
        /// riid.
        /// </summary>
        [DllImport("OLEACC.dll", EntryPoint = "ObjectFromLresult")]
        public static extern int
        ObjectFromLresult(int lResult,
                          ref Guid riid,
                          int wParam,
                          ref IHTMLDocument2 ppvObject);

        /// <summary>
        /// Writes the page element behind an accessible object into ppvObject; callers treat a
        /// non-null element as success and, where they check it, a return of 0.
        /// </summary>
        [DllImport("htmlnav.dll")]
        public static
            extern
           int IACCConvertToIHTML(Accessibility.IAccessible ppacc, ref IHTMLElement ppvObject);

        //////////////////////////////////////////////////////
        public static int SourceIndex(SystemAccessibleObject ao)
        {
            // Stays 0 when the object has no page element, so 0 is returned both on failure and
            // for an element whose sourceIndex is 0.
            int Ret = 0;

            // Cleared first so a failed conversion leaves null rather than the element from an
            // earlier call.
            ThisElem = null;
            try
            {
                IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
            }

            if (ThisElem != null)
            {
                Ret = ThisElem.sourceIndex;
            }
            return Ret;
        }
        //////////////////////////////////////////////////////
        public static int GetDocElem(SystemAccessibleObject ao)
        {
            int Ret = 0;
            // Uses a local element, so unlike the other converters this leaves ThisElem untouched.
            IHTMLElement aElem = null;


            try
            {
                IACCConvertToIHTML(ao.IAccessible, ref aElem);
            }
            catch (SystemException sysE)
            {
            }

            if (aElem != null)
            {
                IHTMLDocument2 aDoc = null;
                try
                {
                    // The element's document property is cast to the page interface; a failure
                    // here is logged and the element is skipped.
                    aDoc = (IHTMLDocument2)aElem.document;
                }
                catch (Exception X)
                {
                    ClsDebug.Print("ACCEXP.GetDocElem.err " + X.Message);
                }

                if (aDoc != null)
                {
                    ClsDebug.Print("ACCEXP.GetDocElem: " + aDoc.title + " items:" + aDoc.all.length);
                    // Docs must already exist, so an enumeration has to have created the list.
                    Docs.Add(aDoc);
                    // 1 tells callers one more document went into Docs; they add these up as a
                    // count.
                    Ret = 1;
                }
                else
                {
                    ClsDebug.Print("ACCEXP.GetDocElem.Doc NULL");
                }
            }
            return Ret;
        }
        //////////////////////////////////////////////////////
        public static int ReleaseDocs()
        {
            foreach (IHTMLDocument2 aDoc in Docs)
            {
            }
            return 0;
        }
        //////////////////////////////////////////////////////
        public static string Scroll(SystemAccessibleObject ao)
        {
            // Always "", whether or not the element was found.
            string Ret = "";


            ThisElem = null;
            try
            {
                IACCConvertToIHTML(ao.IAccessible, ref ThisElem);

            }
            catch (SystemException sysE)
            {
            }

            if (ThisElem != null)
            {
                // Type.Missing leaves the optional alignment argument unset, so the page's default
                // alignment applies.
                ThisElem.scrollIntoView(Type.Missing);
            }
            return Ret;
        }
        //////////////////////////////////////////////////////
        public static string SetActive(SystemAccessibleObject ao)
        {
            string Ret = "";

            ThisElem = null;
            try
            {
                IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
            }

            if (ThisElem != null)
            {
                // Focus errors are swallowed; the result is "" either way.
                try
                {
                    ((IHTMLElement2)ThisElem).focus();
                }
                catch
                {
                }
            }
            return Ret;
        }

        //////////////////////////////////////////////////////
        /// <summary>
        /// The URL of the page that holds the object, and its title in Title; "" when the object
        /// is no page element.
        /// </summary>
        public static string GetDocUrl(SystemAccessibleObject ao, ref string Title)
        {
            string Ret = "";

            OutputDebugString("APPACC.GetDocUrl");

            ThisElem = null;
            try
            {
                IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
            }

            if (ThisElem != null)
            {
                // Climbs parentElement to the topmost ancestor and reads the document from that
                // root.
                IHTMLElement aRoot = ThisElem;
                IHTMLElement aPar = ThisElem.parentElement;
                while (aPar != null)
                {
                    aRoot = aPar;
                    aPar = aPar.parentElement;
                }
                // Title is written only on this path; when no element is found it keeps the
                // caller's value.
                IHTMLDocument2 aDoc = (IHTMLDocument2)aRoot.document;
                Ret = aDoc.url;
                Title = aDoc.title;
            }
            return Ret;
        }
        //////////////////////////////////////////////////////
        public static int GetElementLocation(SystemAccessibleObject ao)
        {
            // 1 unless the element was found and its offsetTop is 0; a failed conversion also
            // yields 1.
            int Ret = 1;

            ThisElem = null;
            try
            {
                IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
            }

            if (ThisElem != null)
            {
                if (ThisElem.offsetTop == 0)
                {
                    Ret = 0;
                }
                IHTMLElement aPar = ThisElem.parentElement;

                while (aPar != null)
                {
                    aPar = aPar.parentElement;
                }
            }
            return Ret;
        }
        //////////////////////////////////////////////////////
        public static string GetElementTagName(
              SystemAccessibleObject ao)
        {
            string Ret = "";
            // IACCConvertToIHTML status; anything but 0 counts as failure even with an element
            // returned.
            int Err = 0;

            //////////////

            ThisElem = null;
            try
            {
                Err = IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
                // On an exception Err stays 0 but ThisElem stays null, so the else branch adds to
                // this text, giving "ERR:<message>no element ".
                Ret += "ERR:" + sysE.Message;
            }

            if ((Err == 0) && (ThisElem != null))
            {
                Ret = ThisElem.tagName;
            }
            else
            {
                Ret += "no element ";
            }
            return Ret;
        }

        //////////////////////////////////////////////////////
        public static int LoadDoc(IntPtr hWnd)
        {
            int Ret = 0;

            // Replaces the cached document, or sets it to null when the window gives none.
            documentFromDOM(hWnd);

            if (document != null)
            {
                // all.length counts every element in the page; 0 means no page was obtained.
                Ret = document.all.length;
            }

            return Ret;
        }
        //////////////////////////////////////////////////////
        public static string GetActiveElement(ref int Index)
        {
            string Ret = "";

            // Reads the cached document without refreshing it, so LoadDoc or GetLine for the right
            // window must come first.
            if (document != null)
            {
                IHTMLElement aItem = document.activeElement;
                if (aItem != null)
                {
                    Ret = aItem.innerHTML;
                    // Index is left unchanged when no element has the focus.
                    Index = aItem.sourceIndex;
                }
            }
            return Ret;
        } //GetActiveElement


        //////////////////////////////////////////////////////

        public static bool IsElementVisible(SystemAccessibleObject ao)
        {
            int Err = 0;
            // Starts true, so a failed conversion reports the object as visible.
            bool isVisible = true;

            //////////////

            ThisElem = null;
            try
            {
                Err = IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
            }

            if ((Err == 0) && (ThisElem != null))
            {
                // The element counts as hidden if it or any ancestor up to the root fails
                // ElementStyleVisible; the walk stops at the first that fails.
                isVisible = ElementStyleVisible(ThisElem);
                if (isVisible)
                {
                    IHTMLElement aPar = ThisElem.parentElement;

                    while (aPar != null)
                    {
                        if (!ElementStyleVisible(aPar))
                        {
                            isVisible = false;
                            break;
                        }
                        aPar = aPar.parentElement;
                    }
                }
            }
            return isVisible;
        }


        //////////////////////////////////////////////////////

        public static bool IsHTMLElementVisible(IHTMLElement Elm)
        {
            // A null element is reported as visible.
            bool isVisible = true;

            if (Elm != null)
            {
                isVisible = ElementStyleVisible(Elm);
                if (isVisible)
                {
                    IHTMLElement aPar = Elm.parentElement;

                    while (aPar != null)
                    {
                        if (!ElementStyleVisible(aPar))
                        {
                            isVisible = false;
                            break;
                        }
                        aPar = aPar.parentElement;
                    }
                }
            }
            return isVisible;
        }

        //////////////////////////////////////////////////////
        private static bool ElementStyleVisible(IHTMLElement el)
        {
            // currentStyle gives the cascaded values, not only those set inline on the element.
            IHTMLCurrentStyle aStyle = ((IHTMLElement2)el).currentStyle;
            string S = aStyle.visibility;
            if (S != null && S.Equals("hidden"))
            {
                return false;
            }
            S = aStyle.display;
            if (S != null && S.Equals("none"))
            {
                return false;
            }
            if (aStyle.left != null && aStyle.top != null)
            {
                string l = aStyle.left.ToString();
                string t = aStyle.top.ToString();
                // Both offsets must hold a minus sign: left "-1000px" with top "-1000px" is
                // hidden, while left "-10px" with top "5px" is not.
                if (l.Contains("-") && t.Contains("-"))
                {
                    return false;
                }
            }

            // Only the exact text "0px" counts; "0", "0em" or "auto" pass as visible.
            if (aStyle.width != null && aStyle.width.Equals("0px"))
            {
                return false;
            }
            if (aStyle.height != null && aStyle.height.Equals("0px"))
            {
                return false;
            }

            return true;
        }

        //////////////////////////////////////////////////////////  
        public static string GetElementHTML(SystemAccessibleObject ao)
        {
            // Failure results keep this prefix, e.g. "EMPTYno element ".
            string Ret = "EMPTY";
            int Err = 0;

            ThisElem = null;
            try
            {
                Err = IACCConvertToIHTML(ao.IAccessible, ref ThisElem);
            }
            catch (SystemException sysE)
            {
                Ret += "ERR:" + sysE.Message;
            }

            if ((Err == 0) && (ThisElem != null))
            {
                String aH = "";

                try
                {
                    aH = ThisElem.outerHTML;
                    // Keeps the opening tag without its closing bracket: outerHTML <a
                    // href="x">go</a> gives <a href="x", and the result becomes A <a href="x".
                    int I = aH.IndexOf(">");
                    aH = aH.Substring(0, I);
                }
                catch (SystemException sysE)
                {
                    // Reached when outerHTML has no ">" (IndexOf gives -1 and Substring throws) or
                    // reading it fails.
                    aH = "nop";
                }
                Ret = ThisElem.tagName + " " + aH;
            }
            else
            {
                Ret += "no element ";
            }
            return Ret;
        }  //GetElementHTML

        //////////////////////////////////////////////////////
        //  Get current element under mouse point from Doc
        //////////////////////////////////////////////////////

        public static int GetElement(IntPtr hWnd, int x, int y)
        {
            int Ret = 0;

            // A document cached by any earlier call is reused even when hWnd names a different
            // window.
            if (document == null)
            {
                documentFromDOM(hWnd);
            }
            if (document != null)
            {
                document.elementFromPoint(x, y);
            }
            return Ret;
        }

        //////////////////////////////////////////////////////
        //  Get current doc-line from current focused element
        //  with selection to end and re-selection
        //////////////////////////////////////////////////////

        public static int GetLine(IntPtr hWnd, ref string Line)
        {
            // Stays -1 when no document is found or no INPUT has the focus. 0 means
            // the range text was null.
            int Ret = -1;

            // Always refetches, so the cached document ends up null when this window gives none.
            documentFromDOM(hWnd);
            if (document != null)
            {
                ActElem = document.activeElement;
                // Only INPUT elements are read; a focused TEXTAREA or other element leaves the
                // result at -1.
                if (ActElem != null && ActElem.tagName.Equals("INPUT"))
                {
                    // With nothing selected, createRange gives an empty range at the caret.
                    IHTMLTxtRange aRange = (IHTMLTxtRange)document.selection.createRange();
                    if (aRange != null)
                    {
                        // Pulls the range start back to the start of the field, so its length is
                        // the caret offset: in "hello world" with the caret after "hello", Ret is
                        // 5.
                        aRange.moveStart("textedit", -1);
                        if (aRange.text != null)
                        {
                            Ret = aRange.text.Length;
                        }
                        else
                        {
                            Ret = 0;
                        }
                        // Then pushes the end out to the end of the field, so Line gets the whole
                        // text, "hello world" in that example.
                        aRange.moveEnd("textedit", 1);
                        Line = aRange.text;
                    }
                }
            }
            return Ret;
        }

        //////////////////////////////////////////////////////
        //////////////////////////////////////////////////////
        public static int EnumHTMLDocFromEvent(int hwnd, uint dwObjectID, uint dwChildID)
        {
            ClsDebug.Print("++++++++ EnumHTMLDocFromEvent ");

            // A new list each call, so documents from earlier enumerations are dropped.
            Docs = new List<IHTMLDocument2>();
            int ri = 0;
            IntPtr hWnd = new IntPtr(hwnd);
            int ai = 0;
            // pvarChild is cast to int below as the child id inside pacc.
            uint retErr = AccessibleObjectFromEvent(hWnd, dwObjectID, dwChildID, out Accessibility.IAccessible pacc, out object pvarChild);

            if (pacc != null && pvarChild != null)
            {
                SystemAccessibleObject sao = new SystemAccessibleObject(pacc, (int)pvarChild);


                // Walks from the event's object up through its ancestors until Parent gives null,
                // trying every pane on the way.
                while (sao != null)
                {
                    try
                    {
                        // If reading the role throws, ai keeps the previous object's role, so that
                        // role is tested again.
                        ai = sao.RoleIndex;
                    }
                    catch
                    {
                    }
                    if (ai == ROLE_SYSTEM_PANE)
                    {
                        if (GetDocElem(sao) == 1)
                        {
                            ri++;
                        }
                    }
                    sao = sao.Parent;
                }
            }

            return ri;
        }
        //////////////////////////////////////////////////////
        //////////////////////////////////////////////////////
        public static int EnumHTMLDoc(IntPtr hWnd)
        {
            Docs = new List<IHTMLDocument2>();
            // Fills Docs with the window's page and, depth first, the pages of its iframes; the
            // count equals CntHTMLDoc.
            GetDocument(hWnd);


            return Docs.Count;
        }

        public static IHTMLDocument2 GetHTMLDoc(int RefIndex)
        {
            IHTMLDocument2 ret = null;
            // Index past the end gives null; a negative index throws from ElementAt, and a null
            // Docs throws before that.
            if (RefIndex < Docs.Count)
            {
                ret = Docs.ElementAt(RefIndex);
            }

            return ret;
        }
        //////////////////////////////////////////////////////
        public static int DocElementCount(IntPtr hWnd)
        {
            int Ret = 0;
            int RetVal;

            int Cnt = 0;
            // A zero handle gives 0 without sending anything.
            if (!hWnd.Equals(IntPtr.Zero))
            {
                Ret = RegisterWindowMessage("WM_HTML_GETOBJECT");
                if (Ret != 0)
                {
                    // Waits at most 1000 ms; RetVal stays 0 when the window does not answer with a
                    // page.
                    SendMessageTimeout(hWnd, Ret, 0, 0, SMTO_ABORTIFHUNG, 1000, out RetVal);
                    if (RetVal != 0)
                    {
                        // On success the shared document is replaced; when RetVal is 0 it keeps
                        // whatever an earlier call stored.
                        ObjectFromLresult(RetVal, ref IID_IHTMLDocument, 0, ref document);
                        if (document != null)
                        {
                            Cnt = document.all.length;
                        }
                    }
                }
            }
            return Cnt;
        }

        private static Boolean documentFromDOM(IntPtr hWnd)
        {
            int Ret = 0;
            int RetVal;
            Boolean isVal = false;
            // Cleared first so that a failure at any step below leaves null rather than an older
            // page.
            document = null;

            if (!hWnd.Equals(IntPtr.Zero))
            {
                Ret = RegisterWindowMessage("WM_HTML_GETOBJECT");
                if (Ret != 0)
                {
                    SendMessageTimeout(hWnd, Ret, 0, 0, SMTO_ABORTIFHUNG, 1000, out RetVal);
                    if (RetVal != 0)
                    {
                        ObjectFromLresult(RetVal, ref IID_IHTMLDocument, 0, ref document);
                        if (document != null)
                        {
                            isVal = true;
                        }
                    }
                }
            }
            return isVal;
        }

        public static int GetDocument(IntPtr hwnd)
        {
            IHTMLDocument2 Doc = null;

            // Reset here because ParseHTMLDoc adds one for each page and subpage.
            CntHTMLDoc = 0;
            int Ret = 0;

            if (!hwnd.Equals(IntPtr.Zero))
            {
                Ret = RegisterWindowMessage("WM_HTML_GETOBJECT");
                if (Ret != 0)
                {
                    int RetVal;
                    SendMessageTimeout(hwnd, Ret, 0, 0, SMTO_ABORTIFHUNG, 1000, out RetVal);
                    if (RetVal != 0)
                    {
                        // Uses a local reference, so the shared document field is not changed.
                        ObjectFromLresult(RetVal, ref IID_IHTMLDocument, 0, ref Doc);
                        if (Doc != null)
                        {
                            ClsDebug.Print("AccExp.Doc " + Doc.title);

                            ParseHTMLDoc(Doc);
                        }
                    }
                }
            }
            return CntHTMLDoc;
        }

        /// <summary>
        /// Walks the UI Automation control view depth first, printing depth and name for each
        /// element.
        /// </summary>
        private static void ParseUIElements(AutomationElement ao, int depth)
        {
            string sName = "";
            string sLocalCType = "";

            sName = depth.ToString() + "." + ao.Current.Name;
            // Printed before the value and control type are appended, so those two parts never
            // reach the log.
            ClsDebug.Print("  *p:" + sName);
            try
            {
                // Elements without a value pattern, or whose lookup throws, add no value text.
                if ((bool)ao.GetCurrentPropertyValue(
                      AutomationElement.IsValuePatternAvailableProperty))
                {
                    ValuePattern valPatt =
                      ao.GetCurrentPattern(ValuePattern.Pattern) as ValuePattern;

                    sName += " " + valPatt.Current.Value.ToString();
                }
            }
            catch { }

            try
            {
                sLocalCType =
                  ao.Current.ControlType.LocalizedControlType.ToString();
                sName += " " + sLocalCType;
            }
            catch { }

            AutomationElement child = TreeWalker.ControlViewWalker.GetFirstChild(ao);
            while (child != null)
            {
                ParseUIElements(child, depth + 1);
                child = TreeWalker.ControlViewWalker.GetNextSibling(child);
            }
        }

        private static void ParseHTMLDoc(IHTMLDocument2 Doc)
        {
            // Counted and stored before its frames are visited, so Docs holds each parent ahead of
            // its subpages.
            ++(CntHTMLDoc);   //  DocCount
            Docs.Add(Doc);
            int Cnt = Doc.frames.length;
            ClsDebug.Print("AccExp.CntFrames " + Cnt);

            // frames.length only gates the search; only <iframe> elements are then followed.
            if (Cnt > 0)
            {
                foreach (IHTMLElement elm in ((IHTMLDocument3)(Doc)).getElementsByTagName("iframe"))
                {
                    // Null when no page could be obtained from that frame element; such frames are
                    // skipped.
                    IHTMLDocument2 Subdoc = ClassCrossFrame.GetDocFromFrame(elm);

                    if (Subdoc != null)
                    {
                        ParseHTMLDoc(Subdoc);
                    }
                }
            }
        }   // ParseHTMLDoc

        private static void ParseDoc(SystemAccessibleObject sao, int depth)
        {
            int ROLE = 0;
            object[] accChildren = null;

            ClsDebug.Print("**ParseDoc " + depth);
            try
            {
                // If reading the role throws, ROLE stays 0 and matches none of the cases below.
                ROLE = sao.RoleIndex;
            }
            catch
            {
            }
            ; // some exceptions caught with plugins in web page (fb)
            switch (ROLE)
            {
                case (int)AccessibleRole.Client: break;
                case (int)AccessibleRole.Document: break;
                // A pane may hold a page; GetDocElem adds it to Docs when it does.
                case ROLE_SYSTEM_PANE:
                    GetDocElem(sao);
                    break;
            }

            try
            {
                // Get the number of children.
                int accChildCount = sao.IAccessible.accChildCount;
                int pcObtained = 0;

                // The buffer is twice the reported count, so extra slots stay null and are skipped
                // below.
                accChildren = new Object[accChildCount * 2];

                // Call the AccessibleChildren function.
                uint Val = AccessibleChildren(sao.IAccessible, 0, accChildCount * 2, accChildren, out pcObtained);

                // 0 and 1 are the two success codes of AccessibleChildren; any other value ends
                // the scan of this object.
                if (Val != 0 && Val != 1)
                {
                    ClsDebug.Print("   ...AccChild(Err1)");
                }
                else
                {
                    // A lone negative Int32 is treated as an error code rather than a child id.
                    if (pcObtained == 1 && accChildren[0] is Int32 && (Int32)accChildren[0] < 0)
                    {
                        ClsDebug.Print("   ...AccChild(Err2)");
                    }
                    else
                    {
                        // Loops over the whole buffer, not just pcObtained entries; the null slots
                        // are skipped.
                        for (int i = 0; i < accChildren.Length; i++)
                        {
                            if (accChildren[i] != null)
                            {
                                try
                                {
                                    // An Int32 entry is a simple child id with no IAccessible of
                                    // its own, so its role is asked of the parent.
                                    if (accChildren[i] is Int32)
                                    {
                                        Object v = accChildren[i];
                                        ROLE = (int)sao.IAccessible.get_accRole(v);
                                        if (ROLE == ROLE_SYSTEM_PANE)
                                        {
                                            ClsDebug.Print("AccExp.Child:PANE");
                                            // GetDocElem is handed the parent object here, so the
                                            // page found is the one behind sao.
                                            GetDocElem(sao);
                                        }
                                    }
                                    else
                                    {
                                        // An object entry is a full accessible child, wrapped with
                                        // child id 0 and parsed one level deeper.
                                        ParseDoc(new
                                          SystemAccessibleObject((Accessibility.IAccessible)accChildren[i], 0), depth + 1);
                                    }
                                }
                                catch (InvalidCastException e)
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ClsDebug.Print("   ...Exception: " + E.Message);
            }
            sao = null;
        }   // ParseDoc
    } //ClsHTML
} //namespace AppExplorer
