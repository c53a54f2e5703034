// Stand-in for System.IO.Ports.SerialPort on hosts without Windows, where Mono's own class cannot
// serve (no DataReceived event, no ReceivedBytesThreshold, no pseudo-terminals). PortName is opened
// as a path, e.g. the COMn link that stubs/meter.py publishes; compiled in only off Windows.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports {
    public class SerialDataReceivedEventArgs : EventArgs {
    }

    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialPort {
        public string PortName { get; set; } = "COM1";
        /// <summary>
        /// This stub only stores BaudRate, DataBits, StopBits, Parity, Handshake and the timeouts,
        /// and Open never applies them, whereas the real class sets the port up with them when it
        /// opens.
        /// </summary>
        public int BaudRate { get; set; } = 9600;
        public int DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Parity Parity { get; set; } = Parity.None;
        public Handshake Handshake { get; set; } = Handshake.None;
        public int ReadTimeout { get; set; } = -1;
        public int WriteTimeout { get; set; } = -1;
        public int ReadBufferSize { get; set; } = 4096;
        /// <summary>
        /// The threshold is ignored here: DataReceived fires for any new byte, while the real class
        /// waits until this many bytes are buffered.
        /// </summary>
        public int ReceivedBytesThreshold { get; set; } = 1;

        /// <summary>
        /// Raised on the reader thread each time bytes arrive, and again while unread bytes remain.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen { get { return fd >= 0; } }

        private int fd = -1;
        private Thread reader;
        private readonly Queue<byte> received = new Queue<byte>();

        /// <summary>
        /// Opens PortName in raw mode (8 bits, no echo, no line editing); throws IOException when
        /// it cannot be opened, as the real class does.
        /// </summary>
        public void Open() {
            if(IsOpen) throw new InvalidOperationException("The port is already open.");
            int f = open(PortName, O_RDWR | O_NOCTTY);
            if(f < 0) throw new IOException(string.Format("The port '{0}' does not exist.", PortName));
            var termios = new byte[256];
            if(tcgetattr(f, termios) == 0) {
                cfmakeraw(termios);
                tcsetattr(f, 0, termios);
            }
            fd = f;
            reader = new Thread(readLoop);
            reader.IsBackground = true;
            reader.Start(f);
        }

        public void Close() {
            if(!IsOpen) return;
            int f = fd;
            fd = -1;
            if(reader != Thread.CurrentThread) reader.Join();
            close(f);
            DiscardInBuffer();
        }

        public int BytesToRead {
            get { lock(received) return received.Count; }
        }

        /// <summary>
        /// Unlike the real Read, which waits up to ReadTimeout and throws TimeoutException when no
        /// byte comes, this one returns at once, giving 0 when nothing is buffered.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count) {
            lock(received) {
                int n = Math.Min(count, received.Count);
                for(int i = 0; i < n; i++) buffer[offset + i] = received.Dequeue();
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count) {
            if(!IsOpen) throw new InvalidOperationException("The port is closed.");
            var part = new byte[count];
            Array.Copy(buffer, offset, part, 0, count);
            for(int done = 0; done < count;) {
                int n = write(fd, part, count - done);
                if(n < 0) throw new IOException("Write to the port failed.");
                done += n;
                Array.Copy(part, n, part, 0, count - done);
            }
        }

        public void DiscardInBuffer() {
            lock(received) received.Clear();
        }

        /// <summary>
        /// Writes are unbuffered, so there is nothing to drop.
        /// </summary>
        public void DiscardOutBuffer() {
        }

        private void readLoop(object state) {
            int f = (int)state;
            var buff = new byte[256];
            var pfd = new PollFd { fd = f, events = POLLIN };
            while(fd == f) {
                if(poll(ref pfd, 1, 100) <= 0 || fd != f) continue;
                int n = read(f, buff, buff.Length);
                if(n <= 0) {
                    // The other end went away; wait for it rather than spin.
                    Thread.Sleep(100);
                    continue;
                }
                lock(received) for(int i = 0; i < n; i++) received.Enqueue(buff[i]);
                int left = BytesToRead;
                while(left > 0 && fd == f) {
                    DataReceived?.Invoke(this, new SerialDataReceivedEventArgs());
                    int now = BytesToRead;
                    if(now >= left) break;
                    left = now;
                }
            }
        }

        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc")]
        private static extern int read(int fd, byte[] buffer, int count);
        [DllImport("libc")]
        private static extern int write(int fd, byte[] buffer, int count);
        [DllImport("libc")]
        private static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int actions, byte[] termios);
        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);
    }
}
