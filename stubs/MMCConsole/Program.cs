// Stand-in for the MMC console (a Windows host program, not rebuilt): it does the console's part of
// loading a snap-in and no more. It creates the class marked [SnapinIn] in MMC.IDManager.dll, finds
// the About class whose [AboutSnapin] names it, and shows the snap-in in a window that carries the
// About's description and main icon.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ironring.Management.MMC;

namespace MMCConsole
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Mono's WCF client posts the end of a call to the thread's synchronization context,
            // which a waiting console thread never runs: calls would time out at random.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MMC.IDManager.dll"));
            Type snapinType = assembly.GetTypes().First(t => t.IsDefined(typeof(SnapinInAttribute), false));
            Type aboutType = assembly.GetTypes().First(t => t.GetCustomAttributes(typeof(AboutSnapinAttribute), false)
                .Cast<AboutSnapinAttribute>().Any(a => a.SnapinType == snapinType));

            SnapinBase snapin = (SnapinBase)Activator.CreateInstance(snapinType);
            About about = (About)Activator.CreateInstance(aboutType);

            Form console = new Form();
            console.Text = "Console1 - [Console Root\\" + about.Description + "]";
            console.Icon = about.LoadIcons()[0];
            console.ClientSize = new Size(900, 560);
            snapin.Dock = DockStyle.Fill;
            console.Controls.Add(snapin);
            Application.Run(console);
        }
    }
}
