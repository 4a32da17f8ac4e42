// Stand-in for the wizard controls of the WUL skinned control library (WUL.Ctrls), which can't be
// had here: a container of pages that shows only the active one, on plain System.Windows.Forms.
using System.ComponentModel;
using System.Windows.Forms;

namespace WUL.Ctrls
{
    public class GWizardPage : Panel
    {
        public ControlCollection GControls
        {
            get { return Controls; }
        }
    }

    public class GWizardControl : Control, ISupportInitialize
    {
        private GWizardPage activePage;

        public ControlCollection Pages
        {
            get { return Controls; }
        }

        /// <summary>
        /// The page shown, filling the control; the others are hidden.
        /// </summary>
        public GWizardPage ActivePage
        {
            get { return activePage; }
            set
            {
                activePage = value;
                foreach (Control page in Controls)
                {
                    page.Visible = page == activePage;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Dock = DockStyle.Fill;
            e.Control.Visible = e.Control == activePage;
        }
    }
}
