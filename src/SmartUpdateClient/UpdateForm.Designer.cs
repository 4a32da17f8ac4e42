namespace SmartUpdateClient
{
    partial class UpdateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnDownloadCancel = new WUL.Ctrls.GButton();
            this.lblProgressState = new WUL.Ctrls.GLabel();
            this.lblPercent = new WUL.Ctrls.GLabel();
            this.lblDownloadTotal = new WUL.Ctrls.GLabel();
            this.pbDownload = new WUL.Ctrls.GProgressBar();
            this.wcStep = new WUL.Ctrls.GWizardControl();
            this.wpCheckUpdate = new WUL.Ctrls.GWizardPage();
            this.lblCheckUpdate = new WUL.Ctrls.GLabel();
            this.pbCheckUpdate = new WUL.Ctrls.GProgressBar();
            this.wpWhatsNew = new WUL.Ctrls.GWizardPage();
            this.btnWhatsNewRemindLater = new WUL.Ctrls.GButton();
            this.btnWhatsNewUpdateNow = new WUL.Ctrls.GButton();
            this.btnWhatsNewSkipVersion = new WUL.Ctrls.GButton();
            this.wpDownLoad = new WUL.Ctrls.GWizardPage();
            this.wpNetError = new WUL.Ctrls.GWizardPage();
            this.lblNetError = new WUL.Ctrls.GLabel();
            this.btnNetErrorClose = new WUL.Ctrls.GButton();
            this.wpDownloadError = new WUL.Ctrls.GWizardPage();
            this.lblDownloadError = new WUL.Ctrls.GLabel();
            this.btnDownloadErrorTry = new WUL.Ctrls.GButton();
            this.btnDownloadErrorClose = new WUL.Ctrls.GButton();
            ((System.ComponentModel.ISupportInitialize)(this.wcStep)).BeginInit();
            this.wcStep.SuspendLayout();
            this.wpCheckUpdate.SuspendLayout();
            this.wpWhatsNew.SuspendLayout();
            this.wpDownLoad.SuspendLayout();
            this.wpNetError.SuspendLayout();
            this.wpDownloadError.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDownloadCancel
            // 
            this.btnDownloadCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDownloadCancel.BackgroundSkin = "ButtonRecommend";
            this.btnDownloadCancel.Location = new System.Drawing.Point(434, 324);
            this.btnDownloadCancel.Name = "btnDownloadCancel";
            this.btnDownloadCancel.Size = new System.Drawing.Size(100, 30);
            this.btnDownloadCancel.Text = "Cancel";
            this.btnDownloadCancel.Click += new System.EventHandler(this.btnDownloadCancel_Click);
            // 
            // lblProgressState
            // 
            this.lblProgressState.AutoSize = true;
            this.lblProgressState.Location = new System.Drawing.Point(31, 33);
            this.lblProgressState.Name = "lblProgressState";
            this.lblProgressState.Size = new System.Drawing.Size(98, 18);
            this.lblProgressState.Text = "Downloading...";
            // 
            // lblPercent
            // 
            this.lblPercent.AutoSize = true;
            this.lblPercent.Location = new System.Drawing.Point(450, 62);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(28, 18);
            this.lblPercent.Text = "0%";
            // 
            // lblDownloadTotal
            // 
            this.lblDownloadTotal.AutoSize = true;
            this.lblDownloadTotal.Location = new System.Drawing.Point(31, 89);
            this.lblDownloadTotal.Name = "lblDownloadTotal";
            this.lblDownloadTotal.Size = new System.Drawing.Size(45, 18);
            this.lblDownloadTotal.Text = "0/100";
            this.lblDownloadTotal.Visible = false;
            // 
            // pbDownload
            // 
            this.pbDownload.Location = new System.Drawing.Point(34, 68);
            this.pbDownload.Name = "pbDownload";
            this.pbDownload.ShowPercent = false;
            this.pbDownload.Size = new System.Drawing.Size(408, 7);
            this.pbDownload.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbDownload.TabStop = false;
            // 
            // wcStep
            // 
            this.wcStep.ActivePage = this.wpCheckUpdate;
            this.wcStep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wcStep.Location = new System.Drawing.Point(0, 0);
            this.wcStep.Name = "wcStep";
            this.wcStep.Pages.Add(this.wpCheckUpdate);
            this.wcStep.Pages.Add(this.wpWhatsNew);
            this.wcStep.Pages.Add(this.wpDownLoad);
            this.wcStep.Pages.Add(this.wpNetError);
            this.wcStep.Pages.Add(this.wpDownloadError);
            this.wcStep.Size = new System.Drawing.Size(560, 380);
            this.wcStep.TabStop = true;
            // 
            // wpCheckUpdate
            // 
            this.wpCheckUpdate.GControls.Add(this.lblCheckUpdate);
            this.wpCheckUpdate.GControls.Add(this.pbCheckUpdate);
            this.wpCheckUpdate.Location = new System.Drawing.Point(0, 0);
            this.wpCheckUpdate.Name = "wpCheckUpdate";
            this.wpCheckUpdate.Size = new System.Drawing.Size(560, 380);
            this.wpCheckUpdate.TabStop = false;
            // 
            // lblCheckUpdate
            // 
            this.lblCheckUpdate.AutoSize = true;
            this.lblCheckUpdate.Location = new System.Drawing.Point(31, 27);
            this.lblCheckUpdate.Name = "lblCheckUpdate";
            this.lblCheckUpdate.Size = new System.Drawing.Size(127, 18);
            this.lblCheckUpdate.Text = "Check new version.";
            // 
            // pbCheckUpdate
            // 
            this.pbCheckUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pbCheckUpdate.Location = new System.Drawing.Point(34, 65);
            this.pbCheckUpdate.Margin = new System.Windows.Forms.Padding(4);
            this.pbCheckUpdate.Name = "pbCheckUpdate";
            this.pbCheckUpdate.ShowPercent = false;
            this.pbCheckUpdate.Size = new System.Drawing.Size(489, 24);
            this.pbCheckUpdate.SkinName = "";
            this.pbCheckUpdate.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbCheckUpdate.TabStop = false;
            // 
            // wpWhatsNew
            // 
            this.wpWhatsNew.GControls.Add(this.btnWhatsNewRemindLater);
            this.wpWhatsNew.GControls.Add(this.btnWhatsNewUpdateNow);
            this.wpWhatsNew.GControls.Add(this.btnWhatsNewSkipVersion);
            this.wpWhatsNew.Location = new System.Drawing.Point(0, 0);
            this.wpWhatsNew.Name = "wpWhatsNew";
            this.wpWhatsNew.Size = new System.Drawing.Size(560, 380);
            this.wpWhatsNew.TabStop = false;
            // 
            // btnWhatsNewRemindLater
            // 
            this.btnWhatsNewRemindLater.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnWhatsNewRemindLater.BackColor = System.Drawing.Color.Transparent;
            this.btnWhatsNewRemindLater.BackgroundSkin = "ButtonSecondary";
            this.btnWhatsNewRemindLater.Font = new System.Drawing.Font("Open sans", 10.5F);
            this.btnWhatsNewRemindLater.ForeColor = System.Drawing.Color.FromArgb(0, 163, 216);
            this.btnWhatsNewRemindLater.Location = new System.Drawing.Point(293, 323);
            this.btnWhatsNewRemindLater.Name = "btnWhatsNewRemindLater";
            this.btnWhatsNewRemindLater.Size = new System.Drawing.Size(128, 30);
            this.btnWhatsNewRemindLater.TabIndex = 6;
            this.btnWhatsNewRemindLater.Text = "Remind Me Later";
            this.btnWhatsNewRemindLater.Click += new System.EventHandler(this.btnWhatsNewRemindLater_Click);
            // 
            // btnWhatsNewUpdateNow
            // 
            this.btnWhatsNewUpdateNow.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnWhatsNewUpdateNow.BackColor = System.Drawing.Color.Transparent;
            this.btnWhatsNewUpdateNow.BackgroundSkin = "ButtonSecondary";
            this.btnWhatsNewUpdateNow.Font = new System.Drawing.Font("Open sans", 10.5F);
            this.btnWhatsNewUpdateNow.ForeColor = System.Drawing.Color.FromArgb(0, 163, 216);
            this.btnWhatsNewUpdateNow.Location = new System.Drawing.Point(433, 323);
            this.btnWhatsNewUpdateNow.Name = "btnWhatsNewUpdateNow";
            this.btnWhatsNewUpdateNow.Size = new System.Drawing.Size(100, 30);
            this.btnWhatsNewUpdateNow.TabIndex = 5;
            this.btnWhatsNewUpdateNow.Text = "Update Now";
            this.btnWhatsNewUpdateNow.Click += new System.EventHandler(this.btnUpdateNow_Click);
            // 
            // btnWhatsNewSkipVersion
            // 
            this.btnWhatsNewSkipVersion.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnWhatsNewSkipVersion.BackColor = System.Drawing.Color.Transparent;
            this.btnWhatsNewSkipVersion.BackgroundSkin = "ButtonSecondary";
            this.btnWhatsNewSkipVersion.Font = new System.Drawing.Font("Open sans", 10.5F);
            this.btnWhatsNewSkipVersion.ForeColor = System.Drawing.Color.FromArgb(0, 163, 216);
            this.btnWhatsNewSkipVersion.Location = new System.Drawing.Point(30, 323);
            this.btnWhatsNewSkipVersion.Name = "btnWhatsNewSkipVersion";
            this.btnWhatsNewSkipVersion.Size = new System.Drawing.Size(128, 30);
            this.btnWhatsNewSkipVersion.TabIndex = 7;
            this.btnWhatsNewSkipVersion.Text = "Skip This Version";
            this.btnWhatsNewSkipVersion.Click += new System.EventHandler(this.btnWhatsNewSkipVersion_Click);
            // 
            // wpDownLoad
            // 
            this.wpDownLoad.GControls.Add(this.btnDownloadCancel);
            this.wpDownLoad.GControls.Add(this.lblDownloadTotal);
            this.wpDownLoad.GControls.Add(this.pbDownload);
            this.wpDownLoad.GControls.Add(this.lblPercent);
            this.wpDownLoad.GControls.Add(this.lblProgressState);
            this.wpDownLoad.Location = new System.Drawing.Point(0, 0);
            this.wpDownLoad.Name = "wpDownLoad";
            this.wpDownLoad.Size = new System.Drawing.Size(560, 380);
            this.wpDownLoad.TabStop = false;
            // 
            // wpNetError
            // 
            this.wpNetError.GControls.Add(this.lblNetError);
            this.wpNetError.GControls.Add(this.btnNetErrorClose);
            this.wpNetError.Location = new System.Drawing.Point(0, 0);
            this.wpNetError.Name = "wpNetError";
            this.wpNetError.Size = new System.Drawing.Size(560, 380);
            this.wpNetError.TabStop = false;
            // 
            // lblNetError
            // 
            this.lblNetError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblNetError.Location = new System.Drawing.Point(0, 0);
            this.lblNetError.Name = "lblNetError";
            this.lblNetError.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.lblNetError.Size = new System.Drawing.Size(560, 304);
            this.lblNetError.TabIndex = 1;
            this.lblNetError.Text = "Update failed. Please check if the Internet connection is correct.";
            this.lblNetError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnNetErrorClose
            // 
            this.btnNetErrorClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnNetErrorClose.Location = new System.Drawing.Point(434, 324);
            this.btnNetErrorClose.Name = "btnNetErrorClose";
            this.btnNetErrorClose.Size = new System.Drawing.Size(100, 30);
            this.btnNetErrorClose.TabIndex = 2;
            this.btnNetErrorClose.Text = "Close";
            this.btnNetErrorClose.Click += new System.EventHandler(this.btnNetErrorClose_Click);
            // 
            // wpDownloadError
            // 
            this.wpDownloadError.GControls.Add(this.lblDownloadError);
            this.wpDownloadError.GControls.Add(this.btnDownloadErrorTry);
            this.wpDownloadError.GControls.Add(this.btnDownloadErrorClose);
            this.wpDownloadError.Location = new System.Drawing.Point(0, 0);
            this.wpDownloadError.Name = "wpDownloadError";
            this.wpDownloadError.Size = new System.Drawing.Size(560, 380);
            this.wpDownloadError.TabStop = false;
            // 
            // lblDownloadError
            // 
            this.lblDownloadError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblDownloadError.Font = new System.Drawing.Font("Open sans", 10.5F);
            this.lblDownloadError.Location = new System.Drawing.Point(0, 0);
            this.lblDownloadError.Name = "lblDownloadError";
            this.lblDownloadError.Size = new System.Drawing.Size(560, 301);
            this.lblDownloadError.Text = "Failed to download file. Please check if the Internet connection is correct and try again.";
            this.lblDownloadError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDownloadErrorTry
            // 
            this.btnDownloadErrorTry.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDownloadErrorTry.BackgroundSkin = "ButtonRecommend";
            this.btnDownloadErrorTry.Font = new System.Drawing.Font("Open sans", 10.5F);
            this.btnDownloadErrorTry.ForeColor = System.Drawing.Color.FromArgb(0, 163, 216);
            this.btnDownloadErrorTry.Location = new System.Drawing.Point(322, 324);
            this.btnDownloadErrorTry.Name = "btnDownloadErrorTry";
            this.btnDownloadErrorTry.Size = new System.Drawing.Size(100, 30);
            this.btnDownloadErrorTry.Text = "Try Again";
            this.btnDownloadErrorTry.Click += new System.EventHandler(this.btnDownloadErrorTry_Click);
            // 
            // btnDownloadErrorClose
            // 
            this.btnDownloadErrorClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDownloadErrorClose.BackgroundSkin = "ButtonSecondary";
            this.btnDownloadErrorClose.Font = new System.Drawing.Font("Open sans", 10.5F);
            this.btnDownloadErrorClose.ForeColor = System.Drawing.Color.FromArgb(0, 163, 216);
            this.btnDownloadErrorClose.Location = new System.Drawing.Point(434, 324);
            this.btnDownloadErrorClose.Name = "btnDownloadErrorClose";
            this.btnDownloadErrorClose.Size = new System.Drawing.Size(100, 30);
            this.btnDownloadErrorClose.Text = "Close";
            this.btnDownloadErrorClose.Click += new System.EventHandler(this.btnDownloadErrorClose_Click);
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(166, 171, 190);
            this.ClientSize = new System.Drawing.Size(560, 380);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.FullSkin = true;
            this.GControls.Add(this.wcStep);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.SkinName = "ThinBorderForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UpdateForm_FormClosed);
            this.Load += new System.EventHandler(this.UpdateForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wcStep)).EndInit();
            this.wcStep.ResumeLayout(false);
            this.wpCheckUpdate.ResumeLayout(false);
            this.wpCheckUpdate.PerformLayout();
            this.wpWhatsNew.ResumeLayout(false);
            this.wpDownLoad.ResumeLayout(false);
            this.wpDownLoad.PerformLayout();
            this.wpNetError.ResumeLayout(false);
            this.wpDownloadError.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private WUL.Ctrls.GButton btnDownloadCancel;
        private WUL.Ctrls.GLabel lblProgressState;
        private WUL.Ctrls.GLabel lblPercent;
        private WUL.Ctrls.GLabel lblDownloadTotal;
        private WUL.Ctrls.GProgressBar pbDownload;
        private WUL.Ctrls.GWizardControl wcStep;
        private WUL.Ctrls.GWizardPage wpCheckUpdate;
        private WUL.Ctrls.GWizardPage wpWhatsNew;
        private WUL.Ctrls.GWizardPage wpDownLoad;
        private WUL.Ctrls.GWizardPage wpNetError;
        private WUL.Ctrls.GWizardPage wpDownloadError;
        private WUL.Ctrls.GLabel lblCheckUpdate;
        private WUL.Ctrls.GProgressBar pbCheckUpdate;
        private WUL.Ctrls.GLabel lblDownloadError;
        private WUL.Ctrls.GButton btnDownloadErrorTry;
        private WUL.Ctrls.GButton btnDownloadErrorClose;
        private WUL.Ctrls.GButton btnNetErrorClose;
        private WUL.Ctrls.GLabel lblNetError;
        public WUL.Ctrls.GButton btnWhatsNewRemindLater;
        public WUL.Ctrls.GButton btnWhatsNewUpdateNow;
        public WUL.Ctrls.GButton btnWhatsNewSkipVersion;
    }
}
