/*
 * Shows an update progress bar that polls Config.ini in the executable's folder once a second.
 * Each tick reads a target from [Display] Percentage and moves the displayed value toward it in
 * steps. A target of 999 ends the process with ReturnCodes.EXIT, and a displayed value of 100 ends
 * it with ReturnCodes.APP_PROGRESS_FINISH. ShowProgressBar starts polling and HideProgressBar
 * stops it and resets the value. ChangeMultiLangUI must be called separately to set the translated
 * texts.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Runtime.InteropServices;

namespace LiveUpdateUI
{
    public partial class ProgressBarWindow : System.Windows.Window
    {
        private static ProgressBarWindow m_instance = null;

        public static ProgressBarWindow getInstance()
        {
            if (m_instance == null)
                m_instance = new ProgressBarWindow();
            return m_instance;
        }
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, here the window's UI
        /// thread, every 1000 ms once started.
        /// </summary>
        private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Displayed percentage, changed by OnTimer, reset by HideProgressBar and set directly by
        /// SetProgressBar.
        /// </summary>
        private int iPercentage = 0;
        public ProgressBarWindow()
        {
            this.InitializeComponent();
            m_instance = this;
            m_timer.Interval = 1000;
            m_timer.Tick += new System.EventHandler(OnTimer);
        }
        public void ChangeMultiLangUI()
        {
            lblTitle.Content = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Update");
            tbContent.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Updating");
            tbRemind.Text = MultiLang.getInstance().getLanguageString(MainWindow.LANGUAGE_CODE, "Please do not unplug any devices while updating.");
        }
        /// <summary>
        /// Any click closes the window; the btnFinish branch is empty.
        /// </summary>
        private void OnClick(object sender, System.EventArgs e)
        {
            if ((Button)sender == btnFinish)
            {
            }
            Close();
        }

        private void OnTimer(object sender, System.EventArgs e)
        {
            string strINIPath = string.Empty;
            StringBuilder temp = new StringBuilder();
            string strPercentage;
            int iTarPercentage = 0;
            strINIPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            strINIPath += "\\Config.ini";
            GetPrivateProfileString("Display", "Percentage", "0", temp, 32, strINIPath);
            strPercentage = temp.ToString();
            // Text that is not a number leaves the target at 0, so the bar only creeps upward and
            // stops at 99.
            int.TryParse(strPercentage, out iTarPercentage);
            // This check runs before the queued update, so the process ends without moving the bar
            // one more step.
            if (iTarPercentage == 999)
            {
				m_timer.Stop();
                Close();
                Environment.Exit(ReturnCodes.EXIT);
            }
            // The work item only posts back to the Dispatcher, so the update below runs later on
            // the UI thread, after this tick has returned.
            ThreadPool.QueueUserWorkItem((o) =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Reaching 100 ends the process on the tick after the one that set it, so the
                    // bar shows the full value once.
                    if (iPercentage >= 100)
                    {
                        iPercentage = 100;
                        m_timer.Stop();
                        Close();
                        Environment.Exit(ReturnCodes.APP_PROGRESS_FINISH);
                    }
                    else
                    {
                        if (iPercentage < iTarPercentage)
                        {
                            // The step is a tenth of the target, at least 1, and can overshoot.
                            // For target 57 the step is 5, so 55 becomes 60, and from there the
                            // else branch adds 1 per tick. For target 100, the bar goes from 0 to
                            // 100 in ten ticks and the next tick exits.
                            iPercentage += Math.Max(iTarPercentage / 10, 1);
                        }
                        else
                        {
                            // While the target stays below 100 the bar stops at 99, so finishing
                            // needs a target of 100 or a SetProgressBar of 100.
                            if (iTarPercentage < 100 && iPercentage < 99)
                                iPercentage++;
                            else
                                iPercentage = 99;
                        }
                    }
                    pbPercentage.Value = iPercentage;
                    pbPercentage.Visibility = System.Windows.Visibility.Visible;
                }));
            });
        }
        /// <summary>
        /// Shows the canvas through the Dispatcher and starts polling; the first tick comes one
        /// interval after the timer starts.
        /// </summary>
        public void ShowProgressBar()
        {
            ThreadPool.QueueUserWorkItem((o) =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CvMain.Visibility = System.Windows.Visibility.Visible;
                    pbPercentage.Value = iPercentage;
                }));
            });
            m_timer.Start();
        }
        public void HideProgressBar()
        {
            // The timer stops before the reset so no tick advances the bar afterwards; the reset
            // to 0 itself runs later through the Dispatcher.
            m_timer.Stop();
            ThreadPool.QueueUserWorkItem((o) =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CvMain.Visibility = System.Windows.Visibility.Hidden;
                    iPercentage = 0;
                }));
            });
        }
        public void SetProgressBar(int iPer)
        {
            // Sets the displayed value directly; the next tick steps on from it, and 100 or more
            // ends the process on that tick.
            iPercentage = iPer;
        }
    }
}
