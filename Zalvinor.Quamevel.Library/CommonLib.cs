/*
 * Holds the backslash character as a shared named library constant.
 */
namespace Zalvinor.Quamevel.Library
{
    public static class CommonLib
    {
        public const char backSlash = '\\';
    }
}
