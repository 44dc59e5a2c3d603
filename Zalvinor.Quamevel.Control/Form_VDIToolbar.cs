/*
 * Turns clicks on its minimize, maximize and close buttons, its menu items and its title into
 * parameterless events that the owner subscribes to, and fades the toolbar out while the pointer
 * is away. Mouse leave on the form or any child control starts a thread-pool timer whose ticks run
 * FadeOut on the UI thread, each lowering Opacity by 0.1. Mouse enter on any of them discards the
 * timer and restores full opacity. Closing the form also discards the timer.
 */
using System;
using System.Windows.Forms;
using System.Timers;

namespace Zalvinor.Quamevel.Control
{
    public partial class Form_VDIToolbar : Form
    {
        public delegate void FormControlDelegate();

        /// <summary>
        /// Every event starts with an empty handler, so the click handlers can raise it without a
        /// null check even when nothing is subscribed.
        /// </summary>
        public event FormControlDelegate MaximizedEvent = () => { };
        public event FormControlDelegate MinimizedEvent = () => { };
        public event FormControlDelegate CloseEvent = () => { };
        public event FormControlDelegate CurrentMonitorMaximizedEvent = () => { };
        public event FormControlDelegate AllMonitorMaximizedEvent = () => { };
        public event FormControlDelegate InfoEvent = () => { };
        public event FormControlDelegate CtrlAltDelEvent = () => { };
        public event FormControlDelegate DoubleClickEvent = () => { };

        System.Timers.Timer fadeTimer;
        private bool isFadeOut = false;


        public Form_VDIToolbar()
        {
            InitializeComponent();
            // Forces the height to 28 pixels after the designer layout; FadeOut and FadeStart
            // reapply the same height.
            this.Size = new System.Drawing.Size(this.Width, 28);

            menuStrip_VDI.Renderer = new ToolStripProfessionalRenderer(new VdiMenuStripColor());
        }


        /// <summary>
        /// Every child control shares this handler and the MouseEnter handler, so moving from the
        /// form onto a child only restarts the fade cycle.
        /// </summary>
        private void Form_VDIToolbar_MouseLeave(object sender, EventArgs e)
        {
            this.FadeStart();
        }

        private void Form_VDIToolbar_MouseEnter(object sender, EventArgs e)
        {
            this.FadeStop();
        }

        private void FadeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (fadeTimer != null)
                {
                    fadeTimer.Stop();
                    // Elapsed fires on a thread-pool thread, so the whole step runs on the UI thread.
                    this.Invoke(new MethodInvoker(FadeOut));
                }
            }
            catch (Exception)
            {
                // If the stop or the marshalled step throws, the fade is cancelled and opacity is
                // reset instead.
                FadeStop();
            }
        }

        private void FadeOut()
        {
            this.Size = new System.Drawing.Size(this.Width, 28);

            // Each pass lowers opacity by 0.1 and re-arms the timer, so from 1.0 it takes ten
            // ticks to reach 0: one after 10 ms, then one every 80 ms, about 730 ms in all. At 0
            // the timer is not restarted.
            if (this.Opacity > 0 && !isFadeOut)
            {
                this.Invoke(
                    new MethodInvoker(delegate () {
                        this.Opacity -= .1;
                    })
                );
                if (fadeTimer != null)
                {
                    fadeTimer.Interval = 80;
                    fadeTimer.Start();
                }
            }

            this.Invalidate();
        }

        public void FadeStart()
        {
            try
            {
                // The timer is created only when none exists, so repeated mouse leaves do not
                // stack timers or restart a fade already under way.
                if (fadeTimer == null)
                {
                    fadeTimer = new System.Timers.Timer();
                    fadeTimer.Interval = 10;
                    fadeTimer.Elapsed += new ElapsedEventHandler(FadeTimer_Elapsed);
                    fadeTimer.Start();
                }

                this.Size = new System.Drawing.Size(this.Width, 28);
            }
            catch (Exception)
            {

            }
          
        }

        public void FadeStop()
        {
            try
            {
                fadeTimer?.Stop();
                isFadeOut = false;
                // Nulling the timer makes the next FadeStart create a fresh one that starts with
                // the short first interval.
                fadeTimer = null;
                this.Invoke(
                    new MethodInvoker(delegate () {
                        this.Opacity = 1;
                    })
                );
            }
            catch (Exception)
            {

            }
         
        }


        private void ToolStripMenuItem_CtrlAltDel_Click(object sender, EventArgs e)
        {
            this.CtrlAltDelEvent();
        }

        private void ToolStripMenuItem_CurrentMonitor_Click(object sender, EventArgs e)
        {
            this.CurrentMonitorMaximizedEvent();
        }

        private void ToolStripMenuItem_AllMonitor_Click(object sender, EventArgs e)
        {
            this.AllMonitorMaximizedEvent();
        }

        private void ToolStripMenuItem_Info_Click(object sender, EventArgs e)
        {
            this.InfoEvent();
        }

        private void ToolStripMenuItem_Close_Click(object sender, EventArgs e)
        {
            this.CloseEvent();
        }

        private void ImageButton_Minimized_Click_1(object sender, EventArgs e)
        {
            this.MinimizedEvent();
        }

        private void ImageButton_Maximized_Click_1(object sender, EventArgs e)
        {
            this.MaximizedEvent();
        }

        private void Form_VDIToolbar_MouseDown(object sender, MouseEventArgs e)
        {
            // A second click counts as a double click, so double-clicking the title or the form
            // background raises DoubleClickEvent.
            if (e.Clicks >= 2)
            {
                this.DoubleClickEvent();
            }
        }

        private void Form_VDIToolbar_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the timer so that no tick marshals a fade step onto the closing form.
            fadeTimer?.Stop();
            isFadeOut = false;
            fadeTimer = null;
        }
    }
}
