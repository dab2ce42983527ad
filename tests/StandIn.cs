using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Free_Programming_Books.Tests
{
    /// <summary>
    /// Starts the stand-in of stubs/BookService at the address in App.config for the tests, and
    /// gathers what it prints.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public BlockingCollection<string> Output { get; } = new BlockingCollection<string>();

        public StandIn()
        {
            // CodeBase gives the assembly's location as a URI, and LocalPath turns it into a file
            // path.
            string folder = Path.GetDirectoryName(new Uri(typeof(StandIn).Assembly.CodeBase).LocalPath);
            var start = new ProcessStartInfo(Path.Combine(folder, "BookService.exe"), ConfigurationManager.AppSettings["BookServiceAddress"])
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            process = Process.Start(start);
            // A null Data marks the end of the output stream, so it is not queued.
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) Output.Add(e.Data); };
            process.BeginOutputReadLine();
            string line;
            // The first line printed must be "Listening", and it must come within 20 seconds.
            Assert.True(Output.TryTake(out line, 20000) && line.StartsWith("Listening"), "the stand-in did not start");
        }

        /// <summary>
        /// Runs a request of the program's and waits for its callback.
        /// </summary>
        public static T Answer<T>(Action<Action<T>> request)
        {
            var answer = new TaskCompletionSource<T>();
            // TaskCompletionSource.SetResult serves as the callback. A second call of it would
            // throw.
            request(answer.SetResult);
            Assert.True(answer.Task.Wait(20000), "no callback");
            return answer.Task.Result;
        }

        public void Dispose()
        {
            // The process runs a loop that never ends, so it has to be killed.
            process.Kill();
            process.Dispose();
        }
    }

    [CollectionDefinition("Stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }
}
