namespace SmartUpdateClient.Common
{
    partial class MsgForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MsgForm));
            this.imageIcon = new WUL.Ctrls.GImage();
            this.lbMsg = new WUL.Ctrls.GLabel();
            this.pnlContent = new WUL.Ctrls.GPanel();
            this.chbxShow = new WUL.Ctrls.GCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.imageIcon)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageIcon
            // 
            this.imageIcon.BackColor = System.Drawing.Color.Transparent;
            this.imageIcon.Location = new System.Drawing.Point(17, 18);
            this.imageIcon.Name = "imageIcon";
            this.imageIcon.Size = new System.Drawing.Size(45, 45);
            this.imageIcon.SkinName = "InfoImage";
            // 
            // lbMsg
            // 
            this.lbMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbMsg.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMsg.Location = new System.Drawing.Point(81, 18);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(309, 73);
            // 
            // pnlContent
            // 
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.GControls.Add(this.lbMsg);
            this.pnlContent.GControls.Add(this.imageIcon);
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(402, 113);
            // 
            // chbxShow
            // 
            this.chbxShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbxShow.AutoSize = true;
            this.chbxShow.Location = new System.Drawing.Point(18, 118);
            this.chbxShow.Name = "chbxShow";
            this.chbxShow.Size = new System.Drawing.Size(173, 17);
            this.chbxShow.TabStop = true;
            this.chbxShow.Text = "Don't show this message again";
            this.chbxShow.Visible = false;
            // 
            // MsgForm
            // 
            this.AllowTransparency = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(402, 143);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.FullSkin = true;
            this.GControls.Add(this.pnlContent);
            this.GControls.Add(this.chbxShow);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgForm";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 30);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.SkinName = "SkinForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Message";
            this.Load += new System.EventHandler(this.MsgForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.imageIcon)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private WUL.Ctrls.GImage imageIcon;
        private WUL.Ctrls.GLabel lbMsg;
        private WUL.Ctrls.GPanel pnlContent;
        private WUL.Ctrls.GCheckBox chbxShow;
    }
}
