/*
 * Declares the contract that an implementing class fulfills to answer queries about windows,
 * focus, points, events and document elements, with no behavior of its own. Every member returns a
 * string or an int, and many also hand back further results through ref parameters, so a caller
 * passes assigned variables and reads them after the call. Parameters named hwnd are int while the
 * paired object and child IDs are uint, so a caller holding an IntPtr must convert it first.
 * Adding a member breaks every implementer.
 */
using System;
using ManagedWinapi.Accessibility;
using System.Windows.Forms;
using System.Windows.Automation;
using ManagedWinapi.Windows;
using ManagedWinapi;

namespace UITools
{
    public interface ImyElement
    {
        string GetInfo();
        string ElementFromPoint(int x, int y);
        /// <summary>
        /// Takes the same hwnd, object ID and child ID triple as ActiveObjectFromEvent,
        /// GetDialogToolTip and FocusedElementState.
        /// </summary>
        string ElementFromEvent(int hwnd, uint dwObjectID, uint dwChildID);
        int FocusedListCount();
        /// <summary>
        /// Returns one string and also writes Role and State, so one call yields three results.
        /// </summary>
        string ElementFromFocus(ref string Role, ref string State);
        int FocusedTextArea(ref string Line);
        int FocusedTextAreaAT(ref string Line);
        int FocusHook(int hwnd, uint EventMessage);
        int FocusHookEnable(int State);
        int SelectionHook(int hwnd);
        int PropertyTextChangeHook(int hwnd, uint EventMessage);
        int MenuOpenedHook(int hwnd, uint EventMessage);
        int PropertyHook(int hwnd);
        string StatusBarFromHwnd(int hwnd);
        string FocusedElementName();
        string FocusedElementValue();
        string GetDialog(int hwnd);
        string GetDialogToolTip(int hwnd, uint dwObjectID, uint dwChildID);
        string GetWindowText(int hwnd, int Filter);
        int FocusedElementAbout(ref string Name, ref string Value, ref string Role, ref string State);
        int FocusedElementHelp(ref string Help);
        int WindowContent(int RefMethod, int ViewType, int hwnd, ref string Info);
        int ActiveObjectInfo(int Index, ref string Name, ref string Value, ref string Role, ref string State);
        /// <summary>
        /// Takes the same inputs as ActiveObjectInfo plus a ref int Hwnd; as a separate member it
        /// leaves existing implementers and callers of the first unchanged.
        /// </summary>
        int ActiveObjectInfo2(int Index, ref string Name, ref string Value, ref string Role, ref string State, ref int Hwnd);
        int ActiveObjectDetail(int Index, int Field, ref string RetString, ref int RetInt);
        int AlertInfo(ref string RetString, ref int RetInt);
        int GetDocument(int RefMethod, int ViewType, int hwnd, ref string Info);
        int GetDocumentElement(int ElementIndex, ref string Info, ref int Role, ref int State, ref int Depth);
        int GetDocumentFocusedElement();
        int ElementAction(int ElementIndex, int Action);
        int ElementDepth(int ElementIndex);
        int GetElementRoleText(int ElementIndex, ref string Info);
        int ActiveObjectFromEvent(int hwnd, uint dwObjectID, uint dwChildID, ref string Name, ref string Value, ref int Role, ref int State);
        /// <summary>
        /// Unlike GetDocumentElement, this member returns the role as a string rather than an int.
        /// </summary>
        int GetDocumentUIElement(int ElementIndex, ref string Info, ref string strRole, ref int State, ref int Depth);
        int TextFieldFromEvent(ref string Class, ref int SelPos, ref string Line);
        int TextFieldFont(ref string FontInfo, ref int FontColor);
        int TextFieldPos(ref int Pos, ref int PosOnLine, ref int LinePos, ref int LineCount);
        string SearchEditLabel(int hwnd);
        int FocusedElementState(int hwnd, uint dwObjectID, uint dwChildID);
        int FocusedElementRect(ref int x, ref int y, ref int w, ref int h);
        int ListItemState();
        string FocusedElementClassName();
        string TouchElementByPoint(int x, int y);
        int TouchElementByHwnd(int hwnd);
        int TouchElementByFocus();
        string TouchElementNavig(int Dir);
        /// <summary>
        /// Reports edges, whereas FocusedElementRect reports origin and size; with left 10 and
        /// right 110, the matching width is 100.
        /// </summary>
        int TouchElementLocation(ref int left, ref int right, ref int top, ref int bottom);
        string TouchElementClass();
        string TouchElementRole();
        string FocusedElementInfo();
        int SetElementByPoint(int x, int y);
        string NavAccClass(int x, int y);
        int NavAccFromPoint(int x, int y);
        string NavAccName();
        int Scroll(int Dir);
        string GetWindowAsDialog(int hwnd, int ItemMax);
        string GetUiCoreWindow(int hwnd);
        string GetUiCoreSearchWindow(int hwnd, int KeyCode);
        string GetUiCoreSearchSourceWindow(int hwnd);
        int IsProcess(string ProcessName);
        string CurrentInputLang();
        string SelectionInfo();
        int FocusedElementHwnd();
    }
}
