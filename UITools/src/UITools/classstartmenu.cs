/*
 * Listens to UI Automation across the whole desktop and turns each focus change into a message
 * posted to a chosen window; element selections are only written to the debug output. The
 * constructor installs both handlers when given a nonzero handle, and UpdateReference removes and
 * reinstalls them when the handle changes, with zero meaning that the handlers stay removed.
 * SetWMCallBack picks the target window and message, and until it is called each focus event posts
 * message 0 to handle 0. The reference handle is only compared with zero and with its previous
 * value; nothing else reads it.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Runtime.InteropServices;
using ManagedWinapi;
using ManagedWinapi.Windows;
using ManagedWinapi.Accessibility;

namespace UITools
{
	internal class ClassStartMenu
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern void OutputDebugString(string message);

		[DllImport("user32.dll")]
		static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Zero means the handlers are off; a change of value is what makes UpdateReference
		/// reinstall them.
		/// </summary>
		private int refHwnd;

		private int wmHwnd;		// the window that hears of each focus change, and its message
		private uint wmMessage;

		private bool FocusHookEnabled;

		/// <summary>
		/// Non-null exactly while both handlers are registered, so it also serves as the installed
		/// flag.
		/// </summary>
		private AutomationFocusChangedEventHandler focusHandler;

		private AutomationEventHandler selectionHandler;

		private AutomationPropertyChangedEventHandler NotifyHandler;

		private AutomationPropertyChangedEventHandler ValueChangeHandler;

		private StructureChangedEventHandler StructureChangeHandler;

		public ClassStartMenu(int rootHwnd) {
			refHwnd = rootHwnd;
			FocusHook(refHwnd);
		}

		/// <summary>
		/// Example: from 5 to 0, the first call removes the handlers and the second only logs,
		/// because focusHandler is already null.
		/// </summary>
		public void UpdateReference(int RefHwnd) {
			if (RefHwnd != refHwnd)
			{
				FocusHook(0);
				refHwnd = RefHwnd;
				FocusHook(refHwnd);
			}
		}

		public void SetWMCallBack(int hwnd, uint EventMessage) {
			wmHwnd = hwnd;
			wmMessage = EventMessage;
		}

		/// <summary>
		/// Posts Message to the window hwnd. PostMessage is Windows-only: elsewhere it throws, and
		/// only the debug line shows that the event came.
		/// </summary>
		internal static void PostWM(int hwnd, uint Message) {
			try { PostMessage((IntPtr)hwnd, Message, IntPtr.Zero, IntPtr.Zero); }
			catch (SystemException X) { OutputDebugString("UI.PostWM.err " + X.Message); }
		}

		//--------------------------------------------------------
		private int FocusHook(int hwnd) {
			if(hwnd ==0)
			{
				OutputDebugString("---UI.StartMenu.FocusHook Removed----");

				if(focusHandler!=null)
				{
					FocusHookEnabled=false;
					Automation.RemoveAutomationFocusChangedEventHandler(focusHandler);
					focusHandler=null;
										
					// The selection handler is removed here, since it is always added together
					// with the focus handler.
					Automation.RemoveAutomationEventHandler(
						SelectionItemPattern.ElementSelectedEvent,
						AutomationElement.RootElement,selectionHandler);
				}		
			}
			else
			{
				// Guards against registering the handlers twice: a second nonzero call does
				// nothing.
				if(focusHandler==null)
				{
					
					OutputDebugString("---UI.StartMenu.FocusHook Installed----");
					FocusHookEnabled=false;
					
					focusHandler=new AutomationFocusChangedEventHandler(OnFocusChange);
					
					Automation.AddAutomationFocusChangedEventHandler(focusHandler);
					
					// Subtree scope under RootElement covers selections in every window on the
					// desktop.
					Automation.AddAutomationEventHandler(
						SelectionItemPattern.ElementSelectedEvent,
						AutomationElement.RootElement,TreeScope.Subtree, 
						selectionHandler=new AutomationEventHandler(OnUIAutomationEvent));          
				}
			}
		return (0);
		}
		//--------------------------------------------------------------------------
		private void OnFocusChange(object src,AutomationFocusChangedEventArgs e)
		{
			OutputDebugString("UI.StartMenu.FOCUS EVENT.Entry");
			// The message carries no data; the receiver has to look up the new focus on its own.
			PostWM(wmHwnd, wmMessage);
		}
		//--------------------------------------------------------------------------
		//http://msdn.microsoft.com/en-us/library/ms745534.aspx?ppud=4
		private void OnUIAutomationEvent(object src, AutomationEventArgs e)
		{
			AutomationElement aeEventElement;
			String Nom = "";
			OutputDebugString("---StartMenu.OnUIAutomationEvent.Selection-----");
        		
			try { aeEventElement =  src as AutomationElement;}
			catch(ElementNotAvailableException) {return;}
			if(aeEventElement!=null)
			{
				// The name is null when the property is not a string; the debug line then shows
				// only its prefix.
				Nom=aeEventElement.GetCurrentPropertyValue(AutomationElement.NameProperty) as String;
				OutputDebugString("  + + + Sel.Name:"+Nom);
			}

		}

	}
}
