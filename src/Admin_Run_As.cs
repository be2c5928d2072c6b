using System;
using System.Windows.Forms;

namespace MelneVia
{
    /// <summary>
    /// Shown when a registry write under HKLM fails: the program has to be started as an
    /// administrator.
    /// </summary>
    public partial class Admin_Run_As : Form
    {
        public Admin_Run_As()
        {
            InitializeComponent();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
