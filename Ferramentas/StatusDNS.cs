/*
 * Carries an update result with its IP and hostname to listeners.
 */
using System;

namespace Ferramentas 
{
    public class StatusDNS : EventArgs
    {
        public String Status;
        public String IP;
        public String DNS;
       
    }
}
