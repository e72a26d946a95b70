/*
 * Exposes to COM the reading of an HTML page as a flat list of entries (ClsExplore.ElementList)
 * with one reading position in it. The cursor methods move that position, the index methods read
 * or act on an entry by its place in the list, and CachedDetails reads ActiveElement, which
 * GetElement also reads after every move. Indexes handed out are places in the list, so an index
 * taken before a rebuild may name another entry after it. Most methods return 0 on success and -1
 * for an empty list or an index out of range.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using MSHTML;

namespace AppExplorer
{
    /// <summary>
    /// The class that the screen reader creates through COM to drive AppExplorer. Each member hands
    /// on to ClsExplore and ClsHTML; those that read or rebuild the page's list hold
    /// ClsExplore.PageLock, which the automatic refresh takes too.
    /// </summary>
    [ComVisible(true)]
    public class Explorer : ImyExplorer
    {
        public Explorer()
        {
            // Assembly.Location is the path of this DLL, so AppPath is the folder the DLL was
            // loaded from, not that of the process that created the COM object. It is set before
            // ClsExplore.Init runs.
            ClsSharedEvents.AppPath = Path.GetDirectoryName(typeof(Explorer).Assembly.Location);
            ClsExplore.Init();
            // Only the speech server's start is guarded. Its failure is logged and the object is
            // still created, while an exception from ClsExplore.Init above fails the constructor.
            try
            {
                ClsPread.Init();
            }
            catch (Exception X)
            {
                // pread.app is the screen reader's speech server; without it nothing is spoken.
                ClsDebug.Print("Explorer.ClsPread.Init.err " + X.Message);
            }
        }

        public string GetInfo() { lock (ClsExplore.PageLock) return ClsExplore.PageInfo(); }

        /// <summary>
        /// Only OkoExpAuto has a setting here (Settings.AutoRefresh); the other flags are taken and
        /// left.
        /// </summary>
        public int ApplySettings(bool OkoExpAuto, bool OkoExpHeader, bool OkoExpBullet, bool OkoExpTable, bool OkoExpLinkType, bool OkoExpAccessKey, bool OkoNoTextImg, bool OkoExpFrameHiEnable)
        {
            Settings.AutoRefresh = OkoExpAuto;
            return 0;
        }

        public int SetHook(bool bEnable, int HWnd)
        {
            // Both values only go into ClsSharedEvents' static fields, without PageLock, for other
            // code to read. Nothing is hooked here, and 0 is always returned.
            ClsSharedEvents.App_Hook = bEnable;
            ClsSharedEvents.hwndApp = HWnd;
            return 0;
        }

        public int GetDocument(int hwnd, ref string Info) { lock (ClsExplore.PageLock) return ClsExplore.ReadPage(ref Info) ? 1 : 0; }
        public int GetDocElCnt(int hwnd) { lock (ClsExplore.PageLock) return ClsHTML.DocElementCount(new IntPtr(hwnd)); }
        /// <summary>
        /// This call and the three after it take no PageLock, so they never wait for a rebuild of
        /// the list.
        /// </summary>
        public int EnumHTMLDoc(int hwnd) { return ClsHTML.EnumHTMLDoc(new IntPtr(hwnd)); }
        public int EnumHTMLDocFromEvent(int hwnd, uint dwObjectID, uint dwChildID) { return ClsHTML.EnumHTMLDocFromEvent(hwnd, dwObjectID, dwChildID); }
        public IHTMLDocument2 GetHTMLDoc(int RefIndex) { return ClsHTML.GetHTMLDoc(RefIndex); }
        public bool IsHTMLElementVisible(IHTMLElement e) { return ClsHTML.IsHTMLElementVisible(e); }
        public int GetDocLength() { lock (ClsExplore.PageLock) return ClsExplore.GetDocLength(); }
        public int GetDocumentInfo(int hwnd, ref string sURL, ref string sTitle) { lock (ClsExplore.PageLock) return ClsExplore.GetDocInfo(hwnd, ref sURL, ref sTitle); }
        public int DocFindFirstVisible()
        {
            lock (ClsExplore.PageLock)
            {
                // GetTop's result is dropped and the index it leaves current is returned. This
                // call therefore also moves the reading position to the first entry, as GetElement
                // with 2 does.
                ClsExplore.GetTop();
                return ClsExplore.GetElIndex();
            }
        }
        public int SetBrowsingIndex() { lock (ClsExplore.PageLock) return ClsExplore.SetBrowsingIndex(); }
        public int FindFocused() { lock (ClsExplore.PageLock) return ClsExplore.FindFocusedHTML(); }
        public int SetElementFromEvent(int hwnd, uint dwObjectID, uint dwChildID) { lock (ClsExplore.PageLock) return ClsExplore.SetElementFromEvent(hwnd, dwObjectID, dwChildID); }
        public int FindElement(string strType, int Direction, ref string Info, ref int Action) { lock (ClsExplore.PageLock) return ClsExplore.FindElement(strType, Direction, ref Info, ref Action); }
        public int FindElementText(string strText, bool MatchCase, bool Direction, ref string Info) { lock (ClsExplore.PageLock) return ClsExplore.FindElementText(strText, MatchCase, Direction, ref Info); }
        public int ListElement(string strRequest, ref string Info) { lock (ClsExplore.PageLock) return ClsExplore.ListElement(strRequest, ref Info); }
        public int TableNavig(int KeyCode, ref string Info) { lock (ClsExplore.PageLock) return ClsExplore.TableNavig(KeyCode, ref Info); }

        public int ElementDetails(int Index, ref string Name, ref string Value, ref string Attribs, ref string sRole, ref int Role, ref int State)
        {
            lock (ClsExplore.PageLock) return ClsExplore.ElementDetails(Index, ref Name, ref Value, ref Attribs, ref sRole, ref Role, ref State);
        }

        /// <summary>
        /// The reading cursor: 1 next, -1 previous, 2 first, -2 last, 0 the current entry again.
        /// retAction is what the move returned; -1 for a page not read yet.
        /// </summary>
        public int GetElement(int iSelect, ref string Info, ref int retRole, ref int retAction, ref int retElementIndex, ref int retElementSubIndex)
        {
            lock (ClsExplore.PageLock)
            {
                // On an empty list nothing moves, and Info, retRole and the other refs keep what
                // the caller passed in.
                if (ClsExplore.GetDocLength() == 0) return -1;

                switch (iSelect)
                {
                    case 1: retAction = ClsExplore.GetNext(); break;
                    case -1: retAction = ClsExplore.GetPrev(); break;
                    case 2: retAction = ClsExplore.GetTop(); break;
                    case -2: retAction = ClsExplore.GetBottom(); break;
                    // 0 and any value not listed, such as 3, re-read the current entry without
                    // moving.
                    default: retAction = ClsExplore.GetCurrent(); break;
                }

                Info = ActiveElement.Title;
                retRole = ActiveElement.Role;
                retElementIndex = ActiveElement.Index;

                // Entries that share one accessible object (the chunks of a long name, the simple
                // children read through their parent) follow each other.
                int i = retElementIndex;
                while (i > 0 && i < ClsExplore.GetDocLength() && ClsExplore.ElementList[i - 1].Acc == ClsExplore.ElementList[retElementIndex].Acc) i--;
                // Example: entries 4, 5 and 6 share one Acc and the move landed on 6. i steps back
                // to 4 and stops because entry 3's Acc differs, so the sub-index is 2. A lone
                // entry gets 0, as does an index not below GetDocLength(), since the loop then
                // never runs.
                retElementSubIndex = retElementIndex - i;

                return retAction;
            }
        }

        public int GetDocumentElement(int ElementIndex, ref string Info, ref int Role, ref int State, ref int Depth)
        {
            lock (ClsExplore.PageLock)
            {
                if (ElementIndex < 0 || ElementIndex >= ClsExplore.GetDocLength()) return -1;

                ClsExplore.GetElementAt(ElementIndex, ref Info, ref Role, ref State);
                // GetElementAt fills Info, Role and State; Depth is read from the list entry
                // itself.
                Depth = ClsExplore.ElementList[ElementIndex].Depth;
                return 0;
            }
        }

        /// <summary>
        /// 0 Title, 1 Description, 2 Role, 3 State, 4 Index of the entry last read.
        /// </summary>
        public string CachedDetails(int Type)
        {
            // No PageLock is taken, because the values come from ActiveElement: they describe the
            // entry last read even if the list has been rebuilt since. Prefixing "" turns a null
            // Title or Description into "".
            switch (Type)
            {
                case 0: return "" + ActiveElement.Title;
                case 1: return "" + ActiveElement.Description;
                case 2: return ActiveElement.Role.ToString();
                case 3: return ActiveElement.State.ToString();
                case 4: return ActiveElement.Index.ToString();
            }
            return "";
        }

        /// <summary>
        /// A negative Index is the current entry, as in ElementDetails.
        /// </summary>
        public int ElementLocation(int Index, ref int x, ref int y, ref int w, ref int h)
        {
            lock (ClsExplore.PageLock)
            {
                // Example: Index -1 with the reading position at 7 gives entry 7's rectangle.
                // After the swap only the upper bound is checked.
                if (Index < 0) Index = ClsExplore.GetElIndex();
                if (Index >= ClsExplore.GetDocLength()) return -1;

                Rectangle r = ClsExplore.ElementList[Index].Acc.Location;
                x = r.Left;
                y = r.Top;
                w = r.Width;
                h = r.Height;
                return 0;
            }
        }

        /// <summary>
        /// Action 1 gives the entry focus, any other its default action.
        /// </summary>
        public int ElementAction(int ElementIndex, int Action)
        {
            lock (ClsExplore.PageLock)
            {
                if (ElementIndex < 0 || ElementIndex >= ClsExplore.GetDocLength()) return -1;

                // GetAction is given no index, so the entry is made current first. The reading
                // position stays there for later reads whichever action is taken.
                ClsExplore.SetElIndex(ElementIndex);
                if (Action == 1)
                {
                    ClsHTML.SetActive(ClsExplore.ElementList[ElementIndex].Acc);
                }
                else
                {
                    ClsExplore.GetAction();
                }
                // 0 is returned whatever the focus call or the default action did, since
                // GetAction's result is dropped.
                return 0;
            }
        }

        public int ElementActionByID(int ElementID, int Action)
        {
            lock (ClsExplore.PageLock)
            {
                // A linear search that works out each entry's UID from its IAccessible and acts on
                // the first match, or returns -1 when none matches. ElementAction takes PageLock
                // again on the same thread, which a C# lock allows.
                for (int i = 0; i < ClsExplore.GetDocLength(); i++)
                {
                    if (ClsExplore.GetElementUID(ClsExplore.ElementList[i].Acc.IAccessible) == ElementID)
                    {
                        return ElementAction(i, Action);
                    }
                }
                return -1;
            }
        }

        public int CheckElementAction() { lock (ClsExplore.PageLock) return ClsExplore.CheckElementAction(); }
    }
}
