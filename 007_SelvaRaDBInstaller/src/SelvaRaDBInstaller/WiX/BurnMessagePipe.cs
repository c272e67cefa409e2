using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Timers;

namespace SelvaRaDBInstaller.WiX
{
    /// <summary>
    /// Message pipe used to talk to the Burn engine hosting this installer.
    /// </summary>
    public class BurnMessagePipe : IDisposable
    {
        /// <summary>
        /// <see cref="UIHint"/> values mapped to MessageBox.
        /// </summary>
        public enum UIHint
        {
            /// <summary>Same as MB_ABORTRETRYIGNORE constant in MessageBox.</summary>
            MB_ABORTRETRYIGNORE = 2,
            /// <summary>Same as MB_CANCELTRYCONTINUE constant in MessageBox.</summary>
            MB_CANCELTRYCONTINUE = 6,
            /// <summary>Same as MB_HELP constant in MessageBox.</summary>
            MB_HELP = 0x4000,
            /// <summary>Same as MB_OK constant in MessageBox. This is the default.</summary>
            MB_OK = 0,
            /// <summary>Same as MB_OKCANCEL constant in MessageBox.</summary>
            MB_OKCANCEL = 1,
            /// <summary>Same as MB_RETRYCANCEL constant in MessageBox.</summary>
            MB_RETRYCANCEL = 5,
            /// <summary>Same as MB_YESNO constant in MessageBox.</summary>
            MB_YESNO = 4,
            /// <summary>Same as MB_YESNOCANCEL constant in MessageBox.</summary>
            MB_YESNOCANCEL = 3,
        }

        private NamedPipeClientStream _stream;

        /// <summary>
        /// Initializes the pipe for host and engine to talk to each other.
        /// </summary>
        /// <param name="name">Name of the pipe to connect to.</param>
        /// <param name="secret">Shared secret to exchange with the engine.</param>
        /// <param name="burnProcessId">The ID of the parent process spawning this one (used for validation purposes only).</param>
        public BurnMessagePipe(string name, string secret, string burnProcessId)
        {
            // The server name "." limits the connection to a pipe on the local machine.
            this._stream = new NamedPipeClientStream(".", name, PipeDirection.InOut);
            // Throws TimeoutException if the host pipe is not there within 250 ms; CreateBurnPipe
            // catches that and returns null.
            this._stream.Connect(250);

            // Shared secret validation
            byte[] secretBytes = new byte[100];
            // The handshake order is fixed: a 4-byte secret length, the secret bytes, then the
            // 4-byte host PID, and only after that do we write our own PID.
            this._stream.Read(secretBytes, 0, 4);

            // The length counts bytes of UTF-16 text, so a 10-character secret arrives as 20.
            var secretLength = BitConverter.ToInt32(secretBytes, 0);
            // Caps the length at the 100-byte buffer so the next read cannot overrun it.
            if (secretLength > 100)
            {
                throw new InvalidDataException("Host secret size is too big");
            }

            this._stream.Read(secretBytes, 0, secretLength);
            // The secret is compared as UTF-16, which matches how the length is counted.
            if (Encoding.Unicode.GetString(secretBytes, 0, secretLength) != secret)
            {
                throw new InvalidDataException("Host secret does not match expected secret");
            }

            // Parent PID validation
            this._stream.Read(secretBytes, 0, 4);
            // The PID is compared as a decimal string because the expected value comes from the
            // command line as text.
            if (BitConverter.ToInt32(secretBytes, 0).ToString() != burnProcessId)
            {
                throw new InvalidDataException("Host process ID does not match expected process ID");
            }

            // Now, tell Host we're cool and ready to receive messages
            var buffer = BitConverter.GetBytes(Process.GetCurrentProcess().Id);
            // Our own PID goes back as 4 bytes, and only then does the host start sending
            // messages.
            this._stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Sends an updated progress message to Host.
        /// </summary>
        /// <param name="percentComplete">Percent complete value.</param>
        /// <returns>The result of sending progress to the Host.</returns>
        public PipeMessage SendProgress(int percentComplete)
        {
            // A 4-byte int in native byte order; the host reads it back as the percentage.
            byte[] data = BitConverter.GetBytes(percentComplete);
            this.SendMessage(BurnMessageType.Progress, data);

            // Blocks until the host replies. Progress, log and error all wait like this, while
            // complete and terminate do not.
            return this.ReadMessage();
        }

        /// <summary>
        /// Sends a log message to the Host.
        /// </summary>
        /// <param name="message">Log message to send (ANSI only).</param>
        /// <returns>The result of sending a log message to the Host.</returns>
        public PipeMessage SendLog(string message)
        {
            // Counts characters; ASCII gives one byte per character, so this equals the byte
            // count. Non-ASCII characters are sent as '?'.
            byte[] lengthBytes = BitConverter.GetBytes(message.Length);
            byte[] messageBytes = Encoding.ASCII.GetBytes(message);

            // Payload layout is a 4-byte length followed by the text bytes.
            byte[] arguments = new byte[lengthBytes.Length + messageBytes.Length];
            int bytes = 0;

            this.AppendData(lengthBytes, arguments, ref bytes);
            this.AppendData(messageBytes, arguments, ref bytes);

            this.SendMessage(BurnMessageType.Log, arguments);
            return this.ReadMessage();
        }

        /// <summary>
        /// Sends an error message to the Host.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="message">Error message.</param>
        /// <param name="allowedResults">What results are allowed (as <see cref="UIHint"/> flags).</param>
        public PipeMessage SendError(int errorCode, string message, int allowedResults = (int)UIHint.MB_OK)
        {
            byte[] errorCodeBytes = BitConverter.GetBytes(errorCode);
            // This is a character count while the body is UTF-16, so the body is twice as long:
            // "abc" sends 3 and 6 bytes.
            byte[] lengthBytes = BitConverter.GetBytes(message.Length);
            byte[] messageBytes = Encoding.Unicode.GetBytes(message);
            byte[] allowedResultsBytes = BitConverter.GetBytes(allowedResults);

            // Layout is error code, length, text, allowed results, so 4 + 4 + 2n + 4 bytes.
            byte[] arguments = new byte[errorCodeBytes.Length + lengthBytes.Length + messageBytes.Length + allowedResultsBytes.Length];
            int bytes = 0;

            this.AppendData(errorCodeBytes, arguments, ref bytes);
            this.AppendData(lengthBytes, arguments, ref bytes);
            this.AppendData(messageBytes, arguments, ref bytes);
            this.AppendData(allowedResultsBytes, arguments, ref bytes);

            this.SendMessage(BurnMessageType.Error, arguments);
            return this.ReadMessage();
        }

        /// <param name="exitCode">Exit code (usually 0).</param>
        public void SendComplete(int exitCode)
        {
            var buffer = BitConverter.GetBytes(exitCode);
            // No reply is read, so this call returns without waiting for the host.
            this.SendMessage(BurnMessageType.InstallComplete, buffer);
        }

        public void SendTerminate(int exitCode, bool restart = false)
        {
            byte[] exitCodeBytes = BitConverter.GetBytes(exitCode);
            // The flag goes out as a 4-byte int, 0 or 1.
            byte[] promptRestartBytes = BitConverter.GetBytes(restart ? 1 : 0);

            byte[] arguments = new byte[exitCodeBytes.Length + promptRestartBytes.Length];
            int bytes = 0;

            this.AppendData(exitCodeBytes, arguments, ref bytes);
            this.AppendData(promptRestartBytes, arguments, ref bytes);
            this.SendMessage(BurnMessageType.InstallTerminate, arguments);
        }

        /// <summary>
        /// Frame: a 4-byte type, then a 4-byte length and the data only when the data is non-empty.
        /// Null or empty data sends the type alone.
        /// </summary>
        private void SendMessage(BurnMessageType type, byte[] messageData = null)
        {
            // Once the stream is gone, sends are dropped without error.
            if (null == this._stream)
            {
                return;
            }

            try
            {
                var buffer = BitConverter.GetBytes((uint)type);
                this._stream.Write(buffer, 0, buffer.Length);

                if (messageData != null && messageData.Length > 0)
                {
                    buffer = BitConverter.GetBytes(messageData.Length);
                    this._stream.Write(buffer, 0, buffer.Length);
                    this._stream.Write(messageData, 0, messageData.Length);
                }
            }
            catch (ObjectDisposedException)
            {
                // Clearing the stream makes every later send and read return early.
                this._stream?.Dispose();
                this._stream = null;
            }
        }

        private PipeMessage ReadMessage()
        {
            if (null == this._stream)
            {
                return null;
            }

            try
            {
                // The reply header is 8 bytes: a 4-byte type, then a 4-byte payload size.
                var headerBytes = new byte[8];
                this.ReadBytes(headerBytes, 0, headerBytes.Length);

                int messageType = BitConverter.ToInt32(headerBytes, 0);
                int messageSize = BitConverter.ToInt32(headerBytes, 4);

                // The size comes from the host as-is; zero gives an empty payload.
                var messageData = new byte[messageSize];
                this.ReadBytes(messageData, 0, messageSize);

                return new PipeMessage((BurnMessageType)(uint)messageType, messageData);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is EndOfStreamException)
            {
                this._stream?.Dispose();
                this._stream = null;
            }

            // Null means the stream is gone, so callers must expect a null reply.
            return null;
        }

        private void ReadBytes(byte[] buffer, int startIndex, int length)
        {
            if (buffer.Length < startIndex + length)
            {
                throw new ArgumentException("startIndex + length must be <= the buffer size");
            }

            int bytesRead = 0;
            // A single Read can return fewer bytes than asked, so this loops until the requested
            // count is filled.
            while (bytesRead < length)
            {
                int read = this._stream.Read(buffer, startIndex + bytesRead, length - bytesRead);
                if (read == 0)
                {
                    throw new EndOfStreamException("The host closed the pipe before the message was complete");
                }

                bytesRead += read;
            }
        }

        private void AppendData(byte[] src, byte[] dst, ref int bytesWritten)
        {
            // dst must already be sized for all parts; BlockCopy throws if src does not fit.
            System.Buffer.BlockCopy(src, 0, dst, bytesWritten, src.Length);
            bytesWritten += src.Length;
        }

        public void Dispose()
        {
            this._stream?.Dispose();
            this._stream = null;
        }
    }

    /// <summary>
    /// Class represents pipe messages from the embedded engine.
    /// </summary>
    public class PipeMessage
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="PipeMessage"/> class.
        /// </summary>
        /// <param name="messageType">Message type.</param>
        /// <param name="messageData">Message data.</param>
        public PipeMessage(BurnMessageType messageType, byte[] messageData)
        {
            this.MessageType = messageType;
            this.MessageData = messageData;
        }

        /// <summary>
        /// Returns the message type.
        /// </summary>
        public BurnMessageType MessageType { get; }

        /// <summary>
        /// Returns the message data.
        /// </summary>
        public byte[] MessageData { get; }

        /// <summary>
        /// Returns the result (int value) held in the MessageData, or 0 if Messagedata is empty or invalid.
        /// </summary>
        public int Result => this.MessageData?.Length >= 4 ? BitConverter.ToInt32(this.MessageData, 0) : 0;
    }

    /// <summary>
    /// Utility class for parsing command line pipe arguments.
    /// </summary>
    public static class BurnUtil
    {
        /// <summary>
        /// Parameter used to setup embedded bundle message pipe on.
        /// </summary>
        public const string BurnLogSwitch = "-burn.embedded";

        /// <summary>
        /// Returns null when the switch is absent, its three values are missing, or the connect
        /// times out. Other handshake exceptions propagate.
        /// </summary>
        public static BurnMessagePipe CreateBurnPipe(string[] args)
        {
            BurnMessagePipe pipe = null;

            for (int i = 0; i < args.Length; i++)
            {
                // Look for the embedded switch OTHER then /q and /quiet.
                if (args[i] == BurnUtil.BurnLogSwitch)
                {
                    // The format of the options is: -burn.embedded <BurnPipeName> <BurnPipeSecret> <BurnParentProcessId>
                    if (args.Length < i + 4)
                    {
                        // The switch needs three values after it, e.g. a switch at index 0
                        // requires at least 4 arguments.
                        break;
                    }

                    var pipeName = args[i + 1];
                    var pipeSecret = args[i + 2];
                    var parentProcess = args[i + 3];

                    try
                    {
                        pipe = new BurnMessagePipe(pipeName, pipeSecret, parentProcess);
                    }
                    catch (TimeoutException)
                    {
                        // Ignore the timeout exception. This usually means the pipe failed to connect.
                    }
                    // Only the first occurrence of the switch is used.
                    break;
                }
            }

            return pipe;
        }
    }
}
