using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalneTor.Tests {
    /// <summary>Starts the booking-service replacement from stubs/ and collects what it prints.</summary>
    public class BookingServiceFixture : IDisposable {
        static readonly string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/BookingService/bin/Debug/net48/BookingService.exe"));
        Process process;
        public readonly List<string> output = new List<string>();

        public BookingServiceFixture() {
            start();
        }

        public void start(string options = "") {
            stop();
            // output is also written from the thread that raises OutputDataReceived, so each
            // access to it takes the same lock.
            lock (output) output.Clear();
            // UseShellExecute must be false for standard output to be redirected. The quotes keep
            // a path with spaces as one argument to mono.
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + options) { UseShellExecute = false, RedirectStandardOutput = true });
            // The handler is attached before BeginOutputReadLine so no line is missed. e.Data is
            // null once the stream closes, which is why printed skips null lines.
            process.OutputDataReceived += (s, e) => { lock (output) output.Add(e.Data); };
            process.BeginOutputReadLine();
            // The result is ignored: start waits up to ten seconds for "listening" but goes on
            // even if it never appears.
            printed("listening");
        }

        /// <summary>Waits up to ten seconds for the service to print the text.</summary>
        public bool printed(string text) {
            // 100 tries with 100 ms sleeps give about ten seconds. The check runs before each
            // sleep, so text that is already printed returns true at once.
            for (int i = 0; i < 100; i++) {
                lock (output) {
                    if (output.Exists(line => line != null && line.Contains(text))) return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        public void stop() {
            // Kill is only called on a process still running. WaitForExit makes sure it has ended
            // before start launches a new one.
            if (process != null && !process.HasExited) {
                process.Kill();
                process.WaitForExit();
            }
            process = null;
        }

        public void Dispose() {
            stop();
        }
    }

    /// <summary>
    /// xUnit creates one BookingServiceFixture for all classes marked [Collection("booking
    /// service")] and disposes it after the last of them.
    /// </summary>
    [CollectionDefinition("booking service")]
    public class BookingServiceCollection : ICollectionFixture<BookingServiceFixture> { }
}
