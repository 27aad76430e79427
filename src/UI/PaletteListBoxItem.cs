/*
 * List item that draws its image before its text and reports RadListBoxItem as its theme type, so
 * it is styled like the base item.
 */
using System;

using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace JallaLin.UI
{
    class PaletteListBoxItem : RadListBoxItem
    {
        public PaletteListBoxItem() : base()
        {
            this.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        protected override Type ThemeEffectiveType
        {
            get { return typeof(RadListBoxItem); }
        }
    }
}
