/*
 * Provides a themed Telerik group box whose content is laid out by an inner TableLayoutPanel that
 * fills it. Controls, the row and column counts, their styles and the row and column setters all
 * forward to that panel, so callers place children as in a table.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace JallaLin.UI
{
    class GroupBox : RadGroupBox
    {
        public TableLayoutPanel panel;

        public GroupBox()
        {
            AutoSize = true;
            Padding = new Padding(5, 20, 5, 5);
            ThemeName = "Priberix";
            // With FixedSize growth, RowCount and ColumnCount must be set large enough before
            // children are added.
            panel = new TableLayoutPanel()
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                GrowStyle = TableLayoutPanelGrowStyle.FixedSize
            };
            // base.Controls is needed here because the new Controls property returns the panel's
            // collection instead.
            base.Controls.Add(panel);
        }

        public new TableLayoutControlCollection Controls { get { return panel.Controls; } }
        public int ColumnCount { get { return panel.ColumnCount; } set { panel.ColumnCount = value; } }
        public TableLayoutColumnStyleCollection ColumnStyles { get { return panel.ColumnStyles; } }
        public int RowCount { get { return panel.RowCount; } set { panel.RowCount = value; } }
        public TableLayoutRowStyleCollection RowStyles { get { return panel.RowStyles; } }

        public void SetColumn(Control control, int column) { panel.SetColumn(control, column); }
        public void SetColumnSpan(Control control, int value) { panel.SetColumnSpan(control, value); }
        public void SetRow(Control control, int row) { panel.SetRow(control, row); }
        public void SetRowSpan(Control control, int value) { panel.SetRowSpan(control, value); }

        /// <summary>
        /// Reporting the RadGroupBox class name lets the theme style this subclass like the base
        /// control.
        /// </summary>
        public override string ThemeClassName { get { return typeof(RadGroupBox).FullName; } }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Adds the padding to the panel's size: a 100 by 50 panel gives 110 by 75 with the
            // padding of 5, 20, 5, 5 set in the constructor.
            Size size = panel.GetPreferredSize(proposedSize);
            size.Width += Padding.Horizontal;
            size.Height += Padding.Vertical;
            return size;
        }
    }
}
