/*
 * Shows a localized message that everything is up to date, with a single OK button. Pressing the
 * button closes the window and ends the process with an exit code that the launcher reads.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Web;
using System.Runtime.InteropServices;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;


namespace LiveUpdateUI
{
    public partial class ConfirmWindow : Window
    {
        /// <summary>
        /// Lazily created shared instance. A window built directly with new is not stored here.
        /// </summary>
        private static ConfirmWindow m_instance = null;
        public static ConfirmWindow getInstance()
        {
            if (m_instance == null)
                m_instance = new ConfirmWindow();
            return m_instance;
        }

        private bool Flag = false;

        public ConfirmWindow()
        {
            InitializeComponent();
            // Each caption is looked up through MultiLang with MainWindow.LANGUAGE_CODE, using the
            // English text as the key.
            lblTitle.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Live Update");
            BtnOK.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "OK");


            lblContent.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Firmware and software versions are all up-to-date"); 
            IsVisibleChanged += _IsVisibleChanged;
        }

        private void _IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void On_Click(object sender, RoutedEventArgs e)
        {
            // Only BtnOK is handled, and the cast assumes the sender is a Button.
            if ((Button)sender == BtnOK)
            {
                Close();
                // Exit code 254 (APP_MB_OK) reports the answer to the launcher. Environment.Exit ends
                // the process here, so nothing after this line runs.
                System.Environment.Exit(ReturnCodes.APP_MB_OK);// let launcher know to close
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the clicked link's absolute URI to Process.Start to open it outside this
            // window.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
        }

        /// <summary>
        /// Win32 INI reader that copies the value of key in section, or def when the key is absent,
        /// into retVal, up to size characters.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
    }
}
