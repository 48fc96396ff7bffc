using System;
using LicenseService;

namespace MideTro.Lic
{
    /// <summary>
    /// Whether MideTro's licence is activated. Only the licence server activates it, and no
    /// plug-in does its work without it.
    /// </summary>
    public class QLicenseManager
    {
        private static readonly QLicenseManager instance = new QLicenseManager();

        private bool activated;

        private QLicenseManager()
        {
        }

        public static QLicenseManager GetInstance
        {
            get { return instance; }
        }

        /// <summary>
        /// Asks the licence server while the licence is not activated; an activation already
        /// granted is kept.
        /// </summary>
        public void Initialize()
        {
            if (!activated)
            {
                activated = LicenseServer.Activate("MideTro", Environment.MachineName);
            }
        }

        public bool IsLicenseActivated()
        {
            return activated;
        }
    }
}
