// Stand-in for the vendor's licence provider. No key is valid here, so the app runs as the unlicensed build.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static bool warned;

        internal static string Key { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            Key = licenseKey;
            // The unlicensed build warns once and goes on.
            if (!warned)
            {
                warned = true;
                Console.WriteLine("[licence] No valid Syncfusion licence key is registered; running as the unlicensed build.");
            }
        }
    }
}
