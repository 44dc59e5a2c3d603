using System;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Starter
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // 웹 페이지가 보낸 암호화 명령을 한 줄에 하나씩 표준입력으로 받아 결과를 한 줄씩 표준출력으로 돌려준다(그 밖의 출력은 표준오류로). 입력이 끝나면 종료한다.
            System.IO.TextWriter output = Console.Out;
            Console.SetOut(Console.Error);
            QuamevelStarter starter = new QuamevelStarter();
            starter.Shown += (s, e) => new System.Threading.Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (line.Trim().Length > 0)
                        output.WriteLine((string)starter.Invoke(new Func<string>(() => starter.FunctionProxy(line.Trim()))));
                starter.BeginInvoke(new Action(Application.Exit));
            }) { IsBackground = true }.Start();
            Application.Run(starter);
            Environment.Exit(0);
        }
    }
}
