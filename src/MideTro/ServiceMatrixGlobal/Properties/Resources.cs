/*
 * Reads the menu icon by name from the assembly's embedded resources through one shared
 * ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace MideTro.ServiceMatrixGlobal.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("MideTro.ServiceMatrixGlobal.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>The icon of the "Update Service Date" menu entry.</summary>
        internal static Icon MenuIcon
        {
            // GetObject gives null for an unknown name, and the cast then yields null.
            get { return (Icon)resourceManager.GetObject("MenuIcon"); }
        }
    }
}
