/*
 * Lists pending software and firmware updates and lets the user accept or decline them, ending the
 * process with a matching exit code. Animation calls ShowDeviceList before ShowDialog.
 * ShowDeviceList reads the pending count and each entry from Device.ini beside the executable. It
 * then looks up each entry's download link in DeviceSetting.ini and fills up to nine fixed rows.
 * Pressing YES or NO ends the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Reflection;
using System.Web;
using System.Runtime.InteropServices;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;


namespace LiveUpdateUI
{
    public partial class DeviceListWindow : Window
    {
        /// <summary>
        /// Lazily created shared instance. Animation builds its own window with new instead.
        /// </summary>
        private static DeviceListWindow m_instance = null;
        public static DeviceListWindow getInstance()
        {
            if (m_instance == null)
                m_instance = new DeviceListWindow();
            return m_instance;
        }

        private bool Flag = false;

        public DeviceListWindow()
        {
            InitializeComponent();
            lblTitle.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Live Update");
            DeviceList_Title.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Please update the following software and firmware to enhance your gaming experience.");
            BtnYes.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "YES");
            BtnNo.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "NO");
            IsVisibleChanged += _IsVisibleChanged;
            
        }

        private void _IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// YES and NO report different exit codes, APP_MB_OK and APP_MB_NO, so the launcher can
        /// tell acceptance from refusal. Environment.Exit ends the process right after Close.
        /// </summary>
        private void On_Click(object sender, RoutedEventArgs e)
        {
            if ((Button)sender == BtnYes)
            {
                Close();
                System.Environment.Exit(ReturnCodes.APP_MB_OK);// let launcher know to close
            }
            else if ((Button)sender == BtnNo)
            {
                Close();
                System.Environment.Exit(ReturnCodes.APP_MB_NO);// let launcher know to close
            }
       }

       /// <summary>
       /// Passes the clicked link's absolute URI to Process.Start.
       /// </summary>
       private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
        }

        /// <summary>
        /// Rebuilds the rows from the INI files on each call. Entries are read from section N down
        /// to section 1, where N is Download_Count, and are placed in rows in that order. With a
        /// count of 3, section 3 fills row 1, section 2 fills row 2 and section 1 fills row 3.
        /// Entries beyond the ninth are read but get no row.
        /// </summary>
        public void ShowDeviceList()
        {
            string strDeviceFilePath = string.Empty;
            string strDeviceSettingPath = string.Empty;
            string strLiveUpdatePath = string.Empty;
            StringBuilder mConnect = new StringBuilder();
            StringBuilder mDeviceName = new StringBuilder(512);
            StringBuilder mWebVer = new StringBuilder(512);
            StringBuilder mWebSite = new StringBuilder(512);

            // All nine rows start hidden and at zero height, so rows that get no entry take no
            // space in the layout.
            DeviceList_Item1.Visibility = Visibility.Hidden;
            DeviceList_Item2.Visibility = Visibility.Hidden;
            DeviceList_Item3.Visibility = Visibility.Hidden;
            DeviceList_Item4.Visibility = Visibility.Hidden;
            DeviceList_Item5.Visibility = Visibility.Hidden;
            DeviceList_Item6.Visibility = Visibility.Hidden;
            DeviceList_Item7.Visibility = Visibility.Hidden;
            DeviceList_Item8.Visibility = Visibility.Hidden;
            DeviceList_Item9.Visibility = Visibility.Hidden;
            DeviceList_Item1.Height = 0;
            DeviceList_Item2.Height = 0;
            DeviceList_Item3.Height = 0;
            DeviceList_Item4.Height = 0;
            DeviceList_Item5.Height = 0;
            DeviceList_Item6.Height = 0;
            DeviceList_Item7.Height = 0;
            DeviceList_Item8.Height = 0;
            DeviceList_Item9.Height = 0;
           
            // Both INI files are expected in the directory of the running assembly, not in the
            // working directory.
            strDeviceFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            strDeviceSettingPath = strDeviceFilePath;
            strDeviceFilePath += "\\Device.ini";
            strDeviceSettingPath += "\\DeviceSetting.ini";

            // A missing file or key yields the default "0", which leaves the loop empty and every
            // row hidden.
            GetPrivateProfileString("Device", "Download_Count", "0", mConnect, 512, strDeviceFilePath);

            // Convert.ToInt32 throws FormatException if the stored count is not numeric.
            int DownCount = Convert.ToInt32(mConnect.ToString());
            DeviceList_Title.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Please update the following software and firmware to enhance your gaming experience.");
            // Find The Download_DeviceName
            for (int read_number = 0, i = DownCount; i >= 1; i--)
            {
                string count = Convert.ToString(i);
                // The buffers are reused on each pass, and a missing key writes its default, so a
                // device never inherits the previous entry's name or version. mConnect is reused
                // again for Type, whose default 2 maps to firmware.
                GetPrivateProfileString(count, "Download_DeviceName", "", mDeviceName, 512, strDeviceFilePath);
                GetPrivateProfileString(count, "Download_WebVer", "", mWebVer, 512, strDeviceFilePath);
                GetPrivateProfileString(count, "Type", "2", mConnect, 512, strDeviceFilePath);


                string line;
                string listname_link = string.Empty;
                string strLink = string.Empty;
                // Section header prefix built from the device name read just above. The settings
                // file is scanned from the top for every entry.
                listname_link = "[" + mDeviceName.ToString() + "]";
                // StreamReader throws FileNotFoundException when DeviceSetting.ini is absent,
                // which aborts the whole list.
                using (StreamReader file = new StreamReader(strDeviceSettingPath))
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        // A line starting with "[DeviceName]" opens the matching section. The
                        // first following line of that section that starts with "Link" supplies the
                        // URL, which is the text after the first '='. Scanning then goes on, so a later
                        // matching section replaces the link.
                        if (line.StartsWith(listname_link))
                        {

                            while ((line = file.ReadLine()) != null)
                            {
                                // Reaching another section header ends the search in this section
                                // without a link.
                                if (line.StartsWith("[") && !line.StartsWith(listname_link))
                                    break;
                                if (line.StartsWith("Link"))
                                {
                                    // A limit of two pieces keeps any later '=' inside the value,
                                    // so Link=x?y=z yields x?y=z.
                                    string[] words = line.Split(new char[] { '=' }, 2); // Split  
                                    strLink = words[1];
                                    break;
                                }
                      
                            }  
                        }
                    }
                }
                 UriBuilder URLLink;
                // With no Link entry, the row falls back to a fixed download page.
                if (strLink == "") URLLink = new UriBuilder("https://downloads.example/Keyboards-Mice/HelpDesk_Download/");
                else URLLink = new UriBuilder(strLink);
                

                string strType;
                // Type 3 is labeled software. Any other value, including the default 2, is labeled
                // firmware.
                int Type = Convert.ToInt32(mConnect.ToString());
                if (Type ==  3) strType = "software";
                else strType = "firmware";
                // Row text is the name, the kind and the web version separated by spaces. For
                // example, Pad with type 3 and version 1.05 gives "Pad software 1.05".
                string strDeviceList = string.Format("{0} {1} {2}", mDeviceName.ToString(),strType, mWebVer.ToString());
                

               // read_number counts the entries processed so far and picks the row, 1 through 9.
               read_number++;
               if (read_number == 1)
               {
                   Item1.Text = strDeviceList;
                   // Only row 1 checks for this one device name. That entry shows no link and uses
                   // a shorter 40-unit row, while rows 2 to 9 always show a link at height 70.
                   if (mDeviceName.ToString() == "ROG Armoury")
                   {
                       Item1_sub.Visibility = Visibility.Hidden;
                       DeviceList_Item1.Height = 40;
                   }
                   else
                   {
                       Item1_sub.Text = URLLink.Uri.ToString();
                       hyperlink1.NavigateUri = URLLink.Uri;
                       DeviceList_Item1.Height = 70;
                   }
                   
                   DeviceList_Item1.Visibility = Visibility.Visible;
               }
               else if (read_number == 2)
               {
                   Item2.Text = strDeviceList;
                   Item2_sub.Text = URLLink.Uri.ToString();
                   hyperlink2.NavigateUri = URLLink.Uri;
                   // i starts at DownCount and only decreases, so this test holds on every pass
                   // and the row is always shown.
                   if (i <= DownCount)
                   {
                       DeviceList_Item2.Visibility = Visibility.Visible;
                       DeviceList_Item2.Height = 70;
                   }
               }
                else if (read_number == 3)
               {
                   Item3.Text = strDeviceList;
                   Item3_sub.Text = URLLink.Uri.ToString();
                   hyperlink3.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item3.Visibility = Visibility.Visible;
                       DeviceList_Item3.Height = 70;
                   }
               }
               else if (read_number == 4)
               {
                   Item4.Text = strDeviceList;
                   Item4_sub.Text = URLLink.Uri.ToString();
                   hyperlink4.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item4.Visibility = Visibility.Visible;
                       DeviceList_Item4.Height = 70;
                   }
               }
               else if (read_number == 5)
               {
                   Item5.Text = strDeviceList;
                   Item5_sub.Text = URLLink.Uri.ToString();
                   hyperlink5.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item5.Visibility = Visibility.Visible;
                       DeviceList_Item5.Height = 70;
                   }
               }
               else if (read_number == 6)
               {
                   Item6.Text = strDeviceList;
                   Item6_sub.Text = URLLink.Uri.ToString();
                   hyperlink6.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item6.Visibility = Visibility.Visible;
                       DeviceList_Item6.Height = 70;
                   }
               }
               else if (read_number == 7)
               {
                   Item7.Text = strDeviceList;
                   Item7_sub.Text = URLLink.Uri.ToString();
                   hyperlink7.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item7.Visibility = Visibility.Visible;
                       DeviceList_Item7.Height = 70;
                   }
               }
               else if (read_number == 8)
               {
                   Item8.Text = strDeviceList;
                   Item8_sub.Text = URLLink.Uri.ToString();
                   hyperlink8.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item8.Visibility = Visibility.Visible;
                       DeviceList_Item8.Height = 70;
                   }
               }
               else if (read_number == 9)
               {
                   Item9.Text = strDeviceList;
                   Item9_sub.Text = URLLink.Uri.ToString();
                   hyperlink9.NavigateUri = URLLink.Uri;
                   if (i <= DownCount)
                   {
                       DeviceList_Item9.Visibility = Visibility.Visible;
                       DeviceList_Item9.Height = 70;
                   }
               }
             }
        }
        /// <summary>
        /// Win32 INI reader that copies the value of key in section, or def when the key is absent,
        /// into retVal, up to size characters. No call here uses its integer result.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
    }
}
