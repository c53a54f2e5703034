/*
 * Event data pairing one DmmData reading with its Dmm.DisplayData, both stored as given and
 * replaceable through the setters.
 */
using System;

namespace Work
{
    public class DmmDataEventArgs : EventArgs
    {
        public DmmDataEventArgs(DmmData data, Dmm.DisplayData display)
        {
            this.Data = data;
            this.Display = display;
        }

        public DmmData Data { get; set; }
        public Dmm.DisplayData Display { get; set; }
    }
}
