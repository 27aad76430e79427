/*
 * Event handlers for the Getting Started dialog. The startup checkbox mirrors a flag in the
 * designer's shared settings: it reads the flag on Load and writes it back on every change. The
 * other handlers close the dialog, or open the help file, the bundled tutorial, web pages or the
 * ribbon's open command.
 */
#region Using References

using System;
using System.Windows.Forms;

#endregion

namespace JallaLin
{
    public partial class GettinStarted
    {
        #region Event Handling

        private void event_Load(object sender, EventArgs args)
        {
            // Setting Checked here raises CheckedChanged only when the stored flag differs from
            // the constructor's default of true, and that just writes the same value back.
            checkBoxMessage.Checked = Designer.Instance.PriberixSettings.GettingStarted;
        }

        private void checkBoxMessage_CheckedChanged(object sender, EventArgs e)
        {
            Designer.Instance.PriberixSettings.GettingStarted = checkBoxMessage.Checked;
        }

        private void radbtnContinue2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void event_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this != null)
            {
                Dispose();
            }
        }

        private void LinkLabelOpen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Visible = false;
            Close();
            // BeginInvoke queues the open command on the designer's message loop, so it runs after
            // this handler returns, once the dialog is already hidden and closed, rather than
            // inside the link click.
            Designer.Instance.BeginInvoke((Action)RibbonBar.Instance.Open);
        }

        private void linkLabelManual_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Help.ShowHelp(this, "Priberix 3D Designer 2.0 Help EN.chm");
        }
        private void linkLabelTutorial_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The tutorial path is built from the executable's folder, so it works whatever the
            // current directory is.
            System.Diagnostics.Process.Start(Application.StartupPath+"/Help/Let's decorate - Priberix 3D Designer 2.0 Tutorial.pdf");

        }

        private void linkLabelResources_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.zenvofen.example/Products/Priberix%203D%20Player/Resources/");
        }
        private void linkLabelFeature_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.zenvofen.example/Products/Priberix%203D%20Player/Resources/Feature_Lab/Default.aspx");
        }

        private void linkLabelHome_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.zenvofen.example/Products/Priberix%203D%20Designer/Default.aspx");
        }

        #endregion
    }
}
