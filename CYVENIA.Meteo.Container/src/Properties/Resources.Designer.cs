namespace CYVENIA.Meteo.Container.Properties
{
    /// <summary>
    /// Строго типизированный доступ к ресурсам программы.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CYVENIA.Meteo.Container.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Remove
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Remove"); }
        }

        internal static byte[] _1530_100230519_6272_02__TelnerenMeteoCL__
        {
            get { return (byte[])ResourceManager.GetObject("_1530_100230519_6272_02__TelnerenMeteoCL__"); }
        }
    }
}
