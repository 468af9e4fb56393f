namespace Package_Manager.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// Reads the program's embedded resources: the header picture and the routes schema.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Package_Manager.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The 511x120 header picture shown above every page.
        /// </summary>
        internal static Bitmap RailSim_Logo
        {
            get { return (Bitmap)ResourceManager.GetObject("RailSim_Logo"); }
        }

        /// <summary>
        /// The XML schema that Routes.xml and a package's route fragment are checked against.
        /// </summary>
        internal static string Routes
        {
            get { return ResourceManager.GetString("Routes"); }
        }
    }
}
