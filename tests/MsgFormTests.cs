/*
 * Tests MsgForm's modal helpers on the shared UI thread. Each helper call is posted, because it
 * blocks until the dialog closes; the test then clicks a button by its text and polls until the
 * captured result is set.
 */
using System.Windows.Forms;
using SmartUpdate.Tests.Support;
using SmartUpdateClient.Common;
using Xunit;

namespace SmartUpdate.Tests
{
    /// <summary>
    /// The message dialogs show their text and buttons and return what was clicked.
    /// </summary>
    public class MsgFormTests
    {
        [Fact]
        public void HelpersReturnTheClickedButton()
        {
            DialogResult result = DialogResult.None;
            UiThread.Post(() => result = MsgForm.ShowYesNoCancel(null, "Save the changes?"));
            UiThread.Click<MsgForm>("No");
            Wait.Until(() => result != DialogResult.None, "the dialog's result");
            Assert.Equal(DialogResult.No, result);

            bool? answer = null;
            UiThread.Post(() => answer = MsgForm.Question("Delete {0}?", "it"));
            // Question formats its text with the arguments; the label is polled until the dialog
            // is shown.
            Assert.Equal("Delete it?", Wait.For(() => UiThread.Get(() => ShownText())));
            UiThread.Click<MsgForm>("Yes");
            Wait.Until(() => answer.HasValue, "the question's answer");
            Assert.True(answer.Value);
        }

        private static string ShownText()
        {
            MsgForm form = UiThread.FindShown<MsgForm>();
            // Null while no MsgForm is visible, which keeps Wait.For polling.
            return form == null ? null : form.Controls.Find("lbMsg", true)[0].Text;
        }
    }
}
