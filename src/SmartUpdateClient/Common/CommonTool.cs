/*
 * Client helpers for windows, file sizes and text layout. GetFileSizeStr formats a byte count for
 * display. BringFormToFront uses its own user32 imports to restore a minimized window and bring it
 * forward. AdjustTextLayout sizes a GControl to fit its text, measured through MeasureText, and
 * moves the control to keep it aligned.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using WUL.Ctrls;

namespace SmartUpdateClient.Common
{
    public static class CommonTool
    {
        private static readonly int WS_MINIMIZE = 0x20000000;
        private static readonly int GWL_STYLE = -16;
        public static readonly int SW_SHOWNOACTIVATE = 4;
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern IntPtr SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Each unit is 1024 times the previous one, and the largest unit reached is used: 1536
        /// gives 1536 / 1024 = "1.50KB". Below 1024 no unit is appended, so 512 gives "512.00".
        /// Only zero gets " MB" with a space.
        /// </summary>
        public static string GetFileSizeStr(this long fileSize)
        {
            long kb = 1024;
            long mb = 1048576;
            long gb = 1073741824;
            long tb = 1099511627776;
            if (fileSize == 0)
            {
                return "0.00 MB";
            }
            if (fileSize >= tb)
            {
                return String.Format("{0:N2}", (float)fileSize / tb) + "TB";
            }
            else if (fileSize >= gb)
            {
                return String.Format("{0:N2}", (float)fileSize / gb) + "GB";
            }
            else if (fileSize >= mb)
            {
                return String.Format("{0:N2}", (float)fileSize / mb) + "MB";
            }
            else if (fileSize >= kb)
            {
                return String.Format("{0:N2}", (float)fileSize / kb) + "KB";
            }
            else
            {
                return String.Format("{0:N2}", (float)fileSize);
            }
        }
      
        public static void BringFormToFront(IntPtr formHandle)
        {
            if ((GetWindowLong(formHandle, GWL_STYLE) & WS_MINIMIZE) != 0)
            {
                ShowWindow(formHandle, SW_SHOWNOACTIVATE);
            }
            SetForegroundWindow(formHandle);
        } 

        public static void AdjustTextLayout(this GControl adjustControl, LayoutDirection direction, GControl referenceControl = null)
        {
            SizeF sizeLoad;
            using (Graphics graphics = adjustControl.CreateGraphics())
            {
                sizeLoad = CommonTool.MeasureText(graphics, adjustControl.Font, adjustControl.Text);
            }

            int originWidth = adjustControl.Width;
            // The control gets its measured text width plus 24 px, never less than 75 px. For
            // example, text measuring 100.6 px gives 124, and on a 90 px control delWidth is 34.
            int countWidth = (int)sizeLoad.Width + 24;
            countWidth = (countWidth < 75) ? 75 : countWidth;
            int delWidth = countWidth - originWidth;

            if (direction == LayoutDirection.RightToLeft)
            {
                // Without a reference, the control moves left by delWidth, so its right edge stays
                // put: 90 wide at Left 200 becomes 124 wide at Left 166. With a reference, it ends
                // 6 px left of it.
                if (referenceControl == null)
                    adjustControl.Left -= delWidth;
                else
                    adjustControl.Left = referenceControl.Left - countWidth - 6;
            }
            else
            {
                // Left-to-right layout keeps the left edge unless a reference is given; then the
                // control starts 6 px right of the reference's right edge.
                if (referenceControl != null)
                    adjustControl.Left = referenceControl.Right + 6;
            }
            adjustControl.Width = countWidth;
        }

        public static SizeF MeasureText(Graphics graphics, Font font, string text)
        {
            // The typographic format measures without GDI+'s default padding, and
            // MeasureTrailingSpaces makes trailing spaces count toward the width.
            using (StringFormat format = StringFormat.GenericTypographic)
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                return graphics.MeasureString(text, font, new PointF(0f, 0f), format);
            }
        }
    }
}
