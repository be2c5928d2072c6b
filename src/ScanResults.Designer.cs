namespace MelneVia
{
    partial class ScanResults
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanResults));
            this.lbl_scan_results = new System.Windows.Forms.Label();
            this.tabe_control_results = new System.Windows.Forms.TabControl();
            this.tab_users = new System.Windows.Forms.TabPage();
            this.dg_scan_users = new System.Windows.Forms.DataGridView();
            this.tab_processes = new System.Windows.Forms.TabPage();
            this.dg_scan_processes = new System.Windows.Forms.DataGridView();
            this.tb_scan_drives = new System.Windows.Forms.TabPage();
            this.dg_scan_drives = new System.Windows.Forms.DataGridView();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dg_scan_network = new System.Windows.Forms.DataGridView();
            this.tab_patches = new System.Windows.Forms.TabPage();
            this.dg_scan_patches = new System.Windows.Forms.DataGridView();
            this.tb_OpenedPorts = new System.Windows.Forms.TabPage();
            this.dg_scan_ports = new System.Windows.Forms.DataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dg_scan_result_installed_apps = new System.Windows.Forms.DataGridView();
            this.tabe_control_results.SuspendLayout();
            this.tab_users.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_users)).BeginInit();
            this.tab_processes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_processes)).BeginInit();
            this.tb_scan_drives.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_drives)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_network)).BeginInit();
            this.tab_patches.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_patches)).BeginInit();
            this.tb_OpenedPorts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_ports)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_result_installed_apps)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_scan_results
            // 
            this.lbl_scan_results.AutoSize = true;
            this.lbl_scan_results.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_scan_results.Location = new System.Drawing.Point(12, 9);
            this.lbl_scan_results.Name = "lbl_scan_results";
            this.lbl_scan_results.Size = new System.Drawing.Size(221, 26);
            this.lbl_scan_results.TabIndex = 0;
            this.lbl_scan_results.Text = "Scan Results for <Node>";
            // 
            // tabe_control_results
            // 
            this.tabe_control_results.Controls.Add(this.tab_users);
            this.tabe_control_results.Controls.Add(this.tab_processes);
            this.tabe_control_results.Controls.Add(this.tb_scan_drives);
            this.tabe_control_results.Controls.Add(this.tabPage1);
            this.tabe_control_results.Controls.Add(this.tab_patches);
            this.tabe_control_results.Controls.Add(this.tb_OpenedPorts);
            this.tabe_control_results.Controls.Add(this.tabPage2);
            this.tabe_control_results.Location = new System.Drawing.Point(12, 38);
            this.tabe_control_results.Name = "tabe_control_results";
            this.tabe_control_results.SelectedIndex = 0;
            this.tabe_control_results.Size = new System.Drawing.Size(923, 381);
            this.tabe_control_results.TabIndex = 1;
            // 
            // tab_users
            // 
            this.tab_users.Controls.Add(this.dg_scan_users);
            this.tab_users.Location = new System.Drawing.Point(4, 22);
            this.tab_users.Name = "tab_users";
            this.tab_users.Padding = new System.Windows.Forms.Padding(3);
            this.tab_users.Size = new System.Drawing.Size(915, 355);
            this.tab_users.TabIndex = 0;
            this.tab_users.Text = "Users";
            this.tab_users.UseVisualStyleBackColor = true;
            // 
            // dg_scan_users
            // 
            this.dg_scan_users.AllowUserToAddRows = false;
            this.dg_scan_users.AllowUserToDeleteRows = false;
            this.dg_scan_users.AllowUserToOrderColumns = true;
            this.dg_scan_users.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_users.Location = new System.Drawing.Point(7, 7);
            this.dg_scan_users.Name = "dg_scan_users";
            this.dg_scan_users.ReadOnly = true;
            this.dg_scan_users.Size = new System.Drawing.Size(905, 342);
            this.dg_scan_users.TabIndex = 0;
            // 
            // tab_processes
            // 
            this.tab_processes.Controls.Add(this.dg_scan_processes);
            this.tab_processes.Location = new System.Drawing.Point(4, 22);
            this.tab_processes.Name = "tab_processes";
            this.tab_processes.Padding = new System.Windows.Forms.Padding(3);
            this.tab_processes.Size = new System.Drawing.Size(915, 355);
            this.tab_processes.TabIndex = 1;
            this.tab_processes.Text = "Processes";
            this.tab_processes.UseVisualStyleBackColor = true;
            // 
            // dg_scan_processes
            // 
            this.dg_scan_processes.AllowUserToAddRows = false;
            this.dg_scan_processes.AllowUserToDeleteRows = false;
            this.dg_scan_processes.AllowUserToOrderColumns = true;
            this.dg_scan_processes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_processes.Location = new System.Drawing.Point(6, 6);
            this.dg_scan_processes.Name = "dg_scan_processes";
            this.dg_scan_processes.ReadOnly = true;
            this.dg_scan_processes.Size = new System.Drawing.Size(903, 343);
            this.dg_scan_processes.TabIndex = 0;
            // 
            // tb_scan_drives
            // 
            this.tb_scan_drives.Controls.Add(this.dg_scan_drives);
            this.tb_scan_drives.Location = new System.Drawing.Point(4, 22);
            this.tb_scan_drives.Name = "tb_scan_drives";
            this.tb_scan_drives.Size = new System.Drawing.Size(915, 355);
            this.tb_scan_drives.TabIndex = 2;
            this.tb_scan_drives.Text = "Drives";
            this.tb_scan_drives.UseVisualStyleBackColor = true;
            // 
            // dg_scan_drives
            // 
            this.dg_scan_drives.AllowUserToAddRows = false;
            this.dg_scan_drives.AllowUserToDeleteRows = false;
            this.dg_scan_drives.AllowUserToOrderColumns = true;
            this.dg_scan_drives.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_drives.Location = new System.Drawing.Point(4, 4);
            this.dg_scan_drives.Name = "dg_scan_drives";
            this.dg_scan_drives.ReadOnly = true;
            this.dg_scan_drives.Size = new System.Drawing.Size(908, 348);
            this.dg_scan_drives.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dg_scan_network);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(915, 355);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "Network Adapters";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dg_scan_network
            // 
            this.dg_scan_network.AllowUserToAddRows = false;
            this.dg_scan_network.AllowUserToDeleteRows = false;
            this.dg_scan_network.AllowUserToOrderColumns = true;
            this.dg_scan_network.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_network.Location = new System.Drawing.Point(4, 4);
            this.dg_scan_network.Name = "dg_scan_network";
            this.dg_scan_network.ReadOnly = true;
            this.dg_scan_network.Size = new System.Drawing.Size(908, 348);
            this.dg_scan_network.TabIndex = 0;
            // 
            // tab_patches
            // 
            this.tab_patches.Controls.Add(this.dg_scan_patches);
            this.tab_patches.Location = new System.Drawing.Point(4, 22);
            this.tab_patches.Name = "tab_patches";
            this.tab_patches.Size = new System.Drawing.Size(915, 355);
            this.tab_patches.TabIndex = 5;
            this.tab_patches.Text = "Microsoft Patches";
            this.tab_patches.UseVisualStyleBackColor = true;
            // 
            // dg_scan_patches
            // 
            this.dg_scan_patches.AllowUserToAddRows = false;
            this.dg_scan_patches.AllowUserToDeleteRows = false;
            this.dg_scan_patches.AllowUserToOrderColumns = true;
            this.dg_scan_patches.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_patches.Location = new System.Drawing.Point(3, 3);
            this.dg_scan_patches.Name = "dg_scan_patches";
            this.dg_scan_patches.ReadOnly = true;
            this.dg_scan_patches.Size = new System.Drawing.Size(909, 349);
            this.dg_scan_patches.TabIndex = 0;
            // 
            // tb_OpenedPorts
            // 
            this.tb_OpenedPorts.Controls.Add(this.dg_scan_ports);
            this.tb_OpenedPorts.Location = new System.Drawing.Point(4, 22);
            this.tb_OpenedPorts.Name = "tb_OpenedPorts";
            this.tb_OpenedPorts.Size = new System.Drawing.Size(915, 355);
            this.tb_OpenedPorts.TabIndex = 4;
            this.tb_OpenedPorts.Text = "Opened Ports";
            this.tb_OpenedPorts.UseVisualStyleBackColor = true;
            // 
            // dg_scan_ports
            // 
            this.dg_scan_ports.AllowUserToAddRows = false;
            this.dg_scan_ports.AllowUserToDeleteRows = false;
            this.dg_scan_ports.AllowUserToOrderColumns = true;
            this.dg_scan_ports.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_ports.Location = new System.Drawing.Point(4, 4);
            this.dg_scan_ports.Name = "dg_scan_ports";
            this.dg_scan_ports.ReadOnly = true;
            this.dg_scan_ports.Size = new System.Drawing.Size(908, 348);
            this.dg_scan_ports.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dg_scan_result_installed_apps);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(915, 355);
            this.tabPage2.TabIndex = 6;
            this.tabPage2.Text = "Installed Applications";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dg_scan_result_installed_apps
            // 
            this.dg_scan_result_installed_apps.AllowUserToAddRows = false;
            this.dg_scan_result_installed_apps.AllowUserToDeleteRows = false;
            this.dg_scan_result_installed_apps.AllowUserToOrderColumns = true;
            this.dg_scan_result_installed_apps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_scan_result_installed_apps.Location = new System.Drawing.Point(4, 4);
            this.dg_scan_result_installed_apps.Name = "dg_scan_result_installed_apps";
            this.dg_scan_result_installed_apps.ReadOnly = true;
            this.dg_scan_result_installed_apps.Size = new System.Drawing.Size(908, 351);
            this.dg_scan_result_installed_apps.TabIndex = 0;
            // 
            // ScanResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(950, 430);
            this.Controls.Add(this.tabe_control_results);
            this.Controls.Add(this.lbl_scan_results);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ScanResults";
            this.Text = "PelreRenPro Network Scan Results";
            this.tabe_control_results.ResumeLayout(false);
            this.tab_users.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_users)).EndInit();
            this.tab_processes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_processes)).EndInit();
            this.tb_scan_drives.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_drives)).EndInit();
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_network)).EndInit();
            this.tab_patches.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_patches)).EndInit();
            this.tb_OpenedPorts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_ports)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_scan_result_installed_apps)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_scan_results;
        private System.Windows.Forms.TabControl tabe_control_results;
        private System.Windows.Forms.TabPage tab_users;
        private System.Windows.Forms.TabPage tab_processes;
        private System.Windows.Forms.DataGridView dg_scan_users;
        private System.Windows.Forms.DataGridView dg_scan_processes;
        private System.Windows.Forms.TabPage tb_scan_drives;
        private System.Windows.Forms.DataGridView dg_scan_drives;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dg_scan_network;
        private System.Windows.Forms.TabPage tb_OpenedPorts;
        private System.Windows.Forms.DataGridView dg_scan_ports;
        private System.Windows.Forms.TabPage tab_patches;
        private System.Windows.Forms.DataGridView dg_scan_patches;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView dg_scan_result_installed_apps;
    }
}
