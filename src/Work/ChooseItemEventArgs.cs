/*
 * Carries an item array and an index copied once from the ref argument; setting Index never writes
 * back to the caller's variable.
 */
using System;

namespace Work {
    public class ChooseItemEventArgs : EventArgs {
        public ChooseItemEventArgs(Array items, ref int index) {
            this.Items = items;
            this.Index = index;
        }

        public Array Items { get; set; }

        public int Index { get; set; }
    }
}
