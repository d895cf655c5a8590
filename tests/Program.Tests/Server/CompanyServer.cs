using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Program.Tests.Server
{
    /// <summary>
    /// The company server stand-in (stubs/Server, with its azurite) running for the tests, as the
    /// README starts it but on a free loopback port; stopped with its azurite at the end.
    /// </summary>
    public sealed class CompanyServer : IDisposable
    {
        private readonly Process _process;

        public CompanyServer()
            : this(Array.Empty<string>())
        {
        }

        /// <summary>Started with the settings given beside its address (--Key=value).</summary>
        internal CompanyServer(params string[] settings)
        {
            var folder = AppContext.BaseDirectory;
            // Walks up from the test output folder, one parent at a time, until the folder holding
            // stubs/Server/Server.csproj is reached.
            while (!File.Exists(Path.Combine(folder, "stubs", "Server", "Server.csproj")))
                folder = Path.GetDirectoryName(folder);
            folder = Path.Combine(folder, "stubs", "Server");
            // Searches every configuration and target folder under bin and takes the Server.dll
            // written last; First throws when none has been built.
            var server = Directory.GetFiles(Path.Combine(folder, "bin"), "Server.dll", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTimeUtc).First();

            _process = new Process
            {
                StartInfo = { FileName = "dotnet", ArgumentList = { server, "--urls", "http://127.0.0.1:0" }, WorkingDirectory = folder, RedirectStandardOutput = true, RedirectStandardError = true }
            };
            foreach (var setting in settings)
                _process.StartInfo.ArgumentList.Add(setting);
            // Gets either the first address the server reports or, through Exited, a failure, so
            // the wait below also ends early when the server dies.
            var listening = new TaskCompletionSource<string>();
            var output = new System.Text.StringBuilder();
            void Read(object sender, DataReceivedEventArgs e)
            {
                // Output and error lines arrive on different threads, so appends to the shared
                // builder are locked.
                lock (output)
                    output.AppendLine(e.Data);
                // Data is null when a stream closes, hence the check; only the first match counts,
                // since later TrySetResult calls do nothing.
                if (e.Data != null && Regex.Match(e.Data, @"Now listening on: (http://\S+)") is { Success: true } match)
                    listening.TrySetResult(match.Groups[1].Value);
            }
            _process.OutputDataReceived += Read;
            _process.ErrorDataReceived += Read;
            // After the server has reported its address, the task is already complete, so a later
            // exit changes nothing here.
            _process.Exited += (sender, e) => listening.TrySetException(new InvalidOperationException("the server stopped:\n" + output));
            // Without this the process never raises Exited, and a crashed server would only be
            // noticed after the full 60 seconds.
            _process.EnableRaisingEvents = true;
            _process.Start();
            // Asynchronous reading can only begin once the process has started.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            // If Exited faulted the task first, Wait throws an AggregateException wrapping the
            // captured output instead of timing out.
            if (!listening.Task.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("the server did not start:\n" + output);
            Url = listening.Task.Result + "/";
        }

        /// <summary>
        /// What a user types as the company URL.
        /// </summary>
        public string Url { get; }

        public void Dispose()
        {
            // Kill(true) also ends the child processes the server started.
            if (!_process.HasExited)
                _process.Kill(true);
            _process.Dispose();
        }
    }
}
