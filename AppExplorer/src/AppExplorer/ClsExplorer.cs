/*
 * Builds a flat, depth-tagged list of the accessible objects in an embedded HTML view and moves a
 * shared cursor over it. ReadPage walks up from the focused UI Automation element to a pane whose
 * class name contains "Internet Explorer_Server" and takes that window's MSAA object.
 * ParseClientAreaElement flattens the object's tree depth-first into ElementList, with a parallel
 * ElementStatus flag per entry, and CleanElementList then clears the flag on entries whose text
 * repeats a nearby entry. GetNext, GetPrev, GetTop, GetBottom and FindElement move the static
 * ElIndex over the list, and GetElement can move focus, the mouse cursor and the scroll position
 * to the chosen entry. With auto-refresh on, structure-change events restart a half-second timer
 * that reads the page again once reorder events stop arriving.
 */
using ManagedWinapi.Accessibility;
using ManagedWinapi.Windows;
using System;
using System.Text;
using System.Runtime.InteropServices;
using Accessibility;
using Microsoft.Win32;
using System.Linq;
using System.Drawing;
using System.Windows.Automation;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AppExplorer
{
    public static partial class ClsExplore
    {
        /// <summary>
        /// Both list-level counters are reset to 0 by ReadPage before each parse.
        /// </summary>
        static int ListLevelEnum= 0;
        static int refListLevel = 0;
        static string ParseLinkName = "";
        static int ParseLinkDepth = 0;

        /// <summary>
        /// Filled by ParseUIElements together with ElementDepthList. UnloadPage and PageInfo use it
        /// instead of ElementList when UI_Source is true.
        /// </summary>
        private static List<AutomationElement> AEList;
        /// <summary>
        /// Entries are in depth-first order, so an element's descendants follow it directly with a
        /// greater Depth. GetChildrenText, HasChildren, GetAction and CleanElementList find a
        /// subtree by scanning forward until Depth drops back to the element's own level or below.
        /// </summary>
        internal static List<MyStruct> ElementList = new List<MyStruct>();
        private static List<int> ElementDepthList;
        /// <summary>
        /// Kept index-aligned with ElementList: AddToList appends 1 for every entry, and
        /// CleanElementList sets 0 on entries it treats as repeats. GetElement returns "" for a 0
        /// entry, so navigation passes over it.
        /// </summary>
        internal static List<int> ElementStatus = new List<int>();
        /// <summary>
        /// A new timer is created for each burst of reorder events and disposed once the burst has
        /// ended.
        /// </summary>
        private static System.Timers.Timer _timer;

        /// <summary>
        /// The oleacc call that resolves a WinEvent's window, object id and child id into an
        /// IAccessible and a child VARIANT.
        /// </summary>
        [DllImport("oleacc.dll")]
        public static extern uint AccessibleObjectFromEvent(
            IntPtr hwnd,
            uint dwObjectID,
            uint dwChildID,
            out IAccessible ppacc,
            [MarshalAs(UnmanagedType.Struct)] out object pvarChild);

        /// <summary>
        /// The oleacc call that fills rgvarChildren with either IAccessible objects or int child
        /// ids, and sets pcObtained to the number of slots filled.
        /// </summary>
        [DllImport("oleacc.dll")]
        public static extern uint AccessibleChildren
            (Accessibility.IAccessible paccContainer, int iChildStart,
             int cChildren, [Out] object[] rgvarChildren, out int pcObtained);

        /// <summary>
        /// Moves the mouse cursor to screen coordinates. PointToElement uses it to place the cursor
        /// at the centre of an element.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern long SetCursorPos(int x, int y);


        [DllImport("browserlib.dll")]
        public static extern int GetElementUID(IAccessible ppacc);
        /// <summary>
        /// IsInElementAttrib reads the returned pointer as a UTF-16 string.
        /// </summary>
        [DllImport("browserlib.dll")]
        public static extern uint GetElementAttribsStr(IAccessible ppacc,
                        [In, Out] ref IntPtr strAttribs);
        [DllImport("browserlib.dll")]
        public static extern uint GetDocAttribsStr(IAccessible ppacc,
                                            [In, Out] ref IntPtr strURL,
                                            [In, Out] ref IntPtr strTitle);
        /// <summary>
        /// GetAction calls this just before the element's default action.
        /// </summary>
        [DllImport("browserlib.dll")]
        public static extern uint DoElementScroll(IAccessible ppacc);



        //******** Source UI
        private static bool ExplorerActive = false;
        /// <summary>
        /// Current position in ElementList. It is -1 only briefly, inside GetTop before GetNext
        /// increments it.
        /// </summary>
        private static int ElIndex = 0;
        /// <summary>
        /// ReadPage sets this to false. When it is true, UnloadPage and PageInfo work on AEList
        /// instead of ElementList.
        /// </summary>
        private static bool UI_Source = false;
        /// <summary>
        /// Set by GetElement when accSelect with TakeFocus succeeded. GetNext and GetPrev return 1
        /// only when it is still false after the entry they stop on.
        /// </summary>
        private static bool bFiredFocus = false;
        private static string DocURL = "";

        /// <summary>
        /// A non-null handler stops ReadPage from registering a second one. UnloadPage removes it
        /// from HookedDoc and sets it back to null.
        /// </summary>
        private static StructureChangedEventHandler StructureChangeHandler = null;
        private static AutomationElement HookedDoc = null;
        /// <summary>
        /// True from the first reorder event until the timer reloads the page. The two counters let
        /// each tick detect whether new events arrived since the previous tick.
        /// </summary>
        private static bool PendingTimerEvent = false;
        private static int ReorderEventCount = 0;
        private static int ReorderEventCount_Saved = 0;
        /// <summary>
        /// Taken by the structure events, the timer's reload and every Explorer call, so the list
        /// is never rebuilt while it is read.
        /// </summary>
        internal static readonly object PageLock = new object();
        private static bool IsW8App = false;

        /// <summary>
        /// The count includes entries whose ElementStatus is 0.
        /// </summary>
        public static int GetDocLength() { return ElementList.Count() ; }
        public static int GetElIndex() { return ElIndex; }

        public static void Init() { }
        public static bool Active() { return ExplorerActive; }

        /// <summary>
        /// The URL and title of the current entry's page. hwnd is not used, and the result is
        /// always 0.
        /// </summary>
        public static int GetDocInfo(int hwnd, ref string sURL, ref string sTitle)
        {
            // ElIndex must index a loaded ElementList here; the entry's Acc is passed to
            // ClsHTML.GetDocUrl.
            sURL = ClsHTML.GetDocUrl(ElementList[ElIndex].Acc, ref sTitle); 
            return 0;
        }

        /// <summary>
        /// Gets a source index from ClsHTML.GetActiveElement and moves ElIndex to the first entry
        /// whose ClsHTML.SourceIndex matches it. With no match, ElIndex keeps its old value and
        /// that value is returned.
        /// </summary>
        public static int FindFocusedHTML()
        {
            int srcIndex = 0;
            ClsHTML.GetActiveElement(ref srcIndex);

            for (int i = 0; i < ElementList.Count(); i++)
            {
                int SourceOrder = ClsHTML.SourceIndex(ElementList[i].Acc);
                if (srcIndex == SourceOrder)
                {
                    ElIndex = i ;
                    break ;
                }
            }

            return ElIndex ;
        }

        /// <summary>
        /// Uses the same matching as FindFocusedHTML, but takes the source index from the object
        /// behind a WinEvent. The child VARIANT is cast to int as the child id.
        /// </summary>
        public static int SetElementFromEvent(int hwnd, uint dwObjectID, uint dwChildID)
        {
            IntPtr hwind = new IntPtr(hwnd);
            IAccessible Acc = null;
            object vt;
            int srcIndex = 0;
            uint ret = AccessibleObjectFromEvent(hwind, dwObjectID, dwChildID, out Acc, out vt);

            // When no object or child comes back, srcIndex stays 0 and the loop below looks for an
            // entry whose source index is 0.
            if (Acc != null && vt != null)
            {
                ManagedWinapi.Accessibility.SystemAccessibleObject sao =
                    new ManagedWinapi.Accessibility.SystemAccessibleObject(Acc, (int)vt);
                srcIndex = ClsHTML.SourceIndex(sao);
            }


            for (int i = 0; i < ElementList.Count(); i++)
            {
                int SourceOrder = ClsHTML.SourceIndex(ElementList[i].Acc);
                if (srcIndex == SourceOrder)
                {
                    ElIndex = i ;
                    break ;
                }
            }

            return ElIndex;
        }

        public static int ElementDetails(int Index, ref string Name, ref string Value, ref string Attribs, 
                                   ref string sRole, ref int Role, ref int State)
        {
            // A negative Index means the current entry. An Index at or past Count leaves every ref
            // argument unchanged.
            if (Index < 0) Index = ElIndex;

            if (Index < ElementList.Count)
            {
                Name = ElementList[Index].Name;
                Role = ElementList[Index].Role ;
                State = ElementList[Index].State;
                if (Role == (int)AccessibleRole.Text)
                {
                    Value = ElementList[Index].Name ; 
                }

                // Value ends up as the index and role number; for example, index 12 with role Link
                // gives "12 role 30".
                Value = Index.ToString();
                Value += " role " + Role.ToString();
                Attribs = ClsHTML.GetElementTagName(ElementList[Index].Acc);

                // The element's HTML is fetched only to be printed to the debug output.
                string elem = ClsHTML.GetElementHTML(ElementList[Index].Acc);
                ClsDebug.Print("----------ElementDetails.HTML--------------");
                ClsDebug.Print(elem);
                
            }

            // Returns ElIndex, not the Index that was read.
            return ElIndex;
        }

        public static void GetElementAt(int Index, ref string Title, ref int Role, ref int State)
        {
            // An Index at or past Count leaves the ref arguments unchanged.
            if (Index < ElementList.Count)
            {
                
                Title = ElementList[Index].Name;
                Role = ElementList[Index].Role;
                State = ElementList[Index].State;
            }
        }

        public static void UnloadPage()
        {
            ExplorerActive = false;

            // Clears only the list of the active source, then detaches the structure handler so
            // that later events no longer start reload timers.
            if (UI_Source)
            {
                AEList.Clear();
            }
            else
            {
                ElementList.Clear();
            }


            if (StructureChangeHandler != null)
            {
                Automation.RemoveStructureChangedEventHandler(
                        HookedDoc, StructureChangeHandler);
                StructureChangeHandler = null;
            }


        }
        public static string PageInfo()
        {
            string sPageInfo = "" ;

            if (UI_Source)
            {
                // Both branches produce the same fixed word followed by the entry count.
                sPageInfo = "načteno " + AEList.Count().ToString() ;
            }
            else
            {
                sPageInfo = "načteno " + ElementList.Count().ToString();
            }
        

            return sPageInfo ;
        }


        public static int GetTop()
        {
            // Starting at -1 makes GetNext's increment begin its search at entry 0.
            ElIndex = -1;
            return GetNext();
        }

        public static int GetBottom()
        {
            if (ElementList.Count() > 0)
            {
                // Starting at Count makes GetPrev's decrement begin its search at the last entry.
                // An empty list returns -1.
                ElIndex = ElementList.Count();
                return GetPrev();
            }
            return -1;
            
        }


        /// <summary>
        /// Returns -1 on an empty list. Otherwise it scans backwards from ElIndex - 1 to the first
        /// entry for which GetElement returns text, and stores that entry in ActiveElement. For
        /// example, with ElIndex 5, where entries 4 and 3 give "" and entry 2 gives text, ElIndex
        /// becomes 2.
        /// </summary>
        public static int GetPrev()
        {
            int FiredFocus = 0;
            if (ElementList.Count() == 0) return -1;

            ElIndex -= 1;
            // Already on entry 0: the index stays at 0 and no entry is read, so the result is 0.
            if (ElIndex < 0)
            {
                ElIndex = 0;
            }
            else 
            {
                int i = ElIndex;
                for (; i > -1; i--)
                {
                    string Value = GetElement(i); 
                    if (Value.Length > 0)
                    {
                        ActiveElement.Title = Value;
                        ActiveElement.Index = i;
                        ActiveElement.Role = ElementList[i].Role;
                        SetActiveDetails(i);
                        if (bFiredFocus == false)
                        {
                           // A result of 1 means the entry found did not take focus in GetElement;
                           // 0 means it did, or no entry was found.
                           FiredFocus = 1;  
                        }
                        
                        break ;
                    }
                }
                // When no entry qualifies, the loop ends with i at -1 and ElIndex lands on 0, even
                // though entry 0 was not accepted.
                ElIndex = Math.Max(i, 0);

            }

            return FiredFocus  ;
        }

        /// <summary>
        /// Forward counterpart of GetPrev, with the same return codes. For example, with 10 entries
        /// and ElIndex 9, the increment gives 10, the index is clamped back to 9, no entry is read
        /// and the result is 0.
        /// </summary>
        public static int GetNext()
        {
            int FiredFocus = 0; 
            int len = ElementList.Count();

            if (len == 0) return -1;

            ElIndex += 1;
            if (ElIndex >= len)
            {
                ElIndex = len - 1;
            }
            else 
            {
                int i = ElIndex;
                for (; i < len; i++)
                {
                    string Value = GetElement(i); 
                    if (Value.Length > 0)
                    {
                        ActiveElement.Title = Value;
                        ActiveElement.Index = i;
                        ActiveElement.Role = ElementList[i].Role;
                        SetActiveDetails(i);
                        if (bFiredFocus == false)
                        {
                            FiredFocus = 1;  
                        }   
                        break ;
                    }
                }
                // When no entry qualifies, i ends at len and ElIndex is clamped to the last entry.
                ElIndex = Math.Min(i, len - 1);


            }

            return FiredFocus  ;
        }

        /// <summary>
        /// Returns the entry's name, or "" when the entry is not visible or its status is 0; the
        /// caller treats "" as skip this entry. Only an entry with a non-empty name and an Acc
        /// reaches the side effects below: scrolling, moving the cursor, taking focus, adding the
        /// checked suffix and playing the link sound.
        /// </summary>
        private static string GetElement(int ElIndex)
        {
            string ret = "";

            // Cleared at the start, so after the call the flag describes only this entry.
            bFiredFocus = false;

            ret = ElementList[ElIndex].Name;
            // The tag is read before the visibility checks because the Text-role focus rule below
            // depends on it.
            string etag = ClsHTML.GetElementTagName(ElementList[ElIndex].Acc);

            if (IsElementVisible(ElIndex) == false)
                return "";


            if (ElementStatus[ElIndex] == 0) return "";

            ManagedWinapi.Accessibility.SystemAccessibleObject sao = null;

            try
            {
                sao = ElementList[ElIndex].Acc;
            }
            catch { }

            if (ret.Length > 0 && sao != null)
            {
                int State = 0;
                try
                {
                    State = sao.State;
                }
                catch { }

                // Focus is allowed by the Focusable state bit. Text entries qualify only when
                // their tag contains INPUT, and Client and Grouping entries never qualify.
                bool AllowFocus = (State & (int)AccessibleStates.Focusable) != 0;

                if (ElementList[ElIndex].Role == (int)AccessibleRole.Text)
                    AllowFocus = etag.Contains("INPUT");

                if (AllowFocus)
                {
                    if (ElementList[ElIndex].Role == (int)AccessibleRole.Client)
                        AllowFocus = false;

                    if (ElementList[ElIndex].Role == (int)AccessibleRole.Grouping)
                        AllowFocus = false;

                }


                // Offscreen entries are passed to ClsHTML.Scroll before PointToElement reads their
                // location.
                if ((State & (int)AccessibleStates.Offscreen) != 0)
                {
                    ClsHTML.Scroll(sao);

                }

                PointToElement(ElIndex);

                // Focus is requested only when the entry is not already focused and not invisible.
                // An exception from accSelect leaves bFiredFocus false.
                if(AllowFocus && ((State & (int)AccessibleStates.Focused) == 0))
                {
                    try
                    {
                        if((State & (int)AccessibleStates.Invisible) == 0)
                        {
                            sao.IAccessible.accSelect((int)(AccessibleSelection.TakeFocus
                                ), Type.Missing);
                            bFiredFocus = true;
                        }
                    }
                    catch
                    {
                        bFiredFocus = false;
                    }
                }


                // The checked suffix and the link sound are added only when this call did not move
                // focus.
                if (bFiredFocus == false)
                {
                    if (ElementList[ElIndex].Role == (int)AccessibleRole.CheckButton ||
                        ElementList[ElIndex].Role == (int)AccessibleRole.RadioButton)
                    {
                        if ((State & (int)AccessibleStates.Checked) != 0)
                            ret += " zatrženo" ;
                    }

                    // The Linked bit is set by CleanElementList on the descendants of links, so
                    // text inside a link also plays the sound.
                    if (ElementList[ElIndex].Role == (int)AccessibleRole.Link ||
                        (ElementList[ElIndex].State & (int)AccessibleStates.Linked) != 0)
                    {
                        ClsPread.Play("buttons.wav");
                    }
                }

            }

            return ret;
        }


        /// <summary>
        /// Runs the default action of the current entry and always returns 0; any exception is
        /// swallowed.
        /// </summary>
        public static int GetAction()
        {
            ManagedWinapi.Accessibility.SystemAccessibleObject sao = null;
            try
            {
                sao = ElementList[ElIndex].Acc;
            }
            catch { }


          if (sao != null)
          {
            try
            {
                // For a list item, the action goes to the first Grouping inside its subtree, if
                // there is one. Setting i to Count ends the scan at that match or at the first
                // entry that is not deeper.
                if (ElementList[ElIndex].Role == (int)AccessibleRole.ListItem)
                {
                    for (int i = ElIndex + 1; i < ElementList.Count; i++)
                    {
                        if (ElementList[i].Depth > ElementList[ElIndex].Depth)
                        {
                            if (ElementList[i].Role == (int)AccessibleRole.Grouping)
                            {
                                sao = ElementList[i].Acc;
                                i = ElementList.Count;
                            }
                        }
                        else
                        {
                            i = ElementList.Count;
                        }
                   }
                }

                DoElementScroll(sao.IAccessible);
                sao.DoDefaultAction();
            }
            catch { }
          }
            return 0; 
        }



        private static uint MyCbFunc(Accessibility.IAccessible ppacc, int pVar)
        { return 0; }

        ///================================= ODSTRANENI HTML CHANGED =================

        private static void OnStructureChange(object src, StructureChangedEventArgs e)
        {
          // Only ChildrenReordered events count. The first one starts a 500 ms repeating timer;
          // later ones only raise the counter, which tells the timer that events are still
          // arriving.
          lock (PageLock)
          {
            if (e.StructureChangeType == StructureChangeType.ChildrenReordered)
            {
                ReorderEventCount += 1 ;
                if (PendingTimerEvent == false)
                {
                    PendingTimerEvent = true;
                    _timer = new System.Timers.Timer(500);        // 1/2 sekundy na dobehnuti eventu
                    _timer.Elapsed += _timer_Elapsed;
                    _timer.Enabled = true;
                }
            }
          }
        }

        /// <summary>
        /// Reloads the page once a full tick passes with no new reorder events. For example, one
        /// event sets the count to 1; the tick at 500 ms sees saved 0, which differs, and saves 1;
        /// the tick at 1000 ms sees 1 equal to 1 and calls ReadPage. The earliest reload is
        /// therefore the second tick.
        /// </summary>
        private static void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
          lock (PageLock)
          {
           if(ReorderEventCount_Saved == ReorderEventCount)
           {
               ReorderEventCount = 0;
               ReorderEventCount_Saved = 0;
               PendingTimerEvent = false;
               _timer.Enabled = false;
               _timer.Dispose();
               string content = ""; 
                ReadPage(ref content);
           }

           // This also runs after a reload, when both counters are 0.
           ReorderEventCount_Saved = ReorderEventCount;

          }
        }


        /// <summary>
        /// Returns true only when a matching pane was found. In every case, Content gets the fixed
        /// word plus the entry count, and that text is spoken with the focused element's name.
        /// </summary>
        public static bool ReadPage(ref string Content)
        {
            

            ClsDebug.Print("APPACC.ReadPage...");

            AutomationElement foc = AutomationElement.FocusedElement;
            if(foc == null)
            {
                ClsDebug.Print("APPACC.ReadPage...focusedElement is NULL");
                return false;
            }

            string docRole = foc.Current.ControlType.LocalizedControlType.ToString();
            ClsDebug.Print("APPACC.ReadPage.Role " + docRole);
        
            string docName = foc.Current.Name.ToString();

        
            bool ok = false;
            IsW8App = false;

            ClsDebug.Print("APPACC.ReadPage.Name " + docName);

            TreeWalker walker = TreeWalker.RawViewWalker; 
            AutomationElement e = foc;
            string classname ="";
            int n = 0;
            // Checks the focused element and up to nine of its raw-view ancestors. Any exception
            // ends the walk by setting n to 10.
            while(n<10)       // setrvani element parent
            {
                try
                {
                    classname = e.GetCurrentPropertyValue(AutomationElement.ClassNameProperty) as string;
                    if ( e.Current.ControlType == ControlType.Pane)
                    {
                        if (e.Current.NativeWindowHandle != 0  &&
                            classname.Contains("Internet Explorer_Server"))
                        {
                            // The handler is registered once, on the first matching pane, and
                            // stays there until UnloadPage removes it.
                            if (Settings.AutoRefresh && StructureChangeHandler == null)
                            {
                                HookedDoc = e;
                                Automation.AddStructureChangedEventHandler(HookedDoc,
                                   TreeScope.Subtree, StructureChangeHandler = new StructureChangedEventHandler(OnStructureChange));
                            }

                            UI_Source = false;
                            IntPtr hdoc = (IntPtr)e.Current.NativeWindowHandle;

                            SystemWindow MainWindow = new SystemWindow(hdoc);
                            // The MSAA window object of the pane's HWND becomes the root of the
                            // parse.
                            AccessibleObjectID objectID = AccessibleObjectID.OBJID_WINDOW;

                            SystemAccessibleObject acc = ManagedWinapi.Accessibility.
                                                SystemAccessibleObject.FromWindow(MainWindow, objectID);

                            StringBuilder sb = new StringBuilder();

                            // Both lists are replaced together so they stay index-aligned. The
                            // root is parsed at depth 1.
                            ElementList = new List<MyStruct>();
                            ElementStatus = new List<int>();
                            ListLevelEnum = 0;
                            refListLevel = 0;

                            ParseClientAreaElement(sb, acc, 1, 0, "", 0, 0, 1);

                            // Cleaning runs before the focus search. GetElement on the focused
                            // entry then applies its scroll, cursor and focus handling to that
                            // entry.
                            CleanElementList();
                            ElIndex = 0;
                            // najit fokus
                            int findex = FindFocused();


                            if (findex > -1)
                            {
                                ElIndex = findex;
                                GetElement(ElIndex); 
                            }
                            ClsHTML.LoadDoc(hdoc);
                            ExplorerActive = true;
                            ok = true;

                            break ;

                        }
                        
                    }
                    e = walker.GetParent(e);
                    n++;
                }
                catch
                {
                    n = 10;         // konec
                }
            }

            // Entry 1 is the first entry after the root window object; its Value is checked for an
            // app URL.
            if (ExplorerActive == true && ElementList.Count()>1)
            { 

                SystemAccessibleObject  saoPage = ElementList[1].Acc ;
                string name = "";
                try
                {
                    name = saoPage.Value; 
                }
                catch { }

                if (name.Contains("ms-appx://"))
                {
                    IsW8App = true; 
                }
            }

            // When no pane was found, ElementList still holds the previous page, so the announced
            // count refers to that page.
            ClsDebug.Print("---------- PRINT PAGE ---------" + ElementList.Count() );
            Content = "načteno " + ElementList.Count();
            ClsWM.Voice(docName + " " + Content) ;

            return ok;
        }

        /// <summary>
        /// Sets ElementStatus to 0 on entries whose text repeats a parent, child or neighbour,
        /// judged by Role, Depth and Name. Entries are never removed, so indexes stay stable.
        /// </summary>
        internal static void CleanElementList()
        {

            for (int j = 0; j < ElementList.Count; j++)
            {
                // The last entry is never examined, because most rules read entry j + 1.
                bool Last = (j+1) >= ElementList.Count ;

                string Element = ElementList[j].Name;
                int Role = ElementList[j].Role;
                int Depth = ElementList[j].Depth;

                if (Last == false)
                {
                    // Client entries, other than the last one, are always hidden.
                    if (Role == (int)AccessibleRole.Client)
                    {
                        if(j<ElementList.Count)
                            ElementStatus[j] = 0;
                    }

                    // Descendants with exactly the list item's name are hidden. bDuplicity is
                    // overwritten on each pass, so only the last descendant scanned decides
                    // whether the list item itself is hidden. For example, ListItem "Home" with a
                    // single child "Home" hides the child and keeps the item, while ListItem "News
                    // Sports" with a single child "Sports" hides the item.
                    if (Role == (int)AccessibleRole.ListItem)
                    {
                        bool bDuplicity = false;

                        for (int x = j + 1; x < ElementList.Count; x++)
                        {
                            if (ElementList[x].Depth > Depth)
                            {
                                if (Element == ElementList[x].Name)
                                {
                                    ElementStatus[x] = 0;
                                }

                                // Contains with an empty name is true, so a last descendant with
                                // an empty name and status 1 also hides the item.
                                if (Element.Contains(ElementList[x].Name) && ElementStatus[x] != 0)
                                    bDuplicity = true;
                                else
                                    bDuplicity = false;

                            }
                            else
                            {
                                x = ElementList.Count;  // konec
                            }
                        }

                        if (bDuplicity)
                        {
                            ElementStatus[j] = 0;
                            continue;
                        }
                    }

                    // As with list items, the last descendant scanned decides. The scan also
                    // continues over sibling Groupings at the same depth and stops at any other
                    // role or depth that is not deeper.
                    if (Role == (int)AccessibleRole.Grouping)
                    {
                        bool bDuplicity = false;

                        for (int x = j + 1; x < ElementList.Count; x++)
                        {
                            if (ElementList[x].Depth > Depth)
                            {
                                if (Element.Contains(ElementList[x].Name))
                                    bDuplicity = true;
                                else
                                    bDuplicity = false;

                            }
                            else
                            {
                                if (ElementList[x].Depth != Depth || ElementList[x].Role != (int)AccessibleRole.Grouping)
                                    x = ElementList.Count;  // konec

                            }
                        }

                        if (bDuplicity)
                        {
                            ElementStatus[j] = 0;
                            continue;
                        }
                    }


                    // Every descendant of a link gets the Linked state bit, which GetElement uses
                    // for the link sound. The link itself is hidden by the same last-descendant
                    // containment rule.
                    if (Role == (int)AccessibleRole.Link)
                    {
                        bool bDuplicity = false;

                        for (int x = j + 1; x < ElementList.Count; x++)
                        {
                            if (ElementList[x].Depth > Depth)
                            {
                                if (Element.Contains(ElementList[x].Name))
                                    bDuplicity = true;
                                else
                                    bDuplicity = false;

                                MyStruct elm = ElementList[x];
                                elm.State = elm.State | (int)AccessibleStates.Linked;
                                ElementList[x] = elm;
                            }
                            else
                            {
                                x = ElementList.Count;  // konec
                            }
                        }

                        if (bDuplicity)
                        {
                            ElementStatus[j] = 0;
                            continue;
                        }
                    }


                    // A label followed by an edit one level deeper with the same name hides the
                    // edit.
                    if (Role == (int)AccessibleRole.StaticText && Depth + 1 == ElementList[j + 1].Depth
                        && ElementList[j + 1].Role == (int)AccessibleRole.Text
                        && Element == ElementList[j + 1].Name)
                    {
                        ElementStatus[j + 1] = 0;
                    }


                    if (Role == (int)AccessibleRole.CheckButton || Role == (int)AccessibleRole.RadioButton)
                    {
                        // Pattern: the button, then a Cell one level shallower, then a label at
                        // the button's depth with the same name, and possibly a Text with that
                        // name. The Cell, the label and that Text are hidden so only the button
                        // remains.
                        if (Depth - 1 == ElementList[j + 1].Depth
                            && ElementList[j + 1].Role == (int)AccessibleRole.Cell 
                            && (j + 2) < ElementList.Count &&  
                            ElementList[j + 2].Role == (int)AccessibleRole.StaticText
                            && Depth == ElementList[j + 2].Depth
                            && Element == ElementList[j + 2].Name)
                        {
                            ElementStatus[j + 1] = 0;
                            ElementStatus[j + 2] = 0;
                            if ((j + 3) < ElementList.Count && ElementList[j + 3].Role == (int)AccessibleRole.Text
                              && (Element == ElementList[j + 3].Name))
                            {
                                ElementStatus[j + 3] = 0;
                            }
                        }

                        if (ElementList[j + 1].Depth == Depth
                            && ElementList[j + 1].Role == (int)AccessibleRole.StaticText
                            && Element == ElementList[j + 1].Name )
                        {
                            ElementStatus[j + 1] = 0;
                        }
                    }

                    // A label followed by a shallower Cell and then a Text with the label's name
                    // hides the Cell and the Text.
                    if (Role == (int)AccessibleRole.StaticText && Depth - 1 == ElementList[j + 1].Depth
                                && ElementList[j + 1].Role == (int)AccessibleRole.Cell && (j + 2) < ElementList.Count &&
                                ElementList[j + 2].Role == (int)AccessibleRole.Text && Depth == ElementList[j + 2].Depth
                                && Element == ElementList[j + 2].Name)
                    {
                        ElementStatus[j + 1] = 0;
                        ElementStatus[j + 2] = 0;
                    }

                    // A Cell whose first child is a Text contained in the cell's name is hidden.
                    // So is a one-character cell with character code 32 whose child's single
                    // character has code 160.
                    if (Role == (int)AccessibleRole.Cell && Depth + 1 == ElementList[j + 1].Depth
                        && ElementList[j + 1].Role == (int)AccessibleRole.Text)
                    {
                        if (Element.Contains(ElementList[j + 1].Name))
                        {
                            ElementStatus[j] = 0;
                        }
                        if (Element.Length == 1)
                        {
                            int c1 = Element.ElementAt(0);
                            if (ElementList[j + 1].Name.Length == 1)
                            {
                                int c2 = ElementList[j + 1].Name.ElementAt(0);
                                if (c1 == 32 && c2 == 160)
                                {
                                    ElementStatus[j] = 0;
                                }
                            }

                        }

                    }

                    // A Pane whose next entry is a deeper Text with text contained in the pane's
                    // name is hidden.
                    if (Role == (int)AccessibleRole.Pane && ElementList[j + 1].Depth > Depth
                        && ElementList[j + 1].Role == (int)AccessibleRole.Text && Element.Contains(ElementList[j + 1].Name))
                    {
                        ElementStatus[j] = 0;
                    }

                    // A Text is hidden when the next entry is a deeper Link contained in it, a
                    // deeper Text equal to it, or a Grouping at the same depth with the same name.
                    if (Role == (int)AccessibleRole.Text && (j + 1) < ElementList.Count)
                    {
                        if (ElementList[j + 1].Depth > Depth)
                        {
                            if (ElementList[j + 1].Role == (int)AccessibleRole.Link && Element.Contains(ElementList[j + 1].Name))
                            {
                                ElementStatus[j] = 0;
                            }

                            if (ElementList[j + 1].Role == (int)AccessibleRole.Text && Element.Equals(ElementList[j + 1].Name))
                            {
                                ElementStatus[j] = 0;
                            }
                        }
                        if (ElementList[j + 1].Role == (int)AccessibleRole.Grouping)
                        {
                            if (ElementList[j + 1].Depth == Depth && Element.Equals(ElementList[j + 1].Name))
                            {
                                ElementStatus[j] = 0;
                            }
                        }

                    }
                }

            }
        }


        /// <summary>
        /// Walks the UI Automation control view depth-first, appending each element to AEList and
        /// its depth to ElementDepthList, and one line per element to sb. For example, depth 2,
        /// name "Search", value "abc" and type "edit" give "2.Search abc edit".
        /// </summary>
        private static void ParseUIElements(
                            System.Text.StringBuilder sb,
                            AutomationElement ao,
                            int depth,
                            int inDoc)
        {
            string ret;
            string ElementType;

            ret = depth + "." + ao.Current.Name;

            try
            {
                if ((bool)ao.GetCurrentPropertyValue(AutomationElement.IsValuePatternAvailableProperty) == true)
                {
                    ValuePattern valuePattern = ao.GetCurrentPattern(ValuePattern.Pattern) as ValuePattern;
                    ret += " " + valuePattern.Current.Value.ToString();
                }
            }
            catch { }

            try
            {
                ElementType = ao.Current.ControlType.LocalizedControlType.ToString();
                ret += " " + ElementType;
            }
            catch { }

            AEList.Add(ao);
            ElementDepthList.Add(depth);
            sb.Append(ret + "\n");

            AutomationElement child = TreeWalker.ControlViewWalker.GetFirstChild(ao);

            while (child != null)
            {

                ParseUIElements(sb, child, depth + 1, inDoc);

                child = TreeWalker.ControlViewWalker.GetNextSibling(child);
            }
        }


        /// <summary>
        /// Adds this object, split if its name is long, and then its children at depth + 1. Object
        /// children recurse; int children are added directly, sharing this object as their Acc, so
        /// their live State or Location reads return the parent's values.
        /// </summary>
        private static void ParseClientAreaElement(System.Text.StringBuilder sb,
                            SystemAccessibleObject sao,
                            int depth,
                            int inDoc, string parentName, int parentRole, int ListLevel, int ListTarget)
        {
            string sdepth;
            string Name = "";
            int Role = 0;
            int State = 0;

            sdepth = depth.ToString();

            int WrapLength=250; 

  
            try
            {
                string independhtml = sao.RoleString.ToUpper();
                Role = sao.RoleIndex;
                State = sao.State;
                Name = sao.Name;
            }
            catch { }

            // A null name becomes "", and a Graphic whose name is shorter than 2 characters is
            // named "picture".
            if (Name == null) Name = "";

            if (Role == (int)AccessibleRole.Graphic && Name.Length < 2) Name = "picture";

            // prilis dlouhe texty rozdelit

            if (Name.Length > WrapLength)
            {
                // Names longer than 250 characters are split. Characters collect until the piece
                // exceeds 250 and is then cut at the next space, which stays at the end of the
                // piece. Each piece becomes its own entry with the same Acc, Role, State and
                // depth, and the remainder becomes a last, shorter entry.
                string s = "";
                int len = 0;
                for (int i = 0; i < Name.Length; i++)
                {
                    s += Name.ElementAt(i).ToString();
                    len++;
                    if (len > WrapLength)
                    {
                        char blank = Name.ElementAt(i) ;
                        if (blank.ToString().Equals(" "))
                        {
                            AddToList(sao, depth, sdepth, s, Role, State);
                            s = "";
                            len = 0;
                        }
                    }

                }

                if (len > 0)
                    AddToList(sao, depth, sdepth, s, Role, State);
            }
            else
            {
                AddToList(sao, depth, sdepth, Name, Role, State);
            }

            // louskat chyldy
            int numChildren = sao.IAccessible.accChildCount;
            int NumChildObtained;

            // The buffer holds twice accChildCount slots. Slots beyond the obtained count stay
            // null and are skipped by the loop.
            object[] children = new object[numChildren * 2];

            uint hr = AccessibleChildren(sao.IAccessible,
                                0,
                            numChildren * 2,
                                children,
                               out NumChildObtained);

            // Only the HRESULTs 0 and 1 are accepted; any other result leaves this object without
            // children in the list.
            if (hr != 0 && hr != 1)
            {
                return;
            }

            // A single negative int child ends the walk at this object.
            if (NumChildObtained == 1 && children[0] is int && (int)children[0] < 0)
            {
                return;
            }

            for (int i = 0; i < children.Length; i++)
            {

                if (children[i] != null)
                {
                    try
                    {
                        if (children[i] is int)
                        {
                            {
                                object id = children[i];
                                Name = sao.IAccessible.get_accName(id);
                                if (Name == null) Name = "";

                                Role = (int)sao.IAccessible.get_accRole(id);
                                string rstext = RoleText(Role);
                                rstext.ToUpper();
                                State = (int)sao.IAccessible.get_accState(id);
                                if (Name.Length > WrapLength)
                                {
                                    string s = "";
                                    int len = 0;
                                    for (int j = 0; j < Name.Length; j++)
                                    {
                                        s += Name.ElementAt(j).ToString();
                                        len++;
                                        if (len > WrapLength)
                                        {
                                            if (Name.ElementAt(j).ToString().Equals(" "))
                                            {
                                                // Pieces of a long child name get an empty Info
                                                // string, like other child-id entries.
                                                AddToList(sao, depth + 1, "", s, Role, State);
                                                s = "";
                                                len = 0;
                                            }
                                        }

                                    }

                                    if (len > 0)
                                        AddToList(sao, depth + 1, "", s, Role, State);
                                }
                                else
                                {
                                    AddToList(sao, depth + 1, "", Name, Role, State);
                                }
                            }
                        }
                        else
                        {
                            // Child id 0 makes the wrapper refer to the child object itself.
                            SystemAccessibleObject newSao = new ManagedWinapi.Accessibility.
                                                            SystemAccessibleObject((Accessibility.IAccessible)children[i], 0);
                            ParseClientAreaElement(sb, newSao, depth + 1, inDoc, Name, Role, ListLevel, ListTarget);
                        }
                    }
                    catch (InvalidCastException)
                    {
                    }

                    
                }
            }
        }

        /// <summary>
        /// Appends one entry and a status of 1, which keeps ElementList and ElementStatus
        /// index-aligned. Info carries the depth text for object entries and "" for child-id
        /// entries.
        /// </summary>
        internal static void AddToList(SystemAccessibleObject sao, int depth, string info, string Name, int Role, int State)
        {
            MyStruct elm = new MyStruct();
                                
            elm.Acc = sao;
            elm.Depth = depth;
            elm.Info = info;
            elm.Name = Name;
            elm.Role = Role;
            elm.State = State ;
                                ElementList.Add(elm);
                                ElementStatus.Add(1);
        }




        [DllImport("oleacc.dll")]
        internal static extern int GetRoleText(int dwRole, StringBuilder lpszRole, int cchRoleMax);

        private static string RoleText(int Role)
        {
            StringBuilder sb = new StringBuilder(64);
            // GetRoleText returns the number of characters written; the string is cut to that
            // length.
            int len = GetRoleText(Role, sb, 64);
            return sb.ToString().Substring(0, len);
        }

        private static bool IsInElementAttrib(SystemAccessibleObject sao, string strFindString)
        {
            IntPtr strAttribs = IntPtr.Zero; ;
            // A null native string makes IndexOf throw, and the catch turns that into false.
            GetElementAttribsStr(sao.IAccessible, ref strAttribs);
            string strTemp = Marshal.PtrToStringUni(strAttribs);


            int iPos = -1;

            try
            {
                iPos = strTemp.IndexOf(strFindString);
            }
            catch
            {
            }

            if (iPos > -1)
            {
                return true;
            }

            // nenasel
            return false;

        }


        /// <summary>
        /// Reads the live state and falls back to the cached State when the object throws. An
        /// invisible list item whose tag is SELECT (compared in upper case) counts as not visible;
        /// every other entry is judged by ClsHTML.IsElementVisible.
        /// </summary>
        private static bool IsElementVisible(int ElIndex)
        {
            bool Visible = true;
            int State = 0;
            try
            {
                State = ElementList[ElIndex].Acc.State;
            }
            catch
            {
                State = ElementList[ElIndex].State;
            }

            if ((State & (int)AccessibleStates.Invisible) != 0 &&
                ElementList[ElIndex].Role == (int)AccessibleRole.ListItem &&
                (ClsHTML.GetElementTagName(ElementList[ElIndex].Acc).ToUpper().Equals("SELECT")))
            {
                Visible = false;
                return Visible;
            }

            if (Visible)
            {
                Visible = ClsHTML.IsElementVisible(ElementList[ElIndex].Acc);
            }

            return Visible;
        }

        /// <summary>
        /// Returns the first entry whose live or cached state is Focused, skipping Client entries;
        /// entries with status 0 are not skipped.
        /// </summary>
        private static int FindFocused()
        {
            int foundIndex = -1;

            for (int i = 0; i < ElementList.Count(); i++)
            {
                int State = 0;
                try
                {
                    State = ElementList[i].Acc.State;
                }
                catch
                {
                    State = ElementList[i].State; 
                }

                if((State & ((int)AccessibleStates.Focused)) != 0)
                {
                    if (ElementList[i].Role != (int)AccessibleRole.Client)
                    {
                        foundIndex = i;
                        break;
                    }
                }
            }

            return foundIndex; 
        }  // vraci -1 pokud nenalezl

        /// <summary>
        /// Puts the cursor at the centre of the element's location and always returns -1. For
        /// example, Left 100, Top 200, Width 50 and Height 20 give the point (125, 210). Location
        /// errors are ignored.
        /// </summary>
        private static int PointToElement(int i)
        {
            int ret = -1;
            int top = 0;
            int Width = 0;
            int Height = 0;

            SystemAccessibleObject sao = ElementList[i].Acc;
            
            try
            {
                Rectangle r = sao.Location;
                int left = r.Left;
                top = r.Top;
                Width = (r.Right - r.Left);
                Height = (r.Bottom - r.Top);

                SetCursorPos(left + (Width / 2), top + (Height / 2));
            }
            catch { }
            return ret;
        }


        /// <summary>
        /// Searches from the entry next to ElIndex; the sign of Direction gives the direction and
        /// its value the step. Status flags are not checked. The first entry of the wanted kind
        /// with a name, or with text in its subtree, becomes ElIndex. The result is always 0, and
        /// Action reports 2 when focus was requested.
        /// </summary>
        public static int FindElement(string strType, int Direction, ref string Info, ref int Action)
        {
            bool bFind = false;

            int t = 0;

            switch (strType)
            {
                case "link": t = (int)AccessibleRole.Link; break;
                // vlink searches exactly like link.
                case "vlink": t = (int)AccessibleRole.Link; break;
                case "button": t = (int)AccessibleRole.PushButton; break;
                case "checkbox": t = (int)AccessibleRole.CheckButton; break;
                case "radio": t = (int)AccessibleRole.RadioButton; break;
                case "combo": t = (int)AccessibleRole.ComboBox; break;
                case "list": t = (int)AccessibleRole.List; break;
            }

            if (t > 0) // link, vlink, 
            {
                for (int stop = Direction > 0 ? (ElIndex + 1) : (ElIndex - 1);
                    SearchLoopEnd(stop, Direction); stop += Direction)
                {
                    if (ElementList[stop].Role == t)
                    {
                        Info = ElementList[stop].Name;


                        if (Info.Length == 0)
                        {
                            Info = GetChildrenText(stop);
                        }

                        if (Info.Length > 0)
                        {
                            Action = 0;
                            ElIndex = stop;
                            bFind = true;
                            break;
                        }

                    }
                }
            }

            if (strType == "edit")
            {
                for (int stop = Direction > 0 ? (ElIndex + 1) : (ElIndex - 1);
                    SearchLoopEnd(stop, Direction); stop += Direction)
                {
                    if (ElementList[stop].Role == (int)AccessibleRole.Text  &&
                            ClsHTML.GetElementTagName(ElementList[stop].Acc) == "INPUT")     // inputbox 
                    {
                        Info = ElementList[stop].Name;


                        if (Info.Length == 0)
                        {
                            Info = GetChildrenText(stop);
                        }

                        if (Info.Length > 0)
                        {
                            Action = 0;
                            ElIndex = stop;
                            bFind = true;
                            break;
                        }

                    }
                }
            }


            if (strType == "header")
            {
                for (int stop = Direction > 0 ? (ElIndex + 1) : (ElIndex - 1);
                    SearchLoopEnd(stop, Direction); stop += Direction)
                {
                    string tag =  ClsHTML.GetElementTagName(ElementList[stop].Acc); tag = tag.ToUpper() ;
                    // The tag is upper-cased first, so headings h1 to h5 match in either case; H6
                    // is not included.
                    if (tag=="H1"  || tag=="H2" || tag =="H3" || tag=="H4" || tag == "H5")
                    {
                        Info = ElementList[stop].Name;


                        if (Info.Length == 0)
                        {
                            Info = GetChildrenText(stop);
                        }

                        if (Info.Length > 0)
                        {
                            Action = 0;
                            ElIndex = stop;
                            bFind = true;
                            break;
                        }

                    }
                }
            }

            ClsDebug.Print("++++ AppExp.FindElement(" + ElIndex.ToString() + ") " + Info);

            if (bFind)
            {
                // Uses the cached state. A focusable match gets TakeFocus and Action 2; any other
                // match is only scrolled and Action stays 0.
                if ((ElementList[ElIndex].State & (int)AccessibleStates.Focusable) != 0)
                {
                   
                    try
                    {
                        ElementList[ElIndex].Acc.IAccessible.accSelect((int)(AccessibleSelection.TakeFocus), Type.Missing);
                    }
                    catch { }
                    Action = 2;
                }
                else
                {

                    ClsHTML.Scroll(ElementList[ElIndex].Acc);
                }

            }
            else
            {
                ClsWM.PlaySound(5, 8);
            }

            return 0; 
        }
       
       
        /// <summary>
        /// True while i is still inside the list for the chosen direction.
        /// </summary>
        private static bool SearchLoopEnd(int i, int Dir)
        {
            bool ok = false ;   

            if (Dir > 0)
            {
                ok = i < ElementList.Count() ;
            }
            else
            {
                ok = i > -1 ;
            }

            return ok;

        }


        /// <summary>
        /// Joins the names of the subtree below the entry, adding a space before each later
        /// non-empty name. For example, children "Read" (depth 4), "" (4) and "more" (5) under a
        /// depth-3 link give "Read more".
        /// </summary>
        private static string GetChildrenText(int index)
        {
            string ret = "";

            // nacitani textu grouping

            int depth = ElementList[index].Depth; 

            for (int i = index + 1; i < ElementList.Count(); i++)
            {
                if (ElementList[i].Depth <= depth) break;

                if (ret.Length > 0)
                { 
                    if(ElementList[i].Name.Length>0)
                        ret += " ";
                }
                ret += ElementList[i].Name;


            }


            return ret; 

         }

        /// <summary>
        /// True exactly when the next entry is deeper than this one.
        /// </summary>
        private static bool HasChildren(int index)
        {
            bool ret = false;

            int depth = ElementList[index].Depth; 

            for (int i = index + 1; i < ElementList.Count(); i++)
            {
                if (ElementList[i].Depth<=depth) break;
                ret = true; 
                break ;

            }

            return ret;
        }





    }
}
