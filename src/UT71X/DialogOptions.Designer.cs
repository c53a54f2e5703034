namespace UT71X
{
    partial class DialogOptions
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
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbbLanguage = new System.Windows.Forms.ComboBox();
            this.lblSampleRate = new System.Windows.Forms.Label();
            this.udSampleRate = new System.Windows.Forms.NumericUpDown();
            this.lblSamplePoints = new System.Windows.Forms.Label();
            this.udSamplePoints = new System.Windows.Forms.NumericUpDown();
            this.cbInfinite = new System.Windows.Forms.CheckBox();
            this.cbSkip = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.udSampleRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSamplePoints)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLanguage
            // 
            this.lblLanguage.Location = new System.Drawing.Point(12, 15);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(112, 18);
            this.lblLanguage.Text = "Language";
            // 
            // cbbLanguage
            // 
            this.cbbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbLanguage.Items.AddRange(new object[] {
            "Default",
            "English",
            "中文"});
            this.cbbLanguage.Location = new System.Drawing.Point(130, 12);
            this.cbbLanguage.Name = "cbbLanguage";
            this.cbbLanguage.Size = new System.Drawing.Size(150, 21);
            this.cbbLanguage.TabIndex = 0;
            // 
            // lblSampleRate
            // 
            this.lblSampleRate.Location = new System.Drawing.Point(12, 44);
            this.lblSampleRate.Name = "lblSampleRate";
            this.lblSampleRate.Size = new System.Drawing.Size(112, 18);
            this.lblSampleRate.Text = "Sample rate (ms)";
            // 
            // udSampleRate
            // 
            this.udSampleRate.Location = new System.Drawing.Point(130, 41);
            this.udSampleRate.Maximum = new decimal(new int[] {
            3600000,
            0,
            0,
            0});
            this.udSampleRate.Name = "udSampleRate";
            this.udSampleRate.Size = new System.Drawing.Size(150, 21);
            this.udSampleRate.TabIndex = 1;
            // 
            // lblSamplePoints
            // 
            this.lblSamplePoints.Location = new System.Drawing.Point(12, 73);
            this.lblSamplePoints.Name = "lblSamplePoints";
            this.lblSamplePoints.Size = new System.Drawing.Size(112, 18);
            this.lblSamplePoints.Text = "Sample points";
            // 
            // udSamplePoints
            // 
            this.udSamplePoints.Location = new System.Drawing.Point(130, 70);
            this.udSamplePoints.Maximum = new decimal(new int[] {
            int.MaxValue,
            0,
            0,
            0});
            this.udSamplePoints.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSamplePoints.Name = "udSamplePoints";
            this.udSamplePoints.Size = new System.Drawing.Size(150, 21);
            this.udSamplePoints.TabIndex = 2;
            this.udSamplePoints.Value = new decimal(new int[] {
            int.MaxValue,
            0,
            0,
            0});
            // 
            // cbInfinite
            // 
            this.cbInfinite.AutoSize = true;
            this.cbInfinite.Location = new System.Drawing.Point(130, 99);
            this.cbInfinite.Name = "cbInfinite";
            this.cbInfinite.TabIndex = 3;
            this.cbInfinite.Text = "Infinite";
            // 
            // cbSkip
            // 
            this.cbSkip.AutoSize = true;
            this.cbSkip.Location = new System.Drawing.Point(130, 122);
            this.cbSkip.Name = "cbSkip";
            this.cbSkip.TabIndex = 4;
            this.cbSkip.Text = "Skip repeat";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(124, 154);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 154);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // DialogOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 189);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cbbLanguage);
            this.Controls.Add(this.lblSampleRate);
            this.Controls.Add(this.udSampleRate);
            this.Controls.Add(this.lblSamplePoints);
            this.Controls.Add(this.udSamplePoints);
            this.Controls.Add(this.cbInfinite);
            this.Controls.Add(this.cbSkip);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.udSampleRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSamplePoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLanguage;
        public System.Windows.Forms.ComboBox cbbLanguage;
        private System.Windows.Forms.Label lblSampleRate;
        public System.Windows.Forms.NumericUpDown udSampleRate;
        private System.Windows.Forms.Label lblSamplePoints;
        public System.Windows.Forms.NumericUpDown udSamplePoints;
        public System.Windows.Forms.CheckBox cbInfinite;
        public System.Windows.Forms.CheckBox cbSkip;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
