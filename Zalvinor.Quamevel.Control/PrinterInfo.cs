/*
 * Builds an INI-style text report of the machine and its installed printers. A [Common] section
 * holds the machine name, local IP, system directory and system drive. Each usable printer then
 * gets its own section with its port, whether it is the default, and its paper sizes in
 * millimetres plus their raw kind numbers. Each printer is queried on its own worker thread
 * through the Win32 spooler calls, while the calling thread polls a shared completion flag and
 * aborts the worker once it is done or after a long wait. The worker and the caller share printNM,
 * printerInfo, resPrint and printInfoText, so only one printer is processed at a time under
 * lockThis.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Zalvinor.Quamevel.Library;

namespace Zalvinor.Quamevel.Control
{
    class PrinterInfo
    {
        /// <summary>
        /// Name of the printer currently being processed; the worker thread reads it, and every
        /// error log includes it.
        /// </summary>
        string printNM = string.Empty;

        ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        private readonly object lockThis = new object();

        /// <summary>
        /// OpenPrinter, GetPrinter and ClosePrinter are the Windows spooler functions exported by
        /// winspool.drv. SetLastError lets Marshal.GetLastWin32Error read their failure codes.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPTStr)] string printerName, out IntPtr printerHandle, PrinterDefaults printerDefaults);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetPrinter(IntPtr printerHandle, int level, IntPtr printerData, int bufferSize, ref int printerDataSize);

        [DllImport("winspool.drv", CharSet = CharSet.Auto)]
        public static extern bool ClosePrinter(IntPtr printerHandle);


        /// <summary>
        /// GetPrinterProperty passes this all zero, so no data type, device mode or access is
        /// requested explicitly.
        /// </summary>
        public struct PrinterDefaults
        {
            public IntPtr pDatatype;
            public IntPtr pDevMode;
            public int DesiredAccess;
        }

        /// <summary>
        /// Sequential layout that mirrors the Win32 PRINTER_INFO_2 structure GetPrinter returns at
        /// level 2. Marshal.PtrToStructure copies fields by position, so their order and types must
        /// stay as they are.
        /// </summary>
        public struct PrinterInfo2
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string ServerName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string PrinterName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string ShareName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string PortName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DriverName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Comment;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Location;
            public IntPtr DevMode;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string SepFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string PrintProcessor;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Datatype;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Parameters;
            public IntPtr SecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint Jobs;
            public uint AveragePpm;
        }

        private PrinterInfo2 printerInfo;

        private const string PRINTER = "printer";

        /// <summary>
        /// Win32 printer status bit flags. GetPrintProperty compares Status against some of them.
        /// </summary>
        private const int PRINTER_STATUS_BUSY = 0x00000200;
        private const int PRINTER_STATUS_DOOR_OPEN = 0x00400000;
        private const int PRINTER_STATUS_ERROR = 0x00000002;
        private const int PRINTER_STATUS_INITIALIZING = 0x00008000;
        private const int PRINTER_STATUS_IO_ACTIVE = 0x00000100;
        private const int PRINTER_STATUS_MANUAL_FEED = 0x00000020;
        private const int PRINTER_STATUS_NOT_AVAILABLE = 0x00001000;
        private const int PRINTER_STATUS_NO_TONER = 0x00040000;
        private const int PRINTER_STATUS_OFFLINE = 0x00000080;
        private const int PRINTER_STATUS_OUTPUT_BIN_FULL = 0x00000800;
        private const int PRINTER_STATUS_OUT_OF_MEMORY = 0x00200000;
        private const int PRINTER_STATUS_PAGE_PUNT = 0x00080000;
        private const int PRINTER_STATUS_PAPER_JAM = 0x00000008;
        private const int PRINTER_STATUS_PAPER_OUT = 0x00000010;
        private const int PRINTER_STATUS_PAPER_PROBLEM = 0x00000040;
        private const int PRINTER_STATUS_PAUSED = 0x00000001;
        private const int PRINTER_STATUS_PENDING_DELETION = 0x00000004;
        private const int PRINTER_STATUS_POWER_SAVE = 0x01000000;
        private const int PRINTER_STATUS_PRINTING = 0x00000400;
        private const int PRINTER_STATUS_PROCESSING = 0x00004000;
        private const int PRINTER_STATUS_SERVER_OFFLINE = 0x02000000;
        private const int PRINTER_STATUS_SERVER_UNKNOWN = 0x00800000;
        private const int PRINTER_STATUS_TONER_LOW = 0x00020000;
        private const int PRINTER_STATUS_USER_INTERVENTION = 0x00100000;
        private const int PRINTER_STATUS_WAITING = 0x00002000;
        private const int PRINTER_STATUS_WARMING_UP = 0x00010000;

        /// <summary>
        /// Accumulates the report. The worker thread appends printer sections to it, and it is
        /// recreated at the start of every GetPrinterInfo call.
        /// </summary>
        private StringBuilder printInfoText;
        /// <summary>
        /// The worker sets this to true on every exit path, and GetPrinterInfo polls it to learn
        /// that the current printer is done.
        /// </summary>
        private bool resPrint;
        System.Type classType;

        public string GetPrinterInfo()
        {
            classType = typeof(PrinterInfo);

            connectionInfo.quamevelLog.logger.Info("프린트 정보 가져오는 작업을 시작합니다.");
            connectionInfo.LogSystemSend("프린트 정보 가져오는 작업을 시작합니다.");
            printInfoText = new StringBuilder();

            try
            {
                PrinterInfo2 printerInfo2 = new PrinterInfo2();
                printerInfo2.Attributes = 0;
                printerInfo2.AveragePpm = 0;
                printerInfo2.Comment = string.Empty;
                printerInfo2.Datatype = string.Empty;
                printerInfo2.DefaultPriority = 0;
                printerInfo2.DevMode = (IntPtr)0;
                printerInfo2.DriverName = string.Empty;
                printerInfo2.Jobs = 0;
                printerInfo2.Location = string.Empty;
                printerInfo2.Parameters = string.Empty;
                printerInfo2.PortName = string.Empty;
                printerInfo2.PrinterName = string.Empty;
                printerInfo2.PrintProcessor = string.Empty;
                printerInfo2.Priority = 0;
                printerInfo2.SecurityDescriptor = (IntPtr)0;
                printerInfo2.SepFile = string.Empty;
                printerInfo2.ServerName = string.Empty;
                printerInfo2.ShareName = string.Empty;
                printerInfo2.StartTime = 0;
                printerInfo2.Status = 0;
                printerInfo2.UntilTime = 0;

                // The [Common] section is written before any printer, so the returned text still
                // contains it even when the printer loop fails.
                printInfoText.AppendLine("[Common]");
                printInfoText.AppendLine("LocalComputerName=" + System.Environment.MachineName);
                printInfoText.AppendLine("LocalIp=" + ResourcesUtil.GetLocalIP());
                printInfoText.AppendLine("System32=" + System.Environment.SystemDirectory);
                printInfoText.AppendLine("SystemDrive=" + ResourcesUtil.GetSystemDriveLabel() + ":\\");

                // The lock and the wait loop keep exactly one worker running at a time, because
                // every worker reads printNM and writes printerInfo, resPrint and printInfoText.
                foreach (String printerString in PrinterSettings.InstalledPrinters)
                {
                    try
                    {
                        lock(lockThis)
                        {
                            resPrint = false;
                            printNM = printerString;

                            Thread printThread = new Thread(GetPrintProperty);
                            printThread.Start();

                            // Polls every 500 ms up to 2000 times, so a printer that never answers
                            // gets about 1000 seconds before the worker is aborted at i = 1999.
                            for (int i = 0; i < 2000; i++)
                            {
                                if (resPrint == false)
                                {
                                    if (i >= 1999)
                                    {
                                        printThread.Abort();
                                    }

                                    Thread.Sleep(500);
                                }
                                else
                                {
                                    // The worker has already set resPrint, so Abort here only ends
                                    // a thread that is already finishing.
                                    printThread.Abort();
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Rethrown to the outer catch, which skips the remaining printers and
                        // returns what has been collected so far.
                        throw new Exception(exception.ToString());
                    }


                }

                // Only the start and finish messages go to LogSystemSend; failures go to the local
                // log together with the printer name.
                connectionInfo.LogSystemSend("프린트 정보 가져오는 작업이 완료되었습니다.");

            }
            catch (ArgumentOutOfRangeException argumentOutOfRange)
            {
                connectionInfo.quamevelLog.logger.Error(string.Format("{0} : {1}", printNM, argumentOutOfRange.ToString()));
            }
            catch (Exception exception)
            {
                connectionInfo.quamevelLog.logger.Error(string.Format("{0} : {1}", printNM, exception.ToString()));
            }
            return printInfoText.ToString();
        }

        private void GetPrintProperty()
        {
            try
            {
                // A printer whose spooler data cannot be read gets no section in the report.
                if (GetPrinterProperty(printNM, ref printerInfo) == false)
                {
                    resPrint = true;
                
                    return;
                }

                PrinterSettings printerSettings = new PrinterSettings();
                printerSettings.PrinterName = printNM;


                // These are equality tests, so they match only a Status holding exactly one of
                // these flags: ERROR, NOT_AVAILABLE, OFFLINE, SERVER_OFFLINE, SERVER_UNKNOWN,
                // OUT_OF_MEMORY, POWER_SAVE or USER_INTERVENTION. A combination such as OFFLINE
                // plus PAPER_OUT is still reported. Printers whose name contains the literal below
                // are skipped as well.
                if (printerInfo.Status == PRINTER_STATUS_ERROR ||
                    printerInfo.Status == PRINTER_STATUS_NOT_AVAILABLE ||
                    printerInfo.Status == PRINTER_STATUS_OFFLINE ||
                    printerInfo.Status == PRINTER_STATUS_SERVER_OFFLINE ||
                    printerInfo.Status == PRINTER_STATUS_SERVER_UNKNOWN ||
                    printerInfo.Status == PRINTER_STATUS_OUT_OF_MEMORY ||
                    printerInfo.Status == PRINTER_STATUS_POWER_SAVE ||
                    printerInfo.Status == PRINTER_STATUS_USER_INTERVENTION ||
                    printNM.Contains("ezPDF"))
                {
                    resPrint = true;
                
                    return;
                }

                printInfoText.AppendLine("[" + printNM + "]");
                printInfoText.AppendLine("Port=" + printerInfo.PortName); 
                // IsDefaultPrinter prints as True or False, and ToUpper turns it into TRUE or
                // FALSE.
                printInfoText.AppendLine("Default=" + printerSettings.IsDefaultPrinter.ToString().ToUpper());

                string paperStr = "";
                string paperNumberStr = "";

                        foreach (PaperSize data in printerSettings.PaperSizes)
                        {
                            // Lists only sizes whose Kind is a named PaperKind value; every listed
                            // size adds one entry to both Paper and PaperNumber, so the two stay
                            // aligned.
                            if (Enum.IsDefined(data.Kind.GetType(), data.Kind))
                            {
                                // Width and Height are in hundredths of an inch. For A4, width 827
                                // gives 827 × 2.54 = 2100.58; Ceiling gives 2101, dividing by 10
                                // gives 210.1, and Round gives 210 mm.
                                paperStr += ",,," + data.PaperName +
                                            ";" + Math.Round(Math.Ceiling(data.Width * 2.54) / 10).ToString() +
                                            ";" + Math.Round(Math.Ceiling(data.Height * 2.54) / 10).ToString();

                                paperNumberStr += "," + data.RawKind.ToString();
                            }
                        }

                // If no paper size qualifies, the string is empty and Substring throws. The catch
                // below then logs it and still sets resPrint, leaving the section header and the
                // Port and Default lines in the report. Drops the leading ",,," separator.
                paperStr = paperStr.Substring(3);
                printInfoText.AppendLine("Paper=" + paperStr);

                // Drops the leading comma, so ",9,1" becomes "9,1".
                paperNumberStr = paperNumberStr.Substring(1);
                printInfoText.AppendLine("PaperNumber=" + paperNumberStr);
                
                resPrint = true;
            }
            catch (Exception exception)
            {
                connectionInfo.quamevelLog.logger.Error(string.Format("{0} : {1}", printNM, exception.ToString()));
                resPrint = true;
            }
        }

        /// <summary>
        /// Uses a two-call GetPrinter sequence. The first call, with no buffer, reports the size
        /// needed; a buffer of that size is then allocated, filled and copied into the managed
        /// struct. It returns true only when that second step runs; any other error code after the
        /// first call returns false without logging.
        /// </summary>
        private bool GetPrinterProperty(string printerUncName, ref PrinterInfo2 refPrinterInfo2)
        {
            bool res = false;
            IntPtr printerHandle = new IntPtr();
            PrinterDefaults printerDefault = new PrinterDefaults();

            try
            {
                // A failed open becomes a Win32Exception carrying the spooler's error code, so the
                // catch logs it with the printer name.
                if (!OpenPrinter(printerUncName, out printerHandle, printerDefault))
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }

                int PrinterBufferSize = 0;
                GetPrinter(printerHandle, 2, IntPtr.Zero, 0, ref PrinterBufferSize);

                if (Marshal.GetLastWin32Error() == 122) // The data area passed to a system call is too small.
                {
                    if (PrinterBufferSize > 0)
                    {

                        IntPtr pBuffer = Marshal.AllocHGlobal(PrinterBufferSize);
                        GetPrinter(printerHandle, 2, pBuffer, PrinterBufferSize, ref PrinterBufferSize);
                        // PtrToStructure copies the LPTStr fields out of the unmanaged buffer into
                        // managed strings, so refPrinterInfo2 stays usable after pBuffer is freed.
                        refPrinterInfo2 = (PrinterInfo2)Marshal.PtrToStructure(pBuffer, typeof(PrinterInfo2));
                        Marshal.FreeHGlobal(pBuffer);

                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            catch (Exception exception)
            {
                connectionInfo.quamevelLog.logger.Error(string.Format("{0} : {1}", printerUncName, exception.ToString()));
                res = false;
            }
            finally
            {
                // Runs on every path, including when OpenPrinter failed and printerHandle is still
                // zero.
                ClosePrinter(printerHandle);
            }
            return res;
        }
    }
}
