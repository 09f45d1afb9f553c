/*
 * Stand-in for System.ServiceProcess.ServiceController off Windows, where Mono's own throws
 * NotImplementedException. The machine's service list is the scripts in /etc/init.d (Debian's
 * postgresql package puts "postgresql" there); SERVICES_DIR names another folder to read instead.
 */
using System;
using System.IO;
using System.Linq;

namespace System.ServiceProcess
{
    public class ServiceController
    {
        public string ServiceName { get; private set; }

        public static ServiceController[] GetServices()
        {
            string pasta = Environment.GetEnvironmentVariable("SERVICES_DIR") ?? "/etc/init.d";
            if (!Directory.Exists(pasta))
                return new ServiceController[0];
            return Directory.GetFiles(pasta).Select(f => new ServiceController { ServiceName = Path.GetFileName(f) }).ToArray();
        }
    }
}
