// Stand-in for UI Automation's event registration (System.Windows.Automation.Automation) on the stand-in desktop: handlers are kept in a list and called synchronously.
using System.Collections.Generic;

namespace System.Windows.Automation
{
    public delegate void AutomationEventHandler(object sender, AutomationEventArgs e);
    public delegate void AutomationFocusChangedEventHandler(object sender, AutomationFocusChangedEventArgs e);
    public delegate void AutomationPropertyChangedEventHandler(object sender, AutomationPropertyChangedEventArgs e);
    public delegate void StructureChangedEventHandler(object sender, StructureChangedEventArgs e);

    public enum StructureChangeType
    {
        ChildAdded,
        ChildRemoved,
        ChildrenInvalidated,
        ChildrenBulkAdded,
        ChildrenBulkRemoved,
        ChildrenReordered,
    }

    public class AutomationEventArgs : EventArgs
    {
        public AutomationEventArgs(AutomationEvent eventId)
        {
            EventId = eventId;
        }

        public AutomationEvent EventId { get; }
    }

    public sealed class AutomationFocusChangedEventArgs : AutomationEventArgs
    {
        /// <summary>
        /// idObject and idChild are dropped, so this stub has no ObjectId or ChildId, which the UI
        /// Automation class exposes.
        /// </summary>
        public AutomationFocusChangedEventArgs(int idObject, int idChild) : base(Automation.FocusChangedEvent) { }
    }

    public sealed class AutomationPropertyChangedEventArgs : AutomationEventArgs
    {
        /// <summary>
        /// oldValue is dropped and there is no OldValue property, unlike the UI Automation class.
        /// </summary>
        public AutomationPropertyChangedEventArgs(AutomationProperty property, object oldValue, object newValue) : base(Automation.PropertyChangedEvent)
        {
            Property = property;
            NewValue = newValue;
        }

        public AutomationProperty Property { get; }
        public object NewValue { get; }
    }

    public sealed class StructureChangedEventArgs : AutomationEventArgs
    {
        /// <summary>
        /// runtimeId is dropped and there is no GetRuntimeId, unlike the UI Automation class.
        /// </summary>
        public StructureChangedEventArgs(StructureChangeType structureChangeType, int[] runtimeId) : base(Automation.StructureChangedEvent)
        {
            StructureChangeType = structureChangeType;
        }

        public StructureChangeType StructureChangeType { get; }
    }

    public static class Automation
    {
        /// <summary>
        /// These three are internal to Automation here. UI Automation publishes them as public
        /// fields of AutomationElement: StructureChangedEvent, AutomationPropertyChangedEvent and
        /// AutomationFocusChangedEvent.
        /// </summary>
        internal static readonly AutomationEvent StructureChangedEvent = new AutomationEvent(20002, "AutomationElementIdentifiers.StructureChangedEvent");
        internal static readonly AutomationEvent PropertyChangedEvent = new AutomationEvent(20004, "AutomationElementIdentifiers.AutomationPropertyChangedEvent");
        internal static readonly AutomationEvent FocusChangedEvent = new AutomationEvent(20005, "AutomationElementIdentifiers.AutomationFocusChangedEvent");

        sealed class Registration
        {
            public AutomationEvent Event;
            public AutomationElement Element;       // null for focus handlers, which hear the whole desktop
            public TreeScope Scope;
            public Delegate Handler;
            public AutomationProperty[] Properties;
        }

        static readonly List<Registration> registrations = new List<Registration>();

        static void Add(AutomationEvent ev, AutomationElement element, TreeScope scope, Delegate handler, AutomationProperty[] properties = null)
        {
            registrations.Add(new Registration { Event = ev, Element = element, Scope = scope, Handler = handler, Properties = properties });
        }

        static void Remove(AutomationEvent ev, AutomationElement element, Delegate handler) =>
            registrations.RemoveAll(r => r.Event == ev && r.Element == element && Equals(r.Handler, handler));

        public static void AddAutomationFocusChangedEventHandler(AutomationFocusChangedEventHandler eventHandler) =>
            Add(FocusChangedEvent, null, TreeScope.Subtree, eventHandler);

        public static void RemoveAutomationFocusChangedEventHandler(AutomationFocusChangedEventHandler eventHandler) =>
            Remove(FocusChangedEvent, null, eventHandler);

        public static void AddAutomationEventHandler(AutomationEvent eventId, AutomationElement element, TreeScope scope, AutomationEventHandler eventHandler) =>
            Add(eventId, element, scope, eventHandler);

        public static void RemoveAutomationEventHandler(AutomationEvent eventId, AutomationElement element, AutomationEventHandler eventHandler) =>
            Remove(eventId, element, eventHandler);

        public static void AddStructureChangedEventHandler(AutomationElement element, TreeScope scope, StructureChangedEventHandler eventHandler) =>
            Add(StructureChangedEvent, element, scope, eventHandler);

        public static void RemoveStructureChangedEventHandler(AutomationElement element, StructureChangedEventHandler eventHandler) =>
            Remove(StructureChangedEvent, element, eventHandler);

        public static void AddAutomationPropertyChangedEventHandler(AutomationElement element, TreeScope scope, AutomationPropertyChangedEventHandler eventHandler, params AutomationProperty[] properties) =>
            Add(PropertyChangedEvent, element, scope, eventHandler, properties ?? new AutomationProperty[0]);

        public static void RemoveAutomationPropertyChangedEventHandler(AutomationElement element, AutomationPropertyChangedEventHandler eventHandler) =>
            Remove(PropertyChangedEvent, element, eventHandler);

        // Whether an event on e reaches a handler registered on r with scope s.
        static bool Covers(AutomationElement r, TreeScope s, AutomationElement e)
        {
            if (e == r)
            {
                return (s & TreeScope.Element) != 0;
            }
            if (e.parent == r && (s & TreeScope.Children) != 0)
            {
                return true;
            }
            for (AutomationElement p = e.parent; p != null && (s & TreeScope.Descendants) != 0; p = p.parent)
            {
                if (p == r)
                {
                    return true;
                }
            }
            return false;
        }

        // Called by the desktop: hands the event on element e to every handler it reaches, e being the sender.
        internal static void Raise(AutomationElement e, AutomationEventArgs args)
        {
            // Handlers run on the raising thread before Raise returns, whereas UI Automation
            // delivers client events on its own threads.
            foreach (Registration r in registrations.ToArray())
            {
                if (r.Event != args.EventId || (r.Element != null && !Covers(r.Element, r.Scope, e)))
                {
                    continue;
                }
                switch (r.Handler)
                {
                    case AutomationFocusChangedEventHandler f:
                        f(e, (AutomationFocusChangedEventArgs)args);
                        break;
                    case AutomationPropertyChangedEventHandler p:
                        if (Array.IndexOf(r.Properties, ((AutomationPropertyChangedEventArgs)args).Property) >= 0)
                        {
                            p(e, (AutomationPropertyChangedEventArgs)args);
                        }
                        break;
                    case AutomationEventHandler a:
                        a(e, args);
                        break;
                }
            }
        }
    }
}
