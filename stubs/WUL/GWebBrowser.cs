// Stand-in for WUL.Ctrls.GWebBrowser, the what's-new view of the WUL skinned control library, which
// can't be had here. Mono's WebBrowser has no engine on this machine, so this is a plain stand-in for
// the HTML renderer: it shows the text of the document without its tags.
using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WUL.Ctrls
{
    public class GWebBrowser : TextBox
    {
        private string documentText;

        public GWebBrowser()
        {
            Multiline = true;
            ReadOnly = true;
            BackColor = Color.White;
            Document = new GWebDocument(this);
        }

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        /// <summary>
        /// The HTML shown; its text is shown without the tags, each heading and list item on its own
        /// line.
        /// </summary>
        public string DocumentText
        {
            get { return documentText; }
            set
            {
                documentText = value;
                string text = Regex.Replace(value ?? string.Empty, @"<style[^>]*>.*?</style>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                text = Regex.Replace(text, @"<li[^>]*>", "\u2022 ", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, @"</(h\d|li|p|div)>|<br\s*/?>", "\r\n", RegexOptions.IgnoreCase);
                Text = WebUtility.HtmlDecode(Regex.Replace(text, @"<[^>]*>", string.Empty)).Trim();
                if (DocumentCompleted != null)
                {
                    DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(new Uri("about:blank")));
                }
            }
        }

        public GWebDocument Document { get; private set; }

        public bool ScrollBarsEnabled
        {
            get { return ScrollBars != ScrollBars.None; }
            set { ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None; }
        }
    }

    /// <summary>
    /// The shown document of a <see cref="GWebBrowser"/>.
    /// </summary>
    public class GWebDocument
    {
        public GWebDocument(GWebBrowser browser)
        {
            Body = new GWebBody(browser);
        }

        public GWebBody Body { get; private set; }
    }

    public class GWebBody
    {
        private readonly GWebBrowser browser;

        public GWebBody(GWebBrowser browser)
        {
            this.browser = browser;
        }

        /// <summary>
        /// The extent of the shown text.
        /// </summary>
        public Rectangle ScrollRectangle
        {
            get
            {
                Size size = TextRenderer.MeasureText(browser.Text, browser.Font, new Size(browser.ClientSize.Width, int.MaxValue), TextFormatFlags.WordBreak);
                return new Rectangle(Point.Empty, size);
            }
        }
    }
}
