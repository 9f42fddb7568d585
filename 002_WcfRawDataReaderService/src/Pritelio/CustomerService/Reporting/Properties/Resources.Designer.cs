namespace Pritelio.CustomerService.Reporting.Properties {
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strings of the crash report dialogs, from Resources.resx.
    /// </summary>
    internal class Resources {

        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("Pritelio.CustomerService.Reporting.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Heading of the crash report dialog; {0} is the program name.
        /// </summary>
        internal static string ProblemTitle {
            get {
                return ResourceManager.GetString("ProblemTitle", Culture);
            }
        }
    }
}
