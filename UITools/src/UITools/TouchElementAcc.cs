using System;
using System.Collections.Generic;
using System.Text;
using ManagedWinapi.Accessibility;
using ManagedWinapi.Windows;

namespace UITools
{
    /// <summary>
    /// The MSAA walk of a window into AccList, AccVarList and ElementDepthList, and its entries as
    /// MSAA objects. ParseClientAreaElement calls oleacc's AccessibleChildren: Windows-only.
    /// </summary>
    static partial class TouchElement
    {
        /// <summary>
        /// Walks the MSAA tree of the window hwnd into fresh lists and returns the entry count.
        /// </summary>
        internal static int AccWalk(int hwnd)
        {
            AccList = new List<SystemAccessibleObject>();
            AccVarList = new List<object>();
            ElementDepthList = new List<int>();
            SystemAccessibleObject sao = SystemAccessibleObject.FromWindow(new SystemWindow((IntPtr)hwnd), AccessibleObjectID.OBJID_WINDOW);
            if (sao != null) { ParseClientAreaElement(new StringBuilder(), sao, 0); }
            return AccList.Count;
        }

        /// <summary>
        /// The name of the innermost named MSAA object under the point, in the window there.
        /// </summary>
        public static string AccElementFromPoint(int x, int y)
        {
            AccWalk(WindowFromPoint(new System.Drawing.Point(x, y)).ToInt32());
            AccTree(0);
            return AccTreeFromPoint(x, y);
        }

        /// <summary>
        /// Entry i of the walk as an object of its own: a simple child is its parent object with
        /// the child id.
        /// </summary>
        internal static SystemAccessibleObject AccEntry(int i)
        {
            if (AccVarList[i] == null) { return AccList[i]; }
            return new SystemAccessibleObject(AccList[i].IAccessible, (int)AccVarList[i]);
        }

        internal static int AccDepth(int i) { return ElementDepthList[i]; }
    }
}
