/*
 * Gets the local host name, resolves it through DNS, and returns the first address as text, or
 * null when the address list is empty.
 */
using System.Linq;
using System.Net;

namespace FensaLor.Common
{
    public class CDApplicationInformation
    {
        public static string GetIP()
        {
            var finalAdress = Dns.GetHostEntry(GetHostName()).AddressList.FirstOrDefault();
            return finalAdress != null ? finalAdress.ToString() : null;
        }

        public static string GetHostName()
        {
            return Dns.GetHostName();
        }
    }
}
