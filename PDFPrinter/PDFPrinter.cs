/*
 * Waits for a PDF, named by the last quoted text on the command line, to be fully written, then
 * hands it either to pdfconv.exe, when the arguments contain the marker checked in Main, or to
 * gsprint.exe. Main joins the arguments into one string, and every later parser searches it by
 * character index. GsPrinter expands a "-complex {from~to:o,...}" list into one gsprint run per
 * page range, each with its own orientation switch. Settings reach the code lower-cased through
 * AppConfig, and each step is appended to a per-day log tagged with a per-run key.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using PDFPrinter.Properties;

namespace PDFPrinter
{
    internal static class Program
    {
        /// <summary>
        /// Any exception in either branch is caught below and only logged, so the process never
        /// ends on an unhandled exception.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                Log.Write("[일반] 프린트 작업 개시");
                if (args == null || args.Length == 0)
                {
                    Log.Write("[경고] 인자 전달 없음");
                    return;
                }
                // Each argument is added with a leading space, so the joined string starts with a
                // space. For example, ["-printer", "P", "x"] becomes " -printer P x".
                string arguments = string.Empty;
                foreach (string argument in args)
                {
                    arguments = arguments + " " + argument;
                }
                // The test ignores case, but Replace matches case exactly, so only this exact
                // spelling is rewritten to the double-space form.
                if (arguments.ToLower().IndexOf("main print sindoh 2022 rpcs") > -1)
                    arguments = arguments.Replace("Main print SINDOH 2022 RPCS", "Main print SINDOH  2022 RPCS");
                if (arguments.ToLower().IndexOf("velvolin") > -1)
                {
                    Log.Write("[VelvoLin] 인쇄요청으로 판단 >>");
                    string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pdfconv.exe");
                    Log.Write("[VelvoLin] PDFCONV.EXE 경로 : " + exePath);
                    if (!File.Exists(exePath))
                    {
                        Log.Write("[VelvoLin] PDFCONV.EXE 를 해당 경로 (" + exePath + ") 에서 찾을 수 없습니다.");
                        Log.Write("[VelvoLin] 프로그램 종료");
                        return;
                    }
                    else
                    {
                        // GetFileName takes the text between the last two quotes, so the file path
                        // has to be the last quoted item.
                        string fileName = Global.GetFileName(arguments);
                        int i = 0;
                        // The file is polled up to 30 times, one second apart, so the wait is at
                        // most about 30 seconds. The loop leaves early only when the file exists
                        // and passes IsSafetyDocument.
                        while (i < 30)
                        {
                            Thread.Sleep(1000);
                            if (File.Exists(fileName))//파일이 생성되었는지...
                            {
                                if (!Global.IsSafetyDocument(fileName))
                                {
                                    Log.Write("[경고] 파일 생성 미완료 (EOF) [" + (i + 1) + "] [" + fileName + "]");
                                }
                                else
                                {
                                    Log.Write("[일반] 파일 생성 완료 [" + fileName + "]");
                                    break;//파일이 생성되었다면 즉시 탈출~
                                }
                            }
                            else
                            {
                                Log.Write("[경고] 파일 생성 미완료 (NO FILE) [" + (i + 1) + "] [" + fileName + "]");
                            }
                            i++;
                        }
                        // This checks only that the file exists, so a file still marked incomplete
                        // after the timeout is still handed to the converter.
                        if (File.Exists(fileName))
                        {
                            // The converter is started hidden and not waited on. The program logs
                            // its exit right after the launch.
                            Process p = new Process();

                            p.StartInfo = new ProcessStartInfo(exePath, fileName);
                            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            p.Start();
                            Log.Write("[VelvoLin] 프로그램 종료");
                        }
                        else
                            Log.Write("[VelvoLin] 인쇄하지 못하고 프로그램 종료");
                        return;
                    }
                }
                else
                {
                    Log.Write("[일반] 전달 인자 [" + Environment.CommandLine + "]");
                    // If the WaitCount setting is not a number, the GsPrinter field initializer
                    // throws here, and the catch below only logs it.
                    IPrinter printer = new GsPrinter();
                    printer.OutPut(arguments);
                    // Only today's log is checked, and only after printing. Once it is larger than
                    // 1,024,000 bytes it is deleted, and the next run starts a new file.
                    if (File.Exists(Log.LOGFILE_PATH))
                    {
                        FileInfo fi = new FileInfo(Log.LOGFILE_PATH);
                        if (fi.Length > (1024 * 1000))
                            fi.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("[에러] 오류 처리 되지 않는 예외 발생 : " + ex.ToString());
            }
        }
    }

    public class Global
    {
        /// <summary>
        /// Reads the whole file and compares its last three bytes before any closing CR or LF
        /// bytes, taken from the end backwards, with "EOF". A file too short for that, or one the
        /// writer still holds locked, throws inside the try, returns false, and so keeps the
        /// caller polling.
        /// </summary>
        public static bool IsSafetyDocument(string fileName)
        {
            try
            {
                byte[] buff = File.ReadAllBytes(fileName);
                int last = buff.Length - 1;
                while (last > 0 && (buff[last] == 0x0a || buff[last] == 0x0d))
                    last--;
                byte end1 = buff[last];
                byte end2 = buff[last - 1];
                byte end3 = buff[last - 2];
                if (end1 == 0x46 && end2 == 0x4f && end3 == 0x45)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static string GetFileName(string argument)
        {
            // Example: for ` -printer "P1" "C:\a.pdf"`, to is the last quote and from is the quote
            // before it, giving C:\a.pdf. With no quote at all, to is -1 and the backward search
            // throws.
            int to = argument.LastIndexOf("\"");
            int from = argument.LastIndexOf("\"", to - 1);
            return argument.Substring(from+1, to - from -1);
        }
    }
    public class GsPrinter : IPrinter
    {
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetDefaultPrinter(StringBuilder pszBuffer, ref int size);

        /// <summary>
        /// Read once, when the object is built. The setting defaults to "30", which gives up to 30
        /// one-second polls in Print.
        /// </summary>
        private int WaitCount = int.Parse(AppConfig.GetValue("WaitCount"));

        private ComplexArgument[] GetComplexArgument(string arguments)
        {
            // Only the first "{" and the first "}" are used. Example: "{1~2:p,3~3:l}" gives From
            // 1, To 2, Portrait, and then From 3, To 3, Landscape.
            int from = arguments.ToLower().IndexOf("{");
            int to = arguments.ToLower().IndexOf("}");
            string complex = arguments.Substring(from + 1, to - from - 1);
            string[] parts = complex.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            ComplexArgument[] cas = new ComplexArgument[parts.Length];            
            for (int i = 0; i < parts.Length; i++)
            {
                cas[i] = new ComplexArgument();
                string part = parts[i];
                string[] args = part.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                // Only "l", in any case, means landscape. Every other orientation letter falls
                // back to portrait.
                cas[i].OrientationType = args[1].ToLower() == "l" ? OrientationType.Landscape : OrientationType.Portrait;
                string pars = args[0];
                // A missing "~" or a non-numeric bound throws here. OutPut catches it, so none of
                // the ranges is printed.
                string[] rangeArgs = pars.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
                cas[i].From = int.Parse(rangeArgs[0]);
                cas[i].To = int.Parse(rangeArgs[1]);
            }

            return cas;
        }
        private string GetComplexWithoutArgument(string arguments)
        {
            // The +2 skips the "}" and the one character after it, which is expected to be a
            // space. Everything before the brace is dropped, including "-complex"; a debug
            // "-query" prefix from OutPut is kept.
            int from = arguments.ToLower().IndexOf("}") + 2;
            return (arguments.StartsWith("-query ") ? "-query " : "") + arguments.Substring(from, arguments.Length - from);
        }
        public void OutPut(string arguments)
        {
            // AppConfig lower-cases the value, so "Debug" in the settings matches too.
            if (AppConfig.GetValue("ExecuteMode") == "debug")//디버그모드일 경우에만 Query를 명시해준다.
                arguments = "-query " + arguments;
            string fileName = Global.GetFileName(arguments);
            if (IsComplexDocument(arguments))
            {
                try
                {
                    ComplexArgument[] cas = GetComplexArgument(arguments);
                    // Each range becomes its own call, for example "-portrait -from 1 -to 2
                    // <rest>". Print then waits for the file and runs gsprint again for every
                    // range, one after another.
                    for (int i = 0; i < cas.Length; i++)
                    {
                        ComplexArgument ca = cas[i];
                        string complex = GetComplexWithoutArgument(arguments);
                        string restr = "-to " + ca.To + " " + complex;
                        restr = "-from " + ca.From + " " + restr;
                        string orientationArgument = ca.OrientationType != OrientationType.Landscape ? "-portrait " + restr : "-landscape " + restr;
                        Log.Write("[일반] 복합 문서의 변경된 인자는 다음과 같습니다. [" + orientationArgument + "]");
                        Print(orientationArgument);
                    }
                }
                catch (Exception ex)
                {
                    Log.Write("[에러] 복합 문서 인쇄에 실패하였습니다.");
                    Log.Write("[에러] " + ex.ToString());
                }
            }
            else
            {
                Print(arguments);
            }
        }
        private bool IsComplexDocument(string arguments)
        {
            if (arguments.ToLower().IndexOf("-complex") > -1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Whether the window is shown depends on a setting or on the exception list. The file wait
        /// is then repeated, and gsprint runs even if the file never passed the check.
        /// </summary>
        private void Print(string arguments)
        {
            try
            {
                Log.Write("# 2-9");
                string gspPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gsprint.exe");
                if (!File.Exists(gspPath))
                {
                    Log.Write("[경고] gsprint.exe 검색 불가 [" + gspPath + "]");
                    return;
                }
                ProcessStartInfo startInfo = new ProcessStartInfo();
                ExceptionPrinter ep = new ExceptionPrinter();
                // GetPrinterName runs on every call. If "-printer" or its quotes are missing, it
                // throws and the catch below logs it. ExceptionPrinter also rereads its file on
                // every call.
                if (AppConfig.GetValue("CompulsionShowUI") == "true" || ep.Contains(GetPrinterName(arguments).ToLower()))
                    startInfo.WindowStyle = ProcessWindowStyle.Normal;
                else
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                startInfo.FileName = gspPath;
                // Every "-colour " is replaced by a single space before the text is passed to
                // gsprint.
                startInfo.Arguments = arguments.Replace("-colour ", " ");

                string fileName = Global.GetFileName(arguments);
                for (int i = 0; i < WaitCount; i++)
                {
                    Thread.Sleep(1000);
                    if (File.Exists(fileName))//파일이 생성되었는지...
                    {
                        if (!Global.IsSafetyDocument(fileName))
                        {
                            Log.Write("[경고] 파일 생성 미완료 (EOF) [" + (i + 1) + "] [" + fileName + "]");
                        }
                        else
                        {
                            Log.Write("[일반] 파일 생성 완료 [" + fileName + "]");
                            break;//파일이 생성되었다면 즉시 탈출~
                        }
                    }
                    else
                    {
                        Log.Write("[경고] 파일 생성 미완료 (NO FILE) [" + (i + 1) + "] [" + fileName + "]");
                    }
                }
                Process gsp = System.Diagnostics.Process.Start(startInfo);
                // Waits at most 300,000 ms, which is five minutes. Afterwards gsprint is left
                // running and only the arguments are logged.
                gsp.WaitForExit(300000);
                Log.Write("[일반] 최종 출력 인자 [" + startInfo.Arguments + "]");
            }
            catch (Exception ex)
            {
                Log.Write("[에러] 인쇄 오류 발생 : \r\n\r\n" + ex.ToString());
            }
        }
        private string GetPrinterName(string argument)
        {
            // Checked first. The text "-noprinter" does not contain "-printer", so the two
            // branches never overlap.
            if (argument.ToLower().IndexOf("-noprinter") > -1)//default printer
            {
                //!-noprinter로 프린터 이름을 획득하는 기능
                StringBuilder dp;
                int size;
                // The buffer size is passed in characters. GetDefaultPrinter fails if the name
                // needs more than 256, and the empty string returned then is compared against the
                // exception list.
                dp = new StringBuilder(256);
                size = dp.Capacity;
                bool found = false;
                try { found = GetDefaultPrinter(dp, ref size); } catch (DllNotFoundException) { } // winspool.drv is absent on Linux: not found
                if (found)
                    return dp.ToString();
                else
                {
                    Log.Write("[경고] 기본 프린터 검색 실패");
                    return "";
                }
            }
            else
            {
                int from = argument.ToLower().IndexOf("-printer");
                from = argument.ToLower().IndexOf("\"", from);
                from++;
                int to = argument.ToLower().IndexOf("\"", from);
                return argument.Substring(from, to - from);
            }
        }
    }
    public class Log
    {
        /// <summary>
        /// Fixed when the type is first used, so a run that crosses midnight keeps writing to the
        /// earlier day's file.
        /// </summary>
        public static string LOGFILE_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFPrinter_" + DateTime.Now.ToString("yyyyMMdd") + ".log");

        private static string KEY_NAME = string.Empty;

        public static void Write(string message)
        {
            if (string.IsNullOrEmpty(KEY_NAME))
                KEY_NAME = DateTime.Now.ToString("ssfff");
            // Each call opens, appends to and closes the file, so nothing is lost if the process
            // ends abruptly.
            File.AppendAllText(LOGFILE_PATH, string.Format("[{0}] [KEY{1}] - {2}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), KEY_NAME, message));
        }
    }
    public class AppConfig
    {
        /// <summary>
        /// An unknown key throws. Values come back lower-cased, which is why callers compare them
        /// with lower-case literals.
        /// </summary>
        public static string GetValue(string key)
        {
            return Settings.Default[key].ToString().ToLower();
        }
    }
    /// <summary>
    /// Printer names, one per line, whose gsprint window is always shown.
    /// </summary>
    public class ExceptionPrinter : Collection<string>
    {
        public ExceptionPrinter()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionPrinter.txt");
            if (File.Exists(path))
            {
                // Lines are stored lower-cased and not trimmed, so only an exact match to the
                // lower-cased printer name counts. A blank line matches the empty name returned
                // when the default printer lookup fails.
                string[] printers = File.ReadAllLines(path);
                if (printers != null && printers.Length > 0)
                {
                    foreach (string printer in printers)
                    {
                        this.Add(printer.ToLower());
                    }
                }
            }
        }
    }

    public interface IPrinter
    {
        void OutPut(string arguments);
    }

    public enum PrinterType
    {
        GsPrint,
        AcrobatReader
    }
    /// <summary>
    /// Chooses between the -portrait and -landscape switches passed to gsprint.
    /// </summary>
    public enum OrientationType
    {
        Portrait,
        Landscape
    }
    /// <summary>
    /// One parsed "from~to:o" entry. From and To are passed to gsprint as they are, without any
    /// range check.
    /// </summary>
    public class ComplexArgument
    {
        public int From = 0;
        public int To = 0;
        public OrientationType OrientationType = OrientationType.Portrait;
    }
}
namespace PDFPrinter.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The ResourceManager is created the first time it is needed and then reused.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PDFPrinter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Null unless set. ResourceManager then uses the current UI culture.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
namespace PDFPrinter.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// The shared instance is wrapped by Synchronized, so settings access through it is
        /// thread-safe.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        #region 응용 프로그램 범위 설정
        /// <summary>
        /// Application-scoped, so it is read-only at run time. It defaults to "Release", which
        /// AppConfig turns into "release" and which is not the debug mode.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Release")]
        public string ExecuteMode
        {
            get
            {
                return ((string)(this["ExecuteMode"]));
            }
        }
        #endregion
        #region 사용자 범위 설정

        /// <summary>
        /// User-scoped settings are stored per user. They are kept as strings: "true" forces the
        /// gsprint window to show, and WaitCount must parse as an integer.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string CompulsionShowUI
        {
            get
            {
                return ((string)(this["CompulsionShowUI"]));
            }
            set
            {
                this["CompulsionShowUI"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public string WaitCount
        {
            get
            {
                return ((string)(this["WaitCount"]));
            }
            set
            {
                this["WaitCount"] = value;
            }
        }
        #endregion
    }
}
