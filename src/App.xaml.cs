/*
 * Copies the process command-line arguments into the static App.Args array at startup, then makes
 * MainWindow.xaml the startup window.
 */
using System;
using System.Linq;
using System.Windows;

namespace LiveUpdateUI
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        public static string[] Args;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (e.Args.Count() > 0)
            {
                Args = new string[e.Args.Count()];
                for (int i = 0; e.Args.Count() > i; i++)
                {
                    Args[i] = e.Args[i];
                }
            }
            else
            {
                // Null, not an empty array, marks "no arguments", and MainWindow exits at once on
                // null.
                Args = null;
            }

            Current.StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute);
        }
    }
}
