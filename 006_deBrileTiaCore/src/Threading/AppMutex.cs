/*
 * Pairs a named Mutex with a named pipe of the same name. Get opens the mutex if it exists; that
 * instance is a client and can send text to the first holder with SendOpenCommand. Otherwise Get
 * creates the mutex and becomes the server: it accepts one pipe client at a time and raises
 * OpenRequest for every zero-terminated UTF-8 message. The server keeps waiting for new
 * connections until it is disposed.
 */
using System;
using System.Text;
using System.Threading;
using System.IO.Pipes;
using System.IO;
using System.Security.Principal;

namespace de.BrileTia.Core.Threading
{
    public class AppMutex : IDisposable
    {
        /// <summary>
        /// Server side. It creates the mutex as initially owned and starts listening at once, so a
        /// client can connect as soon as Get returns.
        /// </summary>
        internal AppMutex(string name)
        {
            this.Exists = false;
            this.mutex = new Mutex(true, name);
            this.Name = name;
            // Pipe settings: inbound only, one instance at a time, and asynchronous so that the
            // callbacks below can be used.
            pipeServer = new NamedPipeServerStream(name, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            this.pipeServer.BeginWaitForConnection(pipe_Connected, null);
        }

        /// <summary>
        /// Client side. It holds no pipe server, so pipeServer stays null.
        /// </summary>
        internal AppMutex(string name, Mutex m)
        {
            this.Exists = true;
            this.mutex = m;
            this.Name = name;
        }

        /// <summary>
        /// Raised on the pipe callback thread, not the creating thread, once for each complete
        /// message.
        /// </summary>
        public event EventHandler<string> OpenRequest;
        /// <summary>
        /// True when the mutex already existed, which makes this instance a client.
        /// </summary>
        public bool Exists { get; }

        public string Name { get; }
        /// <summary>
        /// With systemwide set, the "Global\" prefix goes into both the mutex name and the pipe
        /// name.
        /// </summary>
        public static AppMutex Get(string name, bool systemwide)
        {
            if (systemwide)
            {
                name = @"Global\" + name;
            }
            if (Mutex.TryOpenExisting(name, out var m))
            {
                return new AppMutex(name, m);
            }
            else
            {
                return new AppMutex(name);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        private readonly Mutex mutex;
        private readonly NamedPipeServerStream pipeServer;
        private bool disposedValue;

        /// <summary>
        /// Connects with a 500 ms timeout and sends the text as UTF-8 followed by a zero byte. The
        /// zero byte marks the end of the message for the server.
        /// </summary>
        public void SendOpenCommand(string command)
        {
            if (this.Exists == false)
            {
                throw new InvalidOperationException("This Mutex acts as server!");
            }
            using (var client = new NamedPipeClientStream(".", this.Name, PipeDirection.Out, PipeOptions.Asynchronous, TokenImpersonationLevel.None))
            {
                client.Connect(500);
                var buffer = Encoding.UTF8.GetBytes(command);
                client.Write(buffer, 0, buffer.Length);
                client.WriteByte(0);
            }
        }

        /// <summary>
        /// Only the first call acts. The null check covers client instances, which have no pipe.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.mutex.Dispose();

                    // Closing the pipe cancels pending async operations; their callbacks see
                    // disposedValue and stop.
                    disposedValue = true;
                    if (this.pipeServer != null)
                    {
                        this.pipeServer.Dispose();
                    }
                }

                disposedValue = true;
            }
        }


        private void pipe_Connected(IAsyncResult ar)
        {
            if (this.disposedValue)
            {
                return;
            }
            // Each connection gets a fresh ReadState, so one message's bytes never mix with the
            // next message.
            this.pipeServer.EndWaitForConnection(ar);
            ReadState state = new ReadState() { buffer = new byte[4096 - 7], message = new MemoryStream() };
            this.pipeServer.BeginRead(state.buffer, 0, state.buffer.Length, pipe_Receive, state);
        }
        private struct ReadState
        {
            public byte[] buffer;
            public MemoryStream message;
        }
        private void pipe_Receive(IAsyncResult ar)
        {
            ReadState state = (ReadState)ar.AsyncState;
            if (this.disposedValue)
            {
                return;
            }
            var read = this.pipeServer.EndRead(ar);
            bool flush = false;
            // A read of zero bytes means the client closed the pipe. Whatever has been collected
            // so far counts as the message.
            if (read == 0)
            {
                flush = true;
            }
            else if (read > 0)
            {
                // The terminator is checked only as the last byte of a read. It is dropped from
                // the message. The client writes it last.
                if (state.buffer[read - 1] == 0)
                {
                    flush = true;
                    read--;
                }
                state.message.Write(state.buffer, 0, read);
            }
            else
            {
                throw new InvalidOperationException();
            }
            // Delivers the message, drops the client and waits for the next connection.
            if (flush)
            {
                var buf = state.message.ToArray();
                var Command = Encoding.UTF8.GetString(buf);
                this.OpenRequest?.Invoke(this, Command);
                if (this.pipeServer.IsConnected)
                {
                    this.pipeServer.Disconnect();
                }
                this.pipeServer.BeginWaitForConnection(pipe_Connected, null);
            }
            // Keeps reading while the same client stays connected. After a flush the pipe has been
            // disconnected, so no read is started here.
            if (this.pipeServer.IsConnected)
            {
                this.pipeServer.BeginRead(state.buffer, 0, state.buffer.Length, pipe_Receive, state);
            }
        }
    }
}
