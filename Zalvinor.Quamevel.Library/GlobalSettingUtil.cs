using System.Globalization;
using System.Threading;

namespace Zalvinor.Quamevel.Library
{
    public static class GlobalSettingUtil
    {
        /// <summary>
        /// 트레이 설정에서 저장한 언어(globalType)를 현재 스레드 UI 문화권과 리소스에 적용합니다.
        /// </summary>
        public static void GlobalTypeWrite(string serverDomain)
        {
            CultureInfo culture = new CultureInfo(GetGlobalType(serverDomain));
            Properties.Resources.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// HKCU\Software\melralia\syvidor\{serverDomain} 의 globalType, 없으면 현재 문화권 이름
        /// </summary>
        public static string GetGlobalType(string serverDomain)
        {
            string globalType = RegistryUtil.RegistryRead(RegistryBasicKey.CURRENT_USER, string.Format(@"Software\melralia\syvidor\{0}", serverDomain), "globalType");
            if (globalType == "NULL" || globalType == "")
            {
                globalType = Thread.CurrentThread.CurrentCulture.Name;
            }
            return globalType;
        }
    }
}
