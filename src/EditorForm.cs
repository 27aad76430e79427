/*
 * Edits the snippet selected in SnippetsForm's tree in a small dialog. On Load the node's Text
 * fills the name box, and its Tag, a string of the form <element>name|description|code</element>,
 * supplies the description and code. OK rebuilds that Tag from the three boxes, keeps the node's
 * element name, and updates the node's text and tooltip and SnippetsForm's code view. Import and
 * Export exchange only the name and code with an XML file laid out as Parameters/Script/Name and
 * Code. Both file dialogs share the last-used folder through
 * Designer.Instance.PriberixSettings.Path.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using JallaLin.Properties;
using System.IO;
using System.Xml;
using JallaLin.UI;
using System.Drawing;
using JallaLin.Resources;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace JallaLin
{
    public class EditorForm : RadForm
    {
        RadLabel Namelabel;
        RadTextBox Namebox;
        RadLabel Descriptionlabel;
        RadTextBox Descriptionbox;
        RadLabel CodeLabel;
        RadTextBox CodeBox;
        RadSeparator divider;
        RadButton OK;
        RadButton Cancel;
        TableLayoutPanel Panel;
        RadDropDownButton dropdown;
        RadMenuItem import;
        RadMenuItem export;
        UI.TablePanel top;
        UI.TablePanel mainPanel;
        TableLayoutPanel mainLayout;
        /// <summary>
        /// Builds the controls from the inside out: the menu items go into the dropdown, the
        /// dropdown into the header strip, the labels and boxes into Panel, and Panel into
        /// mainPanel. The header and mainPanel go into mainLayout, the only control added to the
        /// form. The boxes stay empty here; EditorForm_Load fills them from the selected tree node.
        /// </summary>
        public EditorForm()
        {
            import = new RadMenuItem() { Text = Localization.Import_from_XML + "..." };
            import.Click += import_Click;
            export = new RadMenuItem() { Text = Localization.Export_to_XML + "..." };
            export.Click += export_Click;
            dropdown = new RadDropDownButton() { Anchor = AnchorStyles.Right, Image = Icons.Element_Prefs, ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), ShowArrow = false, Size = new Size(24, 23), ThemeName = "Palette" };
            dropdown.Items.AddRange(new RadItem[] { import, export });

            top = new UI.TablePanel() { AutoSize = false, ColumnCount = 3, RowCount = 1, Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), Size = new Size(0, 32) };
            top.Controls.Add(dropdown, 2, 0);

            Namelabel = new RadLabel() { Text = "Name:", Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Namebox = new RadTextBox() { Dock = DockStyle.Fill, ThemeName = "Priberix" };
            Namebox.TextBoxElement.Border.ForeColor = System.Drawing.Color.WhiteSmoke;
            Namebox.TextBoxElement.Font = new Font(FontFamily.GenericSansSerif, 10);
            Namebox.TextBoxElement.Border.BoxStyle = BorderBoxStyle.FourBorders;

            Descriptionlabel = new RadLabel() { Text = "Description:", Anchor = AnchorStyles.Top | AnchorStyles.Right,Margin=new Padding(0,15,0,15) };
            // Takes its left and right margins from Namebox so the description box lines up with
            // the name box, and uses the same 15-pixel top and bottom margins as Descriptionlabel.
            Descriptionbox = new RadTextBox() { Multiline = true, Dock = DockStyle.Fill, AutoScroll = true,Margin=new Padding(Namebox.Margin.Left, 15, Namebox.Margin.Right, 15),ThemeName= "Priberix" };
            Descriptionbox.AcceptsReturn = true;
            Descriptionbox.MaxLength = 200;
            Descriptionbox.AutoScroll = true;
            Descriptionbox.TextBoxElement.Border.ForeColor = System.Drawing.Color.WhiteSmoke;
            Descriptionbox.TextBoxElement.Font = new Font(FontFamily.GenericSansSerif, 10);
            Descriptionbox.TextBoxElement.Border.BoxStyle = BorderBoxStyle.FourBorders;

            CodeLabel = new RadLabel() { Text = "Code:", Anchor = AnchorStyles.Top | AnchorStyles.Right };
            CodeBox = new RadTextBox() { Multiline = true, Dock = DockStyle.Fill, AutoScroll = true,ThemeName="Priberix" };
            CodeBox.ScrollBars = ScrollBars.Vertical;
            CodeBox.TextBoxElement.Border.ForeColor = System.Drawing.Color.WhiteSmoke;
            CodeBox.TextBoxElement.Font = new Font(FontFamily.GenericSansSerif, 10);
            CodeBox.TextBoxElement.Border.BoxStyle = BorderBoxStyle.FourBorders;
            // With AcceptsReturn, Enter adds a new line in this box instead of pressing the form's
            // AcceptButton.
            CodeBox.AcceptsReturn = true;

            OK = new RadButton() { Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(80, 22), ForeColor = System.Drawing.Color.Black, Margin = new Padding(0, 0, 0, 0),ThemeName="Priberix" };
            OK.Click += OK_Click;
            Cancel = new RadButton() { Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(80, 22), ForeColor = System.Drawing.Color.Black, Margin = new Padding(0, 5, 0, 0), ThemeName = "Priberix" };
            Cancel.Click += Cancel_Click;

            divider = new RadSeparator() { Dock = DockStyle.Fill, Width = 2, Margin = new Padding(2, 3, 1, 3),ThemeName="Priberix" };


            Panel = new TableLayoutPanel() { AutoSize = false, Dock = DockStyle.Fill,ColumnCount=4,RowCount=3 };
            Panel.Controls.Add(Namelabel,0,0);
            Panel.Controls.Add(Namebox,1,0);
            Panel.Controls.Add(divider,2,0);
            Panel.Controls.Add(OK, 3, 0);
            Panel.Controls.Add(Descriptionlabel, 0, 1);
            Panel.Controls.Add(Descriptionbox, 1, 1);
            Panel.Controls.Add(Cancel, 3, 1);
            Panel.Controls.Add(CodeLabel, 0, 2);
            Panel.Controls.Add(CodeBox, 1, 2);
            // Panel has four columns: labels at 70 px, then the boxes, the only percent column,
            // which gets the width left over. Next comes a 2 px divider spanning all three rows,
            // then the buttons at 90 px. The name row is fixed at 25 px, and the description and
            // code rows split the remaining height 40:50; for example, 180 px left over gives 80
            // and 100.
            Panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70));
            Panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            Panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 2));
            Panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            Panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));
            Panel.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
            Panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            Panel.SetRowSpan(divider, 3);
            mainPanel = new UI.TablePanel() { ColumnCount = 1, Dock = DockStyle.Fill, RowCount = 1, AutoSize = false, Margin = new Padding(0, 0, 0, 0) };
            mainPanel.Controls.Add(Panel, 0, 0);
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                            
            mainLayout = new TableLayoutPanel() { AutoSize = false, Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            mainLayout.Controls.Add(top, 0, 0);
            mainLayout.Controls.Add(mainPanel, 0, 1);
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute,32));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            this.Size = new Size(500, 400);
            this.MinimumSize = new Size(340, 250);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.FormClosed += EditorForm_FormClosed;
            this.Text = "Snippet";
            this.ShowIcon = false;
            this.Load += EditorForm_Load;
            this.Shown += EditorForm_Shown;
            this.DoubleBuffered = false;
            // Enter in the name box runs OK_Click. The description and code boxes take Enter as a
            // line break.
            this.AcceptButton = OK;
            this.Controls.Add(mainLayout);
        }

        /// <summary>
        /// The form's own theme is set only once it is first displayed, after Load has filled the
        /// boxes. The child controls keep the themes given in the constructor.
        /// </summary>
        void EditorForm_Shown(object sender, EventArgs e)
        {
            this.ThemeName = "Dialog";
        }

        void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills only the name and code boxes from an XML file. The description box keeps its text.
        /// </summary>
        void import_Click(object sender, EventArgs args)
        {
            FileDialog fd = new OpenFileDialog();
            fd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            fd.FilterIndex = 0;
            // Starts in the last folder used if one is set and still exists. Otherwise it starts
            // in the folder from OptionsForm.directoryinput_text. export_Click makes the same
            // choice.
            fd.InitialDirectory = Designer.Instance.PriberixSettings.Path!=string.Empty ? (Directory.Exists(Designer.Instance.PriberixSettings.Path)? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text) : OptionsForm.directoryinput_text;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Any read or parse error is swallowed. If Script has only one child, the name is
                // set first, then indexing the second child fails and the code box keeps its old
                // text.
                try
                {
                    // The folder is stored before loading, so it is kept even when the file then
                    // fails to parse.
                    Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(fd.FileName);
                    XmlDocument document = new XmlDocument();
                    // A null resolver stops XmlDocument from fetching any external DTDs or
                    // entities the file refers to.
                    document.XmlResolver = null;
                    document.Load(fd.FileName);
                    // A file whose root is not Parameters, or whose first child is not Script, is
                    // skipped with no message.
                    if (document.DocumentElement.Name == "Parameters")
                    {
                        XmlNode xml = document.DocumentElement;
                        if (xml.FirstChild.Name == "Script")
                        {
                            // Values are read by position: the first child of Script is the name
                            // and the second is the code, the order serialize writes them in.
                            Namebox.Text = xml.FirstChild.ChildNodes[0].InnerText;
                            CodeBox.Text = xml.FirstChild.ChildNodes[1].InnerText;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Saves the name and code as
        /// &lt;Parameters&gt;&lt;Script&gt;&lt;Name&gt;…&lt;/Name&gt;&lt;Code&gt;…&lt;/Code&gt;&lt;/Script&gt;&lt;/Parameters&gt;,
        /// the layout import_Click reads back. Unlike import, a failure here is shown in a message
        /// box.
        /// </summary>
        void export_Click(object sender, EventArgs args)
        {
            FileDialog fd = new SaveFileDialog();
            fd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            fd.FilterIndex = 0;
            fd.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? (Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text) : OptionsForm.directoryinput_text;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(fd.FileName);
                    XmlDocument doc = new XmlDocument();
                    doc.CreateXmlDeclaration("1.0","UTF-8","yes");
                    doc.AppendChild(doc.CreateElement("Parameters"));
                    // FirstChild is the Parameters element, the only node added to the document so
                    // far.
                    doc.FirstChild.AppendChild(serialize(doc));               
                    doc.Save(fd.FileName);                    
                }
                catch (Exception ex)
                {
                    MessageBox.Show("The file could not be saved.\n" + ex.Message, Localization.Export_to_XML, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Builds a Script element with one child per name/value pair in fields, in list order. The
        /// list alternates element name and text, so the loop steps by two. To add a field, add
        /// another pair; its position matters because import_Click reads the children by index.
        /// </summary>
        public XmlNode serialize(XmlDocument doc)
        {
            XmlElement xmlparams = doc.CreateElement("Script");
            XmlText txt;
            XmlElement node ;

            List<object> fields = new List<object>{
                                                    "Name",Namebox.Text,
                                                    "Code",CodeBox.Text , 
                                                    };
            for (int i = 0; i < fields.Count; i += 2)
            {
                txt = doc.CreateTextNode(fields[i + 1].ToString());
                node = doc.CreateElement((string)fields[i]);
                node.AppendChild(txt);
                xmlparams.AppendChild(node);
            }

            return xmlparams;
        }

        /// <summary>
        /// Writes the boxes back to the selected tree node: the name becomes the node's Text and
        /// the description its ToolTipText. It also sets okResult to true and copies the code into
        /// SnippetsForm's code view before closing.
        /// </summary>
        void OK_Click(object sender, EventArgs e)
        {
            SnippetsForm.Instance.tree.SelectedNode.Text = Namebox.Text;
            string tag;
            if (SnippetsForm.Instance.tree.SelectedNode.Tag != null)
            {
                // Keeps the node's existing element name: Substring(1, IndexOf('>')) takes
                // everything after the '<' up to and including the first '>'. For a Tag starting
                // "<item>", IndexOf gives 5, Substring returns "item>", and the result is
                // "<item>name|desc|code</item>".
                tag = '<' + ((string)SnippetsForm.Instance.tree.SelectedNode.Tag).Substring(1, ((string)SnippetsForm.Instance.tree.SelectedNode.Tag).IndexOf('>')) + Namebox.Text + '|' + Descriptionbox.Text + '|' + CodeBox.Text + "</" + ((string)SnippetsForm.Instance.tree.SelectedNode.Tag).Substring(1, ((string)SnippetsForm.Instance.tree.SelectedNode.Tag).IndexOf('>'));
            }
            else
            {
                tag = "<member>" + Namebox.Text + '|' + Descriptionbox.Text + '|' + CodeBox.Text + "</member>";
            }

            SnippetsForm.Instance.tree.SelectedNode.Tag = tag;
            SnippetsForm.Instance.okResult = true;
            SnippetsForm.Instance.tree.SelectedNode.ToolTipText = Descriptionbox.Text;
            SnippetsForm.Instance.CodeBox.ResetText();
            SnippetsForm.Instance.CodeBox.Text = CodeBox.Text;
            Close();
            
        }

        /// <summary>
        /// Disposes the form once it closes, so an EditorForm cannot be shown twice, then gives
        /// focus back to the designer.
        /// </summary>
        void EditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
            Designer.Instance.Focus();
        }

        /// <summary>
        /// Reads the Tag by splitting on '|': part 1 is the description, and the code is read by
        /// SnippetsForm.SnippetCode. A missing Tag leaves the fields empty.
        /// </summary>
        void EditorForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The name is set first, so when the Tag is null or has no '|', the cast or Split
                // throws after it and only the name is filled. For "<member>Lamp|Desk
                // lamp|x</member>", field 1 is "Desk lamp".
                Namebox.Text = SnippetsForm.Instance.tree.SelectedNode.Text;
                Descriptionbox.Text = ((string)SnippetsForm.Instance.tree.SelectedNode.Tag).Split('|')[1];
                CodeBox.Text = SnippetsForm.SnippetCode((string)SnippetsForm.Instance.tree.SelectedNode.Tag);
            }
            catch { }
        }
    }
}
