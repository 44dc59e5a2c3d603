/*
 * Gathers local machine facts: the IPv4 address and MAC of a chosen network interface, the OS
 * version string, the system drive letter, and an RDP protocol level inferred from the file
 * version of mstscax.dll. The IP and MAC helpers each enumerate interfaces again on every call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Zalvinor.Quamevel.Library
{
    public static class ResourcesUtil
    {
        /// <summary>
        /// 사용 중인 네트워크 카드의 IPv4 와 MAC (없으면 루프백)
        /// </summary>
        public static void GetLocalIPMac(ref string ip, ref string mac)
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            // First choice is an up, non-loopback interface with IPv4; failing that, any interface
            // with IPv4, which may be loopback or down.
            NetworkInterface nic = nics.FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && IPv4(n) != null)
                ?? nics.FirstOrDefault(n => IPv4(n) != null);
            ip = nic == null ? "127.0.0.1" : IPv4(nic);
            mac = nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
        }

        public static string GetLocalIP()
        {
            string ip = string.Empty, mac = string.Empty;
            GetLocalIPMac(ref ip, ref mac);
            return ip;
        }

        public static string GetLocalMac()
        {
            string ip = string.Empty, mac = string.Empty;
            GetLocalIPMac(ref ip, ref mac);
            return mac;
        }

        public static string GetOSInfo()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// 시스템 드라이브 문자 (콜론 없이, 예: "C")
        /// </summary>
        public static string GetSystemDriveLabel()
        {
            string systemDrive = Environment.GetEnvironmentVariable("SystemDrive");
            // Only the first character is kept, so "C:" becomes "C"; an unset variable defaults to
            // "C".
            return string.IsNullOrEmpty(systemDrive) ? "C" : systemDrive.Substring(0, 1);
        }

        /// <summary>
        /// 설치된 RDP ActiveX(mstscax.dll) 버전 (6.0=6.1, 6.1.7600=7.0, 6.1.7601=7.1, 6.2=8.0, 6.3=8.1, 10). 없으면 RDP10.
        /// </summary>
        public static RDP_PROTOCOL MSTSC_VersionCheck()
        {
            string mstscax = Path.Combine(Environment.SystemDirectory, "mstscax.dll");
            if (!File.Exists(mstscax))
            {
                return RDP_PROTOCOL.RDP10;
            }
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(mstscax);
            // Major and minor fold into one number: 6.1 gives 61, 6.3 gives 63, 10.0 gives 100.
            // Only the 6.1 band also checks the build, so 6.1.7601 maps to RDP71 and 6.1.7600 to
            // RDP7.
            int v = version.FileMajorPart * 10 + version.FileMinorPart;
            return v >= 100 ? RDP_PROTOCOL.RDP10 : v >= 63 ? RDP_PROTOCOL.RDP81 : v >= 62 ? RDP_PROTOCOL.RDP8 : v >= 61 && version.FileBuildPart >= 7601 ? RDP_PROTOCOL.RDP71 : v >= 61 ? RDP_PROTOCOL.RDP7 : RDP_PROTOCOL.RDP6;
        }

        private static string IPv4(NetworkInterface nic)
        {
            // Returns null when the interface has no IPv4 unicast address, which the selection
            // above uses as its filter.
            return nic.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString();
        }
    }
}
