/*
 * Wraps a TableLayoutPanel in a themed RadPanel with a 3-pixel border, and forwards the table's
 * grid members so callers can treat the wrapper as the table itself.
 */
#region Using References

using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.Resources;

#endregion

namespace JallaLin.UI
{
    internal class TablePanel : RadPanel
    {
        #region Constructors and Destructors

        public TablePanel()
        {
            Padding = new Padding(3);
            ThemeName = "Priberix";
            // With FixedSize, adding a control to a full grid throws instead of growing the grid,
            // so ColumnCount and RowCount must be set before filling it.
            panel = new TableLayoutPanel
                {
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    BackColor = System.Drawing.Color.FromArgb(197,197,197),
                    Dock = DockStyle.Fill,
                    GrowStyle = TableLayoutPanelGrowStyle.FixedSize
                };
            // base.Controls reaches the outer panel's own collection, since the Controls property
            // below is redirected to the inner table.
            base.Controls.Add(panel);
        }

        #endregion

        #region Public Properties
        public TableLayoutPanel panel;

        /// <summary>
        /// Hides the inherited Controls, so adds through a TablePanel reference land in the table.
        /// A reference typed as the base panel still reaches the outer collection.
        /// </summary>
        public TableLayoutControlCollection Controls
        {
            get { return panel.Controls; }
        }

        public int ColumnCount
        {
            get { return panel.ColumnCount; }
            set { panel.ColumnCount = value; }
        }

        public TableLayoutColumnStyleCollection ColumnStyles
        {
            get { return panel.ColumnStyles; }
        }

        public int RowCount
        {
            get { return panel.RowCount; }
            set { panel.RowCount = value; }
        }

        public TableLayoutRowStyleCollection RowStyles
        {
            get { return panel.RowStyles; }
        }
        #endregion

        public override string ThemeClassName
        {
            get { return typeof (RadPanel).FullName; }
        }

        public void SetColumn(Control control, int column)
        {
            panel.SetColumn(control, column);
        }

        public void SetColumnSpan(Control control, int value)
        {
            panel.SetColumnSpan(control, value);
        }

        public void SetRow(Control control, int row)
        {
            panel.SetRow(control, row);
        }

        public void SetRowSpan(Control control, int value)
        {
            panel.SetRowSpan(control, value);
        }

        #region Methods

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Adds the padding on both sides to the table's preferred size. A 200 by 100 table
            // with 3-pixel padding gives 206 by 106.
            Size total = panel.GetPreferredSize(proposedSize);

            total.Width += Padding.Horizontal;
            total.Height += Padding.Vertical;

            return total;
        }
        #endregion
    }
}
