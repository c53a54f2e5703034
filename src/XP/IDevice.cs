namespace XP {
    /// <summary>
    /// A device that can be opened and closed; XP.Device holds the state behind it.
    /// </summary>
    public interface IDevice {
        bool Open();
        void Close();
    }
}
