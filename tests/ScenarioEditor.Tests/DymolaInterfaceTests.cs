/*
 * Starts a DymolaServer in-process on a free loopback port and checks DymolaInterface against it:
 * known commands come back true, an unknown one false, and exit stops the server thread.
 * DymolaResult must read a quoted boolean. With no listener, a call must fail within its timeout.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OpenDRIVE_UI;
using Xunit;

namespace ScenarioEditor.Tests
{
    public class DymolaInterfaceTests
    {
        static int FreePort()
        {
            // Port 0 lets the system pick an unused port. Stopping the probe frees that port for
            // the server to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void AcceptedCommandsAreTrueAndUnknownOnesFalse()
        {
            int port = FreePort();
            var server = new Thread(() => DymolaServer.Program.Main(new[] { port.ToString() })) { IsBackground = true };
            server.Start();
            var dymola = new DymolaInterface(port);
            var watch = Stopwatch.StartNew();
            // The server comes up on its own thread, so ping is retried every 50 ms with a 1 s
            // timeout, for up to about 10 s.
            while (!dymola.InvokeCommand("ping", 1000) && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(50);

            Assert.True(dymola.InvokeCommand("simulateModel"));
            Assert.False(dymola.InvokeCommand("launchRocket"));
            Assert.True(dymola.InvokeCommand("exit"));
            // Exit has to end Main as well, so the background thread must finish within 5 s.
            Assert.True(server.Join(5000));

            // Dymola also answers with a quoted "true".
            var reply = new DymolaResult();
            reply.FromJSON("{\"id\": 1, \"result\": \"true\", \"error\": null}");
            Assert.True(reply.ResultBoolean);
            reply.FromJSON("{\"id\": 1, \"result\": \"false\", \"error\": null}");
            Assert.False(reply.ResultBoolean);
        }

        [Fact]
        public void WithNothingListeningTheCommandIsFalseWithinItsTimeout()
        {
            var dymola = new DymolaInterface(FreePort());
            var watch = Stopwatch.StartNew();

            Assert.False(dymola.InvokeCommand("ping", 2000));
            // The bound is twice the 2 s timeout, so a call that waits well past its timeout
            // fails.
            Assert.True(watch.ElapsedMilliseconds < 4000);
        }
    }
}
