/*
 * Shows the closing screen of an update run and ends the process once the user confirms. ShowList
 * reads Finish.ini from the executable's folder, fills up to nine result rows with text in red or
 * grey, and records whether an InstallAP flag is set. When OK is clicked, the window closes. If
 * that flag was set, a registered window message goes to a window found by its title. The process
 * then exits with ReturnCodes.APP_MB_OK. ShowList has to run before the click, or the flag is
 * still false and no message is sent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace LiveUpdateUI
{
    public partial class FinishWindow : System.Windows.Window
    {
        /// <summary>
        /// Shared instance handed out by getInstance; the public constructor does not store itself
        /// here, so windows created with new stay separate from this one.
        /// </summary>
        private static FinishWindow m_instance = null;

        /// <summary>
        /// RegisterWindowMessage returns the same message number to every process in the session
        /// that registers the same string, so sender and receiver agree on the id without fixing a
        /// number in code.
        /// </summary>
        private uint LiveUpdate_Broadcast_Message = RegisterWindowMessage("ARMOURYII LIVE UPDATE Window Message");
        /// <summary>
        /// Set only by ShowList from the InstallAP key and read by On_Click; it stays false if
        /// ShowList never ran.
        /// </summary>
        private bool bNeedInstallAP = false;
        /// <summary>
        /// Creates the window on the first call and returns that same object on every later call.
        /// </summary>
        public static FinishWindow getInstance()
        {
            if (m_instance == null)
                m_instance = new FinishWindow();

            return m_instance;
        }

        /// <summary>
        /// Labels are translated once here through MultiLang with the current
        /// MainWindow.LANGUAGE_CODE; a later change of that code does not reach this window.
        /// </summary>
        public FinishWindow()
        {
            this.InitializeComponent();
            lblTitle.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Live Update");
            BtnOK.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "OK");
            this.IsVisibleChanged +=
                  new System.Windows.DependencyPropertyChangedEventHandler(_IsVisibleChanged);
        }
        void _IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Start of the private window-message range, 0x0400 = 1024.
        /// </summary>
        const UInt32 WM_USER = 0x0400;
        /// <summary>
        /// Only BtnOK does anything; the cast expects every sender wired to this handler to be a
        /// Button.
        /// </summary>
        private void On_Click(object sender, RoutedEventArgs e)
        {
            if ((Button)sender == BtnOK)
            {
                this.Close();
                if (bNeedInstallAP)
                {
                    // The value goes out as wParam: 0x0400 + 270 = 1294 (0x50E), carried by the
                    // registered message id from LiveUpdate_Broadcast_Message.
                    System.UInt32 wParam = WM_USER + 270;//270: 如果AP在使用中，已完成Update LU的工作,再更新AP.

                    //---sendMessage to AP LU 
                    IntPtr ap_handle = FindWindow(null, "Armoury Live Update");
                    // FindWindow returns zero when no top-level window has that exact title; then
                    // nothing is sent, but the exit below still happens.
                    if (ap_handle != IntPtr.Zero)
                    {
                        // SendMessage waits until the target window has handled the message, so
                        // the exit only follows after the receiver returns.
                        SendMessage(ap_handle, LiveUpdate_Broadcast_Message, (int)wParam, IntPtr.Zero);
                    }

                }
                // Environment.Exit ends the whole process here, so the launching process sees this
                // exit code whether or not the message was sent.
                Environment.Exit(ReturnCodes.APP_MB_OK);//254: don't reboot auto

            }
        }

        /// <summary>
        /// Hands the link's absolute URI to Process.Start so the system opens it with its
        /// registered handler; the window stays open.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
        }


        /// <summary>
        /// Copies one INI key into retVal, at most size characters including the terminator, and
        /// copies def instead when the file or key is missing.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
	    private static extern int GetPrivateProfileString(
    	    string section,
    	    string key,
    	    string def,
    	    StringBuilder retVal,
    	    int size,
    	    string filePath);

        /// <summary>
        /// Fills the result list from Finish.ini. Every row is collapsed first, then rows 1 to N
        /// are shown in order, where N is the Count key. Example: Count=2, 1=..., 1_color=Red,
        /// 2=..., no 2_color gives a dark red first row and a grey second row, while rows 3 to 9
        /// stay collapsed.
        /// </summary>
        public void ShowList()
        {
            string strINIPath = string.Empty;
            StringBuilder color = new StringBuilder(512);
            StringBuilder text = new StringBuilder(512);
            StringBuilder number = new StringBuilder(512);

            // Hidden alone keeps each row's layout space, so the heights are also set to 0 below
            // to collapse the unused rows.
            DeviceList_Item1.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item2.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item3.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item4.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item5.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item6.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item7.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item8.Visibility = System.Windows.Visibility.Hidden;
            DeviceList_Item9.Visibility = System.Windows.Visibility.Hidden;

            DeviceList_Item1.Height = 0;
            DeviceList_Item2.Height = 0;
            DeviceList_Item3.Height = 0;
            DeviceList_Item4.Height = 0;
            DeviceList_Item5.Height = 0;
            DeviceList_Item6.Height = 0;
            DeviceList_Item7.Height = 0;
            DeviceList_Item8.Height = 0;
            DeviceList_Item9.Height = 0;

            // The INI path is built from the assembly's own folder, not from the working
            // directory.
            strINIPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            strINIPath += "\\Finish.ini";

            // Only the exact text "1" turns the flag on; a missing key falls back to "0", and
            // values such as "true" leave it off. The same buffer is reused for Count next, and
            // each call overwrites it.
            GetPrivateProfileString("Result", "InstallAP", "0", number, 512, strINIPath);
            if (number.ToString().Equals("1"))
                bNeedInstallAP = true;
            else
                bNeedInstallAP = false;

            // Without a Count key, one row is assumed.
            GetPrivateProfileString("Result", "Count", "1", number, 512, strINIPath);

            // Count must be a whole number, since Convert.ToInt32 throws on other text; 0 or a
            // negative value skips the loop, so no row is shown.
            int iNumber = Convert.ToInt32(number.ToString());
            int count = 0;

            // Entries are looked up by the key names "1", "2", ... with colour keys "1_color",
            // "2_color", ...; only nine rows exist, so entries past the ninth are read but not
            // displayed.
            for (int i = 1; i <= iNumber; i++)
            {
                string strNum = Convert.ToString(i);
                string strColor = strNum + "_color";

                // A missing text key gives an empty string, and that row is still made visible.
                GetPrivateProfileString("Result", strNum, "", text, 512, strINIPath);
                GetPrivateProfileString("Result", strColor, "", color, 512, strINIPath);
                // count always equals i here, so entry k lands in row k.
                count++;

                if (count == 1)
                {
                    Item1.Text = text.ToString();
                    DeviceList_Item1.Height = 30;
                    DeviceList_Item1.Visibility = System.Windows.Visibility.Visible;
                    // The comparison is exact and case-sensitive: only "Red" gives #9d0000, while
                    // "red", any other value or a missing key gives grey #a0a0a0.
                    if (color.ToString().Equals("Red"))
                    {
                        Item1.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item1.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                    
                }
                else if (count == 2)
                {
                    Item2.Text = text.ToString();
                    DeviceList_Item2.Height = 30;
                    DeviceList_Item2.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item2.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item2.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 3)
                {
                    Item3.Text = text.ToString();
                    DeviceList_Item3.Height = 30;
                    DeviceList_Item3.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item3.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item3.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 4)
                {
                    Item4.Text = text.ToString();
                    DeviceList_Item4.Height = 30;
                    DeviceList_Item4.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item4.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item4.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 5)
                {
                    Item5.Text = text.ToString();
                    DeviceList_Item5.Height = 30;
                    DeviceList_Item5.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item5.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item5.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 6)
                {
                    Item6.Text = text.ToString();
                    DeviceList_Item6.Height = 30;
                    DeviceList_Item6.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item6.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item6.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 7)
                {
                    Item7.Text = text.ToString();
                    DeviceList_Item7.Height = 30;
                    DeviceList_Item7.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item7.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item7.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 8)
                {
                    Item8.Text = text.ToString();
                    DeviceList_Item8.Height = 30;
                    DeviceList_Item8.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item8.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item8.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
                else if (count == 9)
                {
                    Item9.Text = text.ToString();
                    DeviceList_Item9.Height = 30;
                    DeviceList_Item9.Visibility = System.Windows.Visibility.Visible;
                    if (color.ToString().Equals("Red"))
                    {
                        Item9.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#9d0000"));
                    }
                    else
                    {
                        Item9.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#a0a0a0"));
                    }
                }
            }
        }

        /// <summary>
        /// A null class name matches any window class, so only the title decides; returns
        /// IntPtr.Zero when nothing matches.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string strclassName, string strWindowName);

        /// <summary>
        /// Delivers the message synchronously to the window procedure of hWnd and returns its
        /// result, which On_Click does not use.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, Int32 wParam, IntPtr lParam);

        /// <summary>
        /// Returns 0 when registration fails, in which case LiveUpdate_Broadcast_Message holds 0.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 RegisterWindowMessage(
                       string lpString);
    }
}
