using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using SelvaRaDBInstaller.WiX;
using Xunit;

namespace SelvaRa.Tests.Installer
{
    /// <summary>
    /// The test plays the Burn host: it serves the named pipe, sends the secret and its process ID,
    /// and reads the frames the installer writes.
    /// </summary>
    public class BurnMessagePipeTests
    {
        private static readonly string HostPid = Process.GetCurrentProcess().Id.ToString();

        private static byte[] ReadBytes(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
                read += stream.Read(buffer, read, count - read);
            return buffer;
        }

        private static void WriteHandshake(Stream host, string secret)
        {
            var secretBytes = Encoding.Unicode.GetBytes(secret);
            host.Write(BitConverter.GetBytes(secretBytes.Length), 0, 4);
            host.Write(secretBytes, 0, secretBytes.Length);
            host.Write(BitConverter.GetBytes(int.Parse(HostPid)), 0, 4);
        }

        [Fact]
        public void HandshakeThenEachMessageGoesOutAsItsFrame()
        {
            var name = "burn_" + Guid.NewGuid().ToString("N");
            var frames = new List<(uint Type, byte[] Data)>();
            using (var host = new NamedPipeServerStream(name, PipeDirection.InOut, 1))
            {
                var hostTask = Task.Run(() =>
                {
                    host.WaitForConnection();
                    WriteHandshake(host, "s3cret");
                    var childPid = BitConverter.ToInt32(ReadBytes(host, 4), 0);
                    Assert.Equal(Process.GetCurrentProcess().Id, childPid);
                    for (int i = 0; i < 5; i++)
                    {
                        var type = BitConverter.ToUInt32(ReadBytes(host, 4), 0);
                        var data = ReadBytes(host, BitConverter.ToInt32(ReadBytes(host, 4), 0));
                        frames.Add((type, data));
                        // Error, progress and log wait for the host's reply: a type, a size and the result.
                        if (type == 1 || type == 2 || type == 0xF0000001)
                        {
                            host.Write(BitConverter.GetBytes(type), 0, 4);
                            host.Write(BitConverter.GetBytes(4), 0, 4);
                            host.Write(BitConverter.GetBytes(10 + i), 0, 4);
                        }
                    }
                });

                using (var pipe = BurnUtil.CreateBurnPipe(new[] { "-installtype=0", BurnUtil.BurnLogSwitch, name, "s3cret", HostPid }))
                {
                    Assert.NotNull(pipe);
                    var reply = pipe.SendError(7, "abc");
                    Assert.Equal(BurnMessageType.Error, reply.MessageType);
                    Assert.Equal(10, reply.Result);
                    Assert.Equal(11, pipe.SendProgress(50).Result);
                    Assert.Equal(12, pipe.SendLog("hi").Result);
                    pipe.SendComplete(0);
                    pipe.SendTerminate(9, restart: true);
                    Assert.True(hostTask.Wait(10000));
                }
            }

            Assert.Equal(new uint[] { 1, 2, 0xF0000001, 0xF0000002, 0xF0000003 }, frames.ConvertAll(f => f.Type));
            var error = new List<byte>(BitConverter.GetBytes(7));
            error.AddRange(BitConverter.GetBytes(3));
            error.AddRange(Encoding.Unicode.GetBytes("abc"));
            error.AddRange(BitConverter.GetBytes(0));
            Assert.Equal(error.ToArray(), frames[0].Data);
            Assert.Equal(BitConverter.GetBytes(50), frames[1].Data);
            Assert.Equal(new byte[] { 2, 0, 0, 0, (byte)'h', (byte)'i' }, frames[2].Data);
            Assert.Equal(BitConverter.GetBytes(0), frames[3].Data);
            Assert.Equal(new byte[] { 9, 0, 0, 0, 1, 0, 0, 0 }, frames[4].Data);
        }

        [Fact]
        public void AHostThatClosesMidReplyGivesNoReply()
        {
            var name = "burn_" + Guid.NewGuid().ToString("N");
            using (var host = new NamedPipeServerStream(name, PipeDirection.InOut, 1))
            {
                var hostTask = Task.Run(() =>
                {
                    host.WaitForConnection();
                    WriteHandshake(host, "s3cret");
                    // The child's process ID, then the progress frame.
                    ReadBytes(host, 4 + 12);
                    // Only the reply's type arrives before the host goes away.
                    host.Write(BitConverter.GetBytes(2), 0, 4);
                    host.Dispose();
                });

                using (var pipe = BurnUtil.CreateBurnPipe(new[] { BurnUtil.BurnLogSwitch, name, "s3cret", HostPid }))
                {
                    var reply = Task.Run(() => pipe.SendProgress(50));
                    Assert.True(reply.Wait(10000), "the read did not end when the host closed the pipe");
                    Assert.Null(reply.Result);
                    Assert.True(hostTask.Wait(10000));
                }
            }
        }

        [Fact]
        public void AWrongSecretIsRefused()
        {
            var name = "burn_" + Guid.NewGuid().ToString("N");
            using (var host = new NamedPipeServerStream(name, PipeDirection.InOut, 1))
            {
                var hostTask = Task.Run(() =>
                {
                    host.WaitForConnection();
                    WriteHandshake(host, "other");
                });

                Assert.Throws<InvalidDataException>(() => BurnUtil.CreateBurnPipe(new[] { BurnUtil.BurnLogSwitch, name, "s3cret", HostPid }));
                Assert.True(hostTask.Wait(10000));
            }
        }

        [Fact]
        public void NoHostOrMissingValuesGiveNoPipe()
        {
            Assert.Null(BurnUtil.CreateBurnPipe(new[] { BurnUtil.BurnLogSwitch, "burn_" + Guid.NewGuid().ToString("N"), "s3cret", HostPid }));
            Assert.Null(BurnUtil.CreateBurnPipe(new[] { BurnUtil.BurnLogSwitch, "name", "s3cret" }));
        }
    }
}
