using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceModel.Configuration;
using System.Threading.Tasks;
using Xunit;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    /// <summary>
    /// Runs the service stand-in (stubs/TableMakerService, from its build output) with mono on the
    /// port of the client endpoint in App.config, with a fresh state folder.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        private Process _Process;

        public string StateFolder { get; private set; }

        public ServiceFixture()
        {
            StateFolder = Path.Combine(Path.GetTempPath(), "TableMakerService_" + Guid.NewGuid().ToString("N"));
            try
            {
                Start();
            }
            catch (Exception)
            {
                // xunit does not dispose a fixture whose constructor threw.
                if (Directory.Exists(StateFolder))
                    Directory.Delete(StateFolder, true);
                throw;
            }
        }

        public void Start()
        {
            ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            int port = client.Endpoints[0].Address.Port;

            // tests/bin/<configuration>/net48/ -> stubs/TableMakerService/bin/<configuration>/net48/
            DirectoryInfo bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string exe = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName,
                "stubs", "TableMakerService", "bin", bin.Parent.Name, bin.Name, "TableMakerService.exe");

            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", exe, port, StateFolder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            _Process = Process.Start(start);

            // The stand-in prints one line once it listens.
            Task<string> ready = _Process.StandardOutput.ReadLineAsync();
            if (!ready.Wait(TimeSpan.FromSeconds(30)) || ready.Result == null)
            {
                Stop();
                throw new InvalidOperationException(string.Format("The service stand-in did not start on port {0}: {1}", port, exe));
            }
        }

        /// <summary>
        /// Ends the stand-in by its PID; the state folder stays for the next Start.
        /// </summary>
        public void Stop()
        {
            if (!_Process.HasExited)
            {
                _Process.Kill();
                _Process.WaitForExit();
            }
            _Process.Dispose();
        }

        public void Dispose()
        {
            Stop();
            Directory.Delete(StateFolder, true);
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
