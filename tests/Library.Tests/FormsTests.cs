/*
 * Builds the library's forms and image button directly, with no server behind them, and checks
 * what each shows through its named child controls. The forms are built with the loopback address
 * as their server domain. The image button's pointer handling is driven by calling the protected
 * Control event methods through reflection, so no window has to be shown. Only the Info test shows
 * a dialog, and it closes itself from its own Shown event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Properties;

namespace Library.Tests
{
    public class FormsTests
    {
        private const string ServerDomain = "127.0.0.1";

        /// <summary>
        /// Searches nested child controls as well as direct ones. A missing name fails with an
        /// index error, and a wrong type fails with a cast error.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void LibraryForms_OpenWithTheirImagesAndTexts()
        {
            using (var connection = new Form_Connection(ServerDomain))
            using (var reconnection = new Form_Reconnection("재접속 중입니다.", ServerDomain))
            using (var notice = new Form_NoticePopup(new Dictionary<int, string> { { 0, "제목|본문|n1" } }, 0, "", "", "", "", false, ""))
            {
                // The loading picture has to carry its 46×46 image as soon as the form is
                // constructed.
                Assert.Equal(new Size(46, 46), Find<PictureBox>(connection, "pictureBox_Loading").Image.Size);
                Assert.Equal("재접속 중입니다.", Find<Label>(reconnection, "label_Msg1").Text);
                Assert.Equal("접속취소", Find<SyviDorImagePanel>(reconnection, "syviDorImagePanel_Cancel").Text);
                Assert.Equal(new Size(13, 13), Find<PictureBox>(notice, "pictureBox_CloseDay").Image.Size);
                Assert.Equal("본문", Find<RichTextBox>(notice, "richTextBox_NoticeBody").Text);
            }
        }

        [Fact]
        public void Warning_WithoutMessage_ShowsTheTextOfItsCode()
        {
            // With an empty message, code E034 falls back to the Session_Expired text. When a
            // message is passed, it is shown instead of any text tied to the code.
            using (var expired = new Form_Warning("E034", "", ServerDomain))
            using (var given = new Form_Warning("E038", Resources.SecureChannel_Connect_Failed, ServerDomain))
            {
                Assert.Equal(Resources.Session_Expired, Find<Label>(expired, "label_Msg").Text);
                Assert.Equal(Resources.SecureChannel_Connect_Failed, Find<Label>(given, "label_Msg").Text);
            }
        }

        [Fact]
        public void Info_ShowsItsMessage_AndOkClosesTheDialog()
        {
            using (var info = new Form_Info(Resources.Print_Unauthorized, ServerDomain))
            {
                Assert.Equal(Resources.Print_Unauthorized, Find<Label>(info, "label_Msg").Text);
                // Clicking the AcceptButton from Shown ends the modal loop without user input, so
                // ShowDialog returns the button's DialogResult, OK.
                info.Shown += (s, e) => info.AcceptButton.PerformClick();
                Assert.Equal(DialogResult.OK, info.ShowDialog());
            }
        }

        [Fact]
        public void ImageButton_SwapsImagesWithThePointer()
        {
            var button = new SyviDorImageButton
            {
                NormalImage = Resources.popup_close_normal,
                HoverImage = Resources.popup_close_over,
                DownImage = Resources.popup_close_click
            };
            // OnMouseEnter, OnMouseDown and OnMouseLeave are protected on Control, so they are
            // called by reflection on the button.
            Action<string, EventArgs> raise = (name, args) =>
                typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { args });

            // Sequence: the normal image before any pointer event, hover after enter, down after a
            // left press, and normal again after leave.
            Assert.Same(button.NormalImage, button.Image);
            raise("OnMouseEnter", EventArgs.Empty);
            Assert.Same(button.HoverImage, button.Image);
            raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Same(button.DownImage, button.Image);
            raise("OnMouseLeave", EventArgs.Empty);
            Assert.Same(button.NormalImage, button.Image);
        }
    }
}
