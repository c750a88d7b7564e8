/*
 * Drives an eight-frame loading animation. A Windows Forms timer ticks every 200 ms, and each tick
 * hands a frame swap to the WPF dispatcher. ShowAnimation reveals the canvas and starts the timer,
 * and HideAnimation stops the timer and hides everything. After enough ticks the animation hides
 * itself and opens the device list as a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Threading;

namespace LiveUpdateUI
{
    public partial class Animation : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the most recently constructed instance. The constructor also writes it, so a
        /// control built from XAML replaces one made by getInstance.
        /// </summary>
        private static Animation m_instance = null;
        public static Animation getInstance()
        {
            if (m_instance == null)
                m_instance = new Animation();
            return m_instance;
        }

        private List<System.Windows.Controls.Image> loadAnimation = new List<System.Windows.Controls.Image>();
        
        private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Index of the next frame to show, cycling from 0 through 7 to match the eight images in
        /// loadAnimation.
        /// </summary>
        private int m_count = 0;
        /// <summary>
        /// Counts ticks since the last hand-off to the device list. HideAnimation does not reset
        /// it, so a later ShowAnimation continues the count.
        /// </summary>
        private int m_timer_count = 0;

        public Animation()
        {
            InitializeComponent();
            m_instance = this;

            loadAnimation.Add(ImgAnimation1);
            loadAnimation.Add(ImgAnimation2);
            loadAnimation.Add(ImgAnimation3);
            loadAnimation.Add(ImgAnimation4);
            loadAnimation.Add(ImgAnimation5);
            loadAnimation.Add(ImgAnimation6);
            loadAnimation.Add(ImgAnimation7);
            loadAnimation.Add(ImgAnimation8);

			m_timer.Interval = 200;
			m_timer.Tick += new EventHandler(OnTimer);
        }

        private void OnTimer(object sender, EventArgs e)
        {
			// The frame swap is queued back to the dispatcher and runs after m_count has advanced,
			// so the frame to show is taken first.
			int iFrame = m_count;
			ThreadPool.QueueUserWorkItem(delegate {
				this.Dispatcher.BeginInvoke(new Action(delegate {
					for (int i = 0; i <8 ; i++)
						loadAnimation[i].Visibility = Visibility.Hidden;
					loadAnimation[iFrame].Visibility = Visibility.Visible;
				}));
			});

            if (m_count < 7)
                m_count++;
            else
                m_count = 0;

            // The post-increment compares the old value, so this branch runs on the 52nd tick,
            // about 10.4 seconds at 200 ms.
            if (m_timer_count++ > 50)
            {
                m_timer_count = 0;
                HideAnimation();
               
                DeviceListWindow window = new DeviceListWindow();
                window.ShowDeviceList();
                // ShowDialog blocks this tick handler until the dialog closes. The timer was
                // already stopped by HideAnimation, so no further ticks pile up.
                window.ShowDialog();
            }
        }

        public void ShowAnimation()
        {
			ThreadPool.QueueUserWorkItem(delegate {
				this.Dispatcher.BeginInvoke(new Action(delegate {
					CvMain.Visibility = Visibility.Visible;
				}));
			});

			m_timer.Start();
        }

        public void HideAnimation()
        {
            m_count = 0;
            m_timer.Stop();
			ThreadPool.QueueUserWorkItem(delegate {
				this.Dispatcher.BeginInvoke(new Action(delegate {
					CvMain.Visibility = Visibility.Hidden;
					
					for (int i = 0; i <8 ; i++)
						loadAnimation[i].Visibility = Visibility.Hidden;
				}));
			});
        }
    }
}
