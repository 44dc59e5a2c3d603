/*
 * Reads and writes values under the current-user or local-machine hive through RegistryHelper,
 * logging exceptions to Trace instead of throwing, and encodes a missing value as the text "NULL".
 */
using System;
using Microsoft.Win32;
using Melralia.SyviDor.Common.Utility;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// The HKEY_ names are aliases for the same two values, so either spelling selects the same
    /// hive.
    /// </summary>
    public enum RegistryBasicKey
    {
        CURRENT_USER,
        LOCAL_MACHINE,
        HKEY_CURRENT_USER = CURRENT_USER,
        HKEY_LOCAL_MACHINE = LOCAL_MACHINE
    }

    public static class RegistryUtil
    {
        /// <summary>
        /// 레지스트리 값 등록 (SubKey 가 없으면 생성). 실패는 무시합니다.
        /// </summary>
        public static void RegistryWrite(RegistryBasicKey basicKey, string subKey, string name, object value, RegistryValueKind registryValueKind)
        {
            try
            {
                RegistryHelper.SetValue(BaseKey(basicKey), subKey, name, value, registryValueKind);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 레지스트리 값 조회. 키나 값이 없으면 "NULL" 을 돌려줍니다.
        /// </summary>
        public static string RegistryRead(RegistryBasicKey basicKey, string subKey, string name)
        {
            try
            {
                // Non-string values come back via ToString; a stored "NULL" looks the same as a
                // missing value, which GetGlobalType tests for.
                return RegistryHelper.GetValue(BaseKey(basicKey), subKey, name)?.ToString() ?? "NULL";
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return "NULL";
            }
        }

        private static RegistryKey BaseKey(RegistryBasicKey basicKey)
        {
            // Any value other than LOCAL_MACHINE, including out-of-range casts, selects the
            // current-user hive.
            return basicKey == RegistryBasicKey.LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
        }
    }
}
