/*
 * Gives typed access to bitmaps stored under the wConfigTool.Properties.Resources manifest name in
 * this assembly, loading each one by name through a single shared ResourceManager.
 */
namespace wConfigTool.Properties
{
    /// <summary>
    /// 界面使用的图片资源 从Resources.resx读取
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first use and reused after that.
                if (null == resourceMan)
                    resourceMan = new global::System.Resources.ResourceManager("wConfigTool.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each property looks its image up by name and casts the result to Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Config { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Config"); } }
        internal static System.Drawing.Bitmap DisplayResult { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DisplayResult"); } }
        internal static System.Drawing.Bitmap hidepassword { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hidepassword"); } }
        internal static System.Drawing.Bitmap showpassword { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("showpassword"); } }
    }
}
