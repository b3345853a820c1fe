/*
 * Fetches the public IP from a check page and relays DNS update results to subscribers through a
 * static event that Tarefa raises.
 */
using System;
using System.Net;

namespace Ferramentas 
{
    public static class Funcoes
    {
        public delegate void AtualizadorDNS(StatusDNS e);
        public static event AtualizadorDNS atualizadorDNSevent;

        public static string GetIPAddress(string url)
        {
            String address = ""; // contains the ip address
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (System.IO.StreamReader stream = new System.IO.StreamReader(response.GetResponseStream()))
            {
                address = stream.ReadToEnd();
            }
            // Takes the text between "Address: " and "</body>"; if "Address: " is missing, IndexOf
            // gives -1, so the start becomes 8.
            int first = address.IndexOf("Address: ") + 9;
            int last = address.LastIndexOf("</body>");
            address = address.Substring(first, last - first);
            return address;
        }

        public static void atualizadorDNS(StatusDNS status)
        {
            // Null statuses are dropped without notifying anyone.
            if (status != null)
            {
                atualizadorDNSevent?.Invoke(status);
            }
        }
    }
}
