using System.Resources;

namespace Travelport.AutoPNRRetention.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Travelport.AutoPNRRetention.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The settings window's title.
        /// </summary>
        internal static string WINDOW_TITLE
        {
            get { return resourceManager.GetString("WINDOW_TITLE"); }
        }
    }
}
