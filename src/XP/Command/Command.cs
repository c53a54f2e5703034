namespace XP.Command {
    /// <summary>
    /// One command for the pump: the bytes to send, whether a reply is awaited, and how long (ms)
    /// the pump waits for it.
    /// </summary>
    public class Command {
        public Command(byte[] content, bool needRespond, int timeout, object tag = null) {
            Content = content;
            NeedRespond = needRespond;
            Timeout = timeout;
            Tag = tag;
        }

        public byte[] Content { get; set; }
        public bool NeedRespond { get; set; }
        public int Timeout { get; set; }
        public object Tag { get; set; }
    }
}
