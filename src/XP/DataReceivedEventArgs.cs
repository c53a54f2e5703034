/*
 * Event data for one read, where Count says how many leading bytes of Data are valid.
 */
using System;

namespace XP {
    public class DataReceivedEventArgs:EventArgs{
        public DataReceivedEventArgs(byte[] data, int count) {
            Data = data;
            Count = count;
        }

        public int Count { get; set; }
        public byte[] Data { get; set; }
    }
}
