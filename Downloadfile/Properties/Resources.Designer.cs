namespace Downloadfile.Properties
{
    /// <summary>
    /// Properties\Resources.resx의 강력한 형식의 리소스 클래스입니다.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Downloadfile.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// AlarmForm의 경고 아이콘 (38x38).
        /// </summary>
        internal static System.Drawing.Bitmap ico_exc
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ico_exc"); }
        }
    }
}
