// Stand-in for UI Automation's TreeWalker on the stand-in desktop: raw, control and content views of the element tree.
namespace System.Windows.Automation
{
    public sealed class TreeWalker
    {
        public static readonly TreeWalker RawViewWalker = new TreeWalker(e => true);
        public static readonly TreeWalker ControlViewWalker = new TreeWalker(e => e.inControl);
        // The content view is a part of the control view, as in UI Automation.
        public static readonly TreeWalker ContentViewWalker = new TreeWalker(e => e.inControl && e.inContent);

        readonly Func<AutomationElement, bool> inView;

        TreeWalker(Func<AutomationElement, bool> inView)
        {
            this.inView = inView;
        }

        // The root is in every view.
        bool InView(AutomationElement e) => e.parent == null || inView(e);

        public AutomationElement GetParent(AutomationElement element)
        {
            AutomationElement p = element.parent;
            while (p != null && !InView(p))
            {
                p = p.parent;
            }
            return p;
        }

        public AutomationElement GetFirstChild(AutomationElement element) => Child(element, true);
        public AutomationElement GetLastChild(AutomationElement element) => Child(element, false);
        public AutomationElement GetNextSibling(AutomationElement element) => Sibling(element, true);
        public AutomationElement GetPreviousSibling(AutomationElement element) => Sibling(element, false);

        // A view's children of e: its raw children in the view, and in their place the view's children of those that are not.
        AutomationElement Child(AutomationElement e, bool first)
        {
            int step = first ? 1 : -1;
            for (int i = first ? 0 : e.children.Count - 1; i >= 0 && i < e.children.Count; i += step)
            {
                AutomationElement found = InView(e.children[i]) ? e.children[i] : Child(e.children[i], first);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Looks past e among its raw siblings, then climbs through parents that are not in the view.
        AutomationElement Sibling(AutomationElement e, bool next)
        {
            int step = next ? 1 : -1;
            while (e.parent != null)
            {
                var siblings = e.parent.children;
                for (int i = siblings.IndexOf(e) + step; i >= 0 && i < siblings.Count; i += step)
                {
                    AutomationElement found = InView(siblings[i]) ? siblings[i] : Child(siblings[i], next);
                    if (found != null)
                    {
                        return found;
                    }
                }
                e = e.parent;
                if (InView(e))
                {
                    return null;
                }
            }
            return null;
        }
    }
}
