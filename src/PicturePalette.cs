using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using JallaLin.Resources;

namespace JallaLin
{
  /// <summary>
  /// Dockable palette of the active model's pictures. Edit (and New) loads an image or video file
  /// into a picture, the menu toggles video repeat, and a button merges duplicate pictures.
  /// </summary>
  class PicturePalette : Palette<Picture>
  {
    private static readonly PicturePalette instance = new PicturePalette()
    {
      Name = "pictures",
      Text = "Pictures"
    };

    private readonly RadButton simplify;

    private readonly RadOffice2007ScreenTipElement SimplifyTooltip;

    private readonly RadMenuItem open;
    private readonly RadMenuItem repeat;

    public PicturePalette()
    {
      simplify = new RadButton()
      {
        Enabled = false,
        Image = Icons.Element_Simplify,
        ImageAlignment = ContentAlignment.MiddleCenter,
        Margin = new Padding(1),
        Size = new Size(24, 23),
        ThemeName = "Palette",
      };
      simplify.Click += simplify_Click;
      SimplifyTooltip = new RadOffice2007ScreenTipElement();
      SimplifyTooltip.CaptionLabel.Text = Localization.Bottom_MaterialPanel_Simplify_title;
      SimplifyTooltip.MainTextLabel.Text = Localization.Bottom_MaterialPanel_Simplify_text;
      simplify.ButtonElement.ScreenTip = SimplifyTooltip;
      bottom.Controls.Add(simplify);

      open = new RadMenuItem() { Text = Localization.Open + "..." };
      open.Click += open_Click;
      // Checked when the current picture repeats its video; enabled only for a video.
      repeat = new RadMenuItem() { Text = "Repeat video" };
      repeat.Click += repeat_Click;
      menu.Items.AddRange(new RadItem[] {
        new RadMenuSeparatorItem() { BackColor = System.Drawing.Color.Transparent, BorderThickness = new Padding(0) },
        open, repeat
      });
      menu.DropDownOpened += menu_DropDownOpened;

      this.DoubleBuffered = false;
      this.Enter += PicturePalette_Enter;
    }

    public static PicturePalette Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// Rebuilds the controls on entry, with the scrollbar hidden meanwhile, once a model exists.
    /// </summary>
    void PicturePalette_Enter(object sender, EventArgs e)
    {
      if (Model.Active != null && Model.Active.Pictures != null)
      {
        scroller.VerticalScrollbar.Visible = false;
        UpdateControls();
        scroller.VerticalScrollbar.Visible = true;
      }
    }

    void menu_DropDownOpened(object sender, EventArgs e)
    {
      Picture picture = elements == null ? null : elements.Current;
      bool video = picture != null && picture.GetIsVideo();
      repeat.Enabled = video;
      repeat.IsChecked = video && picture.RepeatVideo;
    }

    void open_Click(object sender, EventArgs e)
    {
      if (elements.Current != null)
        LoadFile(elements.Current, true);
    }

    void repeat_Click(object sender, EventArgs e)
    {
      Picture picture = elements.Current;
      bool old = picture.RepeatVideo;
      picture.RepeatVideo = !old;
      Tracker.Instance.RecordModel("Picture", picture.Index, "RepeatVideo", old, picture.RepeatVideo);
    }

    /// <summary>
    /// Sets the wait cursor application-wide; UpdateControls resets it.
    /// </summary>
    private void simplify_Click(object sender, EventArgs args)
    {
      Application.UseWaitCursor = true;
      Model.Active.Pictures.Simplify();
      Application.DoEvents();
    }

    /// <summary>
    /// Asks for an image or video file and loads it into the picture, recorded for undo when
    /// record is set (a new picture is recorded whole by the palette).
    /// </summary>
    private void LoadFile(Picture picture, bool record)
    {
      OpenFileDialog dialog = new OpenFileDialog()
      {
        Filter = "Images and videos|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff;*.tga;*.dds;*.avi;*.mpg;*.mpeg;*.wmv;*.mp4|All files (*.*)|*.*",
        FilterIndex = 0
      };
      // The last used directory when it still exists, else the one from the options form.
      dialog.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ?
          (Directory.Exists(Designer.Instance.PriberixSettings.Path) ?
           Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text)
          : OptionsForm.directoryinput_text;

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(dialog.FileName);
        string old = picture.FileName;
        picture.FileName = dialog.FileName;
        // The player takes the file name quoted, so undo and redo send it quoted too.
        if (record)
          Tracker.Instance.RecordModel("Picture", picture.Index, "FileName", "'" + old + "'", "'" + picture.FileName + "'");
        elements.Update();
      }
    }

    protected override void UpdateControls()
    {
      // Skips the rebuild unless the palette is floating or docked as the active tab.
      if (this.DockState != DockState.Floating && (this.DockState != DockState.Docked || this.DockTabStrip.ActiveWindow != this))
        return;

      base.UpdateControls();
      // Simplify in inquiry mode only tells whether duplicates exist; the flag must be cleared
      // again, or later player calls stay inquiry-only.
      Model.Active.Player.InquiryOnly = true;
      bool simplified = Model.Active.Pictures.Simplify();
      Model.Active.Player.InquiryOnly = false;

      simplify.Enabled = simplified;
    }

    protected override ModelElementList<Picture> GetElementList(Model model)
    {
      return model.Pictures;
    }

    /// <summary>
    /// A picture has no window of its own: editing loads a file into it.
    /// </summary>
    protected override void EditElement(ModelElement element)
    {
      if (element != null)
        LoadFile((Picture)element, true);
    }

    /// <summary>
    /// A new picture asks for its file at once.
    /// </summary>
    protected override void NewElement(ModelElement element)
    {
      if (element != null)
        LoadFile((Picture)element, false);
    }
  }
}
