// Stand-ins for the simple controls of the WUL skinned control library (WUL.Ctrls), which can't be
// had here. Each is the plain System.Windows.Forms control with the skin members SmartUpdateClient
// sets; skins are not rebuilt.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WUL.Ctrls
{
    /// <summary>
    /// The members of a control that a text layout needs.
    /// </summary>
    public interface GControl
    {
        Graphics CreateGraphics();
        Font Font { get; }
        string Text { get; }
        int Width { get; set; }
        int Left { get; set; }
        int Right { get; }
    }

    public class GButton : Button, GControl
    {
        public string BackgroundSkin { get; set; }
    }

    public class GLabel : Label
    {
    }

    public class GCheckBox : CheckBox
    {
    }

    public class GPanel : Panel
    {
        public ControlCollection GControls
        {
            get { return Controls; }
        }
    }

    public class GProgressBar : ProgressBar
    {
        public bool ShowPercent { get; set; }

        public string SkinName { get; set; }
    }

    /// <summary>
    /// An image of a skin; the art can't be had, so it is a blank placeholder.
    /// </summary>
    public class GImage : Control, ISupportInitialize
    {
        public GImage()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public string SkinName { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public static class DpiExtensions
    {
        /// <summary>
        /// Scales a size by the screen's DPI over 96.
        /// </summary>
        public static Size ScaleByDPI(this Size size)
        {
            using (Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return new Size((int)(size.Width * graphics.DpiX / 96f), (int)(size.Height * graphics.DpiY / 96f));
            }
        }
    }
}
