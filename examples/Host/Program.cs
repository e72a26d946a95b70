// The host example: it does the screen reader's part on the stand-in desktop. It loads the desktop
// from the XML file named by its argument, creates one Explorer, one Element and one Events, as the
// screen reader does through COM, and calls their members from the lines of standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Automation;
using AppExplorer;
using UITools;

static class Program
{
    // Each object with the type whose members a line may call: its COM interface, or for Events
    // its own public members.
    static readonly Dictionary<string, Tuple<object, Type>> Objects = new Dictionary<string, Tuple<object, Type>>();

    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: mono Host.exe <desktop.xml>");
            return 2;
        }
        StandInDesktop.Load(args[0]);
        Objects["Explorer"] = Tuple.Create((object)new Explorer(), typeof(ImyExplorer));
        Objects["Element"] = Tuple.Create((object)new Element(), typeof(ImyElement));
        Objects["Events"] = Tuple.Create((object)new Events(), typeof(Events));

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words are split at spaces; "double quotes" keep a text with spaces as one word.
            string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray();
            if (w.Length == 0) continue;
            try
            {
                if (w[0] == "desktop") Desktop(w);
                else Call(w);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(OneLine(e.InnerException));
            }
            catch (Exception e)
            {
                Console.WriteLine(OneLine(e));
            }
        }
        return 0;
    }

    static string OneLine(Exception e)
    {
        return e.GetType().Name + ": " + e.Message.Split('\n')[0].Trim();
    }

    static void Call(string[] w)
    {
        Tuple<object, Type> o;
        if (!Objects.TryGetValue(w[0], out o))
        {
            Console.WriteLine("unknown object " + w[0] + " (Explorer, Element, Events, desktop)");
            return;
        }
        MethodInfo m = w.Length < 2 ? null : o.Item2.GetMethods().FirstOrDefault(x => x.Name == w[1]);
        if (m == null)
        {
            Console.WriteLine(w[0] + " has no member " + (w.Length < 2 ? "named" : w[1]));
            return;
        }
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length != w.Length - 2)
        {
            Console.WriteLine(w[0] + "." + m.Name + " takes " + ps.Length + " arguments: " + string.Join(", ", ps.Select(p => p.Name)));
            return;
        }

        object[] a = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
            a[i] = Convert.ChangeType(w[i + 2], t, CultureInfo.InvariantCulture);
        }

        object r = m.Invoke(o.Item1, a);
        Console.WriteLine(m.ReturnType == typeof(void) ? "(done)" : "= " + r);
        for (int i = 0; i < ps.Length; i++)
        {
            if (ps[i].ParameterType.IsByRef) Console.WriteLine("  " + ps[i].Name + " = " + a[i]);
        }
    }

    // What a person does on the desktop, where the parts' hooks listen for it.
    static void Desktop(string[] w)
    {
        AutomationElement e = w.Length > 2 ? StandInDesktop.Find(w[2]) : null;
        if (e == null)
        {
            Console.WriteLine("desktop: focus|select|value|menu <name> [text]; no element named " + (w.Length > 2 ? w[2] : "?"));
            return;
        }
        switch (w[1])
        {
            case "focus": StandInDesktop.SetFocus(e); break;
            case "select": StandInDesktop.Select(e); break;
            case "value": StandInDesktop.SetValue(e, w.Length > 3 ? w[3] : ""); break;
            case "menu": StandInDesktop.OpenMenu(e); break;
            default: Console.WriteLine("desktop: focus|select|value|menu <name> [text]"); return;
        }
        Console.WriteLine("(done)");
    }
}
