using System;
using System.Threading;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    public partial class Form_PreDataMSTSCStarter : Form
    {
        // 원본 Form_PreDataMSTSC
        private Form_PreDataMSTSC form_PreDataMSTSC = null;
        // Display 수가 변화헀는지 확인
        private bool displayCheck = false;

        // Delegate 선언
        //  - Form_PreDataMSTSC의 Delegate를 가져오기 위해 또다시 선언함
        public delegate void Disconnection(int discReasonCode);

        // Disconnection 시, serverEngn에 있는 함수가 담긴 Delegate 선언
        public event Disconnection DisconnectionEvent = new Disconnection((discReasonCode) => { });

        // 생성자
        public Form_PreDataMSTSCStarter()
        {
            InitializeComponent();
        }

        // Form_PreDataMSTSC 시작
        //  - QUAMEVEL(RemoteApp) 원격연결 시작 -> MSTSC 로딩 -> 로그인
        public void Start_PreDataMSTSC()
        {
            // Form_PreDataMSTSC을 새로 인스턴싱
            form_PreDataMSTSC = new Form_PreDataMSTSC();

            // Form_PreDataMSTSC의 Delegate에 Disconnection 과정을 처리하는 함수 추가
            form_PreDataMSTSC.DisconnectionEvent += Form_PreDataMSTSC_DisconnectionEvent;

            // Form_PreDataMSTSC의 ServerConnection 실행
            form_PreDataMSTSC.ServerConnection();

            // ShowDialog blocks until the session window closes, with this form as its owner.
            form_PreDataMSTSC.ShowDialog(this);
        }

        // Form_PreDataMSTSC 종료
        //  - QUAMEVEL(RemoteApp) 원격연결 종료
        public void Stop_PreDataMSTSC()
        {
            try
            {
                // MSTSC가 시작 상태인지 확인하고 MSTSC 종료
                form_PreDataMSTSC?.MSTSCStop();

                // 원본 폼이 생성되었는지 체크하고 폼 Dispose (창의 스레드에서 먼저 닫아 ShowDialog를 끝낸다)
                form_PreDataMSTSC?.Invoke(new MethodInvoker(form_PreDataMSTSC.Close));
                form_PreDataMSTSC?.Dispose();

                // 이 폼(MSTSCStarterForm) 자체를 Dispose
                //  - Display 변화로 재시작하는 중에는 새 세션 창의 owner로 다시 쓰므로 Dispose하지 않음
                if (!displayCheck)
                {
                    base.Dispose();
                }

            }
            catch (Exception e)
            {
                // Only the message carries over; the original exception type and stack trace are
                // lost.
                throw new Exception(e.Message);
            }
        }

        #region 본문에서 Event 처리하는 부분 (MSTSC에서의 오류, Terminal Server DisplayChange)

        // Delegate에 추가한 함수
        //  - 원본폼에서 Delegate을 실행시
        //  - 추가된 기능 실행 == Disconnection이 되었을 때, 등록된 Disconnection 처리 함수 호출
        private void Form_PreDataMSTSC_DisconnectionEvent(int discReasonCode)
        {
            #region MSTSC 연결 중, Disconnection 발생 시
            // Exceptions from the registered handler are swallowed so they never reach the session
            // form.
            try
            {
                // 등록된 Disconnection 처리 함수 호출
                DisconnectionEvent?.Invoke(discReasonCode);
            }
            catch (Exception)
            {
            } 
            #endregion
        }

        // Display 수 바뀔 시, MSTSC Connection 관련
        // Display Check
        //  - 페이지가 바뀌는 것이 아니라, Display의 수가 바뀌었을 경우 Check하는 것임
        private void DisplayChangeCheck()
        {
            Screen[] screens = Screen.AllScreens;

            while (displayCheck)
            {
                // This blocks the calling thread between checks.
                Thread.Sleep(1000);  // 1초 마다 Check

                // Arrays do not override GetHashCode, so this compares array instances rather than
                // screen counts, and a restart follows whenever AllScreens returns a different
                // array.
                if (screens.GetHashCode() != Screen.AllScreens.GetHashCode())
                {
                    // Screens Hash Code가 다르면 Screen값 다시 초기화후 MSTSC 재시작
                    screens = Screen.AllScreens;

                    // Form_PreDataMSTSC의 Delegate에 Disconnection 과정을 처리하는 함수 제거
                    form_PreDataMSTSC.DisconnectionEvent -= Form_PreDataMSTSC_DisconnectionEvent;

                    // MSTSC 종료
                    Stop_PreDataMSTSC();

                    // MSTSC 시작
                    Start_PreDataMSTSC();
                    // Start_PreDataMSTSC blocks in ShowDialog, so the loop only ends once the new
                    // session window has closed.
                    break;
                }
            }
        }
        #endregion

    }
}
