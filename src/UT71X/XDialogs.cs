using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UT71X
{
    /// <summary>
    /// One drop-down row: Name is the label, Items the choices in list order.
    /// </summary>
    public class ItemContent
    {
        public string Name;
        public List<string> Items;

        public ItemContent(string name, List<string> items)
        {
            Name = name;
            Items = items;
        }
    }

    /// <summary>
    /// One number row: Name is the label, Range the up-down's Minimum and Maximum.
    /// </summary>
    public class NumberContent
    {
        public class DoubleRange
        {
            public double Min;
            public double Max;

            public DoubleRange(double min, double max)
            {
                Min = min;
                Max = max;
            }
        }

        public string Name;
        public DoubleRange Range;

        public NumberContent(string name, DoubleRange range)
        {
            Name = name;
            Range = range;
        }
    }

    /// <summary>
    /// Setting Text selects the item equal to it character for character; Mono's culture compare
    /// takes ℉ for ℃, so its own lookup would keep the wrong unit.
    /// </summary>
    class ItemComboBox : ComboBox
    {
        public override string Text
        {
            get { return base.Text; }
            set
            {
                int index = Items.IndexOf(value);
                if (index >= 0) SelectedIndex = index;
                else base.Text = value;
            }
        }
    }

    /// <summary>
    /// One labelled drop-down list per item, stacked from the top in list order, each starting
    /// at its first item. OK and Cancel are anchored to the bottom right, so a caller may set
    /// Height after construction.
    /// </summary>
    public class XItemDialog : Form
    {
        private const int RowTop = 12;
        private const int RowPitch = 29;

        public List<ComboBox> ComboBoxes = new List<ComboBox>();

        private int rows = 0;

        public XItemDialog(List<ItemContent> items)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, RowTop + 47);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(112, RowTop + 12, 75, 23);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(193, RowTop + 12, 75, 23);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            foreach (ItemContent item in items)
            {
                ComboBox cb = new ItemComboBox();
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Items.AddRange(item.Items.ToArray());
                cb.SelectedIndex = 0;
                AddRow(item.Name, cb);
                ComboBoxes.Add(cb);
            }
        }

        /// <summary>
        /// Puts a label and a control on the next row and grows the client area to fit all rows
        /// plus the buttons; the anchored buttons follow the bottom edge.
        /// </summary>
        protected void AddRow(string name, Control control)
        {
            int top = RowTop + rows * RowPitch;
            Label label = new Label();
            label.Text = name;
            label.SetBounds(12, top + 3, 82, 18);
            control.SetBounds(100, top, 168, 21);
            Controls.Add(label);
            Controls.Add(control);
            rows++;
            ClientSize = new Size(280, RowTop + rows * RowPitch + 47);
        }
    }

    /// <summary>
    /// XItemDialog's drop-downs followed by one labelled up-down per number item, bounded by its
    /// range, with 2 decimal places.
    /// </summary>
    public class XItemNumberDialog : XItemDialog
    {
        public List<NumericUpDown> NumericUpDowns = new List<NumericUpDown>();

        public XItemNumberDialog(List<ItemContent> items, List<NumberContent> numbers)
            : base(items)
        {
            foreach (NumberContent number in numbers)
            {
                NumericUpDown ud = new NumericUpDown();
                ud.DecimalPlaces = 2;
                ud.Minimum = Convert.ToDecimal(number.Range.Min);
                ud.Maximum = Convert.ToDecimal(number.Range.Max);
                AddRow(number.Name, ud);
                NumericUpDowns.Add(ud);
            }
        }
    }

    /// <summary>
    /// A single up-down bounded by min and max. A start value outside the bounds starts at the
    /// nearer bound, because NumericUpDown throws on an out-of-range Value.
    /// </summary>
    public class XNumberDialog : XItemNumberDialog
    {
        public NumericUpDown numericUpDown1;

        public XNumberDialog(double value, double min, double max)
            : base(new List<ItemContent>(), new List<NumberContent>() { new NumberContent("Value", new NumberContent.DoubleRange(min, max)) })
        {
            numericUpDown1 = NumericUpDowns[0];
            numericUpDown1.Value = Convert.ToDecimal(Math.Min(Math.Max(value, min), max));
        }

        /// <summary>
        /// The up-down's value; read it after ShowDialog returns OK.
        /// </summary>
        public double Value
        {
            get { return Convert.ToDouble(numericUpDown1.Value); }
        }
    }
}
