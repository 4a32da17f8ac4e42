// Stand-in for WUL.Ctrls.CommonForm of the WUL skinned control library, which can't be had here.
// Built on plain System.Windows.Forms: skinning is not rebuilt, the plain look stays.
using System.Windows.Forms;

namespace WUL.Ctrls
{
    /// <summary>
    /// A plain form with the members of the skinned form that SmartUpdateClient uses.
    /// </summary>
    public class CommonForm : Form
    {
        /// <summary>
        /// The form's own controls.
        /// </summary>
        public Control.ControlCollection GControls
        {
            get { return Controls; }
        }

        public bool FullSkin { get; set; }

        public string SkinName { get; set; }

        /// <summary>
        /// A control added later is drawn over the earlier ones, as on the skinned form.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.BringToFront();
        }

        /// <summary>
        /// Runs the delegate on the thread that owns the form.
        /// </summary>
        public void SafeInvoke(MethodInvoker method)
        {
            if (InvokeRequired)
            {
                Invoke(method);
            }
            else
            {
                method();
            }
        }
    }
}
