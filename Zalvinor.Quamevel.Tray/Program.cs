/*
 * Runs the tray process. It sets up the shared connection info from the server URL argument and
 * puts an icon with a Settings, Version and Exit menu in the notification area. It then runs a
 * message loop with no main form until a menu action calls Application.Exit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalvinor.Quamevel.Control;

namespace Zalvinor.Quamevel.Tray
{
    static class Program
    {
        /// <summary>
        /// 트레이 시작. 인자는 Run 값과 클라이언트 바로가기가 넘기는 "login &lt;ServerURL&gt;" 입니다.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // args[1] is the server URL that follows "login", so the process needs at least two
            // arguments.
            ConnectionInfo connectionInfo = ConnectionInfo.Instance("", "", "", args[1], "", "", "", "");
            connectionInfo.AppNameMapByAppID = connectionInfo.AppNameMapByAppID ?? new Dictionary<int, KeyValuePair<string, string>>();

            ContextMenu menu = new ContextMenu();
            menu.MenuItems.Add(Library.Properties.Resources.Settings, (s, e) =>
            {
                Form_QuamevelTraySettings settings = new Form_QuamevelTraySettings();
                // Logging off from settings disconnects through a new SyviDorCore before the
                // message loop ends.
                settings.logOffEvent += () => { new SyviDorCore().Disconnection("SyviDorClient_UserLogOff", "SyviDorClient"); Application.Exit(); };
                settings.Show();
            });
            menu.MenuItems.Add("Version", (s, e) => new Form_Version(connectionInfo.ServerDomain).Show());
            menu.MenuItems.Add("Exit", (s, e) => Application.Exit());

            NotifyIcon notifyIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = Library.Properties.Resources.SyviDorClient, ContextMenu = menu, Visible = true };
            // With no form passed, the loop runs until Exit; hiding the icon afterwards removes it
            // from the tray at once.
            Application.Run();
            notifyIcon.Visible = false;
        }
    }
}
