/*
 * Runs the instrument's waveform save to USB memory on a background thread and shows its progress
 * in a modal dialog. Shown sets m_Saving and starts SaveThread. The thread starts the save, then
 * polls the save state every 200 ms until it is no longer busy or 30 seconds have passed. The
 * worker touches controls only through ShowState and Finish, which post to the UI thread with
 * BeginInvoke. FormClosing refuses to close while m_Saving is set, so the dialog can close only
 * after Finish clears the flag and enables the OK button.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using HIOKI_PWlink;
using PW_Communicator.Properties;

namespace PW_Communicator
{
    /// <summary>
    /// Modal dialog that has the instrument save its waveform data to its USB memory.
    /// It starts the save when shown, shows the progress, then the saved file's name or the
    /// failure, and closes with OK once the instrument has finished.
    /// </summary>
    public class USBWaveSave : Form
    {
        /// <summary>
        /// Longest wait for the instrument to finish, in milliseconds.
        /// </summary>
        private const int SAVE_TIMEOUT_MS = 30000;

        private CCommTarget m_CommTarget;
        private Label m_StateLabel;
        private ProgressBar m_ProgressBar;
        private Button m_OkButton;
        /// <summary>
        /// This flag is written only on the UI thread, when set in the Shown handler and when
        /// cleared inside Finish's delegate, so FormClosing reads it on the thread that writes it.
        /// </summary>
        private bool m_Saving;

        /// <summary>
        /// Makes the dialog for a target.
        /// </summary>
        /// <param name="target">The instrument that saves the waveform.</param>
        public USBWaveSave(CCommTarget target)
        {
            m_CommTarget = target;

            m_StateLabel = new Label();
            m_StateLabel.Location = new Point(12, 12);
            m_StateLabel.Size = new Size(336, 40);
            m_StateLabel.Text = Resources.IDS_WAITING_WAVE;

            m_ProgressBar = new ProgressBar();
            m_ProgressBar.Location = new Point(12, 56);
            m_ProgressBar.Size = new Size(336, 20);
            m_ProgressBar.Minimum = 0;
            m_ProgressBar.Maximum = 100;

            m_OkButton = new Button();
            m_OkButton.Location = new Point(273, 86);
            m_OkButton.Size = new Size(75, 24);
            m_OkButton.Text = "OK";
            // The button stays disabled until Finish. Its DialogResult of OK closes the modal
            // dialog once closing is no longer cancelled.
            m_OkButton.Enabled = false;
            m_OkButton.DialogResult = DialogResult.OK;

            this.Text = "USB: " + Resources.IDS_SAVEING_WAVE;
            this.ClientSize = new Size(360, 122);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = m_OkButton;
            this.Controls.Add(m_StateLabel);
            this.Controls.Add(m_ProgressBar);
            this.Controls.Add(m_OkButton);
            this.Shown += new EventHandler(this.USBWaveSave_Shown);
            this.FormClosing += new FormClosingEventHandler(this.USBWaveSave_FormClosing);
        }

        /// <summary>
        /// The text the dialog shows now: the progress, then the result.
        /// </summary>
        public string StateText
        {
            get { return m_StateLabel.Text; }
        }

        /// <summary>
        /// True while the instrument is saving.
        /// </summary>
        public bool IsSaving
        {
            get { return m_Saving; }
        }

        private void USBWaveSave_Shown(object sender, EventArgs e)
        {
            // The flag is set before the thread starts, so closing is blocked from the very start
            // of the save.
            m_Saving = true;
            Thread thread = new Thread(SaveThread);
            // As a background thread it does not keep the process alive if the application exits
            // during a save.
            thread.IsBackground = true;
            thread.Name = "USBWaveSave";
            thread.Start();
        }

        /// <summary>
        /// The dialog stays open while the instrument saves.
        /// </summary>
        private void USBWaveSave_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Saving)
            {
                // This catches every way of closing, such as the close box or Alt+F4, not only the
                // OK button.
                e.Cancel = true;
            }
        }

        private void SaveThread()
        {
            // The connection's state is recorded at the start, so the finally block closes it only
            // when it was not open before the save; a connection the caller already had open is
            // left open.
            bool was_open = m_CommTarget.m_Opened;
            // The result starts as the failure text and stays so when the save does not start, on
            // timeout, on an exception, or for any final state other than DONE or NO_MEDIA.
            string result = Resources.IDS_FILE_SAVE_FAIL;
            try
            {
                if (m_CommTarget.StartWaveFileSave())
                {
                    DateTime start = DateTime.Now;
                    // The time is measured from the first poll. With 200 ms between busy polls,
                    // that allows about 150 polls before the failure text is kept.
                    while ((DateTime.Now - start).TotalMilliseconds < SAVE_TIMEOUT_MS)
                    {
                        int percent;
                        string file_name;
                        CCommTarget.WAVE_FILE_SAVE_STATE state = m_CommTarget.GetWaveFileSaveState(out percent, out file_name);
                        if (state == CCommTarget.WAVE_FILE_SAVE_STATE.BUSY)
                        {
                            ShowState(Resources.IDS_SAVEING_WAVE, percent);
                            Thread.Sleep(200);
                            continue;
                        }
                        // Any state other than BUSY ends the loop. Only DONE sets the bar to 100;
                        // NO_MEDIA leaves it at the last progress shown.
                        if (state == CCommTarget.WAVE_FILE_SAVE_STATE.DONE)
                        {
                            result = "USB: " + file_name;
                            ShowState(result, 100);
                        }
                        else if (state == CCommTarget.WAVE_FILE_SAVE_STATE.NO_MEDIA)
                        {
                            // "USB" fills the {0} of the resource text as the medium's name.
                            result = string.Format(Resources.IDS_MediaNotFound, "USB");
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only written to the console; the dialog still shows the failure
                // text set at the start.
                Console.WriteLine("USBWaveSave.SaveThread(): " + ex.Message);
            }
            finally
            {
                if (!was_open)
                {
                    m_CommTarget.Close();
                }
                // Calling Finish from finally means that an exception thrown during the save also
                // ends with the dialog released.
                Finish(result);
            }
        }

        private void ShowState(string text, int percent)
        {
            // BeginInvoke posts the update to the UI thread without making the worker wait for it.
            // The clamp keeps Value within the bar's 0 to 100 range, which a ProgressBar requires:
            // 120 shows as 100 and -5 as 0.
            BeginInvoke((MethodInvoker)delegate
            {
                m_StateLabel.Text = text;
                m_ProgressBar.Value = Math.Max(0, Math.Min(100, percent));
            });
        }

        private void Finish(string result)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                m_StateLabel.Text = result;
                // Clearing the flag inside the posted delegate keeps it on the UI thread; after
                // this, FormClosing lets the OK button close the dialog.
                m_Saving = false;
                m_OkButton.Enabled = true;
                m_OkButton.Focus();
            });
        }
    }
}
