using System;
using System.Drawing;
using System.Windows.Forms;
using WUL.Ctrls;
using SmartUpdateClient.Language;

namespace SmartUpdateClient.Common
{
    public partial class MsgForm : CommonForm
    {
        public MsgForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Passing true shows the checkbox below the content panel; the parameterless constructor
        /// leaves it hidden, as the designer sets it.
        /// </summary>
        public MsgForm(bool checkBoxVisible)
        {
            InitializeComponent();
            this.chbxShow.Visible = checkBoxVisible;
        }

        /// <summary>
        /// Returns true only for Yes. A No, a dialog closed any other way, or a failure reported as
        /// None all give false.
        /// </summary>
        public static bool Question(string format, params object[] args)
        {
            return ShowQuestion(format, args) == DialogResult.Yes;
        }
        /// <summary>
        /// The result is always false, however the warning was dismissed.
        /// </summary>
        public static bool Warning(string format, params object[] args)
        {
            ShowWarning(format, args);
            return false;
        }
        /// <summary>
        /// This overload takes the title before the message, while the instance ShowMsg takes the
        /// message first, so the arguments are passed in swapped order.
        /// </summary>
        public static void ShowMsg(Form owner, string title, string msg)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(owner, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        public static void ShowMsg(Form owner, string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(owner, s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        public static void ShowMsg(string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// A call with a lone string binds to ShowMsg(string) rather than to this params overload,
        /// so braces in such a message are never treated as format items. The same holds for
        /// ShowWarning, ShowError and ShowQuestion.
        /// </summary>
        public static void ShowMsg(string format, params object[] args)
        {
            ShowMsg(string.Format(format, args));
        }
        public static void ShowWarning(Form owner, string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(owner, s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// MessageBoxIcon.None is mapped to the success icon in InitImageIcon, so this overload
        /// shows a success mark.
        /// </summary>
        public static void ShowSuccessInfo(Form owner, string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(owner, s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }
        public static void ShowWarning(string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        public static void ShowWarning(string format, params object[] args)
        {
            ShowWarning(string.Format(format, args));
        }
        public static void ShowError(Form owner, string title, string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(owner, s, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public static void ShowError(Form owner, string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(owner, s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public static void ShowError(string s)
        {
            using (MsgForm form = new MsgForm())
            {
                form.ShowMsg(s, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public static void ShowError(string format, params object[] args)
        {
            ShowError(string.Format(format, args));
        }
        public static DialogResult ShowQuestion(Form owner, string msg, string title)
        {
            using (MsgForm form = new MsgForm())
            {
                return form.ShowMsg(owner, msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
        }
        public static DialogResult ShowQuestion(Form owner, string s)
        {
            using (MsgForm form = new MsgForm())
            {
                return form.ShowMsg(owner, s, MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
        }
        public static DialogResult ShowQuestion(string s)
        {
            using (MsgForm form = new MsgForm())
            {
                return form.ShowMsg(s, MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
        }
        public static DialogResult ShowYesNoCancel(Form owner, string msg)
        {
            using (MsgForm form = new MsgForm())
            {
                return form.ShowMsg(owner, msg, MessageTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
        }
        public static DialogResult ShowQuestion(Form owner, string msg, out bool notShowAgain)
        {
            // The checkbox state is read after the modal dialog has closed but before the using
            // block disposes the form.
            using (MsgForm form = new MsgForm(true))
            {
                DialogResult result = form.ShowMsg(owner, msg, MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                notShowAgain = form.CheckBoxChecked;
                return result;
            }
        }
        public static DialogResult ShowQuestion(string msg, out bool notShowAgain)
        {
            using (MsgForm form = new MsgForm(true))
            {
                DialogResult result = form.ShowMsg(msg, MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                notShowAgain = form.CheckBoxChecked;
                return result;
            }
        }
        public static DialogResult ShowOKCancel(Form owner, string msg)
        {
            using (MsgForm form = new MsgForm())
            {
                return form.ShowMsg(owner, msg, MessageTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            }
        }

        public static DialogResult ShowOKCancel(Form owner, string msg, string title)
        {
            using (MsgForm form = new MsgForm())
            {
                return form.ShowMsg(owner, msg, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// A non-empty caption replaces the localized default before InitButton runs, so the button
        /// text and the comparison in b_Click both use the new string.
        /// </summary>
        public static DialogResult ShowOKCancel(Form owner, string msg, string okStr, string cancelStr)
        {
            using (MsgForm form = new MsgForm())
            {
                if (!string.IsNullOrEmpty(okStr))
                {
                    form.okString = okStr;
                }
                if (!string.IsNullOrEmpty(cancelStr))
                {
                    form.cancelString = cancelStr;
                }
                return form.ShowMsg(owner, msg, MessageTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            }
        }

        public static bool Confirm(string s, params object[] args)
        {
            return ShowQuestion(s, args) == DialogResult.Yes;
        }
        public static DialogResult ShowQuestion(string format, params object[] args)
        {
            return ShowQuestion(string.Format(format, args));
        }
        public string Title { get; set; }
        /// <summary>
        /// A shared, writable default caption, used by every helper that takes no title. It is read
        /// from CustomLanguages.AppName when the class is first used.
        /// </summary>
        public static string MessageTitle = CustomLanguages.AppName;

        public bool CheckBoxChecked
        {
            get
            {
                return this.chbxShow.Checked;
            }
        }
        /// <summary>
        /// The dialog is centered on the owner only when the owner exists and is not minimized;
        /// otherwise it is centered on the screen. Any exception during setup or display is
        /// swallowed and returned as DialogResult.None.
        /// </summary>
        public DialogResult ShowMsg(Form owner, string msg, string title, MessageBoxButtons btn, MessageBoxIcon icon)
        {
            if (owner != null && owner.WindowState != FormWindowState.Minimized)
            {
                this.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }
            try
            {
                InitButton(btn);
                this.Title = title;
                this.lbMsg.Text = msg;
                TextToFormSize(msg);
                int i = 0;
                // Buttons run from right to left, 80 px apart and 32 px above the bottom. With the
                // designer width of 402, the x positions are 314, 234 and 154, so btns[0] sits
                // rightmost. The form's 30 px bottom padding keeps the docked content panel out of
                // that strip.
                foreach (GButton b in btns)
                {
                    i++;
                    b.Location = new Point(this.ClientSize.Width - 8 - i * 80, this.ClientSize.Height - 32);
                    b.Click += new EventHandler(this.b_Click);
                    this.GControls.Add(b);
                }
                InitImageIcon(icon);
                // ShowDialog blocks until the dialog closes. Setting DialogResult in b_Click
                // closes it, and closing through the title bar gives Cancel.
                base.ShowDialog(owner);
                return this.DialogResult;
            }
            catch (Exception)
            {
                return DialogResult.None;
            }
        }

        /// <summary>
        /// This overload has no owner, so it always centers on the screen; it lays out the buttons
        /// the same way as the owner overload.
        /// </summary>
        public DialogResult ShowMsg(string msg, string title, MessageBoxButtons btn, MessageBoxIcon icon)
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            try
            {
                InitButton(btn);
                this.Title = title;
                this.lbMsg.Text = msg;
                TextToFormSize(msg);
                for (int index = 0; index < btns.Length; index++)
                {
                    GButton button = btns[index];
                    button.Location = new Point(this.ClientSize.Width - 8 - (index + 1) * 80, this.ClientSize.Height - 32);
                    button.Click += new EventHandler(this.b_Click);
                    this.GControls.Add(button);
                }
                InitImageIcon(icon);
                base.ShowDialog();
                return this.DialogResult;
            }
            catch (Exception)
            {
                return DialogResult.None;
            }
        }

        /// <summary>
        /// according to the string size to adjust the window size
        /// </summary>
        /// <param name="msg"></param>
        private void TextToFormSize(string msg)
        {
            SizeF size;
            using (Graphics graphics = this.lbMsg.CreateGraphics())
            {
                size = graphics.MeasureString(msg, this.lbMsg.Font);
            }
            int countWidth = this.lbMsg.Width;
            // The message is measured as one unbroken line, and its wrapped height is estimated as
            // line width × line height / label width, plus one extra line. For example, 1545 × 16
            // / 309 + 16 = 96, which exceeds the label's 73 px, so the form grows by 23 px.
            double countHeight = size.Width * size.Height / countWidth + size.Height;
            if (countHeight > this.lbMsg.Height)
            {
                // The form only grows and never shrinks. The label is anchored on all four sides,
                // so it grows with the form.
                this.Height = this.Height + ((int)Math.Ceiling(countHeight) - this.lbMsg.Height);
            }
        }

        /// <summary>
        /// according to icon style to set skin
        /// </summary>
        /// <param name="icon"></param>
        private void InitImageIcon(MessageBoxIcon icon)
        {
            // Hand, Asterisk and Exclamation share their values with Error/Stop, Information and
            // Warning, so every defined MessageBoxIcon member hits a case. The default is left
            // only for undefined values.
            string skinName = "InfoImage";
            switch (icon)
            {
                case MessageBoxIcon.None:
                    skinName = "IconSuccess";
                    break;
                case MessageBoxIcon.Hand:
                    skinName = "IconError";
                    break;
                case MessageBoxIcon.Asterisk:
                    skinName = "IconInfo";
                    break;
                case MessageBoxIcon.Question:
                    skinName = "IconQuestion";
                    break;
                case MessageBoxIcon.Exclamation:
                    skinName = "IconWarning";
                    break;
            }
            this.imageIcon.SkinName = skinName;
        }

        /// <summary>
        /// The caption is compared against the fields in this order, and the first match wins. A
        /// caption that matches none leaves DialogResult unchanged, so the dialog stays open.
        /// </summary>
        public void b_Click(object sender, EventArgs e)
        {
            GButton btn = (GButton)sender;
            if (btn != null)
            {
                if (btn.Text == okString)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else if (btn.Text == cancelString)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                else if (btn.Text == abortString)
                {
                    this.DialogResult = DialogResult.Abort;
                }
                else if (btn.Text == retryString)
                {
                    this.DialogResult = DialogResult.Retry;
                }
                else if (btn.Text == ignoreString)
                {
                    this.DialogResult = DialogResult.Ignore;
                }
                else if (btn.Text == yesString)
                {
                    this.DialogResult = DialogResult.Yes;
                }
                else if (btn.Text == noString)
                {
                    this.DialogResult = DialogResult.No;
                }
            }
        }

        /// <summary>
        /// btns holds the buttons from the latest InitButton call. The caption fields are
        /// per-instance copies of the localized strings, which ShowOKCancel may replace before
        /// InitButton runs.
        /// </summary>
        GButton[] btns;
        string okString = CustomLanguages.Info_Ok;
        string cancelString = CustomLanguages.Info_Cancel;
        string abortString = CustomLanguages.Info_Abort;
        string ignoreString = CustomLanguages.Info_Igore;
        string retryString = CustomLanguages.Info_Retry;
        string yesString = CustomLanguages.Info_Yes;
        string noString = CustomLanguages.Info_No;
        /// <summary>
        /// Array order is right to left on screen. The last element becomes AcceptButton (Enter)
        /// and the first becomes CancelButton (Esc), so in a YesNo dialog Esc means No; a single OK
        /// button fills both roles. Any other value leaves btns as it was.
        /// </summary>
        public void InitButton(MessageBoxButtons btn)
        {
            if (btn == MessageBoxButtons.OK)
            {
                this.btns = new GButton[1];
                this.btns[0] = new GButton();
                this.btns[0].Text = okString;

                this.CancelButton = this.btns[0];
                this.AcceptButton = this.btns[0];
            }
            else if (btn == MessageBoxButtons.OKCancel || btn == MessageBoxButtons.RetryCancel || btn == MessageBoxButtons.YesNo)
            {
                this.btns = new GButton[2];
                this.btns[0] = new GButton();
                this.btns[1] = new GButton();
                if (btn == MessageBoxButtons.OKCancel)
                {
                    this.btns[0].Text = cancelString;
                    this.btns[1].Text = okString;
                }
                else if (btn == MessageBoxButtons.RetryCancel)
                {
                    this.btns[0].Text = cancelString;
                    this.btns[1].Text = retryString;
                }
                else if (btn == MessageBoxButtons.YesNo)
                {
                    this.btns[0].Text = noString;
                    this.btns[1].Text = yesString;
                }
                this.AcceptButton = this.btns[1];
                this.CancelButton = this.btns[0];
            }
            else if (btn == MessageBoxButtons.AbortRetryIgnore || btn == MessageBoxButtons.YesNoCancel)
            {
                this.btns = new GButton[3];
                this.btns[0] = new GButton();
                this.btns[1] = new GButton();
                this.btns[2] = new GButton();
                if (btn == MessageBoxButtons.AbortRetryIgnore)
                {
                    this.btns[0].Text = ignoreString;
                    this.btns[1].Text = retryString;
                    this.btns[2].Text = abortString;
                }
                else if (btn == MessageBoxButtons.YesNoCancel)
                {
                    this.btns[0].Text = cancelString;
                    this.btns[1].Text = noString;
                    this.btns[2].Text = yesString;
                }
                this.AcceptButton = this.btns[2];
                this.CancelButton = this.btns[0];
            }
        }

        /// <summary>
        /// Load clears the checkbox each time the dialog opens and copies Title, which ShowMsg set
        /// earlier, into the window caption.
        /// </summary>
        private void MsgForm_Load(object sender, EventArgs e)
        {
            this.chbxShow.Checked = false;
            this.Text = Title;
        }
    }
}
