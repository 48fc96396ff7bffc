/*
 * Exposes the plugin's localized display strings; each property looks its key up in the embedded
 * strings resource through one shared, lazily created ResourceManager and the optional Culture
 * override.
 */
using System.Globalization;
using System.Resources;

namespace MideTro.IconChanger
{
    internal static class strings
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first access and then reused by every property lookup.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("MideTro.IconChanger.strings", typeof(strings).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// When left null, lookups use the current thread's UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string ksIC_Name { get { return ResourceManager.GetString("ksIC_Name", Culture); } }

        internal static string ksIC_Description { get { return ResourceManager.GetString("ksIC_Description", Culture); } }

        internal static string ksIC_Author { get { return ResourceManager.GetString("ksIC_Author", Culture); } }

        internal static string ksIC_Version { get { return ResourceManager.GetString("ksIC_Version", Culture); } }

        internal static string kcICsaveFailure { get { return ResourceManager.GetString("kcICsaveFailure", Culture); } }
    }
}
