using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AppExplorer
{
    /// <summary>
    /// The reading cursor's jumps that Explorer asks for beyond GetNext and GetPrev: by text, by
    /// type and within a table.
    /// </summary>
    public static partial class ClsExplore
    {
        public static void SetElIndex(int Index) { ElIndex = Index; }

        /// <summary>
        /// Reads entry ElIndex again; an entry that can't be read passes on as GetNext does.
        /// </summary>
        public static int GetCurrent()
        {
            ElIndex -= 1;
            return GetNext();
        }

        /// <summary>
        /// The description and state of entry i, the entry last read, for Explorer.CachedDetails.
        /// </summary>
        private static void SetActiveDetails(int i)
        {
            ActiveElement.State = ElementList[i].State;
            ActiveElement.Description = "";
            try
            {
                ActiveElement.Description = ElementList[i].Acc.Description;
            }
            catch { }
        }

        /// <summary>
        /// Moves the cursor to the focused entry, when there is one, and returns the cursor.
        /// </summary>
        public static int SetBrowsingIndex()
        {
            int findex = FindFocused();
            if (findex > -1) ElIndex = findex;
            return ElIndex;
        }

        /// <summary>
        /// 1 for an entry that GetAction acts on: a link or inside one, a button, check box, radio
        /// button, combo box or list item.
        /// </summary>
        public static int CheckElementAction()
        {
            if (ElIndex < 0 || ElIndex >= ElementList.Count) return 0;

            switch ((AccessibleRole)ElementList[ElIndex].Role)
            {
                case AccessibleRole.Link:
                case AccessibleRole.PushButton:
                case AccessibleRole.CheckButton:
                case AccessibleRole.RadioButton:
                case AccessibleRole.ComboBox:
                case AccessibleRole.ListItem:
                    return 1;
            }
            return (ElementList[ElIndex].State & (int)AccessibleStates.Linked) != 0 ? 1 : 0;
        }

        /// <summary>
        /// Like FindElement, by a part of the name: Direction true forward, false back, no wrapping.
        /// Returns 0, or -1 with the cursor unchanged and the not-found sound.
        /// </summary>
        public static int FindElementText(string strText, bool MatchCase, bool Direction, ref string Info)
        {
            int Dir = Direction ? 1 : -1;
            StringComparison cmp = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            for (int stop = ElIndex + Dir; SearchLoopEnd(stop, Dir); stop += Dir)
            {
                if (ElementList[stop].Name.IndexOf(strText, cmp) > -1)
                {
                    ElIndex = stop;
                    Info = ElementList[stop].Name;
                    return 0;
                }
            }

            ClsWM.PlaySound(5, 8);
            return -1;
        }

        /// <summary>
        /// The names of the entries of one FindElement type, one a line, in page order; an empty
        /// name reads the descendants' text, and an entry with no text at all is left out.
        /// </summary>
        public static int ListElement(string strRequest, ref string Info)
        {
            int Cnt = 0;
            Info = "";

            for (int i = 0; i < ElementList.Count; i++)
            {
                if (!IsOfType(i, strRequest)) continue;

                string Name = ElementList[i].Name;
                if (Name.Length == 0) Name = GetChildrenText(i);
                if (Name.Length == 0) continue;

                Info += Name + "\n";
                Cnt++;
            }
            return Cnt;
        }

        /// <summary>
        /// The types of FindElement: roles by name, "edit" an INPUT text, "header" H1 to H5.
        /// </summary>
        private static bool IsOfType(int i, string strType)
        {
            int Role = ElementList[i].Role;
            string tag = "";

            switch (strType)
            {
                case "link": case "vlink": return Role == (int)AccessibleRole.Link;
                case "button": return Role == (int)AccessibleRole.PushButton;
                case "checkbox": return Role == (int)AccessibleRole.CheckButton;
                case "radio": return Role == (int)AccessibleRole.RadioButton;
                case "combo": return Role == (int)AccessibleRole.ComboBox;
                case "list": return Role == (int)AccessibleRole.List;
                case "edit":
                    return Role == (int)AccessibleRole.Text && ClsHTML.GetElementTagName(ElementList[i].Acc) == "INPUT";
                case "header":
                    tag = ClsHTML.GetElementTagName(ElementList[i].Acc).ToUpper();
                    return tag == "H1" || tag == "H2" || tag == "H3" || tag == "H4" || tag == "H5";
            }
            return false;
        }

        /// <summary>
        /// KeyCode 37, 38, 39, 40: the cell left, above, right or below the current one in its
        /// table becomes current and Info its text. -1 at the table's edge or outside a table.
        /// </summary>
        public static int TableNavig(int KeyCode, ref string Info)
        {
            if (ElIndex < 0 || ElIndex >= ElementList.Count) return -1;

            int Cell = Ancestor(ElIndex, AccessibleRole.Cell);
            int Row = Cell < 0 ? -1 : Ancestor(Cell, AccessibleRole.Row);
            int Table = Row < 0 ? -1 : Ancestor(Row, AccessibleRole.Table);
            if (Table < 0) return -1;

            int Col = Children(Row, AccessibleRole.Cell, AccessibleRole.Row).IndexOf(Cell);
            List<int> Rows = Children(Table, AccessibleRole.Row, AccessibleRole.Table);
            int RowNum = Rows.IndexOf(Row);

            switch (KeyCode)
            {
                case (int)Keys.Left: Col--; break;
                case (int)Keys.Up: RowNum--; break;
                case (int)Keys.Right: Col++; break;
                case (int)Keys.Down: RowNum++; break;
                default: return -1;
            }

            if (RowNum < 0 || RowNum >= Rows.Count) return -1;
            List<int> Cells = Children(Rows[RowNum], AccessibleRole.Cell, AccessibleRole.Row);
            if (Col < 0 || Col >= Cells.Count) return -1;

            ElIndex = Cells[Col];
            Info = ElementList[ElIndex].Name;
            if (Info.Length == 0) Info = GetChildrenText(ElIndex);
            return 0;
        }

        /// <summary>
        /// The nearest entry of that role among i and its ancestors, or -1.
        /// </summary>
        private static int Ancestor(int i, AccessibleRole Role)
        {
            int depth = ElementList[i].Depth + 1;
            for (; i > -1; i--)
            {
                if (ElementList[i].Depth >= depth) continue;
                if (ElementList[i].Role == (int)Role) return i;
                depth = ElementList[i].Depth;
            }
            return -1;
        }

        /// <summary>
        /// The descendants of entry index that have Role and whose nearest Owner is index, in order.
        /// </summary>
        private static List<int> Children(int index, AccessibleRole Role, AccessibleRole Owner)
        {
            List<int> ret = new List<int>();
            for (int i = index + 1; i < ElementList.Count && ElementList[i].Depth > ElementList[index].Depth; i++)
            {
                if (ElementList[i].Role == (int)Role && Ancestor(i, Owner) == index) ret.Add(i);
            }
            return ret;
        }
    }
}
