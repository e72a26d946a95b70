/*
 * Declares the contract of a document explorer. Most members return an int and pass text, roles,
 * states and positions back through ref arguments. Window handles come in as int, and event object
 * and child IDs as uint. Only GetHTMLDoc and IsHTMLElementVisible use MSHTML types directly, so
 * callers outside this interface work with strings and numbers.
 */
using System;
using MSHTML;

namespace AppExplorer
{
    public interface ImyExplorer
    {
        string GetInfo();
        /// <summary>
        /// Takes eight separate flags, so each caller passes them in this exact order.
        /// </summary>
        int ApplySettings(bool OkoExpAuto, bool OkoExpHeader, bool OkoExpBullet, bool OkoExpTable, bool OkoExpLinkType, bool OkoExpAccessKey, bool OkoNoTextImg, bool OkoExpFrameHiEnable);
        int GetDocLength();
        int GetDocumentElement(int ElementIndex, ref string Info, ref int Role, ref int State, ref int Depth);
        int SetBrowsingIndex();
        string CachedDetails(int Type);
        int SetHook(bool bEnable, int HWnd);
        int GetDocumentInfo(int hwnd, ref string sURL, ref string sTitle);
        int GetDocument(int hwnd, ref string Info);
        int GetDocElCnt(int hwnd);
        int DocFindFirstVisible();
        int SetElementFromEvent(int hwnd, uint dwObjectID, uint dwChildID);
        int FindFocused();
        int GetElement(int iSelect, ref string Info, ref int retRole, ref int retAction, ref int retElementIndex, ref int retElementSubIndex);
        /// <summary>
        /// Returns both a role string (sRole) and a numeric Role, plus State, all through ref
        /// arguments.
        /// </summary>
        int ElementDetails(int Index, ref string Name, ref string Value, ref string Attribs, ref string sRole, ref int Role, ref int State);
        int ElementLocation(int Index, ref int x, ref int y, ref int w, ref int h);
        int ListElement(string strRequest, ref string Info);
        int TableNavig(int KeyCode, ref string Info);
        int ElementAction(int ElementIndex, int Action);
        int CheckElementAction();
        int ElementActionByID(int ElementID, int Action);
        int FindElement(string strType, int Direction, ref string Info, ref int Action);
        int FindElementText(string strText, bool MatchCase, bool Direction, ref string Info);
        int EnumHTMLDoc(int hwnd);
        int EnumHTMLDocFromEvent(int hwnd, uint dwObjectID, uint dwChildID);
        /// <summary>
        /// Returns a live MSHTML document, not text, so callers can use IHTMLDocument2 members on
        /// it directly.
        /// </summary>
        IHTMLDocument2 GetHTMLDoc(int RefIndex);
        /// <summary>
        /// Takes an MSHTML element rather than an index.
        /// </summary>
        bool IsHTMLElementVisible(IHTMLElement e);
    }
}
