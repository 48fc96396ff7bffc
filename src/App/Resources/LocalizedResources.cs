using System.Drawing;
using System.Resources;

namespace App.Resources
{
    /// <summary>
    /// The icons of AddressGlobal's two commands.
    /// </summary>
    internal static class LocalizedResources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("App.Resources.LocalizedResources", typeof(LocalizedResources).Assembly);

        internal static Icon GetPrimaryIcon()
        {
            // GetObject returns null for an unknown name, and the cast then yields null. A
            // resource that is not an Icon makes the cast throw.
            return (Icon)resourceManager.GetObject("PrimaryIcon");
        }

        internal static Icon GetSecondaryIcon()
        {
            return (Icon)resourceManager.GetObject("SecondaryIcon");
        }
    }
}
