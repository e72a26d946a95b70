// Stand-in for the Windows desktop that UI Automation reads: a tree of elements loaded from XML, whose focus, selection and value changes and opened menus raise the registered handlers.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.Windows.Automation
{
    public static class StandInDesktop
    {
        // The root stays the same instance across loads, so handlers registered on it survive.
        static readonly AutomationElement root = new AutomationElement(ControlType.Pane) { name = "Desktop", rect = new Rect(0, 0, 1920, 1080) };
        static AutomationElement focused;

        public static AutomationElement Root => root;
        public static AutomationElement Focused => focused;

        public static void Load(string path) => LoadXml(File.ReadAllText(path));

        public static void LoadXml(string xml)
        {
            XElement x = XDocument.Parse(xml).Root;
            AutomationElement newFocus = null;
            Fill(root, x, ref newFocus);
            root.type = ControlType.Pane;
            root.name = "Desktop";
            if (x.Attribute("rect") == null)
            {
                root.rect = new Rect(0, 0, 1920, 1080);
            }
            focused = newFocus;
        }

        // The one place where XML attributes become element data; every field is set, so a reused element is reset.
        static void Fill(AutomationElement e, XElement x, ref AutomationElement focus)
        {
            e.name = (string)x.Attribute("name") ?? "";
            e.className = (string)x.Attribute("class") ?? "";
            e.automationId = (string)x.Attribute("id") ?? "";
            e.helpText = (string)x.Attribute("help") ?? "";
            e.hwnd = (int?)x.Attribute("hwnd") ?? 0;
            double[] r = Numbers(x, "rect");
            e.rect = r == null ? Rect.Empty : new Rect(r[0], r[1], r[2], r[3]);
            e.value = (string)x.Attribute("value");
            string t = (string)x.Attribute("toggle");
            e.toggle = t == null ? (ToggleState?)null
                : t == "on" ? ToggleState.On
                : t == "off" ? ToggleState.Off
                : ToggleState.Indeterminate;
            e.selected = (bool?)x.Attribute("selected");
            e.range = Numbers(x, "range");
            e.page = (int?)x.Attribute("page") ?? 0;
            e.caret = (int?)x.Attribute("caret");
            e.font = ((string)x.Attribute("font"))?.Split(',');
            e.expanded = (bool?)x.Attribute("expanded");
            e.inControl = (bool?)x.Attribute("control") ?? true;
            e.inContent = (bool?)x.Attribute("content") ?? true;
            if ((bool?)x.Attribute("focused") == true)
            {
                focus = e;
            }
            e.children.Clear();
            foreach (XElement cx in x.Elements())
            {
                AutomationElement c = new AutomationElement(ControlType.FromTag(cx.Name.LocalName)) { parent = e };
                e.children.Add(c);
                Fill(c, cx, ref focus);
            }
        }

        static double[] Numbers(XElement x, string attribute)
        {
            string s = (string)x.Attribute(attribute);
            if (s == null)
            {
                return null;
            }
            double[] n = s.Split(',').Select(p => double.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
            return n;
        }

        internal static IEnumerable<AutomationElement> Subtree(AutomationElement e)
        {
            yield return e;
            foreach (AutomationElement c in e.children)
            {
                foreach (AutomationElement d in Subtree(c))
                {
                    yield return d;
                }
            }
        }

        public static AutomationElement Find(string name) => Subtree(root).FirstOrDefault(e => e.name == name);

        /// <summary>
        /// A zero handle, or one that no element carries, gives null here, unlike UI Automation's
        /// AutomationElement.FromHandle, which throws for a zero handle.
        /// </summary>
        public static AutomationElement FromHandle(int hwnd) => hwnd == 0 ? null : Subtree(root).FirstOrDefault(e => e.hwnd == hwnd);

        // Left and top edges are inside, right and bottom outside; an empty rectangle holds nothing.
        internal static bool Holds(Rect r, double x, double y) =>
            !r.IsEmpty && x >= r.Left && x < r.Right && y >= r.Top && y < r.Bottom;

        // The deepest element of e's subtree whose rectangle holds the point; later siblings lie on top.
        internal static AutomationElement Hit(AutomationElement e, double x, double y)
        {
            for (int i = e.children.Count - 1; i >= 0; i--)
            {
                AutomationElement h = Hit(e.children[i], x, y);
                if (h != null)
                {
                    return h;
                }
            }
            return Holds(e.rect, x, y) ? e : null;
        }

        public static void SetFocus(AutomationElement e)
        {
            focused = e;
            if (e != null)
            {
                Automation.Raise(e, new AutomationFocusChangedEventArgs(0, 0));
            }
        }

        public static void Select(AutomationElement e)
        {
            foreach (AutomationElement s in e.parent?.children ?? new List<AutomationElement>())
            {
                if (s.selected != null)
                {
                    s.selected = false;
                }
            }
            e.selected = true;
            Automation.Raise(e, new AutomationEventArgs(SelectionItemPattern.ElementSelectedEvent));
        }

        public static void SetValue(AutomationElement e, string value)
        {
            string old = e.value;
            e.value = value;
            Automation.Raise(e, new AutomationPropertyChangedEventArgs(ValuePattern.ValueProperty, old, value));
        }

        public static void OpenMenu(AutomationElement menu) => Automation.Raise(menu, new AutomationEventArgs(AutomationElement.MenuOpenedEvent));

        // Off -> On -> Off; Indeterminate goes to On, as in UI Automation's cycle.
        internal static void Toggle(AutomationElement e)
        {
            ToggleState old = e.toggle.Value;
            e.toggle = old == ToggleState.On ? ToggleState.Off : ToggleState.On;
            Automation.Raise(e, new AutomationPropertyChangedEventArgs(TogglePattern.ToggleStateProperty, old, e.toggle.Value));
        }

        // A page button moves the range value of its scroll bar by page * largechange, within [min, max].
        internal static void Invoke(AutomationElement e)
        {
            AutomationElement bar = e.parent;
            while (bar != null && bar.type != ControlType.ScrollBar)
            {
                bar = bar.parent;
            }
            if (e.page != 0 && bar?.range != null)
            {
                bar.range[2] = Math.Max(bar.range[0], Math.Min(bar.range[1], bar.range[2] + e.page * bar.range[3]));
            }
        }
    }
}
