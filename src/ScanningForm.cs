/*
 * Shows a borderless splash screen whose 2200 ms designer timer adds one to the progress bar per
 * tick and stops at 100, about 220 seconds.
 */
using System;
using System.Windows.Forms;

namespace MelneVia
{
    public partial class ScanningForm : Form
    {
        public ScanningForm()
        {
            InitializeComponent();
            progressBar1.Enabled = true;
            progressBar1.Visible = true;
        }

        private void timer_load_Tick(object sender, EventArgs e)
        {
            progressBar1.Increment(1);

            Console.WriteLine("Increment");

            if (progressBar1.Value == 100)
            {
                timer_load.Stop();
            }
        }
    }
}
