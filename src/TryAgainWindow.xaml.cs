/*
 * Dialog reporting that an update could not complete. Its labels are translated in the constructor
 * from MainWindow.LANGUAGE_CODE. One button opens a support download page. "Try again" closes the
 * dialog, sends a registered window message to a window found by title, and exits with
 * APP_TRY_AGAIN. Any other button closes and exits with the current exit code.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace LiveUpdateUI
{
    /// <summary>
    /// TryAgainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class TryAgainWindow : Window
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string strclassName, string strWindowName);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// The base for private message values; the try-again wParam is WM_USER + 260, which is
        /// 0x0400 + 260 = 1284.
        /// </summary>
        private const uint WM_USER = 0x0400;
        private const uint WM_CLOSE = 0x0010;
        
        static TryAgainWindow m_instance = null;

        /// <summary>
        /// Returns one lazily created instance; MainWindow instead builds its own with new, which
        /// is separate from this one.
        /// </summary>
        public static TryAgainWindow getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TryAgainWindow();
            }

            return m_instance;
        }

        /// <summary>
        /// RegisterWindowMessage gives the same message ID for the same string in every process of
        /// the session, so the receiving window can recognise it. The ID is fetched when the window
        /// object is created.
        /// </summary>
        private uint LiveUpdate_Broadcast_Message = RegisterWindowMessage("ARMOURYII LIVE UPDATE Window Message");
        private bool Flag = false;
        /// <summary>
        /// Each label is looked up by its English text as the key, using the language code that
        /// must already be set in MainWindow.LANGUAGE_CODE.
        /// </summary>
        public TryAgainWindow()
        {
            InitializeComponent();

            lblTitle.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Live Update");
            lblContent.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Unable to update your software, Please check your internet connection, then try again.");
            lblContent1.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Download from website");
            BtnTryagain.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "TRY AGAIN");
            BtnCancel.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Cancel");

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(_IsVisibleChanged);
        }

        private void _IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Shared click handler that tells the buttons apart by comparing the sender with each
        /// named button. Any sender other than the link and try-again buttons takes the final
        /// close-and-exit branch.
        /// </summary>
        private void On_Click(object sender, RoutedEventArgs e)
        {
            if ((Button)sender == BtnLinkWeb)
            {
                try
                {
                    // A Win32Exception from starting the page is swallowed, so the dialog stays
                    // open.
                    System.Diagnostics.Process.Start("https://www.vendor.example/support/download/");
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            }
            else if ((Button)sender == BtnTryagain)
            {
                // Looks for the other window by its exact title, so nothing is sent if no window
                // has that title.
                Close();

                int wParam = Convert.ToInt32(WM_USER) + 260;
                IntPtr lpWindow = FindWindow(null, "Armoury Live Update");
                if (lpWindow != IntPtr.Zero)
                {
                    // SendMessage waits until the target window has handled the message, so the
                    // exit below happens only after that.
                    SendMessage(lpWindow, LiveUpdate_Broadcast_Message, wParam, IntPtr.Zero);
                }

                System.Environment.Exit(ReturnCodes.APP_TRY_AGAIN);
            }
            else
            {
                Close();
                // Exits with Environment.ExitCode, which is 0 unless something set it earlier.
                System.Environment.Exit(System.Environment.ExitCode);
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the hyperlink's absolute URI with the shell's default handler.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
        }
    }
}
