/*
 * A small fixed dialog whose title and label come from ResourceWrapper. Its three setters change
 * the bar's range, the bar's value and the label text; a call from another thread is posted with
 * BeginInvoke, which returns at once without waiting for the change to be made.
 */
using System.Windows.Forms;

namespace dynaROCK_MiniRemote
{
    /// <summary>
    /// Shown while Form1 searches the serial ports for the instrument. Its setters are called from
    /// the serial link's thread too, so each one re-enters itself on the form's thread.
    /// </summary>
    public partial class FormWaitForDynarockSearch : Form
    {
        public FormWaitForDynarockSearch()
        {
            InitializeComponent();

            // The designer gives neither the form nor the label any text, so both are filled here
            // from the string resources.
            this.Text = ResourceWrapper.Instance.GetResourceString("SearchDeviceProgressTitle");
            labelSearch.Text = ResourceWrapper.Instance.GetResourceString("SearchDeviceProgressLabel");
        }

        public void SetMinMaxOfProgressbar(int min, int max)
        {
            if (progressBarSearch.InvokeRequired)
            {
                // BeginInvoke queues the call on the bar's UI thread. That second call sees
                // InvokeRequired false and takes the else branch.
                progressBarSearch.BeginInvoke((MethodInvoker)
                delegate { this.SetMinMaxOfProgressbar(min, max); });
            }
            else
            {
                progressBarSearch.Minimum = min;
                progressBarSearch.Maximum = max;
            }
        }

        public void SetValueOfProgressbar(int value)
        {
            if (progressBarSearch.InvokeRequired)
            {
                progressBarSearch.BeginInvoke((MethodInvoker)
                delegate { this.SetValueOfProgressbar(value); });
            }
            else
            {
                // value must lie between the Minimum and Maximum set by SetMinMaxOfProgressbar, or
                // ProgressBar throws ArgumentOutOfRangeException. When the call was posted from
                // another thread, that exception is raised on the UI thread, not in the caller.
                progressBarSearch.Value = value;
            }
        }

        public void SetLabelText(string text)
        {
            if (labelSearch.InvokeRequired)
            {
                labelSearch.BeginInvoke((MethodInvoker)
                delegate { this.SetLabelText(text); });
            }
            else
            {
                labelSearch.Text = text;
            }
        }
    }
}
