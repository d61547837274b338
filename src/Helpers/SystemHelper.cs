using System.Linq;
using System.Net.NetworkInformation;

namespace Manager.Core.Helpers
{
    public static class SystemHelper
    {
        /// <summary>
        /// The address of the first network interface that is up and not loopback, or "".
        /// </summary>
        public static string GetMacAddress()
        {
            var networkInterface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(nic =>
                nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return networkInterface == null ? "" : networkInterface.GetPhysicalAddress().ToString();
        }
    }
}
