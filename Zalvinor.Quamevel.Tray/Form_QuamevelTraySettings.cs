/*
 * Builds a borderless settings window that loads per-server options from the current user's
 * registry, lets the user change them on two tabbed panels, and writes them back when OK is
 * pressed. The constructor takes the shared connection info and fills both app lists with the same
 * rows in the same order: storage, then each VDI, then each app. It ticks the auto-run rows from
 * the saved registry list and the shortcut rows from desktop shortcuts that point at this server's
 * URL, then selects the language. On OK it writes the start-up entry, the auto-login flag, the
 * auto-run list, the desktop shortcuts and the language in that order, and recreates the client
 * shortcut last. Each visible check box is a picture drawn over a real CheckBox, and CheckBoxCheck
 * keeps the two in step.
 */
using Zalvinor.Quamevel.ListView;
using Zalvinor.Quamevel.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Tray
{
    /// <summary>
    /// Borderless settings window. Per-server settings go under HKCU
    /// Software\melralia\syvidor\&lt;ServerDomain&gt;, and the start-up entry goes under the HKCU Run
    /// key.
    /// </summary>
    public class Form_QuamevelTraySettings : Form
    {
        /// <summary>
        /// Shared connection state, fetched once in the constructor. Its ServerDomain names every
        /// per-server registry key and shortcut file, and its ServerURL is the value shortcuts are
        /// matched and deleted by. Every method below reads it, so the constructor assigns it
        /// before anything else.
        /// </summary>
        Zalvinor.Quamevel.Control.ConnectionInfo connectionInfo;

        /// <summary>
        /// Passed to QuamevelLog.LogWrite as the source type of every error entry. It is set
        /// straight after connectionInfo, so the list loaders can already log with it.
        /// </summary>
        private Type classType;
        /// <summary>
        /// These are the shell change-notify event and flag values passed to SHChangeNotify.
        /// </summary>
        private const Int32 SHCNE_ASSOCCHANGED = 0x8000000;
        /// <summary>
        /// With this flag both item arguments of SHChangeNotify are taken as item ID lists, and
        /// DeleteDesktopIcon passes zero pointers for both.
        /// </summary>
        private const Int32 SHCNF_IDLIST = 0;
        /// <summary>
        /// Name of the registry value under the per-domain key. AutoRunAppAdd writes it and
        /// Init_AutoRunAppList reads it, so both sides go through this one constant.
        /// </summary>
        private const string AUTO_RUN_APP_LIST = "AutoRunAppList";

        private string globalType = string.Empty;

        ImageList imageList = new ImageList();

        /// <summary>
        /// Cursor position at the last press, relative to the control that was pressed.
        /// Form_MouseMove measures each drag step from it.
        /// </summary>
        private Point mousePoint;
        /// <summary>
        /// Order matters: connectionInfo must exist before ServerDomain is read,
        /// InitializeComponent must create the controls before they are touched, the check states
        /// are loaded before their pictures are synced, and GlobalTypeRead runs last once the combo
        /// items exist. Any exception in this block is caught and dropped, so the form still opens
        /// with whatever was set up before the failure.
        /// </summary>
        public Form_QuamevelTraySettings()
        {
            try
            {
                connectionInfo = Zalvinor.Quamevel.Control.ConnectionInfo.Instance();

                classType = typeof(Form_QuamevelTraySettings);
                Application.EnableVisualStyles();

                // This static call is separate from the form's own GlobalTypeWrite, which takes no
                // argument and saves the combo choice. It receives the server domain before any
                // control exists.
                Zalvinor.Quamevel.Library.GlobalSettingUtil.GlobalTypeWrite(connectionInfo.ServerDomain);

                InitializeComponent();

                // The drive auto-run box and its picture are hidden, but the stored state is still
                // loaded and synced below.
                checkBox_SyviDorDriveAutoRun.Visible = false;
                pictureBox_SyviDorDriveAutoRun.Visible = false;

                
                // Setting Checked in code does not raise the Click handlers, so the picture boxes
                // are synced explicitly right after.
                checkBox_AutoStart.Checked = Check_StartProgram();
                checkBox_AutoLogin.Checked = Check_AutoLogin();
                checkBox_SyviDorDriveAutoRun.Checked = Check_AutoSyviDorDrive();

                // Each call sets one picture from the Checked value just loaded. The
                // client-shortcut pair is not synced here, because the desktop scan inside
                // Init_ShortCutAppList ticks and syncs it only when that shortcut is found.
                CheckBoxCheck(CheckBoxType.AutoStart);
                CheckBoxCheck(CheckBoxType.AutoLogin);
                CheckBoxCheck(CheckBoxType.AutoDrive);

                // Init_ShortCutAppList may also tick the client-shortcut box through
                // GetDesktopIconList.
                Init_AutoRunAppList();
                Init_ShortCutAppList();

                
                // Both body panels sit at the same spot inside panel_Body, so showing one means
                // hiding the other. Starting on the run-config tab also sizes both headers.
                TabClick(TabType.RunConfig);

                GlobalTypeRead();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Saves the checked auto-run rows as one semicolon-separated value under the per-domain
        /// key. VDI rows are saved by Tag and all other rows by their display text, leading space
        /// included. For example: " Storage Explorer;7(VDI); Mail".
        /// </summary>
        private void AutoRunAppAdd()
        {
            // If anything throws before RegistryWrite, nothing is written and the list saved
            // earlier stays as it was.
            try
            {
                // Each checked row appends its entry followed by a semicolon, in list order, so
                // the saved order follows the display order.
                string autoRunAppList = string.Empty;

                foreach (GLItem item in listView_RunAutoApp.Items)
                {
                    // Only the first subitem carries a check, because Init_AutoRunAppList turns on
                    // CheckBoxes for the single column.
                    if (item.SubItems[0].Checked)
                    {
                        // Only rows with image 1 whose Tag carries the "(VDI)" suffix from
                        // Init_AutoRunAppList are saved by Tag.
                        if (item.SubItems[0].ImageIndex == 1 && item.SubItems[0].Tag.ToString().Contains("(VDI)"))
                        {
                            autoRunAppList += $"{item.SubItems[0].Tag};";
                        }
                        else
                        {
                            // Storage and app rows are saved by their display text. If an app's
                            // display name later changes, the saved entry no longer matches any
                            // row's text or Tag, and that row loads unchecked.
                            autoRunAppList += item.SubItems[0].Text + ";";
                        }
                    }
                }
                // This drops the trailing separator. The guard keeps Remove(-1) from throwing when
                // nothing is checked, so an empty selection is written as an empty string.
                if (autoRunAppList != "")
                {
                    autoRunAppList = autoRunAppList.Remove(autoRunAppList.Length - 1);
                }

                // The value is written even when it is empty, so clearing every row saves an empty
                // string and leaves the value in place. Init_AutoRunAppList then splits it into
                // one empty entry. Every row text starts with a space, so no text can equal that
                // entry.
                Library.RegistryUtil.RegistryWrite
                    (Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", AUTO_RUN_APP_LIST, autoRunAppList, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 탭 선택 작업
        /// </summary>
        /// <param name="tabType"></param>
        private void TabClick(TabType tabType)
        {
            // Switching tabs only restyles the two headers and swaps the body panels. The list
            // contents and check states are left as they are.
            try
            {
                switch (tabType)
                {
                    case TabType.RunConfig:
                        // Charset 129 is the GDI Hangul charset.
                        imagePanel_RunConfigTab.Font = new Font("굴림", 12, FontStyle.Bold, GraphicsUnit.Pixel, 129);
                        // The active tab is 35 px tall at y 1 inside its 34 px border panel. It
                        // runs past the bottom edge (1 + 35 > 34) and hides that border line,
                        // while the inactive tab at 32 px keeps it.
                        imagePanel_RunConfigTab.Size = new System.Drawing.Size(96, 35);

                        imagePanel_ShortCutConfigTab.Font = new Font("굴림", 12, FontStyle.Regular, GraphicsUnit.Pixel, 129);
                        // Both widths are two less than their border panels, 96 inside 98 and 126
                        // inside 128. Placed at x 1, each header leaves a 1 px border showing on
                        // both sides.
                        imagePanel_ShortCutConfigTab.Size = new System.Drawing.Size(126, 32);
                        panel_ShortCutAppBody.Visible = false;
                        panel_RunConfigBody.Visible = true;

                        // Focus moves to the list in the tab just shown, so keyboard input goes
                        // there.
                        listView_RunAutoApp.Focus();
                        break;
                    // This mirrors the run-config case. The shortcut header becomes the bold 35 px
                    // tab and the run-config header drops back to 32 px regular.
                    case TabType.ShortcutConfig:
                        imagePanel_RunConfigTab.Font = new Font("굴림", 12, FontStyle.Regular, GraphicsUnit.Pixel, 129);
                        imagePanel_RunConfigTab.Size = new System.Drawing.Size(96, 32);

                        imagePanel_ShortCutConfigTab.Font = new Font("굴림", 12, FontStyle.Bold, GraphicsUnit.Pixel, 129);
                        imagePanel_ShortCutConfigTab.Size = new System.Drawing.Size(126, 35);

                        panel_ShortCutAppBody.Visible = true;
                        panel_RunConfigBody.Visible = false;

                        listView_ShortCutApp.Focus();
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Turns the language code saved for this domain into a combo index. It has no try block of
        /// its own, so a failure here ends up in the constructor's catch.
        /// </summary>
        private void GlobalTypeRead()
        {
            // Stays 0, the first combo item, unless a known code matches below.
            int selectedIndex = 0;
            string globalType = Zalvinor.Quamevel.Library.RegistryUtil.RegistryRead
                  (Zalvinor.Quamevel.Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", "globalType");

            // A missing ("NULL") or empty value falls back to the thread culture. For example,
            // "en-US" gives index 1, and a culture such as "en-GB" falls to Korean.
            if (globalType == "NULL" || globalType == "")
            {
                globalType = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            }
            // The match is exact and case-sensitive, so a stored "en-us" falls to the default and
            // selects index 0.
            switch (globalType)
            {
                case "ko-KR":
                    selectedIndex = 0;
                    break;
                case "en-US":
                    selectedIndex = 1;
                    break;
                case "zh-CN":
                    selectedIndex = 2;
                    break;
                case "ja-JP":
                    selectedIndex = 3;
                    break;
                default:
                    selectedIndex = 0;
                    break;
            }
            // This needs the four combo items to exist already, which is why GlobalTypeRead runs
            // after InitializeComponent.
            comboBox_GlobalLanguage.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Turns the combo's current index back into a culture code and saves it as globalType, the
        /// value GlobalTypeRead reads. For example, choosing the third item (index 2) saves
        /// "zh-CN", which GlobalTypeRead maps back to index 2.
        /// </summary>
        private void GlobalTypeWrite()
        {
            string globalType = string.Empty;
            // These indices must follow the order of the language combo items set in
            // InitializeComponent: Korean, English, Chinese, Japanese.
            switch (comboBox_GlobalLanguage.SelectedIndex)
            {
                case 0:
                    globalType = "ko-KR";
                    break;
                case 1:
                    globalType = "en-US";
                    break;
                case 2:
                    globalType = "zh-CN";
                    break;
                case 3:
                    globalType = "ja-JP";
                    break;
                // Reached only when SelectedIndex is outside 0–3, for example -1 with no
                // selection. The thread's culture name is then saved as it stands.
                default:
                    globalType = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                    break;
            }
            Zalvinor.Quamevel.Library.RegistryUtil.RegistryWrite
               (Zalvinor.Quamevel.Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", "globalType", globalType, Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Auto Run App 목록 초기화
        /// </summary>
        private void Init_AutoRunAppList()
        {
            // Rows are built in a fixed order: storage, then VDIs, then apps. The saved selection
            // is applied only after every row exists, because entries are matched against existing
            // rows.
            try
            {
                listView_RunAutoApp.BeginUpdate();

                // The list shares the connection's image list, so each ImageIndex set below
                // indexes into SmallImageList.
                listView_RunAutoApp.ImageList = connectionInfo.SmallImageList;
                // This overrides the true set in the designer and matches the shortcut list's
                // setting.
                listView_RunAutoApp.Selectable = false;

                // The designer creates the column with CheckBoxes false. They are turned on only
                // here, before any row is added.
                listView_RunAutoApp.Columns[0].CheckBoxes = true;

                // Images 0 and 1 go to the storage row and the VDI rows, so the n-th app (counting
                // from 0) uses image 2+n. SmallImageList has to be ordered the same way
                // AppNameMapByAppID enumerates.
                int counter = 2;
                // Rows are added first and then reached by index, so itemCounter must always equal
                // the number of rows already added.
                int itemCounter = 0;

                // The leading space is part of the row text. Saved lists and text comparisons have
                // to include it.
                listView_RunAutoApp.Items.Add($" Storage Explorer");
                // The tag "storage" is what a storage shortcut carries as its first argument, and
                // CreateShortCut tests for it when it picks the storage icon.
                listView_RunAutoApp.Items[itemCounter].SubItems[0].Tag = $"storage";
                listView_RunAutoApp.Items[itemCounter].SubItems[0].ImageIndex = 0;
                listView_RunAutoApp.Items[itemCounter].SubItems[0].ImageAlignment = HorizontalAlignment.Left;
                itemCounter++;

                // VDI rows are added only when the VDI query succeeded and returned at least one
                // entry. Without them the first app row moves up to index 1, but its image index
                // still starts at 2.
                if (connectionInfo.VDIList.successFlag && connectionInfo.VDIList.vdiList.Count > 0)
                {
                    foreach (var vdi in connectionInfo.VDIList.vdiList)
                    {
                        // The alias is shown when it is not null and the VM name otherwise. Only
                        // null falls back, so an empty alias produces a row that is just a space.
                        listView_RunAutoApp.Items.Add($" {(vdi.VdiAlias != null ? vdi.VdiAlias : vdi.VMName)}");
                        // This gives a tag such as "7(VDI)" for locationID 7. AutoRunAppAdd
                        // recognises VDI rows by this suffix.
                        listView_RunAutoApp.Items[itemCounter].SubItems[0].Tag = $"{vdi.locationID}(VDI)";
                        listView_RunAutoApp.Items[itemCounter].SubItems[0].ImageIndex = 1;
                        listView_RunAutoApp.Items[itemCounter].SubItems[0].ImageAlignment = HorizontalAlignment.Left;
                        itemCounter++;
                    }
                }

                // The key is the app id and becomes the row Tag. CreateShortCut later runs
                // int.Parse on it. Value.Key is the display name.
                foreach (var appName in connectionInfo.AppNameMapByAppID)
                {
                    listView_RunAutoApp.Items.Add($" {appName.Value.Key}");
                    // For example, if the first app's key is 12 and its name is Notes, the row
                    // reads " Notes", has Tag 12 and, with no VDI rows, uses image 2.
                    listView_RunAutoApp.Items[itemCounter].SubItems[0].Tag = appName.Key;
                    listView_RunAutoApp.Items[itemCounter].SubItems[0].ImageIndex = counter;
                    listView_RunAutoApp.Items[itemCounter].SubItems[0].ImageAlignment = HorizontalAlignment.Left;
                    // counter and itemCounter rise together here. With two VDI rows, the first app
                    // becomes row 3 with image 2.
                    counter++;
                    itemCounter++;
                }

                // The check below expects RegistryRead to return the text "NULL" when nothing is
                // saved.
                string autoRunAppList = Library.RegistryUtil.RegistryRead
                    (Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", AUTO_RUN_APP_LIST);

                // The stored value "NULL", in any case, is treated as no saved list, and no rows
                // are checked.
                if (!autoRunAppList.Equals("NULL", StringComparison.CurrentCultureIgnoreCase))
                {
                    // For example, " Storage Explorer;7(VDI)" splits into two entries. The first
                    // matches the storage row by text and the second matches the VDI row by tag.
                    string[] apps = autoRunAppList.Split(';');
                    // Every row is tested against every saved entry, and any match ticks the row.
                    foreach (GLItem item in listView_RunAutoApp.Items)
                    {
                        foreach (var insAppName in apps)
                        {
                            // Saved entries are matched to rows by exact, case-sensitive display
                            // text, or by Tag for the VDI rows AutoRunAppAdd saves by Tag.
                            if (item.SubItems[0].Text == insAppName || item.SubItems[0].Tag.ToString() == insAppName)
                            {
                                item.SubItems[0].Checked = true;
                            }
                        }
                    }
                }
                listView_RunAutoApp.EndUpdate();
            }
            catch (Exception e)
            {
                // The message goes to the log, and the list keeps whatever rows were added before
                // the failure.
                QuamevelLog.LogWrite(classType, QuamevelLog.Level.ERROR, $"Init_AutoRunAppList 오류 발생 : {e.Message}");
            }
        }

        /// <summary>
        /// 시작프로그램 등록상태 확인
        /// </summary>
        private bool Check_StartProgram()
        {
            // Only whether the Run value exists is tested. An entry written for another server
            // domain therefore still shows this box ticked, because StartProgramAdd uses one value
            // name for all domains.
            bool result = false;
            try
            {
                string runKeyPath = $"Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                string runValueName = $"SyviDorClient";
                // The key is opened read-only because this method only checks it. A missing Run
                // key means nothing is registered.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(runKeyPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                if (regKey == null)
                {
                    result = false;
                    return result;
                }

                // A missing value reads as "NULL" through the default. Any other data, whatever it
                // says, counts as registered.
                string autoRun = regKey.GetValue(runValueName, "NULL").ToString();
                // The key is closed before the comparison, so no handle is kept once the value has
                // been read.
                regKey.Close();
                if (autoRun == "NULL")
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

                return result;
            }
            catch (Exception)
            {
                // Any registry error, such as denied access, reads as not registered.
                result = false;
                return result;
            }
        }

        /// <summary>
        /// 시작프로그램 등록
        /// </summary>
        private void StartProgramAdd(bool isWrite)
        {
            // Writes or removes the single start-up command under the Run key. Any exception is
            // dropped without a log entry.
            try
            {
                string runKeyPath = $"Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                // The Run value name does not include the server domain. Every domain shares one
                // start-up entry, and the last one saved wins.
                string runValueName = $"SyviDorClient";
                // The key is opened for writing first. If the Run key does not exist yet, it is
                // created with the same permission check.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(runKeyPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (regKey == null)
                    regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(runKeyPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (regKey != null)
                {
                    if (isWrite)
                    {
                        // The executable path is quoted so a SetupPath containing spaces still
                        // parses. The command becomes "...\SyviDorLink.exe" login <ServerURL>.
                        string clientRunCommand = $"\"{connectionInfo.SetupPath}\\SyviDorLink.exe\" login {connectionInfo.ServerURL}";
                        regKey.SetValue(runValueName, clientRunCommand, Microsoft.Win32.RegistryValueKind.String);
                    }
                    else
                    {
                        // Passing false means a value that is already missing does not throw.
                        regKey.DeleteValue(runValueName, false);
                    }
                    // Flush pushes the change out before the key is closed.
                    regKey.Flush();
                    regKey.Close();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 자동 로그인 등록
        /// </summary>
        private void AutoLoginAdd(bool autoLogin)
        {
            // bool.ToString writes "True" or "False". Check_AutoLogin compares without regard to
            // case.
            Zalvinor.Quamevel.Library.RegistryUtil.RegistryWrite
                (Zalvinor.Quamevel.Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", "AutoLogin", autoLogin.ToString(), Microsoft.Win32.RegistryValueKind.String);
        }
        /// <summary>
        /// Reads the value that AutoLoginAdd writes. If RegistryRead threw or returned null, the
        /// Equals call would throw and the catch would report off.
        /// </summary>
        private bool Check_AutoLogin()
        {
            bool result = false;
            try
            {
                string autoLogin = Zalvinor.Quamevel.Library.RegistryUtil.RegistryRead
                    (Zalvinor.Quamevel.Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", "AutoLogin");
                // Only "true", in any case, enables auto-login. Missing, empty or other values all
                // read as off.
                if (autoLogin == "NULL" || !autoLogin.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

                return result;
            }
            catch (Exception)
            {
                result = false;
                return result;
            }
        }

        /// <summary>
        /// SyviDor Drive 자동 실행 등록
        /// </summary>
        private void AutoSyviDorDriveRunAdd(bool autoDrive)
        {
            // Stores "True" or "False" under AutoDrive, the value Check_AutoSyviDorDrive reads
            // back.
            Zalvinor.Quamevel.Library.RegistryUtil.RegistryWrite
                (Zalvinor.Quamevel.Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", "AutoDrive", autoDrive.ToString(), Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// This is read even though the box is hidden, so a stored "True" still ticks it and its
        /// picture in the constructor.
        /// </summary>
        private bool Check_AutoSyviDorDrive()
        {
            bool result = false;
            try
            {
                string autoDrive = Zalvinor.Quamevel.Library.RegistryUtil.RegistryRead
                    (Zalvinor.Quamevel.Library.RegistryBasicKey.HKEY_CURRENT_USER, $"Software\\melralia\\syvidor\\{connectionInfo.ServerDomain}", "AutoDrive");
                // Same rule as auto-login: only "true", in any case, counts as on.
                if (autoDrive == "NULL" || !autoDrive.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

                return result;
            }
            catch (Exception)
            {
                result = false;
                return result;
            }
        }

        /// <summary>
        /// 단축 아이콘 생성 위젯 목록 초기화
        /// </summary>
        private void Init_ShortCutAppList()
        {
            // Builds the same rows as Init_AutoRunAppList, but takes its checks from shortcuts
            // already on the desktop rather than from the registry, so this tab shows what exists
            // now.
            try
            {
                listView_ShortCutApp.BeginUpdate();

                listView_ShortCutApp.ImageList = connectionInfo.SmallImageList;
                listView_ShortCutApp.Selectable = false;

                listView_ShortCutApp.Columns[0].CheckBoxes = true;

                // The shortcut list has the same row order and image mapping as the auto-run list.
                // Here the Tag is what a shortcut carries as its first argument.
                int counter = 2;
                int itemCounter = 0;

                listView_ShortCutApp.Items.Add(" Storage Explorer");
                listView_ShortCutApp.Items[itemCounter].SubItems[0].Tag = "storage";
                listView_ShortCutApp.Items[itemCounter].SubItems[0].ImageIndex = 0;
                listView_ShortCutApp.Items[itemCounter].SubItems[0].ImageAlignment = HorizontalAlignment.Left;
                itemCounter++;

                // The VDI condition is the same as in the auto-run list, so both lists hold the
                // same rows at the same indices.
                if (connectionInfo.VDIList.successFlag && connectionInfo.VDIList.vdiList.Count > 0)
                {
                    foreach (var vdi in connectionInfo.VDIList.vdiList)
                    {
                        listView_ShortCutApp.Items.Add($" {(vdi.VdiAlias != null ? vdi.VdiAlias : vdi.VMName)}");
                        listView_ShortCutApp.Items[itemCounter].SubItems[0].Tag = $"{vdi.locationID}(VDI)";
                        listView_ShortCutApp.Items[itemCounter].SubItems[0].ImageIndex = 1;
                        listView_ShortCutApp.Items[itemCounter].SubItems[0].ImageAlignment = HorizontalAlignment.Left;
                        itemCounter++;
                    }
                }

                foreach (var appName in connectionInfo.AppNameMapByAppID)
                {
                    listView_ShortCutApp.Items.Add($" {appName.Value.Key}");
                    // The Tag is the same as in the auto-run list. Here CreateShortCut writes it
                    // as the shortcut's first argument.
                    listView_ShortCutApp.Items[itemCounter].SubItems[0].Tag = appName.Key;
                    listView_ShortCutApp.Items[itemCounter].SubItems[0].ImageIndex = counter;
                    listView_ShortCutApp.Items[itemCounter].SubItems[0].ImageAlignment = HorizontalAlignment.Left;
                    counter++;
                    itemCounter++;
                }

                // Each entry is the first argument of a desktop shortcut whose second argument
                // equals this server's URL, for example "storage" or "7(VDI)".
                List<string> appCodeList = GetDesktopIconList();
                // With no matching shortcuts, every row stays unchecked.
                if (appCodeList.Count > 0)
                {
                    foreach (GLItem item in listView_ShortCutApp.Items)
                    {
                        foreach (string appCode in appCodeList)
                        {
                            // Tags (for the " neors" row its name, as CreateShortCut writes it) are
                            // matched to shortcut arguments without regard to case. A tag found twice
                            // still just leaves the row checked.
                            if ((item.SubItems[0].Text.Equals(" neors", StringComparison.CurrentCultureIgnoreCase) ? item.SubItems[0].Text.Trim() : item.SubItems[0].Tag.ToString()).Equals(appCode, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.SubItems[0].Checked = true;
                            }
                        }
                    }
                }
                listView_ShortCutApp.EndUpdate();
            }
            catch (Exception e)
            {
                // A failure in the desktop scan also lands here, because GetDesktopIconList has no
                // catch of its own.
                QuamevelLog.LogWrite(classType, QuamevelLog.Level.ERROR, $"Init_ShortCutAppList 오류 발생 : {e.Message}");
            }
        }

        /// <summary>
        /// 바탕화면 단축아이콘 App 목록 리턴
        /// </summary>
        /// <returns></returns>
        private List<string> GetDesktopIconList()
        {
            // A duplicate shortcut adds the same tag twice, which only ticks the matching row
            // again.
            List<string> result = new List<string>();

            // Only the current user's desktop folder is scanned. Subfolders are not read.
            DirectoryInfo info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            if (info.Exists)
            {
                // GetFiles with no pattern lists every file, and the extension test ignores case,
                // so ".LNK" files count too.
                foreach (FileInfo file in info.GetFiles())
                {
                    if (file.Extension.Equals(".lnk", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // This scan also ticks the client-shortcut box and its picture when
                        // "D-Cloud Client(<ServerDomain>).lnk" exists, so building the shortcut
                        // list sets the box's initial state.
                        if (file.Name.Equals($"D-Cloud Client({connectionInfo.ServerDomain}).lnk", StringComparison.CurrentCultureIgnoreCase))
                        {
                            this.checkBox_ClientShortCut.Checked = true;
                            CheckBoxCheck(CheckBoxType.ClientShortCut);
                        }

                        // Calling CreateShortcut on an existing path loads that shortcut, so its
                        // Arguments can be read without writing anything.
                        IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
                        IWshRuntimeLibrary.IWshShortcut shortCut = shell.CreateShortcut(file.FullName) as IWshRuntimeLibrary.IWshShortcut;

                        // Shortcuts written here carry "<Tag> <ServerURL>" as arguments. The split
                        // on single spaces only finds them again while neither the tag nor the URL
                        // contains a space.
                        string[] arguments = shortCut.Arguments.Split(' ');
                        // For example, with ServerURL "srv" the arguments "storage srv" add
                        // "storage", while "storage other" is skipped. A shortcut with no
                        // arguments splits into a single empty entry and is skipped as well.
                        if (arguments.Length >= 2 && arguments[1].Equals(connectionInfo.ServerURL, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The client shortcut adds "login" here. No row's Tag equals it, since
                            // rows hold "storage", "<id>(VDI)" or an app id.
                            result.Add(arguments[0]);
                        }
                    }
                }
            }

            // The list is empty when the desktop folder is missing or no shortcut matches.
            return result;
        }

        /// <summary>
        /// 단축아이콘 삭제
        /// </summary>
        private void DeleteDesktopIcon()
        {
            // Nothing here catches exceptions. CreateShortCut's outer try does, so a failed delete
            // stops the rebuild before any new shortcut is written.
            DirectoryInfo info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            if (info.Exists)
            {
                // Only files with a .lnk extension, in any case, are opened as shortcuts. Other
                // files are left alone.
                foreach (FileInfo file in info.GetFiles())
                {
                    if (file.Extension.Equals(".lnk", StringComparison.CurrentCultureIgnoreCase))
                    {
                        IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
                        IWshRuntimeLibrary.IWshShortcut shortCut = shell.CreateShortcut(file.FullName) as IWshRuntimeLibrary.IWshShortcut;

                        string[] arguments = shortCut.Arguments.Split(' ');
                        if (arguments.Length >= 2 && arguments[1].Equals(connectionInfo.ServerURL, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The file name and target are not checked. Every .lnk on the desktop
                            // whose second argument equals this server's URL is deleted, whether
                            // this form created it or not. Shortcuts for other servers are kept
                            // because their URL differs.
                            file.Delete();
                        }
                    }
                }
                // This tells the shell that associations changed, so desktop icons are redrawn
                // after the deletions. No item pointers are passed.
                Zalvinor.Quamevel.Library.PInvokeUtil.SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// 바로가기 아이콘 생성(위젯 리스트 기준)
        /// </summary>
        private void CreateShortCut()
        {
            // Rebuilds every shortcut for this server from the checked rows. It runs on OK and
            // from the handler of the Create button, which the designer keeps hidden.
            try
            {
                // Deleting first means rows that were unchecked lose their shortcut, and checked
                // rows are written again from scratch.
                DeleteDesktopIcon(); //단축아이콘 삭제

                // Rows are visited in list order, and each checked row produces one shortcut named
                // after its row text.
                foreach (GLItem item in listView_ShortCutApp.Items)
                {
                    if (item.SubItems[0].Checked)
                    {
                        // Each shortcut has its own try, so one failure is logged and the
                        // remaining checked rows are still created.
                        try
                        {
                            // Create the Shell
                            IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();
                            // Create a WshShortcut object for the shortcut.
                            IWshRuntimeLibrary.IWshShortcut shortCut;
                            var rootPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                            var appNameMapByAppId = connectionInfo.AppNameMapByAppID;
                            // The file name is the row text plus the domain. For example, "
                            // Storage Explorer(<ServerDomain>).lnk" keeps the leading space.
                            shortCut =
                            shell.CreateShortcut($"{rootPath}\\{item.Text}({connectionInfo.ServerDomain}).lnk") as IWshRuntimeLibrary.IWshShortcut;
                            // Every shortcut targets SyviDorLink.exe in SetupPath. Only the
                            // arguments and the icon differ from row to row.
                            shortCut.TargetPath = $"{connectionInfo.SetupPath}\\SyviDorLink.exe";
                            // A row whose text is " neors", in any case, uses its trimmed text as
                            // the first argument instead of its Tag. Init_ShortCutAppList applies
                            // the same rule when it matches shortcuts back to rows.
                            if (item.SubItems[0].Text.Equals(" neors", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // This gives "neors <ServerURL>".
                                shortCut.Arguments = $"{item.SubItems[0].Text.Trim()} {connectionInfo.ServerURL}";
                            }
                            else
                            {
                                // The arguments become "<Tag> <ServerURL>", for example "storage
                                // <ServerURL>". GetDesktopIconList and DeleteDesktopIcon find
                                // shortcuts by this format.
                                shortCut.Arguments = $"{item.SubItems[0].Tag} {connectionInfo.ServerURL}";
                            }

                            shortCut.WorkingDirectory = $"{connectionInfo.SetupPath}";
                            shortCut.Description = "SyviDorClient를 실행합니다.";
                            //AppIcon 결정
                            if (item.SubItems[0].Tag.ToString().Equals("storage", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // GetSystemDriveLabel is joined with ":" to form the drive root of
                                // the icon folder.
                                shortCut.IconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\icon\{connectionInfo.ServerDomain}\storage_512.ico";
                            }
                            else
                            {
                                if (item.SubItems[0].ImageIndex == 1)
                                {
                                    // When VDI rows exist, rows with image 1 all get the same
                                    // cloud PC icon.
                                    if (connectionInfo.VDIList.successFlag && connectionInfo.VDIList.vdiList.Count > 0)
                                    {
                                        shortCut.IconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\icon\{connectionInfo.ServerDomain}\icon64_cloudpc_def.ico";
                                    }
                                    else
                                    {
                                        if (!connectionInfo.IsDCPE_V2)
                                        {
                                            // For a server that is not DCPE_V2, the icon is "<map
                                            // value>_default.ico" in the domain folder. For
                                            // example, the value "calc" gives "calc_default.ico".
                                            // int.Parse throws on a non-numeric Tag, and the
                                            // per-row catch then logs it.
                                            shortCut.IconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\icon\{connectionInfo.ServerDomain}\{appNameMapByAppId[int.Parse(item.SubItems[0].Tag.ToString())].Value}_default.ico";

                                        }
                                        else
                                        {
                                            // A DCPE_V2 icon is the last path segment of the app's
                                            // image value with ".png" changed to ".ico". For
                                            // example, "img/app.png" becomes "app.ico".
                                            string icon64 = appNameMapByAppId[int.Parse(item.SubItems[0].Tag.ToString())].Value.Replace(".png", ".ico");
                                            icon64 = icon64.Substring(icon64.LastIndexOf("/") + 1);
                                            shortCut.IconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\icon\{connectionInfo.ServerDomain}\{icon64}";
                                        }
                                    }
                                }
                                else
                                {
                                    // App rows choose between the same two icon naming schemes by
                                    // IsDCPE_V2.
                                    if (!connectionInfo.IsDCPE_V2)
                                    {
                                        shortCut.IconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\icon\{connectionInfo.ServerDomain}\{appNameMapByAppId[int.Parse(item.SubItems[0].Tag.ToString())].Value}_default.ico";
                                    }
                                    else
                                    {
                                        string icon64 = appNameMapByAppId[int.Parse(item.SubItems[0].Tag.ToString())].Value.Replace(".png", ".ico");
                                        icon64 = icon64.Substring(icon64.LastIndexOf("/") + 1);
                                        shortCut.IconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\icon\{connectionInfo.ServerDomain}\{icon64}";
                                    }
                                }
                            }



                            // Save writes the .lnk file and replaces any existing file with the
                            // same name.
                            shortCut.Save();
                        }
                        catch (Exception e)
                        {
                            // The row text is logged with its leading space, and the loop goes on
                            // to the next checked row.
                            QuamevelLog.LogWrite(classType, QuamevelLog.Level.ERROR, $"{item.Text} 바로가기 생성 실패 : {e.Message}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This is reached when DeleteDesktopIcon throws. No shortcut is created in that
                // case.
                QuamevelLog.LogWrite(classType, QuamevelLog.Level.ERROR, $"CreateShortCut 오류 발생 : {e.Message}");
            }
        }

        /// <summary>
        /// Saving overwrites any existing file at shortCutPath. Failures are logged with the path
        /// and do not propagate.
        /// </summary>
        private void CreateShortCut(string shortCutPath, string targetPath, string arguments, string workingDirectory, string description, string iconLocation)
        {
            try
            {
                // Create the Shell
                IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();
                // Create a WshShortcut object for the shortcut.
                IWshRuntimeLibrary.IWshShortcut shortCut = shell.CreateShortcut(shortCutPath) as IWshRuntimeLibrary.IWshShortcut;

                shortCut.TargetPath = targetPath;
                shortCut.Arguments = arguments;

                shortCut.WorkingDirectory = workingDirectory;
                shortCut.Description = description;
                shortCut.IconLocation = iconLocation;

                shortCut.Save();
            }
            catch (Exception e)
            {
                // The log names the full path, so it shows exactly which .lnk could not be
                // written.
                QuamevelLog.LogWrite(classType, QuamevelLog.Level.ERROR, $"{shortCutPath} 바로가기 생성 실패 : {e.Message}");
            }
        }

        #region [ 이벤트 ]

        /// <summary>
        /// This is bound to the Create button panel, which the designer sets invisible.
        /// </summary>
        private void SyviDorImagePanel_IconCreate_Click(object sender, EventArgs e)
        {
            CreateShortCut();
        }

        private void imagePanel_Ok_Click(object sender, EventArgs e)
        {
            // Order matters here. CreateShortCut deletes every desktop shortcut whose second
            // argument is this ServerURL before rebuilding the checked ones, and that includes the
            // client shortcut, whose arguments are "login <ServerURL>". The client shortcut is
            // therefore recreated only after that call, and leaving the box unchecked means it
            // stays deleted.
            StartProgramAdd(checkBox_AutoStart.Checked);
            AutoLoginAdd(checkBox_AutoLogin.Checked);
            AutoRunAppAdd();
            CreateShortCut();
            GlobalTypeWrite();

            if (checkBox_ClientShortCut.Checked)
            {
                var rootPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                // For example, ServerDomain "corp" gives the same client shortcut file name that
                // GetDesktopIconList looks for when it decides whether to tick the box.
                string shortCutPath = $"{rootPath}\\D-Cloud Client({connectionInfo.ServerDomain}).lnk";

                string targetPath = $"{connectionInfo.SetupPath}\\SyviDorLink.exe";
                string arguments = $@"login {connectionInfo.ServerURL}";
                string workingDirectory = $@"{connectionInfo.SetupPath}";
                string description = "";
                //icon 위치
                string iconLocation = $@"{Library.ResourcesUtil.GetSystemDriveLabel()}:\Melralia\SyviDor\{connectionInfo.ServerDomain}\syvidor.ico";

                CreateShortCut(shortCutPath, targetPath, arguments, workingDirectory, description, iconLocation);
            }

            Close();

        }

        private void Close_Click(object sender, EventArgs e)
        {
            Close();
        }
        public delegate void LogOffEvent();
        /// <summary>
        /// This is raised by the log-off panel in the run-config tab, and subscribers decide what
        /// log-off does.
        /// </summary>
        public event LogOffEvent logOffEvent;
        private void SyviDorImagePanel_Logoff_Click(object sender, EventArgs e)
        {
            // It is invoked without a null check, so a handler must be attached before the panel
            // can be clicked.
            logOffEvent.Invoke();
        }

        /// <summary>
        /// Stores the press point in the coordinates of the control pressed. The title panel, title
        /// label and close button each share these handlers.
        /// </summary>
        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            mousePoint = new Point(e.X, e.Y);
        }

        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            // The form is dragged only while the left button is held.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The form moves by the distance the cursor has travelled since the press. For
                // example, a press at X 100 followed by a move to X 110 shifts the form 10 px
                // right.
                this.Location = new Point(this.Left - (this.mousePoint.X - e.X), this.Top - (this.mousePoint.Y - e.Y));
            }
        }

        /// <summary>
        /// Tab header clicks only route to TabClick with the matching tab.
        /// </summary>
        private void SyviDorImagePanel_RunConfigTab_Click(object sender, EventArgs e)
        {
            TabClick(TabType.RunConfig);
        }

        private void SyviDorImagePanel_ShortCutConfigTab_Click(object sender, EventArgs e)
        {
            TabClick(TabType.ShortcutConfig);
        }

        private void listView_ShortCutApp_SelectedIndexChanged(object source, ClickEventArgs e)
        {
        }

        /// <summary>
        /// Clicking a row flips its check, and the click is ignored when nothing is selected. The
        /// change is kept only in the list until OK runs CreateShortCut.
        /// </summary>
        private void listView_ShortCutApp_Click(object sender, EventArgs e)
        {
            if (listView_ShortCutApp.SelectedItems.Count == 0) return;
            GLItem item = listView_ShortCutApp.SelectedItems[0];
            item.SubItems[0].Checked = !item.SubItems[0].Checked;
            listView_ShortCutApp.Refresh();
        }

        /// <summary>
        /// Same toggle for the auto-run rows. Their state is saved only when OK calls
        /// AutoRunAppAdd.
        /// </summary>
        private void listView_RunAutoApp_Click(object sender, EventArgs e)
        {
            if (listView_RunAutoApp.SelectedItems.Count == 0) return;
            GLItem item = listView_RunAutoApp.SelectedItems[0];
            item.SubItems[0].Checked = !item.SubItems[0].Checked;
            listView_RunAutoApp.Refresh();
        }

        /// <summary>
        /// One value for each CheckBox and PictureBox pair that CheckBoxCheck can sync.
        /// </summary>
        enum CheckBoxType
        {
            AutoStart,
            AutoLogin,
            ClientShortCut,
            AutoDrive

        }

        /// <summary>
        /// Selects which header TabClick makes the active, taller one.
        /// </summary>
        enum TabType
        {
            RunConfig,
            ShortcutConfig
        }

        /// <summary>
        /// Each visible box is a PictureBox over a real CheckBox. This sets the picture from the
        /// CheckBox state, so it must run after every change to Checked.
        /// </summary>
        private void CheckBoxCheck(CheckBoxType checkBoxType)
        {
            switch (checkBoxType)
            {
                case CheckBoxType.AutoStart:
                    if (checkBox_AutoStart.Checked)
                    {
                        // Only two images are used, checked and unchecked. The designer's initial
                        // picture is replaced on the first sync.
                        pictureBox_AutoStart.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox_check;
                    }
                    else
                    {
                        pictureBox_AutoStart.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox;
                    }
                    break;
                case CheckBoxType.AutoLogin:
                    if (checkBox_AutoLogin.Checked)
                    {
                        pictureBox_AutoLogin.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox_check;

                    }
                    else
                    {
                        pictureBox_AutoLogin.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox;
                    }
                    break;
                case CheckBoxType.ClientShortCut:
                    // The client-shortcut pair is synced when the user changes it, and during the
                    // desktop scan when the client shortcut is found.
                    if (checkBox_ClientShortCut.Checked)
                    {
                        pictureBox_ClientShortCut.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox_check;
                    }
                    else
                    {
                        pictureBox_ClientShortCut.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox;
                    }
                    break;
                case CheckBoxType.AutoDrive:
                    if (checkBox_SyviDorDriveAutoRun.Checked)
                    {
                        pictureBox_SyviDorDriveAutoRun.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox_check;
                    }
                    else
                    {
                        pictureBox_SyviDorDriveAutoRun.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox;
                    }
                    break;
                // No defined enum value reaches this branch. Any other value leaves every picture
                // unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// A CheckBox toggles itself before raising Click, so the new state is already in place
        /// here.
        /// </summary>
        private void checkBox_AutoStart_Click(object sender, EventArgs e)
        {
            CheckBoxCheck(CheckBoxType.AutoStart);
        }

        private void pictureBox_AutoStart_Click(object sender, EventArgs e)
        {
            // The picture does not toggle anything, so it flips the CheckBox and then resyncs the
            // image.
            checkBox_AutoStart.Checked = !checkBox_AutoStart.Checked;
            CheckBoxCheck(CheckBoxType.AutoStart);
        }

        private void checkBox_AutoLogin_Click(object sender, EventArgs e)
        {
            CheckBoxCheck(CheckBoxType.AutoLogin);

        }

        private void pictureBox_AutoLogin_Click(object sender, EventArgs e)
        {
            checkBox_AutoLogin.Checked = !checkBox_AutoLogin.Checked;
            CheckBoxCheck(CheckBoxType.AutoLogin);
        }

        /// <summary>
        /// Same flip-then-sync pattern as AutoStart, for the client-shortcut pair.
        /// </summary>
        private void pictureBox_ClientShortCut_Click(object sender, EventArgs e)
        {
            checkBox_ClientShortCut.Checked = !checkBox_ClientShortCut.Checked;
            CheckBoxCheck(CheckBoxType.ClientShortCut);
        }

        private void checkBox_ClientShortCut_Click(object sender, EventArgs e)
        {
            CheckBoxCheck(CheckBoxType.ClientShortCut);
        }

        private void pictureBox_SyviDorDriveAutoRun_Click(object sender, EventArgs e)
        {
            checkBox_SyviDorDriveAutoRun.Checked = !checkBox_SyviDorDriveAutoRun.Checked;
            CheckBoxCheck(CheckBoxType.AutoDrive);
        }

        private void checkBox_SyviDorDriveAutoRun_Click(object sender, EventArgs e)
        {
            CheckBoxCheck(CheckBoxType.AutoDrive);
        }

        /// <summary>
        /// The pressed colour is darker than the resting (16,136,227) and hover (70,170,246)
        /// shades, and MouseLeave restores the resting one.
        /// </summary>
        private void SyviDorImagePanel_Ok_MouseDown(object sender, MouseEventArgs e)
        {
            SyviDorImagePanel_Ok.BackColor = Color.FromArgb(8, 118, 201);
            SyviDorImagePanel_Ok.ForeColor = Color.FromArgb(255, 255, 255);
        }

        private void SyviDorImagePanel_Ok_MouseHover(object sender, EventArgs e)
        {
            SyviDorImagePanel_Ok.BackColor = Color.FromArgb(70, 170, 246);
            SyviDorImagePanel_Ok.ForeColor = Color.FromArgb(224, 242, 255);

        }

        /// <summary>
        /// These restore the designer colours of the OK panel.
        /// </summary>
        private void SyviDorImagePanel_Ok_MouseLeave(object sender, EventArgs e)
        {
            SyviDorImagePanel_Ok.BackColor = Color.FromArgb(16, 136, 227);
            SyviDorImagePanel_Ok.ForeColor = Color.FromArgb(255, 255, 255);

        }

        /// <summary>
        /// Cancel uses the same press, hover and leave scheme in grey: 146 when pressed, 198 on
        /// hover and 173 at rest.
        /// </summary>
        private void SyviDorImagePanel_Cancel_MouseDown(object sender, MouseEventArgs e)
        {
            SyviDorImagePanel_Cancel.BackColor = Color.FromArgb(146, 146, 146);
            SyviDorImagePanel_Cancel.ForeColor = Color.FromArgb(255, 255, 255);
        }

        private void SyviDorImagePanel_Cancel_MouseHover(object sender, EventArgs e)
        {
            SyviDorImagePanel_Cancel.BackColor = Color.FromArgb(198, 198, 198);
            SyviDorImagePanel_Cancel.ForeColor = Color.FromArgb(242, 242, 242);
        }

        private void SyviDorImagePanel_Cancel_MouseLeave(object sender, EventArgs e)
        {
            SyviDorImagePanel_Cancel.BackColor = Color.FromArgb(173, 173, 173);
            SyviDorImagePanel_Cancel.ForeColor = Color.FromArgb(255, 255, 255);
        }

        /// <summary>
        /// The combo is owner-drawn with a fixed item height, so each item is painted here: the
        /// background from the selection state, then the text in dark grey.
        /// </summary>
        private void ComboBox_GlobalLanguage_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            // An index of -1 means there is no item to draw, so only the background is painted.
            if (e.Index >= 0)
            {
                Graphics g = e.Graphics;
                Brush backgroundBrush, textBrush;

                // Selected items get the system menu highlight and others the window colour. The
                // text colour stays the same in both cases.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    backgroundBrush = new SolidBrush(SystemColors.MenuHighlight);
                }
                else
                {
                    backgroundBrush = new SolidBrush(SystemColors.Window);
                }

                textBrush = new SolidBrush(Color.FromArgb(74, 74, 74));

                g.FillRectangle(backgroundBrush, e.Bounds);
                e.Graphics.DrawString(comboBox_GlobalLanguage.Items[e.Index].ToString(), e.Font, textBrush, e.Bounds.X, e.Bounds.Y + 3, StringFormat.GenericDefault);
                // Both brushes are created for each item and disposed right after drawing, so
                // repeated painting does not keep GDI objects.
                backgroundBrush.Dispose();
                textBrush.Dispose();

                e.DrawFocusRectangle();
            }
        }
        #endregion

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed when DEBUG is not
        /// defined, so it can only launch a debugger in debug builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugRun()
        {
            Debugger.Launch();
        }

        /// <summary>
        /// This stays null unless components are added to it, and Dispose checks for that before
        /// disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_Program_Run;
        private System.Windows.Forms.Label label_ShortCut_Setting;
        private System.Windows.Forms.Panel panel_ShortCutApp;
        /// <summary>
        /// Both app lists are QuamevelListView controls with one column. The Init_ methods fill
        /// them and enable check boxes on that column.
        /// </summary>
        private QuamevelListView listView_ShortCutApp;
        private System.Windows.Forms.Label label_RunAutoApp;
        private System.Windows.Forms.Panel panel_RunAutoApp;
        private QuamevelListView listView_RunAutoApp;
        private System.Windows.Forms.Panel panel_Master;
        private System.Windows.Forms.Panel panel_Body;
        private System.Windows.Forms.Panel panel_Title;
        private Zalvinor.Quamevel.Library.SyviDorImageButton imageButton_Close;
        private System.Windows.Forms.Label label_Title;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel imagePanel_RunConfigTab;
        private System.Windows.Forms.Panel panel_RunConfigBody;
        private System.Windows.Forms.Panel panel_RunConfigTab;
        private System.Windows.Forms.Panel panel_RunConfig;
        private System.Windows.Forms.Label label_SessionLogoff;
        private System.Windows.Forms.Label label_CloseSetting_Guide;
        private System.Windows.Forms.Label label_AutoLogin_Guide;
        private System.Windows.Forms.CheckBox checkBox_AutoLogin;
        private System.Windows.Forms.CheckBox checkBox_AutoStart;
        private System.Windows.Forms.Panel panel_ShortCutConfigTab;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel imagePanel_ShortCutConfigTab;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel SyviDorImagePanel_Ok;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel SyviDorImagePanel_Cancel;
        private System.Windows.Forms.PictureBox pictureBox_AutoStart;
        private System.Windows.Forms.PictureBox pictureBox_AutoLogin;
        private System.Windows.Forms.Panel panel_Logoff;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel imagePanel_Logoff;
        private System.Windows.Forms.Panel panel_Line;
        private System.Windows.Forms.Panel panel_RunAutoAppBody;
        private System.Windows.Forms.Panel panel_ShortCutConfigBody;
        private System.Windows.Forms.Panel panel_ShortCutAppBody;
        private System.Windows.Forms.Panel panel_ShortCutConfig;
        private System.Windows.Forms.Panel panel_IconCreate;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel imagePanel_IconCreate;
        private System.Windows.Forms.Panel panel_Bottom;
        private System.Windows.Forms.CheckBox checkBox_ClientShortCut;
        private System.Windows.Forms.PictureBox pictureBox_ClientShortCut;
        /// <summary>
        /// Owner-drawn list of four languages. GlobalTypeRead and GlobalTypeWrite both depend on
        /// the order of its items.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_GlobalLanguage;
        private System.Windows.Forms.Label label_Global;
        private System.Windows.Forms.Label label_GlobalType;
        private System.Windows.Forms.PictureBox pictureBox_SyviDorDriveAutoRun;
        private System.Windows.Forms.CheckBox checkBox_SyviDorDriveAutoRun;

        /// <summary>
        /// The components container is disposed only on an explicit Dispose, and the base Form then
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The language items here are ordered the same way as the index switch in GlobalTypeRead
        /// and GlobalTypeWrite, so both must change together.
        /// </summary>
        private void InitializeComponent()
        {
            GLColumn shortCutColumn = new GLColumn();
            GLColumn runAutoColumn = new GLColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_QuamevelTraySettings));
            this.listView_ShortCutApp = new QuamevelListView();
            this.label_RunAutoApp = new System.Windows.Forms.Label();
            this.panel_RunAutoApp = new System.Windows.Forms.Panel();
            this.panel_RunAutoAppBody = new System.Windows.Forms.Panel();
            this.listView_RunAutoApp = new QuamevelListView();
            this.label_Program_Run = new System.Windows.Forms.Label();
            this.label_ShortCut_Setting = new System.Windows.Forms.Label();
            this.panel_ShortCutApp = new System.Windows.Forms.Panel();
            this.panel_ShortCutAppBody = new System.Windows.Forms.Panel();
            this.panel_Master = new System.Windows.Forms.Panel();
            this.panel_Body = new System.Windows.Forms.Panel();
            this.panel_Bottom = new System.Windows.Forms.Panel();
            this.SyviDorImagePanel_Cancel = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.SyviDorImagePanel_Ok = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.panel_ShortCutConfigTab = new System.Windows.Forms.Panel();
            this.imagePanel_ShortCutConfigTab = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.panel_RunConfigTab = new System.Windows.Forms.Panel();
            this.imagePanel_RunConfigTab = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.panel_RunConfigBody = new System.Windows.Forms.Panel();
            this.panel_RunConfig = new System.Windows.Forms.Panel();
            this.label_GlobalType = new System.Windows.Forms.Label();
            this.comboBox_GlobalLanguage = new System.Windows.Forms.ComboBox();
            this.label_Global = new System.Windows.Forms.Label();
            this.pictureBox_AutoStart = new System.Windows.Forms.PictureBox();
            this.pictureBox_AutoLogin = new System.Windows.Forms.PictureBox();
            this.checkBox_AutoStart = new System.Windows.Forms.CheckBox();
            this.checkBox_AutoLogin = new System.Windows.Forms.CheckBox();
            this.label_AutoLogin_Guide = new System.Windows.Forms.Label();
            this.panel_Logoff = new System.Windows.Forms.Panel();
            this.imagePanel_Logoff = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.label_SessionLogoff = new System.Windows.Forms.Label();
            this.label_CloseSetting_Guide = new System.Windows.Forms.Label();
            this.panel_Line = new System.Windows.Forms.Panel();
            this.panel_ShortCutConfigBody = new System.Windows.Forms.Panel();
            this.panel_ShortCutConfig = new System.Windows.Forms.Panel();
            this.panel_IconCreate = new System.Windows.Forms.Panel();
            this.imagePanel_IconCreate = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.pictureBox_ClientShortCut = new System.Windows.Forms.PictureBox();
            this.checkBox_ClientShortCut = new System.Windows.Forms.CheckBox();
            this.panel_Title = new System.Windows.Forms.Panel();
            this.imageButton_Close = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.label_Title = new System.Windows.Forms.Label();
            this.pictureBox_SyviDorDriveAutoRun = new System.Windows.Forms.PictureBox();
            this.checkBox_SyviDorDriveAutoRun = new System.Windows.Forms.CheckBox();
            this.panel_RunAutoApp.SuspendLayout();
            this.panel_RunAutoAppBody.SuspendLayout();
            this.panel_ShortCutApp.SuspendLayout();
            this.panel_ShortCutAppBody.SuspendLayout();
            this.panel_Master.SuspendLayout();
            this.panel_Body.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_ShortCutConfigTab.SuspendLayout();
            this.panel_RunConfigTab.SuspendLayout();
            this.panel_RunConfigBody.SuspendLayout();
            this.panel_RunConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_AutoStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_AutoLogin)).BeginInit();
            this.panel_Logoff.SuspendLayout();
            this.panel_ShortCutConfigBody.SuspendLayout();
            this.panel_ShortCutConfig.SuspendLayout();
            this.panel_IconCreate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ClientShortCut)).BeginInit();
            this.panel_Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SyviDorDriveAutoRun)).BeginInit();
            this.SuspendLayout();

            this.listView_ShortCutApp.AllowColumnResize = false;
            this.listView_ShortCutApp.AllowMultiselect = true;
            this.listView_ShortCutApp.AlternateBackground = Color.Transparent;
            this.listView_ShortCutApp.AlternatingColors = true;
            this.listView_ShortCutApp.AutoHeight = false;
            this.listView_ShortCutApp.BackColor = SystemColors.ControlLightLight;
            this.listView_ShortCutApp.BackgroundImageLayout = ImageLayout.None;
            this.listView_ShortCutApp.BackgroundStretchToFit = true;
            shortCutColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
            shortCutColumn.CheckBoxes = false;
            shortCutColumn.ImageIndex = -1;
            shortCutColumn.Name = "application";
            shortCutColumn.NumericSort = false;
            shortCutColumn.Text = Zalvinor.Quamevel.Library.Properties.Resources.Application;
            shortCutColumn.TextAlignment = ContentAlignment.MiddleLeft;
            shortCutColumn.Width = 270;
            this.listView_ShortCutApp.Columns.AddRange(new GLColumn[] { shortCutColumn });
            this.listView_ShortCutApp.ControlStyle = GLControlStyles.SuperFlat;
            this.listView_ShortCutApp.FullRowSelect = true;
            this.listView_ShortCutApp.GridColor = Color.LightGray;
            this.listView_ShortCutApp.GridLines = GLGridLines.gridBoth;
            this.listView_ShortCutApp.GridLineStyle = GLGridLineStyles.gridNone;
            this.listView_ShortCutApp.GridTypes = GLGridTypes.gridAlways;
            this.listView_ShortCutApp.HeaderHeight = 0;
            this.listView_ShortCutApp.HeaderVisible = false;
            this.listView_ShortCutApp.HeaderWordWrap = false;
            this.listView_ShortCutApp.HotColumnTracking = true;
            this.listView_ShortCutApp.HotItemTracking = true;
            this.listView_ShortCutApp.HotTrackingColor = Color.FromArgb(19, 126, 218);
            this.listView_ShortCutApp.HoverEvents = false;
            this.listView_ShortCutApp.HoverTime = 1;
            this.listView_ShortCutApp.ImageList = null;
            this.listView_ShortCutApp.ItemHeight = 60;
            this.listView_ShortCutApp.ItemWordWrap = false;
            this.listView_ShortCutApp.Location = new Point(10, 0);
            this.listView_ShortCutApp.Name = "listView_ShortCutApp";
            this.listView_ShortCutApp.Selectable = false;
            this.listView_ShortCutApp.SelectedTextColor = Color.White;
            this.listView_ShortCutApp.SelectionColor = Color.DarkBlue;
            this.listView_ShortCutApp.ShowBorder = false;
            this.listView_ShortCutApp.ShowFocusRect = false;
            this.listView_ShortCutApp.Size = new System.Drawing.Size(405, 392);
            this.listView_ShortCutApp.SortType = SortTypes.MergeSort;
            this.listView_ShortCutApp.SuperFlatHeaderColor = Color.White;
            this.listView_ShortCutApp.TabIndex = 0;
            this.listView_ShortCutApp.Text = "glacialList1";
            this.listView_ShortCutApp.SelectedIndexChanged += new GlacialList.ClickedEventHandler(this.listView_ShortCutApp_SelectedIndexChanged);
            this.listView_ShortCutApp.Click += new EventHandler(this.listView_ShortCutApp_Click);

            this.label_RunAutoApp.AutoSize = true;
            this.label_RunAutoApp.Font = new Font("굴림", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.label_RunAutoApp.ForeColor = Color.FromArgb(74, 74, 74);
            this.label_RunAutoApp.Location = new Point(12, 202);
            this.label_RunAutoApp.Name = "label_RunAutoApp";
            this.label_RunAutoApp.Size = new System.Drawing.Size(318, 12);
            this.label_RunAutoApp.TabIndex = 9;
            this.label_RunAutoApp.Text = Zalvinor.Quamevel.Library.Properties.Resources.AutoRunProgram_Add;

            this.panel_RunAutoApp.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_RunAutoApp.Controls.Add(this.panel_RunAutoAppBody);
            this.panel_RunAutoApp.Location = new Point(12, 223);
            this.panel_RunAutoApp.Name = "panel_RunAutoApp";
            this.panel_RunAutoApp.Size = new System.Drawing.Size(417, 240);
            this.panel_RunAutoApp.TabIndex = 10;

            this.panel_RunAutoAppBody.BackColor = Color.White;
            this.panel_RunAutoAppBody.Controls.Add(this.listView_RunAutoApp);
            this.panel_RunAutoAppBody.Location = new Point(1, 1);
            this.panel_RunAutoAppBody.Name = "panel_RunAutoAppBody";
            this.panel_RunAutoAppBody.Size = new System.Drawing.Size(415, 238);
            this.panel_RunAutoAppBody.TabIndex = 1;

            this.listView_RunAutoApp.AllowColumnResize = false;
            this.listView_RunAutoApp.AllowMultiselect = true;
            this.listView_RunAutoApp.AlternateBackground = Color.Transparent;
            this.listView_RunAutoApp.AlternatingColors = true;
            this.listView_RunAutoApp.AutoHeight = false;
            this.listView_RunAutoApp.BackColor = SystemColors.ControlLightLight;
            this.listView_RunAutoApp.BackgroundImageLayout = ImageLayout.None;
            this.listView_RunAutoApp.BackgroundStretchToFit = true;
            runAutoColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
            runAutoColumn.CheckBoxes = false;
            runAutoColumn.ImageIndex = -1;
            runAutoColumn.Name = "application";
            runAutoColumn.NumericSort = false;
            runAutoColumn.Text = Zalvinor.Quamevel.Library.Properties.Resources.Application;
            runAutoColumn.TextAlignment = ContentAlignment.MiddleLeft;
            runAutoColumn.Width = 270;
            this.listView_RunAutoApp.Columns.AddRange(new GLColumn[] { runAutoColumn });
            this.listView_RunAutoApp.ControlStyle = GLControlStyles.SuperFlat;
            this.listView_RunAutoApp.FullRowSelect = true;
            this.listView_RunAutoApp.GridColor = Color.LightGray;
            this.listView_RunAutoApp.GridLines = GLGridLines.gridBoth;
            this.listView_RunAutoApp.GridLineStyle = GLGridLineStyles.gridNone;
            this.listView_RunAutoApp.GridTypes = GLGridTypes.gridAlways;
            this.listView_RunAutoApp.HeaderHeight = 0;
            this.listView_RunAutoApp.HeaderVisible = false;
            this.listView_RunAutoApp.HeaderWordWrap = false;
            this.listView_RunAutoApp.HotColumnTracking = true;
            this.listView_RunAutoApp.HotItemTracking = true;
            this.listView_RunAutoApp.HotTrackingColor = Color.FromArgb(19, 126, 218);
            this.listView_RunAutoApp.HoverEvents = false;
            this.listView_RunAutoApp.HoverTime = 1;
            this.listView_RunAutoApp.ImageList = null;
            this.listView_RunAutoApp.ItemHeight = 60;
            this.listView_RunAutoApp.ItemWordWrap = false;
            this.listView_RunAutoApp.Location = new Point(10, 0);
            this.listView_RunAutoApp.Name = "listView_RunAutoApp";
            this.listView_RunAutoApp.Selectable = true;
            this.listView_RunAutoApp.SelectedTextColor = Color.White;
            this.listView_RunAutoApp.SelectionColor = Color.DarkBlue;
            this.listView_RunAutoApp.ShowBorder = false;
            this.listView_RunAutoApp.ShowFocusRect = false;
            this.listView_RunAutoApp.Size = new System.Drawing.Size(405, 238);
            this.listView_RunAutoApp.SortType = SortTypes.MergeSort;
            this.listView_RunAutoApp.SuperFlatHeaderColor = Color.White;
            this.listView_RunAutoApp.TabIndex = 0;
            this.listView_RunAutoApp.Text = "glacialList1";
            this.listView_RunAutoApp.Click += new EventHandler(this.listView_RunAutoApp_Click);

            this.label_Program_Run.AutoSize = true;
            this.label_Program_Run.Font = new Font("굴림", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_Program_Run.ForeColor = Color.FromArgb(74, 74, 74);
            this.label_Program_Run.Location = new Point(12, 15);
            this.label_Program_Run.Name = "label_Program_Run";
            this.label_Program_Run.Size = new System.Drawing.Size(184, 12);
            this.label_Program_Run.TabIndex = 5;
            this.label_Program_Run.Text = Zalvinor.Quamevel.Library.Properties.Resources.SyviDorClient_Settings;

            this.label_ShortCut_Setting.AutoSize = true;
            this.label_ShortCut_Setting.Font = new Font("굴림", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_ShortCut_Setting.ForeColor = Color.FromArgb(74, 74, 74);
            this.label_ShortCut_Setting.Location = new Point(12, 15);
            this.label_ShortCut_Setting.Name = "label_ShortCut_Setting";
            this.label_ShortCut_Setting.Size = new System.Drawing.Size(158, 12);
            this.label_ShortCut_Setting.TabIndex = 3;
            this.label_ShortCut_Setting.Text = Zalvinor.Quamevel.Library.Properties.Resources.Shortcut_Create;

            this.panel_ShortCutApp.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_ShortCutApp.Controls.Add(this.panel_ShortCutAppBody);
            this.panel_ShortCutApp.Location = new Point(12, 66);
            this.panel_ShortCutApp.Name = "panel_ShortCutApp";
            this.panel_ShortCutApp.Size = new System.Drawing.Size(417, 394);
            this.panel_ShortCutApp.TabIndex = 4;

            this.panel_ShortCutAppBody.BackColor = Color.White;
            this.panel_ShortCutAppBody.Controls.Add(this.listView_ShortCutApp);
            this.panel_ShortCutAppBody.Location = new Point(1, 1);
            this.panel_ShortCutAppBody.Name = "panel_ShortCutAppBody";
            this.panel_ShortCutAppBody.Size = new System.Drawing.Size(415, 392);
            this.panel_ShortCutAppBody.TabIndex = 1;

            this.panel_Master.BackColor = Color.White;
            this.panel_Master.Controls.Add(this.panel_Body);
            this.panel_Master.Controls.Add(this.panel_Title);
            this.panel_Master.Location = new Point(1, 1);
            this.panel_Master.Name = "panel_Master";
            this.panel_Master.Size = new System.Drawing.Size(443, 594);
            this.panel_Master.TabIndex = 3;

            this.panel_Body.Controls.Add(this.panel_Bottom);
            this.panel_Body.Controls.Add(this.panel_ShortCutConfigTab);
            this.panel_Body.Controls.Add(this.panel_RunConfigTab);
            this.panel_Body.Controls.Add(this.panel_RunConfigBody);
            this.panel_Body.Controls.Add(this.panel_ShortCutConfigBody);
            this.panel_Body.Dock = DockStyle.Fill;
            this.panel_Body.Location = new Point(0, 33);
            this.panel_Body.Name = "panel_Body";
            this.panel_Body.Size = new System.Drawing.Size(443, 561);
            this.panel_Body.TabIndex = 0;

            this.panel_Bottom.BackColor = Color.FromArgb(249, 249, 249);
            this.panel_Bottom.Controls.Add(this.SyviDorImagePanel_Cancel);
            this.panel_Bottom.Controls.Add(this.SyviDorImagePanel_Ok);
            this.panel_Bottom.Dock = DockStyle.Bottom;
            this.panel_Bottom.Location = new Point(0, 513);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Size = new System.Drawing.Size(443, 48);
            this.panel_Bottom.TabIndex = 4;

            this.SyviDorImagePanel_Cancel.BackColor = Color.FromArgb(173, 173, 173);
            this.SyviDorImagePanel_Cancel.Cursor = Cursors.Hand;
            this.SyviDorImagePanel_Cancel.Font = new Font("굴림", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(129)));
            this.SyviDorImagePanel_Cancel.ForeColor = Color.White;
            this.SyviDorImagePanel_Cancel.Location = new Point(224, 10);
            this.SyviDorImagePanel_Cancel.Name = "SyviDorImagePanel_Cancle";
            this.SyviDorImagePanel_Cancel.Size = new System.Drawing.Size(52, 28);
            this.SyviDorImagePanel_Cancel.TabIndex = 3;
            this.SyviDorImagePanel_Cancel.Text = Zalvinor.Quamevel.Library.Properties.Resources.VDI_Cancel;
            this.SyviDorImagePanel_Cancel.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.Center;
            this.SyviDorImagePanel_Cancel.Click += new EventHandler(this.Close_Click);
            this.SyviDorImagePanel_Cancel.MouseDown += new MouseEventHandler(this.SyviDorImagePanel_Cancel_MouseDown);
            this.SyviDorImagePanel_Cancel.MouseLeave += new EventHandler(this.SyviDorImagePanel_Cancel_MouseLeave);
            this.SyviDorImagePanel_Cancel.MouseHover += new EventHandler(this.SyviDorImagePanel_Cancel_MouseHover);

            this.SyviDorImagePanel_Ok.BackColor = Color.FromArgb(16, 136, 227);
            this.SyviDorImagePanel_Ok.Cursor = Cursors.Hand;
            this.SyviDorImagePanel_Ok.Font = new Font("굴림", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(129)));
            this.SyviDorImagePanel_Ok.ForeColor = Color.White;
            this.SyviDorImagePanel_Ok.Location = new Point(166, 10);
            this.SyviDorImagePanel_Ok.Name = "SyviDorImagePanel_Ok";
            this.SyviDorImagePanel_Ok.Size = new System.Drawing.Size(52, 28);
            this.SyviDorImagePanel_Ok.TabIndex = 0;
            this.SyviDorImagePanel_Ok.Text = Zalvinor.Quamevel.Library.Properties.Resources.VDI_OK;
            this.SyviDorImagePanel_Ok.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.Center;
            this.SyviDorImagePanel_Ok.Click += new EventHandler(this.imagePanel_Ok_Click);
            this.SyviDorImagePanel_Ok.MouseDown += new MouseEventHandler(this.SyviDorImagePanel_Ok_MouseDown);
            this.SyviDorImagePanel_Ok.MouseLeave += new EventHandler(this.SyviDorImagePanel_Ok_MouseLeave);
            this.SyviDorImagePanel_Ok.MouseHover += new EventHandler(this.SyviDorImagePanel_Ok_MouseHover);

            this.panel_ShortCutConfigTab.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_ShortCutConfigTab.Controls.Add(this.imagePanel_ShortCutConfigTab);
            this.panel_ShortCutConfigTab.Location = new Point(109, 7);
            this.panel_ShortCutConfigTab.Name = "panel_ShortCutConfigTab";
            this.panel_ShortCutConfigTab.Size = new System.Drawing.Size(128, 34);
            this.panel_ShortCutConfigTab.TabIndex = 1;

            this.imagePanel_ShortCutConfigTab.BackColor = Color.White;
            this.imagePanel_ShortCutConfigTab.Cursor = Cursors.Hand;
            this.imagePanel_ShortCutConfigTab.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.imagePanel_ShortCutConfigTab.ForeColor = Color.FromArgb(74, 74, 74);
            this.imagePanel_ShortCutConfigTab.Location = new Point(1, 1);
            this.imagePanel_ShortCutConfigTab.Name = "imagePanel_ShortCutConfigTab";
            this.imagePanel_ShortCutConfigTab.Size = new System.Drawing.Size(126, 32);
            this.imagePanel_ShortCutConfigTab.TabIndex = 0;
            this.imagePanel_ShortCutConfigTab.Text = Zalvinor.Quamevel.Library.Properties.Resources.Shortcut_Settings;
            this.imagePanel_ShortCutConfigTab.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.Center;
            this.imagePanel_ShortCutConfigTab.Click += new EventHandler(this.SyviDorImagePanel_ShortCutConfigTab_Click);

            this.panel_RunConfigTab.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_RunConfigTab.Controls.Add(this.imagePanel_RunConfigTab);
            this.panel_RunConfigTab.Location = new Point(12, 7);
            this.panel_RunConfigTab.Name = "panel_RunConfigTab";
            this.panel_RunConfigTab.Size = new System.Drawing.Size(98, 34);
            this.panel_RunConfigTab.TabIndex = 0;

            this.imagePanel_RunConfigTab.BackColor = Color.White;
            this.imagePanel_RunConfigTab.Cursor = Cursors.Hand;
            this.imagePanel_RunConfigTab.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.imagePanel_RunConfigTab.ForeColor = Color.FromArgb(74, 74, 74);
            this.imagePanel_RunConfigTab.Location = new Point(1, 1);
            this.imagePanel_RunConfigTab.Name = "imagePanel_RunConfigTab";
            this.imagePanel_RunConfigTab.Size = new System.Drawing.Size(96, 35);
            this.imagePanel_RunConfigTab.TabIndex = 0;
            this.imagePanel_RunConfigTab.Text = Zalvinor.Quamevel.Library.Properties.Resources.Run_Settings;
            this.imagePanel_RunConfigTab.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.Center;
            this.imagePanel_RunConfigTab.Click += new EventHandler(this.SyviDorImagePanel_RunConfigTab_Click);

            this.panel_RunConfigBody.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_RunConfigBody.Controls.Add(this.panel_RunConfig);
            this.panel_RunConfigBody.Location = new Point(0, 40);
            this.panel_RunConfigBody.Name = "panel_RunConfigBody";
            this.panel_RunConfigBody.Size = new System.Drawing.Size(443, 478);
            this.panel_RunConfigBody.TabIndex = 0;

            this.panel_RunConfig.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel_RunConfig.BackColor = Color.White;
            this.panel_RunConfig.Controls.Add(this.pictureBox_SyviDorDriveAutoRun);
            this.panel_RunConfig.Controls.Add(this.checkBox_SyviDorDriveAutoRun);
            this.panel_RunConfig.Controls.Add(this.label_GlobalType);
            this.panel_RunConfig.Controls.Add(this.comboBox_GlobalLanguage);
            this.panel_RunConfig.Controls.Add(this.label_Global);
            this.panel_RunConfig.Controls.Add(this.pictureBox_AutoStart);
            this.panel_RunConfig.Controls.Add(this.pictureBox_AutoLogin);
            this.panel_RunConfig.Controls.Add(this.label_Program_Run);
            this.panel_RunConfig.Controls.Add(this.checkBox_AutoStart);
            this.panel_RunConfig.Controls.Add(this.checkBox_AutoLogin);
            this.panel_RunConfig.Controls.Add(this.label_AutoLogin_Guide);
            this.panel_RunConfig.Controls.Add(this.panel_Logoff);
            this.panel_RunConfig.Controls.Add(this.label_SessionLogoff);
            this.panel_RunConfig.Controls.Add(this.label_CloseSetting_Guide);
            this.panel_RunConfig.Controls.Add(this.panel_Line);
            this.panel_RunConfig.Controls.Add(this.label_RunAutoApp);
            this.panel_RunConfig.Controls.Add(this.panel_RunAutoApp);
            this.panel_RunConfig.Location = new Point(0, 1);
            this.panel_RunConfig.Name = "panel_RunConfig";
            this.panel_RunConfig.Size = new System.Drawing.Size(443, 478);
            this.panel_RunConfig.TabIndex = 0;

            this.label_GlobalType.AutoSize = true;
            this.label_GlobalType.Font = new Font("굴림", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_GlobalType.ForeColor = Color.FromArgb(141, 141, 141);
            this.label_GlobalType.Location = new Point(184, 158);
            this.label_GlobalType.Name = "label_GlobalType";
            this.label_GlobalType.Size = new System.Drawing.Size(148, 11);
            this.label_GlobalType.TabIndex = 20;
            this.label_GlobalType.Text = Zalvinor.Quamevel.Library.Properties.Resources.Apply_Next_Login;

            this.comboBox_GlobalLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_GlobalLanguage.ForeColor = Color.FromArgb(74, 74, 74);
            this.comboBox_GlobalLanguage.FormattingEnabled = true;
            this.comboBox_GlobalLanguage.Items.AddRange(new object[] {
            "한국어",
            "English",
            "汉语",
            "日本語"});
            this.comboBox_GlobalLanguage.Location = new Point(76, 152);
            this.comboBox_GlobalLanguage.Name = "comboBox_GlobalLaguage";
            this.comboBox_GlobalLanguage.Size = new System.Drawing.Size(95, 22);
            this.comboBox_GlobalLanguage.TabIndex = 19;
            this.comboBox_GlobalLanguage.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBox_GlobalLanguage.DrawItem += new DrawItemEventHandler(this.ComboBox_GlobalLanguage_DrawItem);

            this.label_Global.AutoSize = true;
            this.label_Global.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_Global.ForeColor = Color.FromArgb(74, 74, 74);
            this.label_Global.Location = new Point(12, 157);
            this.label_Global.Name = "label_Global";
            this.label_Global.Size = new System.Drawing.Size(29, 12);
            this.label_Global.TabIndex = 18;
            this.label_Global.Text = Zalvinor.Quamevel.Library.Properties.Resources.Language;

            this.pictureBox_AutoStart.Cursor = Cursors.Hand;
            this.pictureBox_AutoStart.Image = ((Image)(resources.GetObject("pictureBox_AutoStart.Image")));
            this.pictureBox_AutoStart.Location = new Point(12, 40);
            this.pictureBox_AutoStart.Name = "pictureBox_AutoStart";
            this.pictureBox_AutoStart.Size = new System.Drawing.Size(13, 13);
            this.pictureBox_AutoStart.TabIndex = 14;
            this.pictureBox_AutoStart.TabStop = false;
            this.pictureBox_AutoStart.Click += new EventHandler(this.pictureBox_AutoStart_Click);

            this.pictureBox_AutoLogin.Cursor = Cursors.Hand;
            this.pictureBox_AutoLogin.Image = ((Image)(resources.GetObject("pictureBox_AutoLogin.Image")));
            this.pictureBox_AutoLogin.Location = new Point(12, 68);
            this.pictureBox_AutoLogin.Name = "pictureBox_AutoLogin";
            this.pictureBox_AutoLogin.Size = new System.Drawing.Size(13, 13);
            this.pictureBox_AutoLogin.TabIndex = 15;
            this.pictureBox_AutoLogin.TabStop = false;
            this.pictureBox_AutoLogin.Click += new EventHandler(this.pictureBox_AutoLogin_Click);

            this.checkBox_AutoStart.AutoSize = true;
            this.checkBox_AutoStart.CheckAlign = ContentAlignment.TopLeft;
            this.checkBox_AutoStart.Cursor = Cursors.Hand;
            this.checkBox_AutoStart.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.checkBox_AutoStart.ForeColor = Color.FromArgb(74, 74, 74);
            this.checkBox_AutoStart.Location = new Point(12, 38);
            this.checkBox_AutoStart.Name = "checkBox_AutoStart";
            this.checkBox_AutoStart.Size = new System.Drawing.Size(220, 16);
            this.checkBox_AutoStart.TabIndex = 0;
            this.checkBox_AutoStart.Text = Zalvinor.Quamevel.Library.Properties.Resources.AutoRun_Add;
            this.checkBox_AutoStart.UseVisualStyleBackColor = false;
            this.checkBox_AutoStart.Click += new EventHandler(this.checkBox_AutoStart_Click);

            this.checkBox_AutoLogin.AutoSize = true;
            this.checkBox_AutoLogin.CheckAlign = ContentAlignment.TopLeft;
            this.checkBox_AutoLogin.Cursor = Cursors.Hand;
            this.checkBox_AutoLogin.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.checkBox_AutoLogin.ForeColor = Color.FromArgb(74, 74, 74);
            this.checkBox_AutoLogin.Location = new Point(12, 66);
            this.checkBox_AutoLogin.Name = "checkBox_AutoLogin";
            this.checkBox_AutoLogin.Size = new System.Drawing.Size(196, 16);
            this.checkBox_AutoLogin.TabIndex = 1;
            this.checkBox_AutoLogin.Text = Zalvinor.Quamevel.Library.Properties.Resources.AutoLogin_Add;
            this.checkBox_AutoLogin.UseVisualStyleBackColor = true;
            this.checkBox_AutoLogin.Click += new EventHandler(this.checkBox_AutoLogin_Click);

            this.label_AutoLogin_Guide.AutoSize = true;
            this.label_AutoLogin_Guide.Font = new Font("굴림", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_AutoLogin_Guide.ForeColor = Color.FromArgb(141, 141, 141);
            this.label_AutoLogin_Guide.Location = new Point(12, 88);
            this.label_AutoLogin_Guide.Name = "label_AutoLogin_Guid";
            this.label_AutoLogin_Guide.Size = new System.Drawing.Size(148, 11);
            this.label_AutoLogin_Guide.TabIndex = 2;
            this.label_AutoLogin_Guide.Text = Zalvinor.Quamevel.Library.Properties.Resources.Apply_Next_Login;

            this.panel_Logoff.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_Logoff.Controls.Add(this.imagePanel_Logoff);
            this.panel_Logoff.Location = new Point(176, 107);
            this.panel_Logoff.Name = "panel_Logoff";
            this.panel_Logoff.Size = new System.Drawing.Size(48, 18);
            this.panel_Logoff.TabIndex = 16;

            this.imagePanel_Logoff.BackColor = Color.White;
            this.imagePanel_Logoff.Cursor = Cursors.Hand;
            this.imagePanel_Logoff.Font = new Font("굴림", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.imagePanel_Logoff.ForeColor = Color.FromArgb(5, 141, 245);
            this.imagePanel_Logoff.Location = new Point(1, 1);
            this.imagePanel_Logoff.Name = "imagePanel_Logoff";
            this.imagePanel_Logoff.Size = new System.Drawing.Size(46, 16);
            this.imagePanel_Logoff.TabIndex = 0;
            this.imagePanel_Logoff.Text = Zalvinor.Quamevel.Library.Properties.Resources.Init;
            this.imagePanel_Logoff.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.Center;
            this.imagePanel_Logoff.Click += new EventHandler(this.SyviDorImagePanel_Logoff_Click);

            this.label_SessionLogoff.AutoSize = true;
            this.label_SessionLogoff.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_SessionLogoff.ForeColor = Color.FromArgb(74, 74, 74);
            this.label_SessionLogoff.Location = new Point(12, 111);
            this.label_SessionLogoff.Name = "label_SessionLogoff";
            this.label_SessionLogoff.Size = new System.Drawing.Size(152, 12);
            this.label_SessionLogoff.TabIndex = 5;
            this.label_SessionLogoff.Text = Zalvinor.Quamevel.Library.Properties.Resources.SyviDorClient_Logoff;

            this.label_CloseSetting_Guide.AutoSize = true;
            this.label_CloseSetting_Guide.Font = new Font("굴림", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_CloseSetting_Guide.ForeColor = Color.FromArgb(141, 141, 141);
            this.label_CloseSetting_Guide.Location = new Point(12, 133);
            this.label_CloseSetting_Guide.Name = "label_CloseSetting_Guid";
            this.label_CloseSetting_Guide.Size = new System.Drawing.Size(318, 11);
            this.label_CloseSetting_Guide.TabIndex = 4;
            this.label_CloseSetting_Guide.Text = Zalvinor.Quamevel.Library.Properties.Resources.All_Program_Close;

            this.panel_Line.BackColor = Color.FromArgb(234, 234, 234);
            this.panel_Line.Location = new Point(0, 181);
            this.panel_Line.Name = "panel_Line";
            this.panel_Line.Size = new System.Drawing.Size(443, 1);
            this.panel_Line.TabIndex = 17;

            this.panel_ShortCutConfigBody.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_ShortCutConfigBody.Controls.Add(this.panel_ShortCutConfig);
            this.panel_ShortCutConfigBody.Location = new Point(0, 40);
            this.panel_ShortCutConfigBody.Name = "panel_ShortCutConfigBody";
            this.panel_ShortCutConfigBody.Size = new System.Drawing.Size(443, 478);
            this.panel_ShortCutConfigBody.TabIndex = 1;

            this.panel_ShortCutConfig.BackColor = Color.White;
            this.panel_ShortCutConfig.Controls.Add(this.panel_IconCreate);
            this.panel_ShortCutConfig.Controls.Add(this.label_ShortCut_Setting);
            this.panel_ShortCutConfig.Controls.Add(this.pictureBox_ClientShortCut);
            this.panel_ShortCutConfig.Controls.Add(this.checkBox_ClientShortCut);
            this.panel_ShortCutConfig.Controls.Add(this.panel_ShortCutApp);
            this.panel_ShortCutConfig.Location = new Point(0, 1);
            this.panel_ShortCutConfig.Name = "panel_ShortCutConfig";
            this.panel_ShortCutConfig.Size = new System.Drawing.Size(443, 489);
            this.panel_ShortCutConfig.TabIndex = 5;

            this.panel_IconCreate.BackColor = Color.FromArgb(201, 202, 201);
            this.panel_IconCreate.Controls.Add(this.imagePanel_IconCreate);
            this.panel_IconCreate.Location = new Point(369, 11);
            this.panel_IconCreate.Name = "panel_IconCreate";
            this.panel_IconCreate.Size = new System.Drawing.Size(60, 24);
            this.panel_IconCreate.TabIndex = 17;
            this.panel_IconCreate.Visible = false;

            this.imagePanel_IconCreate.BackColor = Color.White;
            this.imagePanel_IconCreate.Cursor = Cursors.Hand;
            this.imagePanel_IconCreate.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.imagePanel_IconCreate.ForeColor = Color.FromArgb(74, 74, 74);
            this.imagePanel_IconCreate.Location = new Point(1, 1);
            this.imagePanel_IconCreate.Name = "imagePanel_IconCreate";
            this.imagePanel_IconCreate.Size = new System.Drawing.Size(58, 22);
            this.imagePanel_IconCreate.TabIndex = 0;
            this.imagePanel_IconCreate.Text = Zalvinor.Quamevel.Library.Properties.Resources.Create;
            this.imagePanel_IconCreate.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.Center;
            this.imagePanel_IconCreate.Click += new EventHandler(this.SyviDorImagePanel_IconCreate_Click);

            this.pictureBox_ClientShortCut.Cursor = Cursors.Hand;
            this.pictureBox_ClientShortCut.Image = ((Image)(resources.GetObject("pictureBox_ClientShortCut.Image")));
            this.pictureBox_ClientShortCut.Location = new Point(12, 40);
            this.pictureBox_ClientShortCut.Name = "pictureBox_ClientShortCut";
            this.pictureBox_ClientShortCut.Size = new System.Drawing.Size(13, 13);
            this.pictureBox_ClientShortCut.TabIndex = 18;
            this.pictureBox_ClientShortCut.TabStop = false;
            this.pictureBox_ClientShortCut.Click += new EventHandler(this.pictureBox_ClientShortCut_Click);

            this.checkBox_ClientShortCut.AutoSize = true;
            this.checkBox_ClientShortCut.CheckAlign = ContentAlignment.TopLeft;
            this.checkBox_ClientShortCut.Cursor = Cursors.Hand;
            this.checkBox_ClientShortCut.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.checkBox_ClientShortCut.ForeColor = Color.FromArgb(74, 74, 74);
            this.checkBox_ClientShortCut.Location = new Point(12, 38);
            this.checkBox_ClientShortCut.Name = "checkBox_ClientShortCut";
            this.checkBox_ClientShortCut.Size = new System.Drawing.Size(211, 16);
            this.checkBox_ClientShortCut.TabIndex = 2;
            this.checkBox_ClientShortCut.Text = Zalvinor.Quamevel.Library.Properties.Resources.SyviDorClient_Shortcut_Create;
            this.checkBox_ClientShortCut.UseVisualStyleBackColor = true;
            this.checkBox_ClientShortCut.Click += new EventHandler(this.checkBox_ClientShortCut_Click);

            this.panel_Title.BackColor = Color.FromArgb(19, 133, 219);
            this.panel_Title.Controls.Add(this.imageButton_Close);
            this.panel_Title.Controls.Add(this.label_Title);
            this.panel_Title.Dock = DockStyle.Top;
            this.panel_Title.Location = new Point(0, 0);
            this.panel_Title.Name = "panel_Title";
            this.panel_Title.Size = new System.Drawing.Size(443, 33);
            this.panel_Title.TabIndex = 0;
            this.panel_Title.MouseDown += new MouseEventHandler(this.Form_MouseDown);
            this.panel_Title.MouseMove += new MouseEventHandler(this.Form_MouseMove);

            this.imageButton_Close.Cursor = Cursors.Hand;
            this.imageButton_Close.DialogResult = DialogResult.None;
            this.imageButton_Close.DownImage = ((Image)(resources.GetObject("imageButton_Close.DownImage")));
            this.imageButton_Close.HoverImage = ((Image)(resources.GetObject("imageButton_Close.HoverImage")));
            this.imageButton_Close.Location = new Point(421, 9);
            this.imageButton_Close.Name = "imageButton_Close";
            this.imageButton_Close.NormalImage = ((Image)(resources.GetObject("imageButton_Close.NormalImage")));
            this.imageButton_Close.Size = new System.Drawing.Size(15, 15);
            this.imageButton_Close.TabIndex = 0;
            this.imageButton_Close.TabStop = false;
            this.imageButton_Close.Click += new EventHandler(this.Close_Click);
            this.imageButton_Close.MouseDown += new MouseEventHandler(this.Form_MouseDown);
            this.imageButton_Close.MouseMove += new MouseEventHandler(this.Form_MouseMove);

            this.label_Title.AutoSize = true;
            this.label_Title.Font = new Font("굴림", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(129)));
            this.label_Title.ForeColor = Color.White;
            this.label_Title.Location = new Point(12, 12);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(57, 12);
            this.label_Title.TabIndex = 0;
            this.label_Title.Text = Zalvinor.Quamevel.Library.Properties.Resources.Settings;
            this.label_Title.MouseDown += new MouseEventHandler(this.Form_MouseDown);
            this.label_Title.MouseMove += new MouseEventHandler(this.Form_MouseMove);

            this.pictureBox_SyviDorDriveAutoRun.Cursor = Cursors.Hand;
            this.pictureBox_SyviDorDriveAutoRun.Image = ((Image)(resources.GetObject("pictureBox_SyviDorDriveAutoRun.Image")));
            this.pictureBox_SyviDorDriveAutoRun.Location = new Point(224, 68);
            this.pictureBox_SyviDorDriveAutoRun.Name = "pictureBox_SyviDorDriveAutoRun";
            this.pictureBox_SyviDorDriveAutoRun.Size = new System.Drawing.Size(13, 13);
            this.pictureBox_SyviDorDriveAutoRun.TabIndex = 22;
            this.pictureBox_SyviDorDriveAutoRun.TabStop = false;
            this.pictureBox_SyviDorDriveAutoRun.Click += new EventHandler(this.pictureBox_SyviDorDriveAutoRun_Click);

            this.checkBox_SyviDorDriveAutoRun.AutoSize = true;
            this.checkBox_SyviDorDriveAutoRun.CheckAlign = ContentAlignment.TopLeft;
            this.checkBox_SyviDorDriveAutoRun.Cursor = Cursors.Hand;
            this.checkBox_SyviDorDriveAutoRun.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(129)));
            this.checkBox_SyviDorDriveAutoRun.ForeColor = Color.FromArgb(74, 74, 74);
            this.checkBox_SyviDorDriveAutoRun.Location = new Point(224, 66);
            this.checkBox_SyviDorDriveAutoRun.Name = "checkBox_SyviDorDriveAutoRun";
            this.checkBox_SyviDorDriveAutoRun.Size = new System.Drawing.Size(159, 16);
            this.checkBox_SyviDorDriveAutoRun.TabIndex = 21;
            this.checkBox_SyviDorDriveAutoRun.Text = Zalvinor.Quamevel.Library.Properties.Resources.Drive_AutoRun;
            this.checkBox_SyviDorDriveAutoRun.UseVisualStyleBackColor = true;
            this.checkBox_SyviDorDriveAutoRun.Click += new EventHandler(this.checkBox_SyviDorDriveAutoRun_Click);

            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(19, 133, 219);
            this.ClientSize = new System.Drawing.Size(445, 596);
            this.Controls.Add(this.panel_Master);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_SyviDorTraySettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Zalvinor.Quamevel.Library.Properties.Resources.Settings;
            this.panel_RunAutoApp.ResumeLayout(false);
            this.panel_RunAutoAppBody.ResumeLayout(false);
            this.panel_ShortCutApp.ResumeLayout(false);
            this.panel_ShortCutAppBody.ResumeLayout(false);
            this.panel_Master.ResumeLayout(false);
            this.panel_Body.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_ShortCutConfigTab.ResumeLayout(false);
            this.panel_RunConfigTab.ResumeLayout(false);
            this.panel_RunConfigBody.ResumeLayout(false);
            this.panel_RunConfig.ResumeLayout(false);
            this.panel_RunConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_AutoStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_AutoLogin)).EndInit();
            this.panel_Logoff.ResumeLayout(false);
            this.panel_ShortCutConfigBody.ResumeLayout(false);
            this.panel_ShortCutConfig.ResumeLayout(false);
            this.panel_ShortCutConfig.PerformLayout();
            this.panel_IconCreate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ClientShortCut)).EndInit();
            this.panel_Title.ResumeLayout(false);
            this.panel_Title.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SyviDorDriveAutoRun)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
