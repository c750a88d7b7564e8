/*
 * Shows a localized no-internet notice whose OK button closes the window and ends the process with
 * ReturnCodes.APP_MB_OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace LiveUpdateUI
{
    public partial class NoInternetWindow : System.Windows.Window
    {
        private static NoInternetWindow m_instance = null;
        private bool Flag = false;

        /// <summary>
        /// Creates the window on the first call and returns the same one afterwards; the public
        /// constructor does not update this shared instance.
        /// </summary>
        public static NoInternetWindow getInstance()
        {
            if (m_instance == null)
                m_instance = new NoInternetWindow();

            return m_instance;
        }

        /// <summary>
        /// Title, message and button text are translated once, at construction, from
        /// MainWindow.LANGUAGE_CODE.
        /// </summary>
        public NoInternetWindow()
        {
            this.InitializeComponent();
            lblTitle.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "NO INTERNET CONNECTION");
            lblContent.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Please check your internet connection and try again.");
            BtnOK.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "OK");
            this.IsVisibleChanged +=
                  new System.Windows.DependencyPropertyChangedEventHandler(_IsVisibleChanged);
        }
        void _IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {

        }

        private void On_Click(object sender, RoutedEventArgs e)
        {
            if ((Button)sender == BtnOK)
            {
                // Environment.Exit right after Close ends the whole process, so nothing else runs
                // after the click.
                this.Close();
                Environment.Exit(ReturnCodes.APP_MB_OK);//254: don't reboot auto
            }            
        }

        /// <summary>
        /// Opens the link's absolute URI through Process.Start while the window stays open.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
        }

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);
    }
}
