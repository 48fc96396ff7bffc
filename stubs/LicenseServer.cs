// Stand-in for the licence server that QLicenseManager asks: it always refuses, so no run here
// has an activated licence.
namespace LicenseService
{
    public static class LicenseServer
    {
        public static bool Activate(string product, string machine) => false;
    }
}
