using Microsoft.Win32;

namespace Melralia.SyviDor.Common.Utility
{
    public static class RegistryHelper
    {
        /// <summary>
        /// SubKey 등록
        /// </summary>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public static RegistryKey CreateSubKey(RegistryKey registryKey, string subKey)
        {
            return registryKey.CreateSubKey(subKey);
        }

        /// <summary>
        /// SubKey 반환
        /// </summary>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public static RegistryKey OpenSubKey(RegistryKey registryKey, string subKey)
        {
            return registryKey.OpenSubKey(subKey, true);
        }

        /// <summary>
        /// SubKey 제거
        /// </summary>
        /// <param name="subKey"></param>
        public static void DeleteSubKey(RegistryKey registryKey, string subKey)
        {
            registryKey.DeleteSubKey(subKey);
        }

        /// <summary>
        /// 레지스트리에 name속성과 value값 등록
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="registryValueKind"></param>
        public static void SetValue(RegistryKey registryKey, string subKey, string name, object value, RegistryValueKind registryValueKind)
        {
            RegistryKey registryKeySub = null;

            if ((registryKeySub = OpenSubKey(registryKey, subKey)) == null) 
            {
                registryKeySub = CreateSubKey(registryKey, subKey);
            }

            registryKeySub.SetValue(name, value, registryValueKind);
            registryKeySub.Close();
        }

        /// <summary>
        /// 레지스트리에 등록된 value값 조회
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="name"></param>
        public static object GetValue(RegistryKey registryKey, string subKey, string name)
        {
            RegistryKey registryKeySub = null;
            object value = null;

            if ((registryKeySub = OpenSubKey(registryKey, subKey)) != null)
            {
                value = registryKeySub.GetValue(name);
                registryKeySub.Close();
            }

            return value;
        }

        /// <summary>
        /// 레지스트리에 등록된 value값 제거
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="name"></param>
        public static void DeleteValue(RegistryKey registryKey, string subKey, string name)
        {
            RegistryKey registryKeySub = null;

            if ((registryKeySub = OpenSubKey(registryKey, subKey)) != null)
            {
                registryKeySub.DeleteValue(name);
            }
        }
    }
}
