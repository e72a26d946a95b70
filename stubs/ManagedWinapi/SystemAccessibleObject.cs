// Stand-in for ManagedWinapi's SystemAccessibleObject: an MSAA object (IAccessible and child id); objects by point or window come from the stand-in desktop.
using System;
using System.Drawing;
using System.Windows.Automation;
using System.Windows.Forms;
using ManagedWinapi.Windows;

namespace ManagedWinapi.Accessibility
{
    public enum AccessibleObjectID : uint
    {
        OBJID_WINDOW = 0,
    }

    public class SystemAccessibleObject
    {
        public SystemAccessibleObject(global::Accessibility.IAccessible iacc, int childID)
        {
            IAccessible = iacc ?? throw new ArgumentNullException(nameof(iacc));
            ChildID = childID;
        }

        public global::Accessibility.IAccessible IAccessible { get; }
        public int ChildID { get; }

        public string Name => IAccessible.get_accName(ChildID);
        public string Value => IAccessible.get_accValue(ChildID);
        public string Description => IAccessible.get_accDescription(ChildID);
        public int State => Convert.ToInt32(IAccessible.get_accState(ChildID));

        public int RoleIndex => IAccessible.get_accRole(ChildID) is int role ? role : -1;

        // A custom role comes back as a string, which is its own name.
        public string RoleString
        {
            get
            {
                object role = IAccessible.get_accRole(ChildID);
                return role as string ?? ((AccessibleRole)RoleIndex).ToString();
            }
        }

        public Rectangle Location
        {
            get
            {
                IAccessible.accLocation(out int left, out int top, out int width, out int height, ChildID);
                return new Rectangle(left, top, width, height);
            }
        }

        // A simple child's parent is its container; an object's parent is accParent, null at the top.
        public SystemAccessibleObject Parent
        {
            get
            {
                if (ChildID != 0)
                {
                    return new SystemAccessibleObject(IAccessible, 0);
                }
                return IAccessible.accParent is global::Accessibility.IAccessible p ? new SystemAccessibleObject(p, 0) : null;
            }
        }

        // The nearest desktop element with a window handle, from this object upward; handle zero when none.
        public SystemWindow Window
        {
            get
            {
                object o = ChildID != 0 ? IAccessible.get_accChild(ChildID) as global::Accessibility.IAccessible ?? IAccessible : IAccessible;
                for (; o is global::Accessibility.IAccessible acc; o = acc.accParent)
                {
                    if (o is AutomationElement e && e.Current.NativeWindowHandle != 0)
                    {
                        return new SystemWindow((IntPtr)e.Current.NativeWindowHandle);
                    }
                }
                return new SystemWindow(IntPtr.Zero);
            }
        }

        public void DoDefaultAction() => IAccessible.accDoDefaultAction(ChildID);

        public static SystemAccessibleObject FromWindow(SystemWindow window, AccessibleObjectID objID)
        {
            AutomationElement e = StandInDesktop.FromHandle((int)window.HWnd.ToInt64());
            return e == null ? null : new SystemAccessibleObject(e, 0);
        }

        public static SystemAccessibleObject FromPoint(int x, int y) => new SystemAccessibleObject(AutomationElement.FromPoint(new System.Windows.Point(x, y)), 0);
    }
}
