namespace DralaDor
{
    partial class Form3_1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3_1));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSign = new System.Windows.Forms.Button();
            this.grpbGetCert = new System.Windows.Forms.GroupBox();
            this.lnkCertView = new System.Windows.Forms.LinkLabel();
            this.txtCertValidPeriod = new System.Windows.Forms.Label();
            this.txtCertDN = new System.Windows.Forms.Label();
            this.txtCertSerialNumber = new System.Windows.Forms.Label();
            this.lblCertValidPeriod = new System.Windows.Forms.Label();
            this.lblCertDN = new System.Windows.Forms.Label();
            this.lblCertSerialNumber = new System.Windows.Forms.Label();
            this.lblCertSelect = new System.Windows.Forms.Label();
            this.cmboCertSelect = new System.Windows.Forms.ComboBox();
            this.grpbGetCert.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(450, 353);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Затвори";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSign
            // 
            this.btnSign.CausesValidation = false;
            this.btnSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSign.Location = new System.Drawing.Point(8, 353);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(110, 23);
            this.btnSign.TabIndex = 11;
            this.btnSign.Text = "Подпиши";
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // grpbGetCert
            // 
            this.grpbGetCert.CausesValidation = false;
            this.grpbGetCert.Controls.Add(this.lnkCertView);
            this.grpbGetCert.Controls.Add(this.txtCertValidPeriod);
            this.grpbGetCert.Controls.Add(this.txtCertDN);
            this.grpbGetCert.Controls.Add(this.txtCertSerialNumber);
            this.grpbGetCert.Controls.Add(this.lblCertValidPeriod);
            this.grpbGetCert.Controls.Add(this.lblCertDN);
            this.grpbGetCert.Controls.Add(this.lblCertSerialNumber);
            this.grpbGetCert.Controls.Add(this.lblCertSelect);
            this.grpbGetCert.Controls.Add(this.cmboCertSelect);
            this.grpbGetCert.Location = new System.Drawing.Point(8, 1);
            this.grpbGetCert.Name = "grpbGetCert";
            this.grpbGetCert.Size = new System.Drawing.Size(552, 346);
            this.grpbGetCert.TabIndex = 0;
            this.grpbGetCert.TabStop = false;
            this.grpbGetCert.Text = "Подписване:";
            // 
            // lnkCertView
            // 
            this.lnkCertView.CausesValidation = false;
            this.lnkCertView.Location = new System.Drawing.Point(6, 320);
            this.lnkCertView.Name = "lnkCertView";
            this.lnkCertView.Size = new System.Drawing.Size(128, 16);
            this.lnkCertView.TabIndex = 10;
            this.lnkCertView.TabStop = true;
            this.lnkCertView.Text = "Виж Удостоверението";
            this.lnkCertView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkCertView.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
            // 
            // txtCertValidPeriod
            // 
            this.txtCertValidPeriod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertValidPeriod.CausesValidation = false;
            this.txtCertValidPeriod.Location = new System.Drawing.Point(163, 48);
            this.txtCertValidPeriod.Name = "txtCertValidPeriod";
            this.txtCertValidPeriod.Size = new System.Drawing.Size(383, 20);
            this.txtCertValidPeriod.TabIndex = 5;
            this.txtCertValidPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtCertDN
            // 
            this.txtCertDN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertDN.CausesValidation = false;
            this.txtCertDN.Location = new System.Drawing.Point(163, 96);
            this.txtCertDN.Name = "txtCertDN";
            this.txtCertDN.Size = new System.Drawing.Size(383, 240);
            this.txtCertDN.TabIndex = 9;
            // 
            // txtCertSerialNumber
            // 
            this.txtCertSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertSerialNumber.CausesValidation = false;
            this.txtCertSerialNumber.Location = new System.Drawing.Point(163, 72);
            this.txtCertSerialNumber.Name = "txtCertSerialNumber";
            this.txtCertSerialNumber.Size = new System.Drawing.Size(383, 20);
            this.txtCertSerialNumber.TabIndex = 7;
            this.txtCertSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCertValidPeriod
            // 
            this.lblCertValidPeriod.CausesValidation = false;
            this.lblCertValidPeriod.Location = new System.Drawing.Point(6, 48);
            this.lblCertValidPeriod.Name = "lblCertValidPeriod";
            this.lblCertValidPeriod.Size = new System.Drawing.Size(128, 16);
            this.lblCertValidPeriod.TabIndex = 4;
            this.lblCertValidPeriod.Text = "Период на валидност:";
            // 
            // lblCertDN
            // 
            this.lblCertDN.CausesValidation = false;
            this.lblCertDN.Location = new System.Drawing.Point(6, 96);
            this.lblCertDN.Name = "lblCertDN";
            this.lblCertDN.Size = new System.Drawing.Size(128, 16);
            this.lblCertDN.TabIndex = 8;
            this.lblCertDN.Text = "Публича част:";
            // 
            // lblCertSerialNumber
            // 
            this.lblCertSerialNumber.CausesValidation = false;
            this.lblCertSerialNumber.Location = new System.Drawing.Point(6, 72);
            this.lblCertSerialNumber.Name = "lblCertSerialNumber";
            this.lblCertSerialNumber.Size = new System.Drawing.Size(128, 16);
            this.lblCertSerialNumber.TabIndex = 6;
            this.lblCertSerialNumber.Text = "Сериен номер:";
            // 
            // lblCertSelect
            // 
            this.lblCertSelect.CausesValidation = false;
            this.lblCertSelect.Location = new System.Drawing.Point(6, 16);
            this.lblCertSelect.Name = "lblCertSelect";
            this.lblCertSelect.Size = new System.Drawing.Size(128, 16);
            this.lblCertSelect.TabIndex = 2;
            this.lblCertSelect.Text = "Изберете Удостов.:";
            // 
            // cmboCertSelect
            // 
            this.cmboCertSelect.CausesValidation = false;
            this.cmboCertSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboCertSelect.Location = new System.Drawing.Point(163, 16);
            this.cmboCertSelect.Name = "cmboCertSelect";
            this.cmboCertSelect.Size = new System.Drawing.Size(383, 21);
            this.cmboCertSelect.TabIndex = 3;
            this.cmboCertSelect.SelectedIndexChanged += new System.EventHandler(this.cmboCertSelect_SelectedIndexChanged);
            // 
            // Form3_1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(567, 383);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.grpbGetCert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Form3_1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form3_1_FormClosing);
            this.Load += new System.EventHandler(this.Form3_1_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form3_1_KeyPress);
            this.grpbGetCert.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSign;
        private System.Windows.Forms.GroupBox grpbGetCert;
        private System.Windows.Forms.LinkLabel lnkCertView;
        private System.Windows.Forms.Label txtCertValidPeriod;
        private System.Windows.Forms.Label txtCertDN;
        private System.Windows.Forms.Label txtCertSerialNumber;
        private System.Windows.Forms.Label lblCertValidPeriod;
        private System.Windows.Forms.Label lblCertDN;
        private System.Windows.Forms.Label lblCertSerialNumber;
        private System.Windows.Forms.Label lblCertSelect;
        private System.Windows.Forms.ComboBox cmboCertSelect;
    }
}
