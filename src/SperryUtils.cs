using System;

namespace Sperry.Utilities
{
    /// <summary>
    /// Shared helpers for component paths and the product's registry location.
    /// </summary>
    public static class SperryUtils
    {
        /// <summary>
        /// The Uri of a component path as given, e.g. "/SolleNix;component/Images/Error.png";
        /// relative ones resolve against the application.
        /// </summary>
        public static Uri ConstructUri(string path, UriKind kind)
        {
            return new Uri(path, kind);
        }

        /// <summary>
        /// The HKLM subkey under which the product's settings, such as the skin, are kept.
        /// </summary>
        public static string ProductRegistryBasePath
        {
            get { return @"SOFTWARE\Quabetro"; }
        }
    }
}
