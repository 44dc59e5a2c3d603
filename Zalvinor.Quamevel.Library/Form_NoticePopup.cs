/*
 * Shows a borderless popup that pages through notices stored in a dictionary keyed by index, where
 * each value is a '|'-separated string. The constructor displays the entry at noticeNum. The arrow
 * click handlers then move noticeNum within 0..Count-1, redisplay the title and body, and call
 * TitleWidthChange and ArrowImageChange so the layout and arrow images follow the current index.
 * Both the close button and the one-day checkbox go through CloseNotice; when the box is checked,
 * it appends the notice id and a time one day ahead to a registry value before closing. The title
 * bar handlers let the form be dragged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;
using Zalvinor.Quamevel.Library.Properties;

namespace Zalvinor.Quamevel.Library {
    public partial class Form_NoticePopup : Form {

        /// <summary>
        /// Each value splits on '|' into title (field 0), body (field 1) and, for CloseNotice, an
        /// id (field 2); lookups by noticeNum assume the keys run 0 through Count-1.
        /// </summary>
        private Dictionary<int, string> noticeList;
        /// <summary>
        /// Index of the notice on screen; the arrow handlers keep it between 0 and
        /// noticeList.Count-1.
        /// </summary>
        private int noticeNum;

        /// 시작: 실행파일 경로
        private string executablePath = string.Empty;
        /// 끝: 실행파일 경로
        private string webPortal = string.Empty;
        /// <summary>
        /// These connection values are handed unchanged to WebServicesUtil.WebPageOpen, and
        /// webPortal also names the registry subkey used by CloseNotice.
        /// </summary>
        private string serverUrl = string.Empty;
        private string tokenID = string.Empty;
        private string userID = string.Empty;

        /// <summary>
        /// noticeNum must be a key of noticeList whose value has at least one '|', or the lookup or
        /// the [1] index throws; isMain true hides the picture checkbox and the notice page button.
        /// </summary>
        public Form_NoticePopup(Dictionary<int, string> noticeList, int noticeNum, string executablePath, string serverUrl, string webPortal, string tokenID, bool isMain, string userID) {
            InitializeComponent();
            
            this.userID = userID;
            this.noticeList = noticeList;
            // For example, "Title|Body|42" gives title "Title" and body "Body", and CloseNotice
            // later reads "42".
            string[] resultNotice = this.noticeList[noticeNum].Split('|');
            string resultTitle = resultNotice[0];
            string resultNoticeBody = resultNotice[1];

            pictureBox_Left.Visible = false;
            pictureBox_Right.Visible = false;

            label_NoticeTitle.Text = resultTitle;
            // Must follow setting the text, because TitleWidthChange measures the label's current
            // text.
            TitleWidthChange();
            // A body of exactly "ERROR" is replaced by a fixed failure message.
            richTextBox_NoticeBody.Text = resultNoticeBody == "ERROR" ? "공지사항 내용을 가져오지 못하였습니다." : resultNoticeBody;

            this.noticeNum = noticeNum;

            // 실행파일 경로
            this.executablePath = executablePath;
            this.serverUrl = serverUrl;
            this.webPortal = webPortal;
            this.tokenID = tokenID;

            // Runs after the noticeNum field is assigned, because it reads the field rather than
            // the parameter.
            ArrowImageChange();

            // Only the picture box is hidden in main mode; the checkbox control itself stays
            // visible.
            if (isMain) {
                pictureBox_CloseDay.Visible = false;
                imagePanel_NoticePage.Visible = false;
                return;
            } else {
                pictureBox_CloseDay.Visible = true;
                imagePanel_NoticePage.Visible = true;
            }
        }

        private void imageButton_Close_Click(object sender, EventArgs e) {
            CloseNotice();
        }

        private void CloseNotice() {
            if (checkBox_CloseDay.Checked) {
                // 시작: 창 닫을 시간 기록, yyyy-MM-dd HH:mm
                string hideFormat = "{0}|{1}";
                // Takes the third '|' field as the id, so an entry with fewer than three fields
                // throws here.
                string id = this.noticeList[this.noticeNum].Split('|')[2];
                DateTime currentDateTime = DateTime.Now;
                // The hide time is one day after now, kept to the minute; closing at 09:15 stores
                // 09:15 of the following day.
                currentDateTime = currentDateTime.AddDays(1);
                string current = currentDateTime.ToString("yyyy-MM-dd HH:mm");

                string hide = string.Format(hideFormat, id, current);
                string oldHide = RegistryUtil.RegistryRead(RegistryBasicKey.CURRENT_USER, string.Format(@"Software\melralia\syvidor\{0}", webPortal), "NoticesHide");
                // Earlier entries are kept and joined with ';', giving "id1|t1;id2|t2"; closing
                // the same notice again appends a second entry rather than replacing the first.
                if (oldHide != "") {
                    hide = string.Format("{0};{1}", oldHide, hide);
                }
                RegistryUtil.RegistryWrite(RegistryBasicKey.CURRENT_USER, string.Format(@"Software\melralia\syvidor\{0}", webPortal), "NoticesHide", hide, RegistryValueKind.String);
                // 끝: 창 닫을 시간 기록
            }

            // Closes whether or not the checkbox was checked.
            this.Close();
        }

        /// <summary>
        /// Title 글자수에 따른 위치 변경
        /// (한 줄이상 일 경우 상단으로 같음. 한 줄일 경우 중앙.)
        /// </summary>
        private void TitleWidthChange() {
            using (Graphics graphics = this.CreateGraphics()) {
                // 352 is the label width; text that wide wraps to two lines, so the label moves to
                // y=8 with height 26, otherwise it sits at y=14 with height 12, centred in the 40
                // px panel since (40-12)/2 = 14.
                if ((int)graphics.MeasureString(label_NoticeTitle.Text, label_NoticeTitle.Font).Width >= 352) {
                    label_NoticeTitle.Location = new Point(17, 8);
                    label_NoticeTitle.Size = new Size(352, 26);
                    return;
                }
                label_NoticeTitle.Location = new Point(17, 14);
                label_NoticeTitle.Size = new Size(352, 12);
            }
        }

        /// <summary>
        /// Checking the box closes the popup at once and records the hide time, while unchecking
        /// only restores the unchecked image.
        /// </summary>
        private void checkBox_CloseDay_Click(object sender, EventArgs e) {
            if (checkBox_CloseDay.Checked) {
                pictureBox_CloseDay.Image = Resources.checkbox_check;
                CloseNotice();
            } else {
                pictureBox_CloseDay.Image = Resources.checkbox;
            }
        }

        private void pictureBox_CloseDay_Click(object sender, EventArgs e) {
            // Setting Checked in code does not raise the checkbox's Click event, so the image swap
            // and close are repeated here.
            checkBox_CloseDay.Checked = !checkBox_CloseDay.Checked;
            if (checkBox_CloseDay.Checked) {
                pictureBox_CloseDay.Image = Resources.checkbox_check;
                CloseNotice();
            } else {
                pictureBox_CloseDay.Image = Resources.checkbox;
            }
        }

        private void pictureBox_Left_MouseDown(object sender, MouseEventArgs e) {
            // At index 0 the left arrow keeps its disabled image, so the press, hover and leave
            // images are skipped.
            if (this.noticeNum != 0) {
                pictureBox_Left.Image = Resources.btn_arrow_left_click;
            }
        }
        private void pictureBox_Left_MouseHover(object sender, EventArgs e) {
            if (this.noticeNum != 0) {
                pictureBox_Left.Image = Resources.btn_arrow_left_over;
            }
        }
        private void pictureBox_Left_MouseLeave(object sender, EventArgs e) {
            if (this.noticeNum != 0) {
                pictureBox_Left.Image = Resources.btn_arrow_left_normal;
            }
        }

        private void pictureBox_Right_MouseDown(object sender, MouseEventArgs e) {
            // At the last index the right arrow keeps its disabled image in the same way.
            if (this.noticeNum != noticeList.Count - 1) {
                pictureBox_Right.Image = Resources.btn_arrow_right_click;
            }
        }
        private void pictureBox_Right_MouseHover(object sender, EventArgs e) {
            if (this.noticeNum != noticeList.Count - 1) {
                pictureBox_Right.Image = Resources.btn_arrow_right_over;
            }
        }
        private void pictureBox_Right_MouseLeave(object sender, EventArgs e) {
            if (this.noticeNum != noticeList.Count - 1) {
                pictureBox_Right.Image = Resources.btn_arrow_right_normal;
            }
        }
        /// <summary>
        /// Picks arrow images from the index: first index disables left, last disables right, any
        /// other enables both.
        /// </summary>
        private void ArrowImageChange() {
            if (noticeList.Count > 0) {
                if (noticeNum == 0) {
                    pictureBox_Left.Image = Resources.btn_arrow_left_disable;
                    pictureBox_Right.Image = Resources.btn_arrow_right_normal;
                } else if (noticeNum == noticeList.Count - 1) {
                    pictureBox_Left.Image = Resources.btn_arrow_left_normal;
                    pictureBox_Right.Image = Resources.btn_arrow_right_disable;
                } else {
                    pictureBox_Left.Image = Resources.btn_arrow_left_normal;
                    pictureBox_Right.Image = Resources.btn_arrow_right_normal;
                }
            }

            // Checked last so that a single notice, which first matches the index-0 branch and
            // gets an enabled right arrow, ends with both arrows disabled.
            if (noticeList.Count == 1) {
                pictureBox_Left.Image = Resources.btn_arrow_left_disable;
                pictureBox_Right.Image = Resources.btn_arrow_right_disable;
            }
        }

        private void pictureBox_Right_Click(object sender, EventArgs e) {
            // At the last index noticeNum stays put but the same notice is redisplayed.
            if (this.noticeNum < this.noticeList.Count - 1) {
                this.noticeNum++;
            }
            label_NoticeTitle.Text = this.noticeList[this.noticeNum].Split('|')[0];
            TitleWidthChange();
            string resultNoticeBody = this.noticeList[this.noticeNum].Split('|')[1];
            if (resultNoticeBody == "ERROR") {
                richTextBox_NoticeBody.Text = "공지사항 내용을 가져오지 못하였습니다.";
            } else {
                richTextBox_NoticeBody.Text = resultNoticeBody;
            }

            ArrowImageChange();
        }

        private void pictureBox_Left_Click(object sender, EventArgs e) {
            // At index 0 noticeNum stays put and the first notice is redisplayed.
            if (this.noticeNum > 0) {
                this.noticeNum--;
            }

            label_NoticeTitle.Text = this.noticeList[this.noticeNum].Split('|')[0];
            TitleWidthChange();
            string resultNoticeBody = this.noticeList[this.noticeNum].Split('|')[1];
            if (resultNoticeBody == "ERROR") {
                richTextBox_NoticeBody.Text = "공지사항 내용을 가져오지 못하였습니다.";
            } else {
                richTextBox_NoticeBody.Text = resultNoticeBody;
            }

            ArrowImageChange();
        }

        private void imagePanel_NoticePage_Click(object sender, EventArgs e) {
            // Opens the notice page with the connection values stored by the constructor.
            WebServicesUtil.WebPageOpen(executablePath, serverUrl, webPortal, tokenID, userID, "Y");
        }

        private void imagePanel_NoticePage_MouseDown(object sender, MouseEventArgs e) {
            // Pressed, hover and leave colours; the leave colour restores the designer's back
            // colour (16,136,227).
            imagePanel_NoticePage.BackColor = Color.FromArgb(8, 118, 201);
            imagePanel_NoticePage.ForeColor = Color.White;
        }

        private void imagePanel_NoticePage_MouseHover(object sender, EventArgs e) {
            imagePanel_NoticePage.BackColor = Color.FromArgb(70, 170, 246);
            imagePanel_NoticePage.ForeColor = Color.FromArgb(224, 242, 255);
        }

        private void imagePanel_NoticePage_MouseLeave(object sender, EventArgs e) {
            imagePanel_NoticePage.BackColor = Color.FromArgb(16, 136, 227);
            imagePanel_NoticePage.ForeColor = Color.White;
        }

        // 팝업 이동 시작
        private Point mousePoint;

        /// <summary>
        /// Records the cursor position relative to whichever control got the press, either the
        /// title panel or its label.
        /// </summary>
        private void Form_MouseDown(object sender, MouseEventArgs e) {
            mousePoint = new Point(e.X, e.Y);
        }

        private void Form_MouseMove(object sender, MouseEventArgs e) {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                // Shifts the form by the cursor's movement since the press; a press at (50,10)
                // followed by a move to (60,12) moves the form 10 px right and 2 px down.
                Location = new Point(this.Left - (mousePoint.X - e.X), this.Top - (mousePoint.Y - e.Y));
            }
        }
        // 팝업 이동 끝

        private void Form_NoticePopup_Deactivate(object sender, EventArgs e) {
            // Once focus leaves the popup it becomes topmost, so it stays above other windows.
            TopMost = true;
        }
    }
}
