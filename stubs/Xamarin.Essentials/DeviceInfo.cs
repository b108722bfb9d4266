// Stand-in for Xamarin.Essentials, whose DeviceInfo needs a phone: it describes this machine.
// Only the members GalmeVio calls.
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;

        public static string Manufacturer => RuntimeInformation.OSDescription;

        public static string Model => RuntimeInformation.OSArchitecture.ToString();
    }
}
