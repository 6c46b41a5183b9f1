// Plays the host's part: runs each job on IN.pdf OUT.pdf DATA and shows the viewer panel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ICA;

static class Program
{
    /// <summary>
    /// Runs job and prints its result under member. Any exception job throws is caught and its
    /// message printed, including one from a missing args entry, so each later call still runs. A
    /// Dictionary result prints as key=value pairs joined by ", "; anything else goes through
    /// Console.WriteLine's formatting.
    /// </summary>
    private static void Print(string member, Func<object> job)
    {
        object result;
        try
        {
            result = job();
        }
        catch (Exception e)
        {
            result = e.Message;
        }
        var info = result as Dictionary<string, string>;
        Console.WriteLine("{0}: {1}", member, info == null ? result : string.Join(", ", info.Select(pair => pair.Key + "=" + pair.Value)));
    }

    /// <summary>
    /// Windows Forms and the ActiveX viewer need a single-threaded apartment.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
        ICAInterface ca = new BRITETOR.CA();
        Print("Id", () => ca.Id);
        Print("Name", () => ca.Name);
        Print("Version", () => ca.Version);
        Print("Extension", () => ca.Extension);
        Print("Icon", () => ca.Icon.Size);
        // Init runs after the descriptive members are read and before Panel is added to the
        // window.
        ca.Init();
        Form window = new Form { Text = ca.Name, Width = 800, Height = 600 };
        window.Controls.Add(ca.Panel);
        Print("LoadDoc", () => ca.LoadDoc(args[0]));
        Print("GetSealCount", () => ca.GetSealCount());
        Print("GetSignInfo", () => ca.GetSignInfo(0));
        Print("Save", () => ca.Save(args[1]));
        Print("LO_Sign", () => ca.LO_Sign(args[2]));
        Print("LO_GetCertData", () => ca.LO_GetCertData());
        Print("LO_GetSignInfo", () => ca.LO_GetSignInfo());
        Application.Run(window);
    }
}
