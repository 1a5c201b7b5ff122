/*
 * Runs the four SOAP operations of SOAPInterface against the service at the configured ServerURL,
 * and starts a Python server from the stubs folder when nothing answers there. SoapStandinFixture
 * is shared by the test class: its constructor probes the port, launches the process and polls
 * until it listens, and Dispose kills only a process it launched itself. Tests key their data by
 * fresh ids so that entries left by other runs cannot match, and AssertLogged confirms that the
 * server's log recorded each call with that id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web.Services.Protocols;
using IxleVan.SOAP;
using IxleVan.WelroLiaPacket;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>
    /// Starts stubs/soap_standin.py when nothing listens at SoapTests.SoapUrl, and stops only what it started.
    /// The stand-in logs to $SOAP_STANDIN_LOG, else stubs/soap_standin.log.
    /// </summary>
    public class SoapStandinFixture : IDisposable
    {
        /// <summary>
        /// Stays null when a server was already listening, which tells Dispose to leave that server
        /// running.
        /// </summary>
        readonly Process started;
        public static readonly string Root = FindRoot();
        public static string LogPath =>
            Environment.GetEnvironmentVariable("SOAP_STANDIN_LOG") is string s && s != "" ? s : Path.Combine(Root, "stubs", "soap_standin.log");

        /// <summary>
        /// Walks up from the test binaries' folder, then from the working directory, then from this
        /// source file's folder (passed in through CallerFilePath), and returns the first ancestor
        /// that holds stubs/soap_standin.py.
        /// </summary>
        static string FindRoot([CallerFilePath] string src = "")
        {
            foreach (var start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(src) })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "stubs", "soap_standin.py"))) return d.FullName;
            throw new InvalidOperationException("stubs/soap_standin.py not found");
        }

        static bool Listening(Uri u)
        {
            // A completed connect counts as listening; a refused connect throws SocketException
            // and yields false.
            try { using (var c = new TcpClient()) { c.Connect(u.Host, u.Port); return true; } }
            catch (SocketException) { return false; }
        }

        public SoapStandinFixture()
        {
            var uri = new Uri(SoapTests.SoapUrl);
            if (Listening(uri)) return;
            started = Process.Start(new ProcessStartInfo("python3", "stubs/soap_standin.py") { WorkingDirectory = Root, UseShellExecute = false });
            // Polls at most 50 times with 100 ms pauses, about five seconds, before the final
            // check.
            for (int i = 0; i < 50 && !Listening(uri); i++) Thread.Sleep(100);
            if (!Listening(uri)) throw new InvalidOperationException("SOAP stand-in not listening at " + SoapTests.SoapUrl);
        }

        public void Dispose()
        {
            if (started == null) return;
            if (!started.HasExited) { started.Kill(); started.WaitForExit(); }
            started.Dispose();
        }
    }

    /// <summary>The four SOAP operations through IxleVan.SOAP.SOAPInterface.</summary>
    public class SoapTests : IClassFixture<SoapStandinFixture>
    {
        /// <summary>The SOAP service is where the program's settings point.</summary>
        public static string SoapUrl => QuaroRix.Properties.Settings.Default.ServerURL;

        readonly SOAPInterface soap = new SOAPInterface(SoapUrl);

        static string NewId() => "T" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// A log line must contain both the quoted op field and the argument, e.g. op
        /// queryActionEvent together with the test's id.
        /// </summary>
        static void AssertLogged(string op, string arg) =>
            Assert.Contains(File.ReadAllLines(SoapStandinFixture.LogPath), l => l.Contains("\"op\": \"" + op + "\"") && l.Contains(arg));

        // Legacy packets have an adapter root, 2.2+ packets a connector root; both are queued under their name.
        [Theory]
        [InlineData(2.1f)]
        [InlineData(3f)]
        public void ProcessTaskEvent_QueuesUnderConnectorName_QueryActionEventTakesIt(float v)
        {
            string id = NewId(), xml = new Packet(id, PacketTests.Event(v), v).toXML();
            Assert.NotEmpty(soap.processTaskEvent(xml, "true", "false"));
            // The first query takes the queued packet out unchanged; the second finds nothing left
            // and returns an empty string.
            Assert.Equal(xml, soap.queryActionEvent(id));
            Assert.Equal("", soap.queryActionEvent(id));
            AssertLogged("processTaskEvent", id);
            AssertLogged("queryActionEvent", id);
        }

        [Fact]
        public void ProcessActionStatusEvent_QueryActionEventsReturnsAllInOrderAndKeepsThem()
        {
            string id = NewId();
            Assert.NotEmpty(soap.processActionStatusEvent(id, "<status n='1'/>"));
            soap.processActionStatusEvent(id, "<status n='2'/>");
            // queryActionEvents joins every queued status in arrival order without removing any,
            // so asking twice gives the same text.
            Assert.Equal("<status n='1'/><status n='2'/>", soap.queryActionEvents(id));
            Assert.Equal("<status n='1'/><status n='2'/>", soap.queryActionEvents(id));
            Assert.Equal("<status n='1'/>", soap.queryActionEvent(id));
            AssertLogged("processActionStatusEvent", id);
            AssertLogged("queryActionEvents", id);
        }

        // A fault (here: a packet that is not XML) and an unreachable server both surface as exceptions.
        [Fact]
        public void Failures_SurfaceAsExceptions()
        {
            string id = NewId();
            // Without its closing '>' the packet is not well-formed XML, so the server answers
            // with a fault and queues nothing under the id.
            Assert.Throws<SoapException>(() => soap.processTaskEvent("<connector name='" + id + "'", "true", "false"));
            Assert.Equal("", soap.queryActionEvents(id));
            // Nothing normally listens on loopback port 1, so the failure comes from the transport
            // as a WebException rather than as a SOAP fault.
            Assert.Throws<WebException>(() => new SOAPInterface("http://127.0.0.1:1/").queryActionEvent(id));
        }
    }
}
