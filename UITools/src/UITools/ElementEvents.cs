/*
 * Reads the MSAA object behind a WinEvent. Every public method resolves the hwnd, object id and
 * child id afresh through FromEvent and takes the name, value, role or state from the
 * SystemAccessibleObject it gets. Nothing is kept between calls. A missing object or a null text
 * becomes 0 or "", so callers never receive null.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ManagedWinapi.Accessibility;

namespace UITools
{
    /// <summary>
    /// The MSAA object that a WinEvent names by its hwnd, object id and child id, through oleacc's
    /// AccessibleObjectFromEvent (Windows-only).
    /// </summary>
    public partial class Element
    {
        [DllImport("oleacc.dll")]
        static extern uint AccessibleObjectFromEvent(IntPtr hwnd, uint dwObjectID, uint dwChildID,
            out Accessibility.IAccessible ppacc, [MarshalAs(UnmanagedType.Struct)] out object pvarChild);

        // null when oleacc finds no object.
        static SystemAccessibleObject FromEvent(int hwnd, uint dwObjectID, uint dwChildID)
        {
            Accessibility.IAccessible acc = null;
            object child = null;
            // The returned HRESULT is not read; a failed lookup shows only as acc or child left
            // null.
            AccessibleObjectFromEvent(new IntPtr(hwnd), dwObjectID, dwChildID, out acc, out child);
            if ((acc == null) || (child == null)) { return (null); }
            // child is the VARIANT child id, unboxed as int; a value of any other type makes this
            // cast throw.
            return (new SystemAccessibleObject(acc, (int)child));
        }

        public string ElementFromEvent(int hwnd, uint dwObjectID, uint dwChildID)
        {
            SystemAccessibleObject sao = FromEvent(hwnd, dwObjectID, dwChildID);
            string name = "";
            if (sao != null) { name = sao.Name; }
            if (name == null) { name = ""; }
            return (name);
        }

        public int ActiveObjectFromEvent(int hwnd, uint dwObjectID, uint dwChildID, ref string Name, ref string Value, ref int Role, ref int State)
        {
            SystemAccessibleObject sao = FromEvent(hwnd, dwObjectID, dwChildID);
            // When there is no object, 0 is returned and Name, Value, Role and State keep what the
            // caller passed.
            if (sao == null) { return (0); }
            Name = sao.Name;
            if (Name == null) { Name = ""; }
            Value = sao.Value;
            if (Value == null) { Value = ""; }
            Role = sao.RoleIndex;
            State = sao.State;
            return (1);
        }

        public int FocusedElementState(int hwnd, uint dwObjectID, uint dwChildID)
        {
            SystemAccessibleObject sao = FromEvent(hwnd, dwObjectID, dwChildID);
            // 0 stands both for no object and for an object with no state bits set.
            return (sao != null ? sao.State : 0);
        }

        /// <summary>
        /// The text of the tooltip that the event names; "" when the object is no tooltip.
        /// </summary>
        public string GetDialogToolTip(int hwnd, uint dwObjectID, uint dwChildID)
        {
            SystemAccessibleObject sao = FromEvent(hwnd, dwObjectID, dwChildID);
            if ((sao == null) || (sao.RoleIndex != (int)AccessibleRole.ToolTip)) { return (""); }
            string name = sao.Name;
            if (name == null) { name = ""; }
            return (name);
        }
    }
}
