/*
 * Reads a saved language code from the current user's registry and builds every dialog window
 * hidden. It then walks App.Args in order and shows the dialog that each switch names. The
 * language code is shared through the static LANGUAGE_CODE, which dialog constructors such as
 * TryAgainWindow's read. The registry read must therefore come before those windows are created.
 * Each dialog is modal, so one switch's dialog closes before the next switch is handled. An
 * unknown switch, or no arguments at all, ends the process.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Speech.Synthesis;
using System.Speech.AudioFormat;
using System.Windows.Resources;



namespace LiveUpdateUI
{
    /// <summary>
    /// MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Process-wide language index that the windows read to pick translated strings; it is 0
        /// until the registry value is loaded.
        /// </summary>
        public static int LANGUAGE_CODE = 0x00;

        private const string APP_MUTEX = "LiveUpdateUI";

        private ProgressBarWindow m_progressbar;
        private DeviceListWindow m_deviceList;
        private ConfirmWindow m_confirmWindows;
        private FinishWindow m_finishWindows;
        private TryAgainWindow m_tryagainWindows;
        private NoInternetWindow m_noInternetWindows;

        Microsoft.Win32.RegistryKey Regkey;
        private int Lang = 0;
        /// <summary>
        /// Creates two nested keys under HKEY_CURRENT_USER\Software, one level at a time, then
        /// reads the saved language code from the inner key.
        /// </summary>
        private void PathUIString()
        {
            Regkey = Microsoft.Win32.Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("BRIVERIA");
            // Each block restarts at HKEY_CURRENT_USER and walks down again, so the last block
            // ends on the innermost key, opened writable.
            Regkey = Microsoft.Win32.Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("BRIVERIA", true);
            Regkey = Regkey.CreateSubKey("ROG Armoury");
            Regkey = Microsoft.Win32.Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("BRIVERIA", true);
            Regkey = Regkey.OpenSubKey("ROG Armoury", true);
            // A missing "Language" value gives 0; a non-numeric value throws inside the try below
            // and leaves the language at 0 (English).
            try
            {
                Lang = Convert.ToInt32(Regkey.GetValue("Language", 0).ToString());
                MainWindow.LANGUAGE_CODE = Lang;
                SetLanguage(Lang);
            }
            catch (Exception)
            {
            }
        }

        public MainWindow()
        {
            InitializeComponent();

            // Has to run before the dialogs below are constructed, because TryAgainWindow's
            // constructor reads LANGUAGE_CODE to choose its label texts.
            PathUIString();

            // The shared Animation instance lives in the main page grid and stays hidden unless
            // the -sL switch shows it.
            mainPage.Children.Add(Animation.getInstance() as UIElement);
            Animation.getInstance().HideAnimation();

            m_progressbar = new ProgressBarWindow();
            m_progressbar.HideProgressBar();

            m_deviceList = new DeviceListWindow();
            m_deviceList.Hide();

            m_confirmWindows = new ConfirmWindow();
            m_confirmWindows.Hide();

            m_finishWindows = new FinishWindow();
            m_finishWindows.Hide();

            m_tryagainWindows = new TryAgainWindow();
            m_tryagainWindows.Hide();

            m_noInternetWindows = new NoInternetWindow();
            m_noInternetWindows.Hide();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(_IsVisibleChanged);

            // Switches are handled left to right, and each ShowDialog blocks until its window
            // closes. For example, "-sL -sD" shows the animation and then the modal device list. A
            // dialog that calls Environment.Exit, as TryAgainWindow's buttons do, ends the loop.
            if (App.Args != null)
            {
                for (int i = 0; i < App.Args.Count(); i++)
                {
                    if (App.Args[i] == "-sP")
                    {
                        m_progressbar.ChangeMultiLangUI();
                        m_progressbar.ShowProgressBar();
                        m_progressbar.ShowDialog();
                        // After the progress dialog closes the process ends, so any switches after
                        // -sP are never handled.
                        System.Environment.Exit(System.Environment.ExitCode);
                    }
                    else if (App.Args[i] == "-sD")
                    {
                        m_deviceList.ShowDeviceList();
                        m_deviceList.ShowDialog();
                    }
                    else if (App.Args[i] == "-sL")
                    {
                        Animation.getInstance().ShowAnimation();
                    }
                    else if (App.Args[i] == "-sT")
                    {
                        m_tryagainWindows.ShowDialog();
                    }
                    else if (App.Args[i] == "-sC")      // Download Confirmed
                    {
                        m_confirmWindows.ShowDialog();
                    }
                    else if (App.Args[i] == "-sN")
                    {
                        m_noInternetWindows.ShowDialog();
                    }
                    else if (App.Args[i] == "-sF")
                    {
                        m_finishWindows.ShowList();
                        m_finishWindows.ShowDialog();                                    
                    }
                    else
                    {
                        // Any unrecognised switch exits with the current exit code. For "-sD -x",
                        // the device list is shown and closed first, then the process exits at
                        // "-x".
                        System.Environment.Exit(System.Environment.ExitCode);
                    }
                }
            }
            else
            {
                // With no arguments there is nothing to show, so the process exits before the main
                // window appears.
                System.Environment.Exit(System.Environment.ExitCode);
            }
        }

        public static int g_iPercent = 0x00;

        /// <summary>
        /// Each time visibility flips, the language code is re-applied; LoadMultiLanguages only
        /// stores it through SetLanguage.
        /// </summary>
        private void _IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LoadMultiLanguages(LANGUAGE_CODE);
        }

        public void SetLanguage(int iLanguageCode)
        {
            LANGUAGE_CODE = iLanguageCode;
        }

        public void LoadMultiLanguages(int iLanguageCode)
        {
           SetLanguage(iLanguageCode);
        }
    }
}
