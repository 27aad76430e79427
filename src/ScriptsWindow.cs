using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;

namespace JallaLin
{
  /// <summary>
  /// Dockable code editor of the model's current script, with XML import and export and the
  /// snippet library. Edits are stored in the script when the editor loses focus, or at once when
  /// the text is changed from outside (a snippet inserted by SnippetsForm).
  /// </summary>
  class ScriptsWindow : CustomToolWindow
  {
    private static readonly ScriptsWindow instance = new ScriptsWindow() { Name = "script", Text = "Script" };

    public static ScriptsWindow Instance { get { return instance; } }

    private ScriptList scripts;
    /// <summary>
    /// The script shown in boxCode, null when there is none.
    /// </summary>
    private Script script;
    /// <summary>
    /// Set while boxCode is filled from the script, so that filling it is not taken as an edit.
    /// </summary>
    private bool loading;
    /// <summary>
    /// Set when boxCode holds edits not yet stored in the script.
    /// </summary>
    private bool changed;

    private readonly TablePanel top;
    private readonly TextLabel nameLabel;
    private readonly RadDropDownButton dropdown;
    private readonly RadMenuItem import;
    private readonly RadMenuItem export;

    public readonly RadButton snippetsButton;
    public readonly CodeBox boxCode;

    public override Size RecomendedSize { get { return new Size(400, 300); } }

    public ScriptsWindow()
    {
      nameLabel = new TextLabel() { Anchor = AnchorStyles.Left };

      snippetsButton = new RadButton()
      {
        Anchor = AnchorStyles.Right,
        Image = Icons.Snippet_Doc_Icone,
        ImageAlignment = ContentAlignment.MiddleCenter,
        Margin = new Padding(1),
        Size = new Size(24, 23),
        ThemeName = "Palette",
        ShowItemToolTips = true
      };
      snippetsButton.ButtonElement.ToolTipText = "Snippets";
      snippetsButton.Click += snippetsButton_Click;

      import = new RadMenuItem() { Text = Localization.Import_from_XML + "..." };
      import.Click += import_Click;
      export = new RadMenuItem() { Text = Localization.Export_to_XML + "..." };
      export.Click += export_Click;

      dropdown = new RadDropDownButton()
      {
        Anchor = AnchorStyles.Right,
        Image = Icons.Element_Prefs,
        ImageAlignment = ContentAlignment.MiddleCenter,
        Margin = new Padding(1),
        ShowArrow = false,
        Size = new Size(24, 23),
        ThemeName = "Palette"
      };
      dropdown.Items.AddRange(new RadItem[] { import, export });

      top = new TablePanel() { AutoSize = true, ColumnCount = 3, RowCount = 1 };
      top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      top.Controls.Add(nameLabel, 0, 0);
      top.Controls.Add(snippetsButton, 1, 0);
      top.Controls.Add(dropdown, 2, 0);

      boxCode = new CodeBox()
      {
        Multiline = true,
        AcceptsReturn = true,
        AcceptsTab = true,
        WordWrap = false,
        ScrollBars = ScrollBars.Both,
        Font = new Font(FontFamily.GenericMonospace, 9)
      };
      boxCode.TextChanged += boxCode_TextChanged;
      boxCode.LostFocus += boxCode_LostFocus;

      // The editor takes the height that the top row leaves.
      Controls.AddRange(new Control[] { top, boxCode });
      Filler = boxCode;

      DoubleBuffered = false;
      Enter += ScriptsWindow_Enter;

      // Stays disabled until a model is opened.
      Disable();
    }

    public void model_Opened(object sender, EventArgs args)
    {
      scripts = ((Model)sender).Scripts;
      scripts.ListChanged += event_ListChanged;
      scripts.CurrentChanged += event_CurrentChanged;

      Enable();
      ShowScript(scripts.Current);
    }

    /// <summary>
    /// Edits not yet stored are dropped, since the model is gone.
    /// </summary>
    public void model_Closed(object sender, EventArgs args)
    {
      if (scripts != null)
      {
        scripts.ListChanged -= event_ListChanged;
        scripts.CurrentChanged -= event_CurrentChanged;
      }
      scripts = null;
      changed = false;
      ShowScript(null);
      Disable();
    }

    private void ScriptsWindow_Enter(object sender, EventArgs e)
    {
      if (scripts != null && scripts.Current != script)
      {
        Store();
        ShowScript(scripts.Current);
      }
    }

    private void event_CurrentChanged(object sender, EventArgs e)
    {
      Store();
      ShowScript(scripts.Current);
    }

    /// <summary>
    /// Reloads the shown script when its code changed in the model (undo, import) and the box
    /// holds no edits of its own; follows a rename.
    /// </summary>
    private void event_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs args)
    {
      if (script == null || changed) return;
      if (script.Index >= scripts.Count)
        ShowScript(scripts.Current);
      else if (boxCode.Text != script.Code)
        ShowScript(script);
      else
        nameLabel.Text = script.Name;
    }

    private void boxCode_TextChanged(object sender, EventArgs e)
    {
      if (loading || script == null) return;
      changed = true;
      // A change from outside the box is stored once the change is complete: SnippetsForm
      // rewrites the box line by line.
      if (!boxCode.Focused)
      {
        if (IsHandleCreated) BeginInvoke(new MethodInvoker(Store));
        else Store();
      }
    }

    private void boxCode_LostFocus(object sender, EventArgs e)
    {
      Store();
    }

    /// <summary>
    /// Writes the edited code into the script (the player reads it as `Script[i] Code '...'`),
    /// recorded for undo.
    /// </summary>
    private void Store()
    {
      if (!changed || script == null) return;
      changed = false;
      string old = script.Code;
      script.Code = boxCode.Text;
      Tracker.Instance.RecordModel("Script", script.Index, "Code", "'" + old + "'", "'" + script.Code + "'");
    }

    private void ShowScript(Script value)
    {
      script = value;
      if (script != null) script.Poll();

      loading = true;
      boxCode.Text = script == null ? string.Empty : script.Code;
      loading = false;
      changed = false;

      nameLabel.Text = script == null ? string.Empty : script.Name;
      boxCode.Enabled = script != null;
      import.Enabled = script != null;
      export.Enabled = script != null;
    }

    /// <summary>
    /// Opens the snippet library; the form enables the button again when it closes.
    /// </summary>
    private void snippetsButton_Click(object sender, EventArgs e)
    {
      snippetsButton.Enabled = false;
      SnippetsForm.Instance = new SnippetsForm();
      SnippetsForm.Instance.Show(Designer.Instance);
    }

    private string InitialDirectory
    {
      // The last used directory when it still exists, else the one from the options form.
      get
      {
        return Designer.Instance.PriberixSettings.Path != string.Empty ?
            (Directory.Exists(Designer.Instance.PriberixSettings.Path) ?
             Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text)
            : OptionsForm.directoryinput_text;
      }
    }

    /// <summary>
    /// Reads a Parameters/Script file, as export writes it, into the shown script.
    /// </summary>
    private void import_Click(object sender, EventArgs args)
    {
      FileDialog imp = new OpenFileDialog() { Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*", FilterIndex = 0, InitialDirectory = InitialDirectory };

      if (imp.ShowDialog() == DialogResult.OK && script != null)
      {
        try
        {
          Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(imp.FileName);
          XmlDocument doc = new XmlDocument();
          // With no resolver, external entities and DTDs are not fetched.
          doc.XmlResolver = null;
          doc.Load(imp.FileName);

          XmlNode node = doc.DocumentElement.FirstChild;
          if (doc.DocumentElement.Name == "Parameters" && node != null && node.Name == "Script")
          {
            string old = script.Code;
            script.Deserialize(node);
            script.Poll();
            Tracker.Instance.RecordModel("Script", script.Index, "Code", "'" + old + "'", "'" + script.Code + "'");
            ShowScript(script);
          }
        }
        catch { /* a file that does not parse is ignored */ }
      }
    }

    private void export_Click(object sender, EventArgs args)
    {
      FileDialog exp = new SaveFileDialog() { Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*", FilterIndex = 0, InitialDirectory = InitialDirectory };

      if (exp.ShowDialog() == DialogResult.OK && script != null)
      {
        try
        {
          Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(exp.FileName);
          Store();
          XmlDocument doc = new XmlDocument();
          doc.AppendChild(doc.CreateElement("Parameters"));
          doc.DocumentElement.AppendChild(script.Serialize(doc));
          doc.Save(exp.FileName);
        }
        catch (Exception ex)
        {
          MessageBox.Show("The file could not be saved.\n" + ex.Message, Localization.Export_to_XML, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// The code editor. Its line numbers count from 0 on every runtime (Mono's TextBox counts
    /// from 1), as SnippetsForm's insertion expects.
    /// </summary>
    public class CodeBox : System.Windows.Forms.TextBox
    {
      public new int GetLineFromCharIndex(int index)
      {
        int line = 0;
        for (int i = 0; i < index && i < Text.Length; i++)
          if (Text[i] == '\n') line++;
        return line;
      }

      public new int GetFirstCharIndexOfCurrentLine()
      {
        return SelectionStart == 0 ? 0 : Text.LastIndexOf('\n', SelectionStart - 1) + 1;
      }
    }
  }
}
