/*
 * A RadLabel with a light-gray background, black text, a larger top margin and the Priberix theme.
 * It reports RadLabel's theme class, so the theme styles it as a plain label.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace JallaLin.UI
{
 

public class TextLabel : RadLabel
{
    public TextLabel()
    {
        BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
        ForeColor = System.Drawing.Color.Black;
        Margin = new Padding(3, 6, 3, 3);
        ThemeName = "Priberix";
    }

    public override string ThemeClassName
    {
        get { return typeof(RadLabel).FullName; }
    }
}

}
