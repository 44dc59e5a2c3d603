using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;//외부 DLL을 사용하기 위해서는 다음의 네임 스페이스를 선언한다.
using System.Diagnostics;

namespace Downloadfile
{
    public partial class AlarmForm : Form
    {
        #region 외부 DLL 호출에 대한 선언
        [DllImport("user32.dll")]//User32.DLL에 들어 있는 SendMessage 함수를 C# 프로그램에서 사용하기 위한 선언이다.
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")] //마찬가지로 ReleaseCapture 함수의 사용을 위한 선언이다.
        public static extern bool ReleaseCapture();
        #endregion

        public const int WM_NCLBUTTONDOWN = 0xA1;//윈도우에 마우스 왼쪽 버튼이 눌러졌음을 알리는 메시지인 WM_NCLBUTTONDOWN을 상수를 선언하여 이용한다.
        public const int HT_CAPTION = 0x2;//Form의 캡션(타이틀바) 영역을 가리키는 HTCAPTION을 상수로 선언하여 이용한다.

        /*
         * 
         *    실제 폼을 움직이는 부분인 panel1_MouseDown을 다음과 같이 작성한다. 
                    폼 클라이언트 영역에서는 폼을 움직일 수 없고 캡션 영역에서만 움직이도록 하기 위해서 마우스 버튼을 누르고 있는 동안 ReleaseCapture 함수를 호출하여 과 캡처를 해제한 후 SendMessage 함수를 실행한다.
                    SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0); 함수는 Form의 HTCAPTION 영역을 WM_NCLBUTTONDOWN, 즉 마우스 버튼을 누른 것처럼 조작하는 것이다. 
                    실제로 사용자가 Form에서 마우스 버튼을 누를 때 발생하는 핸들러이고 마우스 버튼을 눌렀을 때 WM_NCLBUTTONDOWN 메시지를 발생시킨다. 
                    SendMessage 함수의 역할은 이러한 일이 발생하기 직전에 이 메시지를 깨운다. 따라서 사용자는 Form이 이를 중간에 가로챈 사실조차도 알아채지 못한다. 
                    SendMessage 함수는 Form으로 하여금 틀림없는 HTCAPTION이라고 믿게 만든다. 
         *     따라서 핸들러는 사용자가 Form의 타이틀바를 움직이려는 것이라고 생각하게 되고 실제로 타이틀만 움직이게 되는 것이다.
         * 
         * */


        private int formtype;
        private bool isFormWindowState = false;
        
        /// <param name="type">
        /// 1. 파일다운로드 취소, 2. 에이전트 부재, 3. 에이전트 부재(재로그인 필요), 4. 해당경로에 파일 다운 불가
        /// </param>
        public AlarmForm(int type)
        {
            // This must be set before the form loads, because AlarmForm_Load reads it to pick the
            // layout.
            formtype = type;

            InitializeComponent();
        }

        /// <summary>
        /// The form has no title bar, so a left press on panel1 is passed to Windows as a caption
        /// press, and Windows then drags the whole form. This happens only while isFormWindowState
        /// is false.
        /// </summary>
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && (this.isFormWindowState == false))
            {
                // The panel holds mouse capture after the press. Releasing it lets the system move
                // loop take over the mouse.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }

        }

        /// <summary>
        /// Lays out the dialog by type once the form size is final. Any type other than 1 to 4
        /// keeps the designer layout.
        /// </summary>
        private void AlarmForm_Load(object sender, EventArgs e)
        {
            
            if (this.formtype == 1)
            {
                // The text is set before centering because AutoSize recomputes the label width
                // from it.
                label_err_txt.Text = "파일 다운로드를 취소하시겠습니까?";
                // With a 38-pixel icon on the 364-pixel form, the icon sits at x = (364 - 38) / 2
                // = 163, and the message sits at y = 46 + 38 = 84.
                pictureBox_error.Location = new System.Drawing.Point(((this.Width - pictureBox_error.Width) / 2), 30);
                label_err_txt.Location = new System.Drawing.Point(((this.Width - label_err_txt.Width) / 2), 46 + pictureBox_error.Height);
                // The two buttons sit 10 pixels apart around the centre. OK is at x = 182 + 5 =
                // 187 and Cancel at 182 - 5 - 64 = 113, both at y = 172 - 52 = 120.
                panel_buttoncover2.Location = new System.Drawing.Point(this.Width / 2 + 5, this.Height - (panel_buttoncover2.Height + 20));
                panel_buttoncover1.Location = new System.Drawing.Point(this.Width / 2 - 5 - panel_buttoncover1.Width, this.Height - (panel_buttoncover1.Height + 20));
                ok_button.Location = new System.Drawing.Point((ok.Width - ok_button.Width) / 2, (ok.Height - ok_button.Height) / 2);
                cancel_button.Location = new System.Drawing.Point((cancel.Width - cancel_button.Width) / 2, (cancel.Height - cancel_button.Height) / 2);
            }
            else if (this.formtype == 2)
            {
                label_err_txt.Text = "End Point 프로그램이 설치되지 않았습니다.";
                label_add_txt.Text = "End Point Agent 다운로드";
                pictureBox_error.Location = new System.Drawing.Point(((this.Width - pictureBox_error.Width) / 2), 30);
                label_err_txt.Location = new System.Drawing.Point(((this.Width - label_err_txt.Width) / 2), 46 + pictureBox_error.Height);
                // The link bar sits one bar height below the message, at y = 84 + 20 = 104 and x =
                // (364 - 150) / 2 = 107.
                panel2.Location = new System.Drawing.Point(((this.Width - panel2.Width) / 2), 46 + pictureBox_error.Height + panel2.Height);
                panel2.Visible = true;
                // The lone OK button is centred only 10 pixels above the bottom edge, at x = 150
                // and y = 172 - 42 = 130.
                panel_buttoncover2.Location = new System.Drawing.Point(((this.Width - panel_buttoncover2.Width) / 2), this.Height - (panel_buttoncover2.Height + 10));
                panel_buttoncover1.Visible = false;
                ok_button.Location = new System.Drawing.Point((ok.Width - ok_button.Width) / 2, (ok.Height - ok_button.Height) / 2);
                cancel_button.Location = new System.Drawing.Point((cancel.Width - cancel_button.Width) / 2, (cancel.Height - cancel_button.Height) / 2);
            }
            else if(this.formtype == 3){

                label_err_txt.Text = "End-Point 프로그램이 정상실행되지 않았습니다.";
                label1.Text = "Quamevel 재로그인이 필요합니다.";
                pictureBox_error.Location = new System.Drawing.Point(((this.Width - pictureBox_error.Width) / 2), 30);
                label_err_txt.Location = new System.Drawing.Point(((this.Width - label_err_txt.Width) / 2), 46 + pictureBox_error.Height);
                label1.Location = new System.Drawing.Point(((this.Width - label1.Width) / 2), 46 + pictureBox_error.Height + label1.Height);
                label1.Visible = true;
                panel_buttoncover2.Location = new System.Drawing.Point(((this.Width - panel_buttoncover2.Width) / 2), this.Height - (panel_buttoncover2.Height + 20));
                panel_buttoncover1.Visible = false;
                ok_button.Location = new System.Drawing.Point((ok.Width - ok_button.Width) / 2, (ok.Height - ok_button.Height) / 2);
                cancel_button.Location = new System.Drawing.Point((cancel.Width - cancel_button.Width) / 2, (cancel.Height - cancel_button.Height) / 2);
            
            }else if(this.formtype ==4){
                label_err_txt.Text = "해당경로에는 파일을 다운로드할 수 없습니다.";
                pictureBox_error.Location = new System.Drawing.Point(((this.Width - pictureBox_error.Width) / 2), 30);
                label_err_txt.Location = new System.Drawing.Point(((this.Width - label_err_txt.Width) / 2), 46 + pictureBox_error.Height);
                label_add_txt.Location = new System.Drawing.Point(((this.Width - label_add_txt.Width) / 2), 46 + pictureBox_error.Height + label_add_txt.Height +4);
                panel_buttoncover2.Location = new System.Drawing.Point(((this.Width - panel_buttoncover2.Width) / 2), this.Height - (panel_buttoncover2.Height + 20));
                panel_buttoncover1.Visible = false;
                ok_button.Location = new System.Drawing.Point((ok.Width - ok_button.Width) / 2, (ok.Height - ok_button.Height) / 2);
                cancel_button.Location = new System.Drawing.Point((cancel.Width - cancel_button.Width) / 2, (cancel.Height - cancel_button.Height) / 2);
            }
        }

        private void ok_MouseHover(object sender, EventArgs e)
        {
            ok.BackColor = System.Drawing.Color.FromArgb(0,109,210);
        }

        private void ok_MouseLeave(object sender, EventArgs e)
        {
            // This must match the designer colour of ok, or leaving the button would not restore
            // its look.
            ok.BackColor = System.Drawing.Color.FromArgb(28, 144, 251); 
        }

        private void ok_button_DoubleClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ok_button_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void cancel_button_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void label_add_txt_Click(object sender, EventArgs e)
        {
            // Starting a URL opens it with the default handler. Any failure is swallowed and the
            // dialog stays open.
            try
            {
                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo("https://www.zalvinor.com/download/inhouse/CRPIMON_Agent_Setup.exe");
                Process.Start(sInfo);
            }
            catch (Exception) { }
        }
        
        
    }
}
