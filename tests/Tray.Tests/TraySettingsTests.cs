/*
 * Tests the tray settings form by calling its private click handlers through reflection, then
 * checking what was written to the per-user registry, the Run key and a temporary desktop folder.
 * Each test ticks controls and raises the Ok handler to save. It then builds a fresh form to check
 * that the saved state is read back. The constructor points the desktop at the temporary folder
 * and resets the ConnectionInfo lists. Dispose removes the settings key, the Run value and the
 * folder, so no test sees another's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using Xunit;
using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library.Classes;
using Zalvinor.Quamevel.ListView;
using Zalvinor.Quamevel.Tray;

public class TraySettingsTests : IDisposable
{
    /// <summary>
    /// Registry subkey holding the form's saved choices: Read looks values up under it, and Dispose
    /// removes the whole tree.
    /// </summary>
    const string Settings = @"Software\melralia\syvidor\localhost";
    const string Run = @"Software\Microsoft\Windows\CurrentVersion\Run";
    /// <summary>
    /// This URL is what the tests expect after "login" in the Run value and after "storage" in
    /// shortcut arguments, with its host, "localhost", in the shortcut file names.
    /// </summary>
    readonly ConnectionInfo info = ConnectionInfo.Instance("", "", "", "http://localhost:9/tray", "", "", "", "");
    /// <summary>
    /// xUnit creates a new class instance per test, so each test gets its own random empty folder.
    /// </summary>
    readonly string desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public TraySettingsTests()
    {
        // Mono's SpecialFolder.DesktopDirectory follows XDG_DESKTOP_DIR.
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
        // Empty app map and VDI list, so the forms show only their built-in rows unless a test
        // adds entries.
        info.AppNameMapByAppID = new Dictionary<int, KeyValuePair<string, string>>();
        info.VDIList = new VDIList();
    }

    public void Dispose()
    {
        // Passing false means a test that never saved leaves no key, and cleanup does not throw.
        Registry.CurrentUser.DeleteSubKeyTree(Settings, false);
        Registry.CurrentUser.OpenSubKey(Run, true)?.DeleteValue("SyviDorClient", false);
        Directory.Delete(desktop, true);
    }

    /// <summary>
    /// Searches nested controls too; indexing [0] throws if no control has that name.
    /// </summary>
    static T Get<T>(Form form, string name) where T : System.Windows.Forms.Control => (T)form.Controls.Find(name, true)[0];
    /// <summary>
    /// GetMethod returns null for a misspelled handler name, so a typo fails as a
    /// NullReferenceException rather than passing silently.
    /// </summary>
    static void Raise(Form form, string handler) => form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
    /// <summary>
    /// Yields null when either the key or the value is absent.
    /// </summary>
    static object Read(string name) => Registry.CurrentUser.OpenSubKey(Settings)?.GetValue(name);

    [Fact]
    public void AutoStartWritesTheRunValueOnOkAndDeletesItWhenUnticked()
    {
        var form = new Form_QuamevelTraySettings();
        // The Run value was cleared, so this single click ticks auto start.
        Raise(form, "pictureBox_AutoStart_Click");
        Raise(form, "imagePanel_Ok_Click");
        Assert.Equal("\"C:\\zalvinor\\Quamevel\\QuamevelRemoteApp\\SyviDorLink.exe\" login http://localhost:9/tray", Registry.CurrentUser.OpenSubKey(Run).GetValue("SyviDorClient"));

        // The new form reads the Run value back, so the box starts ticked and the next click
        // unticks it.
        form = new Form_QuamevelTraySettings();
        Assert.True(Get<CheckBox>(form, "checkBox_AutoStart").Checked);
        Raise(form, "pictureBox_AutoStart_Click");
        Raise(form, "imagePanel_Ok_Click");
        Assert.Null(Registry.CurrentUser.OpenSubKey(Run).GetValue("SyviDorClient"));
    }

    [Fact]
    public void AutoLoginIsSavedAndShownAgain()
    {
        var form = new Form_QuamevelTraySettings();
        Raise(form, "pictureBox_AutoLogin_Click");
        Raise(form, "imagePanel_Ok_Click");
        Assert.Equal("True", Read("AutoLogin"));
        Assert.True(Get<CheckBox>(new Form_QuamevelTraySettings(), "checkBox_AutoLogin").Checked);
    }

    [Fact]
    public void AutoRunListSavesStorageVdiByTagAndAppsAndTicksThemAgain()
    {
        info.VDIList = new VDIList { successFlag = true, vdiList = new List<Vdilist> { new Vdilist { VdiAlias = "PC", locationID = "7" } } };
        info.AppNameMapByAppID[5] = new KeyValuePair<string, string>("Mail", "mail");
        var form = new Form_QuamevelTraySettings();
        // Ticks every row: the built-in storage row, the VDI with locationID "7", and app 5.
        foreach (GLItem item in Get<GlacialList>(form, "listView_RunAutoApp").Items) item.SubItems[0].Checked = true;
        Raise(form, "imagePanel_Ok_Click");
        // Entries are joined with ';' in row order, and the VDI is saved by its locationID with a
        // "(VDI)" suffix.
        Assert.Equal(" Storage Explorer;7(VDI); Mail", Read("AutoRunAppList"));

        var rows = Get<GlacialList>(new Form_QuamevelTraySettings(), "listView_RunAutoApp").Items;
        Assert.Equal(3, rows.Count);
        Assert.All(rows, item => Assert.True(item.SubItems[0].Checked));
    }

    [Theory]
    [InlineData("listView_RunAutoApp", "listView_RunAutoApp_Click")]
    [InlineData("listView_ShortCutApp", "listView_ShortCutApp_Click")]
    public void ClickTogglesThePressedRowAndAClickBelowTheRowsChangesNothing(string list, string handler)
    {
        var form = new Form_QuamevelTraySettings();
        var rows = Get<GlacialList>(form, list);
        // Calls GlacialList's protected OnMouseDown at x=5 and the given y, then the form's
        // handler, as a real click would. y=1 hits the first row, and y=500 lies below all rows.
        Action<int> click = y => { typeof(GlacialList).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0) }); Raise(form, handler); };
        click(1);
        Assert.True(rows.Items[0].SubItems[0].Checked);
        click(500);
        Assert.True(rows.Items[0].SubItems[0].Checked);
    }

    [Fact]
    public void DesktopShortcutsAreCreatedOnOkAndDeletedWhenUnticked()
    {
        var form = new Form_QuamevelTraySettings();
        // Row 0 is the storage entry, saved as " Storage Explorer(localhost).lnk".
        Get<GlacialList>(form, "listView_ShortCutApp").Items[0].SubItems[0].Checked = true;
        // Ticking the client box as well adds "D-Cloud Client(localhost).lnk".
        Raise(form, "pictureBox_ClientShortCut_Click");
        Raise(form, "imagePanel_Ok_Click");
        // CreateShortcut on an existing path loads that .lnk, so its arguments and target can be
        // read.
        var storage = (IWshShortcut)new WshShellClass().CreateShortcut(Path.Combine(desktop, " Storage Explorer(localhost).lnk"));
        Assert.Equal("storage http://localhost:9/tray", storage.Arguments);
        Assert.Equal("C:\\zalvinor\\Quamevel\\QuamevelRemoteApp\\SyviDorLink.exe", storage.TargetPath);
        Assert.True(System.IO.File.Exists(Path.Combine(desktop, "D-Cloud Client(localhost).lnk")));

        form = new Form_QuamevelTraySettings();
        Assert.True(Get<GlacialList>(form, "listView_ShortCutApp").Items[0].SubItems[0].Checked);
        Assert.True(Get<CheckBox>(form, "checkBox_ClientShortCut").Checked);
        Get<GlacialList>(form, "listView_ShortCutApp").Items[0].SubItems[0].Checked = false;
        Raise(form, "pictureBox_ClientShortCut_Click");
        Raise(form, "imagePanel_Ok_Click");
        // Unticking both entries must delete both files, leaving the folder empty.
        Assert.Empty(Directory.GetFiles(desktop));
    }

    [Fact]
    public void LanguageChoiceIsSavedAsGlobalTypeAndSelectedAgain()
    {
        var form = new Form_QuamevelTraySettings();
        // Index 3 is expected to save as "ja-JP", and a new form must select index 3 again.
        Get<ComboBox>(form, "comboBox_GlobalLaguage").SelectedIndex = 3;
        Raise(form, "imagePanel_Ok_Click");
        Assert.Equal("ja-JP", Read("globalType"));
        Assert.Equal(3, Get<ComboBox>(new Form_QuamevelTraySettings(), "comboBox_GlobalLaguage").SelectedIndex);
    }

    [Fact]
    public void VersionScreenShowsTheRdpVersion()
    {
        // No mstscax.dll outside Windows: MSTSC_VersionCheck gives RDP10.
        Assert.Equal("v. 10.0", Get<Label>(new Form_Version("localhost"), "label_RDPVersion").Text);
    }
}
