// A stand-in for the table-making server, which is not part of this product: it hosts the
// service contract on 127.0.0.1 so that the client and its tests have a real service to call.
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace TableMakerService
{
    public class Program
    {
        /// <summary>
        /// mono TableMakerService.exe &lt;port&gt; &lt;state folder&gt;
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: TableMakerService.exe <port> <state folder>");
                return 1;
            }
            string stateFolder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(stateFolder);

            // Upgrade files and tables are returned whole, so messages may be large.
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.HostNameComparisonMode = HostNameComparisonMode.Exact;
            binding.MaxReceivedMessageSize = 67108864;
            binding.MaxBufferSize = 67108864;
            binding.ReaderQuotas.MaxArrayLength = 67108864;
            binding.ReaderQuotas.MaxStringContentLength = 67108864;

            string address = string.Format("http://127.0.0.1:{0}/", port);
            ServiceHost host = new ServiceHost(new MakeTableService(stateFolder), new Uri(address));
            host.AddServiceEndpoint(typeof(IMakeTable), binding, "");
            host.Open();

            // Whoever starts the stand-in waits for this line before calling it.
            Console.WriteLine("listening on " + address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
