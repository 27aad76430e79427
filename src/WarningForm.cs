/*
 * Shows a fixed-size warning dialog that lists elements found to contain incompatible characters.
 * The constructor builds a three-row table (a caption, a read-only multiline text box and an OK
 * button) inside an outer panel. It then copies every string from the caller's list into the text
 * box and empties that list. Clicking OK closes the form, and closing it disposes it, so each
 * instance serves a single showing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using JallaLin.UI;
using JallaLin.Resources;

namespace JallaLin
{
  public class WarningForm : RadForm
  {
    
    readonly TextLabel warningLabel;
    readonly RadTextBox warningTextBox;
    readonly RadButton OKButton;

    readonly TableLayoutPanel panel;
    readonly TablePanel top;
    
    public WarningForm(ArrayList TextBoxArray)
    {
      

      warningLabel = new TextLabel(){
        ThemeName = "Priberix",
        AutoSize = true,
        Dock = DockStyle.Fill,
      };
      warningLabel.Text = "The application has detected incompatible characters "+
        "in the following elements:";
      warningTextBox = new RadTextBox()
      {
        ReadOnly = true,
        AutoScroll = true,
        AutoSize = false,
        ThemeName = "Priberix",
        Multiline = true,
        Dock = DockStyle.Fill,
        Margin = new System.Windows.Forms.Padding(2)
      };
      OKButton = new RadButton
      {
        
        AutoSize = false,
        Text = Localization.OK,
        MinimumSize = new Size(64, 22),
        MaximumSize = new Size(64, 22),
        ThemeName = "Priberix"
      };

      OKButton.Click += new EventHandler(OKButton_Click);

      
      panel = new TableLayoutPanel()
      {
        ColumnCount = 1,
        RowCount = 3,
        AutoSize = true,
        Dock = DockStyle.Fill,
        Margin = new System.Windows.Forms.Padding(0)
      };

      // populate panel
      panel.Controls.Add(warningLabel, 0, 0);
      panel.Controls.Add(warningTextBox, 0, 1);
      panel.Controls.Add(OKButton, 0, 2);

      // customize rows and columns
      panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));

      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

      top = new TablePanel()
      {
        AutoSize = true,
        ColumnCount = 1,
        RowCount = 1,
        Dock = DockStyle.Fill
      };

      top.Controls.Add(panel,0,0);

      StartPosition = FormStartPosition.CenterScreen;

      FormClosed+= new FormClosedEventHandler(WarningForm_FormClosed);
      this.Shown += new EventHandler(WarningForm_Shown);

      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      DoubleBuffered = false;
      ShowIcon = false;

      
      Text = "Warning";
      Size = new Size(512,384);
      // Centers the fixed 64-pixel button by splitting the leftover form width into equal left and
      // right margins, less the outer panel's margin. With a form width of 512, each side gets
      // (512 - 64) / 2 = 224 minus that margin.
      OKButton.Margin = new 
        System.Windows.Forms.Padding((Width - OKButton.Width)/2 - 
          top.Margin.Left, OKButton.Margin.Top,
        (Width - OKButton.Width) / 2 - top.Margin.Right, 
          OKButton.Margin.Bottom);
      int i;
      // Each entry is cast to string and appended as is, with no separator added, so line breaks
      // come only from the entries themselves. A non-string entry throws InvalidCastException.
      for(i=0;i<TextBoxArray.Count;i++)
      { 
          warningTextBox.AppendText((string)TextBoxArray[i]);
      }
      // The caller's list is left empty once the form is built.
      TextBoxArray.Clear();
      ThemeName="Dialog";
      Controls.Add(top);
    }

    void OKButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    void WarningForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      // After this the form and its child controls are disposed, and the instance cannot be shown
      // again.
      Dispose();
    }

    void WarningForm_Shown(object sender, EventArgs e)
    {
      // Reapplies the dialog theme when the form is first displayed, in addition to the assignment
      // in the constructor.
      ThemeName="Dialog";
    } 

  } 
}
