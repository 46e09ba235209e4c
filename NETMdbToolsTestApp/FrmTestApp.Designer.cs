namespace NETMdbToolsTestApp
{
    partial class FrmTestApp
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
            this.label1 = new System.Windows.Forms.Label();
            this.TxtDatabase = new System.Windows.Forms.TextBox();
            this.CmdSearch = new System.Windows.Forms.Button();
            this.CmdRefresh = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.CboTables = new System.Windows.Forms.ComboBox();
            this.LstData = new System.Windows.Forms.ListView();
            this.CmdExit = new System.Windows.Forms.Button();
            this.DlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.CmdExportTo = new System.Windows.Forms.Button();
            this.DlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Database:";
            // 
            // TxtDatabase
            // 
            this.TxtDatabase.Location = new System.Drawing.Point(92, 15);
            this.TxtDatabase.Name = "TxtDatabase";
            this.TxtDatabase.Size = new System.Drawing.Size(366, 26);
            this.TxtDatabase.TabIndex = 1;
            // 
            // CmdSearch
            // 
            this.CmdSearch.Location = new System.Drawing.Point(465, 15);
            this.CmdSearch.Name = "CmdSearch";
            this.CmdSearch.Size = new System.Drawing.Size(94, 34);
            this.CmdSearch.TabIndex = 2;
            this.CmdSearch.Text = "Search";
            this.CmdSearch.UseVisualStyleBackColor = true;
            this.CmdSearch.Click += new System.EventHandler(this.CmdSearch_Click);
            // 
            // CmdRefresh
            // 
            this.CmdRefresh.Location = new System.Drawing.Point(586, 15);
            this.CmdRefresh.Name = "CmdRefresh";
            this.CmdRefresh.Size = new System.Drawing.Size(94, 34);
            this.CmdRefresh.TabIndex = 3;
            this.CmdRefresh.Text = "Refresh";
            this.CmdRefresh.UseVisualStyleBackColor = true;
            this.CmdRefresh.Click += new System.EventHandler(this.CmdRefresh_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = "Tables:";
            // 
            // CboTables
            // 
            this.CboTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboTables.FormattingEnabled = true;
            this.CboTables.Location = new System.Drawing.Point(92, 58);
            this.CboTables.Name = "CboTables";
            this.CboTables.Size = new System.Drawing.Size(469, 28);
            this.CboTables.Sorted = true;
            this.CboTables.TabIndex = 5;
            this.CboTables.SelectedIndexChanged += new System.EventHandler(this.CboTables_SelectedIndexChanged);
            // 
            // LstData
            // 
            this.LstData.Location = new System.Drawing.Point(16, 95);
            this.LstData.Name = "LstData";
            this.LstData.Size = new System.Drawing.Size(664, 219);
            this.LstData.TabIndex = 6;
            this.LstData.UseCompatibleStateImageBehavior = false;
            this.LstData.View = System.Windows.Forms.View.Details;
            // 
            // CmdExit
            // 
            this.CmdExit.Location = new System.Drawing.Point(586, 329);
            this.CmdExit.Name = "CmdExit";
            this.CmdExit.Size = new System.Drawing.Size(94, 34);
            this.CmdExit.TabIndex = 7;
            this.CmdExit.Text = "Exit";
            this.CmdExit.UseVisualStyleBackColor = true;
            this.CmdExit.Click += new System.EventHandler(this.CmdExit_Click);
            // 
            // CmdExportTo
            // 
            this.CmdExportTo.Location = new System.Drawing.Point(18, 327);
            this.CmdExportTo.Name = "CmdExportTo";
            this.CmdExportTo.Size = new System.Drawing.Size(138, 35);
            this.CmdExportTo.TabIndex = 8;
            this.CmdExportTo.Text = "Export To";
            this.CmdExportTo.UseVisualStyleBackColor = true;
            this.CmdExportTo.Click += new System.EventHandler(this.CmdExportTo_Click);
            // 
            // FrmTestApp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 377);
            this.ControlBox = false;
            this.Controls.Add(this.CmdExportTo);
            this.Controls.Add(this.CmdExit);
            this.Controls.Add(this.LstData);
            this.Controls.Add(this.CboTables);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CmdRefresh);
            this.Controls.Add(this.CmdSearch);
            this.Controls.Add(this.TxtDatabase);
            this.Controls.Add(this.label1);
            this.Name = "FrmTestApp";
            this.Text = ".NET MdbTools Test App";
            this.Load += new System.EventHandler(this.FrmTestApp_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtDatabase;
        private System.Windows.Forms.Button CmdSearch;
        private System.Windows.Forms.Button CmdRefresh;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox CboTables;
        private System.Windows.Forms.ListView LstData;
        private System.Windows.Forms.Button CmdExit;
        private System.Windows.Forms.OpenFileDialog DlgOpenFile;
        private System.Windows.Forms.Button CmdExportTo;
        private System.Windows.Forms.SaveFileDialog DlgSaveFile;
    }
}
