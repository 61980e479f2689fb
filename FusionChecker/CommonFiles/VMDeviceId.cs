using System;
using System.Linq;
using System.Net.NetworkInformation;
using VMCommon;

namespace CommonFiles
{
    public class VMDeviceId
    {
        /// <summary>
        /// This device's identity: machine name, user name and the address of the first network
        /// interface that is up (noAdapter where there is none), joined and encrypted with string 1054.
        /// </summary>
        public static string getDeviceId(string noAdapter)
        {
            string separator = ResourceStrings.ResourceLookup.rJJbjrvABH(1054);
            // This takes the first match in the order the platform lists interfaces, so adding or
            // downing an adapter can change the id.
            NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(
                n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            string address = adapter == null ? noAdapter : adapter.GetPhysicalAddress().ToString();
            // The separator is also the pass phrase. Encrypt uses a fresh salt and IV each call,
            // so the text differs every call on one machine.
            return VMStringCipher.Encrypt(Environment.MachineName + separator + Environment.UserName + separator + address, separator);
        }
    }
}
