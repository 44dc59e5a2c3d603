namespace Zalvinor.Quamevel.Library.Forms
{
    /// <summary>
    /// Form_PlatformManager 가 using 하는 네임스페이스 자리표시 (사용되는 형식 없음)
    /// </summary>
    internal static class FormsNamespace { }
}
