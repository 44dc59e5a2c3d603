/*
 * Checks that a locally installed agent product is present and reachable, and reports finished
 * downloads to it. CheckEndPoint first asks readreg for a non-empty ProductVersion registry value,
 * then asks a new agent object whether it is connected. It shows an alarm dialog and returns false
 * at the first failed step.
 */
using Downloadfile.Common.StreamHelper;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using CyneBex;
using System.Web;

namespace Downloadfile.Common.EndPointHelper
{
    public class EndPointHelper
    {
        /// <summary>
        /// Returns true only when both checks pass; any exception, including one from creating the
        /// agent, is traced and answered with the same alarm as a failed registry check.
        /// </summary>
        public static bool CheckEndPoint(string zipUrl)
        {
            // A minimized topmost owner keeps the modal alarm dialogs in front; the finally block
            // disposes it on every return path.
            Form form = new Form
            {
                ShowInTaskbar = true,
                ShowIcon = true,
                WindowState = FormWindowState.Minimized,
                TopMost = true
            };
            Process[] processes = Process.GetProcesses();
            Process[] agentProcesses = Process.GetProcessesByName("CRPIMONVAgent");
            Process[] alnorenComProcesses = Process.GetProcessesByName("AlnorenCom");

            try
            {
                CyneBex.IAlnorenCoreAgent alnorenCore = new CyneBex.AlnorenCoreAgent();

                if (!readreg())
                {
                    AlarmForm notInstalledForm = new AlarmForm(2);
                    notInstalledForm.ShowDialog(form);
                    notInstalledForm.Dispose();
                    return false;
                }
                if (!alnorenCore.IsConnected)
                {
                    AlarmForm notConnectedForm = new AlarmForm(3);
                    notConnectedForm.ShowDialog(form);
                    notConnectedForm.Dispose();
                    return false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                AlarmForm notInstalledForm = new AlarmForm(2);
                notInstalledForm.ShowDialog(form);
                notInstalledForm.Dispose();
                return false;
            }
            finally
            {
                form.Dispose();
            }
            return true;
        }
        public static bool readreg()
        {
            bool result = false;
            try
            {
                // The 64-bit view is opened explicitly so a 32-bit process reads the real key
                // rather than a redirected copy.
                RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey regKey = localKey.OpenSubKey(@"SOFTWARE\MelraliaISS\CRPIMON", false);
                if (regKey != null)
                {
                    Object obj = regKey.GetValue("ProductVersion");
                    regKey.Close();
                    // Only a present, non-empty value sets the result to true; on an exception a
                    // message box is shown and the result as it stood is returned.
                    if (obj != null)
                    {
                        if (obj.ToString() != "")
                        {
                            result = true;
                        }
                    }
                }
                localKey.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return result;
            }
            return result;
        }

        public static bool downloadComplete(string FilePath)
        {
            bool result = true;
            try
            {
                // A failure creating the agent or in its call logs the error tag instead and
                // returns false.
                CyneBex.IAlnorenCoreAgent alnorenCore = new CyneBex.AlnorenCoreAgent();
                alnorenCore.downloadComplete(FilePath);
                Utility.Log(FilePath, "Reg_alnoren");
            }
            catch (Exception)
            {
                Utility.Log(FilePath, "Reg_error");
                result = false;
            }
            return result;
        }

        public static string ProgramFilesx86()
        {
            // An 8-byte pointer means a 64-bit process, and PROCESSOR_ARCHITEW6432 is set for a
            // 32-bit process on 64-bit Windows; either way the x86 folder is ProgramFiles(x86).
            if (8 == IntPtr.Size || !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
    }
}
