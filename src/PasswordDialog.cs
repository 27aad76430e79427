/*
 * Shows a modal password prompt whose typed text is read through the Password property. Two static
 * flags on Model carry state between dialogs. OK sets Model.firstopen to false, so any dialog
 * built afterwards shows the wrong-password message from the start. Closing the dialog with any
 * result other than OK sets Model.canceloption to true.
 */
using System.Drawing;
using System.Windows.Forms;
using JallaLin.Resources;
using JallaLin.UI;
using Telerik.WinControls.UI;


namespace JallaLin
{
	/// <summary>
	/// Dialog for asking the user a password.
	/// </summary>
	internal class PasswordDialog : Telerik.WinControls.UI.RadForm
	{
		readonly TextLabel passwordLabel;
		readonly UI.TextBox password;
		
		readonly RadButton ok;
		readonly RadButton cancel;
    
        readonly TextLabel wrongpasswordLabel;
    
        readonly FlowLayoutPanel bottom;
		
		readonly TablePanel root;
		
		public PasswordDialog()
		{
            // Hooked first, so any close path (Cancel, Esc or the window's close box) passes
            // through PasswordDialog_Closing.
            FormClosing += PasswordDialog_Closing;
            
			passwordLabel = new TextLabel() {
				Text = Localization.Password,
			};
			
			password = new UI.TextBox() {
                Anchor =
                    (AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)),
                PasswordChar = '*'
            };
    
            wrongpasswordLabel = new TextLabel() {
                ForeColor =
                    System.Drawing.Color.Red
            };
    
            // Model.firstopen becomes false only in ok_Click, so this text appears on every dialog
            // built after OK was pressed once.
            if (!Model.firstopen)
            {
                wrongpasswordLabel.Text = Localization.Wrong_password;
            }
            
			ok = new RadButton() {
				AutoSize = true,
				MinimumSize = new Size(64,22),
				Text = Localization.OK,
				ThemeName = "Priberix"
			};
			
			ok.Click += this.ok_Click;
			
			cancel = new RadButton() {
				AutoSize = true,
				MinimumSize = new Size(64,22),
				Text = Localization.Cancel,
				ThemeName = "Priberix"
			};
			
			cancel.Click += this.cancel_Click;
			
			bottom = new FlowLayoutPanel() {
                Anchor =
                    (AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)),
                AutoSize =
                    true,
                AutoSizeMode =
                    AutoSizeMode.GrowAndShrink,
                FlowDirection =
                    FlowDirection.RightToLeft,
                Margin =
                    new Padding(0)
			};
			
			// With RightToLeft flow, the first control added sits at the right edge, so Cancel is
			// rightmost and OK is to its left.
			bottom.Controls.AddRange(new Control[] { cancel, ok });
			
			root = new TablePanel()
            {
                AutoSize =
                    true,
                ColumnCount =
                    2,
                Dock =
                    DockStyle.Fill,
                RowCount =
                    2
            };
			
			root.Controls.AddRange(
                new Control[]{ 
                    passwordLabel,
                    password,
                    wrongpasswordLabel,
                    bottom
                });
			
			Controls.Add(root);
			
			// Enter clicks OK and Esc clicks Cancel.
			AcceptButton = ok;
			CancelButton = cancel;
											
			AutoSize = true;
			AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			MaximizeBox = false;
			MinimizeBox = false;
			// Sets a minimum width of 240 with no minimum height, so the auto-sized dialog never
			// gets narrower than that.
			MinimumSize = new Size(240, 0);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = Localization.Password;
			ThemeName = "Dialog";
			
			DoubleBuffered = false;
		}
		
		public override string ThemeClassName
		{
			get
			{
				// Returns the base RadForm's type name, so the theme applies RadForm's styles to
				// this subclass.
				return typeof(RadForm).FullName;
			}
		}
		
		public string Password
		{
			get
			{
				return password.Text;
			}
		}
        
        private void PasswordDialog_Closing(object sender, FormClosingEventArgs args)
        {
            // Any result other than OK, including the close box, counts as a cancel; this handler
            // never sets the flag back to false.
            if (DialogResult != DialogResult.OK)
            {
                Model.canceloption = true;
            }
        }
		
		private void ok_Click(object sender, System.EventArgs args)
		{
			// Set before Close so the closing handler sees OK and leaves Model.canceloption alone.
			DialogResult = DialogResult.OK;
            
            wrongpasswordLabel.Text = "";
            
            Model.firstopen = false;
            
			Close();
		}
		
		private void cancel_Click(object sender, System.EventArgs args)
		{
            DialogResult = DialogResult.Cancel;
            
            wrongpasswordLabel.Text = "";
            
            Close();
		}
	}
}
