using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Telerik.WinControls;

using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;

using System.Xml.Serialization;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
    internal partial class MaterialWindow : CustomToolWindow
    {
        /// <summary>
        /// Controls are created as field initializers; events, table cells and page placement are
        /// wired in the constructor.
        /// </summary>
        private TextLabel nameLabel = new TextLabel(){Text = Localization.Name, Font = new Font(FontFamily.GenericSansSerif,8,FontStyle.Bold)};
        private UI.TextBox name = new UI.TextBox { AutoSize = false, Width = 120, ThemeName = "Priberix", Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), ShortcutsEnabled = true };
        private RadSeparator DividerName = new Telerik.WinControls.UI.RadSeparator { Height = 2, Dock = DockStyle.Fill, Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix" };

        private UI.TablePanel top = new UI.TablePanel {AutoSize = false, ColumnCount = 2, RowCount = 1 };
        private UI.TablePanel middle = new UI.TablePanel{ColumnCount = 1, RowCount = 1,Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right};

        private TextLabel ambientLabel = new TextLabel() { Text = Localization.Ambient, Anchor = AnchorStyles.Right, Margin = new Padding(0,0,15,0),Font = new Font(FontFamily.GenericSansSerif,8)};
        /// <summary>
        /// Factor 100 with a percent suffix shows the stored fraction as a percentage, so a stored
        /// 0.25 reads as 25%.
        /// </summary>
        private FloatEditBox ambient = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel ambientColorLabel = new TextLabel() { Text = Localization.Color, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Color> ambientColor = new DropComboBox<Color> { Margin = new Padding(0, 0, 0, 0), Width = 80 };
        private TextLabel diffuseLabel = new TextLabel() { Text = Localization.Diffuse, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox diffuse = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel diffuseColorLabel = new TextLabel() { Text = Localization.Color, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Color> diffuseColor = new DropComboBox<Color> { DropDownAnimationEnabled = false, Margin = new Padding(0, 0, 0, 0), Width = 80 };
        private TextLabel emissiveLabel = new TextLabel() { Text = Localization.Emissive, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox emissive = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel specularLabel = new TextLabel() { Text = Localization.Specular, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox specular = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel specularColorLabel = new TextLabel() { Text = Localization.Color, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Color> specularColor = new DropComboBox<Color> { DropDownAnimationEnabled = false, Margin = new Padding(0, 0, 0, 0), Width = 80 };
        private TextLabel roughnessLabel = new TextLabel() { Text = Localization.Roughness, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        /// <summary>
        /// No factor is set, so roughness is shown as stored, with a degree sign.
        /// </summary>
        private FloatEditBox roughness = new FloatEditBox { Suffix = "°", Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), ShortcutsEnabled = true, AutoSize = false, Width = 120 };
        private TextLabel faceColorBiasLabel = new TextLabel() { Text = Localization.Face_color_bias, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox faceColorBias = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel scaleLabel = new TextLabel() { Text = Localization.Scale, Anchor = AnchorStyles.Right, Margin = new Padding(0, 5, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox scale = new FloatEditBox { ShortcutsEnabled = true, Margin = new Padding(0, 5, 0, 0), Dock = DockStyle.Fill , Width = 80};
        private UI.CheckBox twoSided = new UI.CheckBox { Text = Localization.Two_sided, Margin = new Padding(0, 5, 0, 0), CheckAlignment = System.Drawing.ContentAlignment.MiddleRight, Anchor = AnchorStyles.Right };
        
        private TextLabel transparencyLabel = new TextLabel() { Text = Localization.Transparency, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold), Margin = new Padding(0, 3, 0, 2) };
        private RadSeparator DividerTransparency = new Telerik.WinControls.UI.RadSeparator { Height = 2, Dock = DockStyle.Fill, Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix" };
        private TextLabel opacityLabel = new TextLabel() { Text = "Level", Anchor = AnchorStyles.Right, Margin = new Padding(0, 2, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox transparency = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 2, 0, 0) };
        private TextLabel edgesOpacityLabel = new TextLabel() { Text = "Edges", Anchor = AnchorStyles.Right, Margin = new Padding(0, 2, 0, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox edgesOpacity = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true };
        
        private RadSeparator DividerAnisotropy = new Telerik.WinControls.UI.RadSeparator { Height = 2, Dock = DockStyle.Fill, Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix" };
        private TextLabel anisotropyLabel = new TextLabel() { Text = Localization.Anisotropy, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold) };
        private TextLabel levelLabel = new TextLabel() { Text = "Level", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox anisotropy = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel anisotropyOrientationLabel = new TextLabel() { Text = Localization.Orientation, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox anisotropyOrientation = new FloatEditBox { Suffix = "°", AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };

        /// <summary>
        /// Seventeen rows and five columns; the constructor adds exactly seventeen row heights and
        /// five column styles, so cells added beyond these bounds need the counts and heights
        /// changed together.
        /// </summary>
        private TableLayoutPanel BasicParametersLayoutPanel = new TableLayoutPanel 
        {
            AutoSize = true,
            ColumnCount = 5,
            RowCount = 17,
        };
        public Telerik.WinControls.UI.RadPageViewPage BasicParametersPageViewPage;

        private TextLabel textureLabel = new TextLabel() { Text = Localization.Texture, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold) };
        private TextLabel BitMapLabel = new TextLabel() { Text = Localization.BitMap, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Picture> texture = new DropComboBox<Picture> { Width = 80, Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), DropDownAnimationFrames = 1 };
        private TextLabel textureProjectionLabel = new TextLabel() { Text = Localization.Projection, Anchor = AnchorStyles.Right, Margin = new Padding(0,0,0,0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        /// <summary>
        /// Item order fixes the blank state: ResetMaterial shows the first entry.
        /// </summary>
        private RadComboBox textureProjection = new RadComboBox 
        {
            MinimumSize = new Size(20,0),
            ThemeName = "Priberix", 
            AutoSize = true,
            Items = 
            {
                new RadComboBoxItem{Text = Localization.UV, Tag = Projection.UV},
                new RadComboBoxItem{Text = Localization.Spherical, Tag = Projection.Spherical},
                new RadComboBoxItem{Text = Localization.Wrap_X, Tag = Projection.WrapX},
                new RadComboBoxItem{Text = Localization.Wrap_Y, Tag = Projection.WrapY},
                new RadComboBoxItem{Text = Localization.Wrap_Z, Tag = Projection.WrapZ},
                new RadComboBoxItem{Text = Localization.X, Tag = Projection.X},
                new RadComboBoxItem{Text = Localization.Y, Tag = Projection.Y},
                new RadComboBoxItem{Text = Localization.Z, Tag = Projection.Z}
            },
            Width = 80,
            DropDownStyle = RadDropDownStyle.DropDownList,
            Dock = DockStyle.Fill,
            Margin = new Padding(0, 0, 0, 0)
        };
        private UI.CheckBox textureInterpolation = new UI.CheckBox { Text = Localization.Interpolation, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 10, 0), CheckAlignment = System.Drawing.ContentAlignment.MiddleRight };
        private UI.CheckBox textureTiling = new UI.CheckBox { Text = Localization.Tiling, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 10, 0), CheckAlignment = System.Drawing.ContentAlignment.MiddleRight };
        private TextLabel textureAmountLabel = new TextLabel() { Text = Localization.Amount, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox textureAmount = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0) };

        private TextLabel textureScaleXLabel = new TextLabel() { Text = "U scale", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        /// <summary>
        /// Scale boxes start at 1 so an empty form reads as unscaled; step 0.1 sets the increment
        /// used to nudge the value.
        /// </summary>
        private FloatEditBox textureScaleX = new FloatEditBox { Value = 1,AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0), step = 0.1 };
        private TextLabel textureScaleYLabel = new TextLabel() { Text = "V scale", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox textureScaleY = new FloatEditBox { Value = 1, AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0), step = 0.1 };
        private TextLabel textureOffsetXLabel = new TextLabel() { Text = "U offset", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        /// <summary>
        /// Offsets use DistanceEditBox, so they are shown as distances rather than as bare numbers
        /// like the scales.
        /// </summary>
        private DistanceEditBox textureOffsetX = new DistanceEditBox { AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel textureOffsetYLabel = new TextLabel() { Text = "V offset", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DistanceEditBox textureOffsetY = new DistanceEditBox { AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private RadSeparator DividerTexture = new Telerik.WinControls.UI.RadSeparator { Height = 2, Dock = DockStyle.Fill, Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix" };
        private TextLabel reflectionGroup = new TextLabel() { Text = Localization.Reflection, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold) };
        private TextLabel reflectionColorLabel = new TextLabel() { Text = Localization.Color, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Color> reflectionColor = new DropComboBox<Color> { Width = 80, Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), DropDownAnimationEnabled = false };
        private TextLabel reflectionMapLabel = new TextLabel() { Text = Localization.BitMap, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Picture> reflectionMap = new DropComboBox<Picture> { Width = 80, Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), DropDownAnimationEnabled = false };
        private TextLabel reflectionLabel = new TextLabel() { Text = Localization.Amount, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox reflection = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private RadSeparator DividerReflection = new Telerik.WinControls.UI.RadSeparator { Height = 2, Dock = DockStyle.Fill, Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix" };
        private TextLabel anisotropyMaps = new TextLabel() { Text = Localization.Anisotropy, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold) };
        private TextLabel anisotropyOrientationMapLabel = new TextLabel() { Text = Localization.Orientation_map, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Picture> anisotropyOrientationMap = new DropComboBox<Picture> { Margin = new Padding(0, 0, 0, 0), Dock = DockStyle.Fill, Width = 80 };
        private TextLabel anisotropyOrientationScaleXLabel = new TextLabel() { Text = "U scale", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox anisotropyOrientationScaleX = new FloatEditBox { Value =1, AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel anisotropyOrientationScaleYLabel = new TextLabel() { Text = "V scale", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox anisotropyOrientationScaleY = new FloatEditBox { Value = 1,AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private RadSeparator DividerAnisotropyMaps = new Telerik.WinControls.UI.RadSeparator { Height = 2, Dock = DockStyle.Fill, Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix" };
        private TextLabel bumpGroup = new TextLabel() { Text = Localization.Bump_map, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold) };
        private TextLabel bumpMapLabel = new TextLabel() { Text = Localization.BitMap, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<Picture> bumpMap = new DropComboBox<Picture> { Width = 80, Dock = DockStyle.Fill, Margin = new Padding(0, 0, 0, 0), DropDownAnimationEnabled = false };
        private TextLabel bumpMapProjectionLabel = new TextLabel() { Text = Localization.Projection, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 0, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        /// <summary>
        /// Keep this list in the same order as textureProjection; both combos rely on the first
        /// entry being the blank state.
        /// </summary>
        private RadComboBox bumpMapProjection = new RadComboBox 
        {
            MinimumSize = new Size(20,0),
            ThemeName = "Priberix", 
            AutoSize = true,
            Items = 
            {
                new RadComboBoxItem{Text = Localization.UV, Tag = Projection.UV},
                new RadComboBoxItem{Text = Localization.Spherical, Tag = Projection.Spherical},
                new RadComboBoxItem{Text = Localization.Wrap_X, Tag = Projection.WrapX},
                new RadComboBoxItem{Text = Localization.Wrap_Y, Tag = Projection.WrapY},
                new RadComboBoxItem{Text = Localization.Wrap_Z, Tag = Projection.WrapZ},
                new RadComboBoxItem{Text = Localization.X, Tag = Projection.X},
                new RadComboBoxItem{Text = Localization.Y, Tag = Projection.Y},
                new RadComboBoxItem{Text = Localization.Z, Tag = Projection.Z}
            },
            DropDownStyle = RadDropDownStyle.DropDownList,
            Width = 80,
            Dock = DockStyle.Fill,
            Margin = new Padding(0, 0, 0, 0)
        };
        private TextLabel bumpinessLabel = new TextLabel() { Text = Localization.Amount, Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox bumpiness = new FloatEditBox { AutoSize = false, Factor = 100, Suffix = "%", Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0) };
        private TextLabel bumpMapScaleXLabel = new TextLabel() { Text = "U scale", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox bumpMapScaleX = new FloatEditBox { Value = 1, AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0), step = 0.1 };
        private TextLabel bumpMapScaleYLabel = new TextLabel() { Text = "V scale", Anchor = AnchorStyles.Right, Margin = new Padding(0, 0, 15, 0), Font = new Font(FontFamily.GenericSansSerif, 8) };
        private FloatEditBox bumpMapScaleY = new FloatEditBox { Value = 1, AutoSize = false, Width = 120, Dock = DockStyle.Fill, ShortcutsEnabled = true, Margin = new Padding(0, 0, 0, 0), step = 0.1 };

        /// <summary>
        /// Twenty rows to match the twenty heights added in the constructor; the last one only adds
        /// bottom spacing.
        /// </summary>
        private TableLayoutPanel MapsPageLayoutPanel = new TableLayoutPanel 
        {
            AutoSize = true,
            ColumnCount = 5,
            RowCount = 20,
        };
        public Telerik.WinControls.UI.RadPageViewPage MapsPageViewPage;

        /// <summary>
        /// These two pickers are created but never added to any panel, although their values are
        /// still loaded, cleared and handled.
        /// </summary>
        private DropComboBox<SolidTexture> solidTexture = new DropComboBox<SolidTexture>();
        private TextLabel colorMapLabel = new TextLabel() { Text = Localization.Color_map, Font = new Font(FontFamily.GenericSansSerif, 8) };
        private DropComboBox<ColorMap> colorMap = new DropComboBox<ColorMap> ();

        private RadPageView MaterialPageView = new RadPageView {AutoSize = true, Dock = DockStyle.Fill, ThemeName = "Priberix", ViewMode = PageViewMode.ExplorerBar };
       
        /// <summary>
        /// A second Model that renders only the preview sphere into previewLabel, separate from the
        /// model being edited.
        /// </summary>
        public Model preview;
        private RadLabel previewLabel = new RadLabel(){AutoSize = false,Size = new System.Drawing.Size(0,0)};

        private SplitPanel topSplit;
        private SplitPanel bottomSplit;
        private RadSplitContainer splitter;
        /// <summary>
        /// List version last shown in the controls; compared in event_ListChanged to catch changes
        /// that did not name the current item.
        /// </summary>
        private int materialVersion;

        /// <summary>
        /// Builds both parameter pages, the preview and the split layout, and starts disabled until
        /// a model with materials is opened.
        /// </summary>
        public MaterialWindow()
        {
            // Renaming is committed on focus loss and on Return, not on every keystroke, so one
            // undo entry covers a whole typed name.
            name.LostFocus += new EventHandler(name_TextChanged);
            name.KeyDown += new KeyEventHandler(name_KeyDown);
            ambient.ValueChanged += new EventHandler(ambient_ValueChanged);
            // Layout is suspended on several drop-down controls and never resumed in this
            // constructor.
            ambientColor.SuspendLayout();
            ambientColor.Dock = DockStyle.Fill;
            ambientColor.SelectedElementChanged += new EventHandler(ambientColor_SelectedChanged);
            diffuse.ValueChanged += new EventHandler(diffuse_ValueChanged);
            diffuseColor.SuspendLayout();
            diffuseColor.Dock = DockStyle.Fill;
            diffuseColor.SelectedElementChanged += new EventHandler(diffuseColor_SelectedChanged);
            emissive.ValueChanged += new EventHandler(emissive_ValueChanged);
            specular.ValueChanged += new EventHandler(specular_ValueChanged);
            specularColor.SuspendLayout();
            specularColor.Dock = DockStyle.Fill;
            specularColor.SelectedElementChanged += new EventHandler(specularColor_SelectedChanged);
            roughness.ValueChanged += new EventHandler(roughness_ValueChanged);
            faceColorBias.Width = 80;
            faceColorBias.ValueChanged += new EventHandler(faceColorBias_ValueChanged);
            scale.ValueChanged += new EventHandler(scale_ValueChanged);
            twoSided.ToggleStateChanged += new StateChangedEventHandler(twoSided_ToggleStateChanged);
            transparency.ValueChanged += new EventHandler(transparency_ValueChanged);
            edgesOpacity.Margin = new Padding(0, 2, 0, edgesOpacity.Margin.Bottom);
            edgesOpacity.ValueChanged += new EventHandler(edgeOpacity_ValueChanged);
            anisotropy.ValueChanged += new EventHandler(anisotropy_ValueChanged);
            anisotropyOrientation.ValueChanged += new EventHandler(anisotropyOrientation_ValueChanged);

            BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
            BasicParametersLayoutPanel.Controls.Add(name, 1, 0);
            BasicParametersLayoutPanel.Controls.Add(DividerName, 0, 1);
            BasicParametersLayoutPanel.Controls.Add(scaleLabel, 0, 2);
            BasicParametersLayoutPanel.Controls.Add(scale, 1, 2);
            BasicParametersLayoutPanel.Controls.Add(twoSided, 2, 2);
            BasicParametersLayoutPanel.Controls.Add(ambientLabel, 0, 3);
            BasicParametersLayoutPanel.Controls.Add(ambient, 1, 3);
            BasicParametersLayoutPanel.Controls.Add(ambientColorLabel, 2, 3);
            BasicParametersLayoutPanel.Controls.Add(ambientColor, 3, 3);
            BasicParametersLayoutPanel.Controls.Add(diffuseLabel, 0, 4);
            BasicParametersLayoutPanel.Controls.Add(diffuse, 1, 4);
            BasicParametersLayoutPanel.Controls.Add(diffuseColorLabel, 2, 4);
            BasicParametersLayoutPanel.Controls.Add(diffuseColor, 3, 4);
            BasicParametersLayoutPanel.Controls.Add(emissiveLabel, 2, 5);
            BasicParametersLayoutPanel.Controls.Add(emissive, 3, 5);
            BasicParametersLayoutPanel.Controls.Add(specularLabel, 0, 6);
            BasicParametersLayoutPanel.Controls.Add(specular, 1, 6);
            BasicParametersLayoutPanel.Controls.Add(specularColorLabel, 2, 6);
            BasicParametersLayoutPanel.Controls.Add(specularColor, 3, 6);
            BasicParametersLayoutPanel.Controls.Add(roughnessLabel, 1, 7);
            BasicParametersLayoutPanel.Controls.Add(roughness, 3, 7);
            BasicParametersLayoutPanel.Controls.Add(faceColorBiasLabel, 1, 8);
            BasicParametersLayoutPanel.Controls.Add(faceColorBias, 3, 8);
            BasicParametersLayoutPanel.Controls.Add(DividerTransparency, 0, 9);
            BasicParametersLayoutPanel.Controls.Add(transparencyLabel, 0, 10);
            BasicParametersLayoutPanel.Controls.Add(opacityLabel, 0, 11);
            BasicParametersLayoutPanel.Controls.Add(transparency, 1, 11);
            BasicParametersLayoutPanel.Controls.Add(edgesOpacityLabel, 2, 11);
            BasicParametersLayoutPanel.Controls.Add(edgesOpacity, 3, 11);
            BasicParametersLayoutPanel.Controls.Add(DividerAnisotropy, 0, 12);
            BasicParametersLayoutPanel.Controls.Add(anisotropyLabel, 0, 13);
            BasicParametersLayoutPanel.Controls.Add(levelLabel, 2, 14);
            BasicParametersLayoutPanel.Controls.Add(anisotropy, 3, 14);
            BasicParametersLayoutPanel.Controls.Add(anisotropyOrientationLabel, 2, 15);
            BasicParametersLayoutPanel.Controls.Add(anisotropyOrientation, 3, 15);
            // Seventeen absolute row heights, one per row; the 4 pixel rows hold the divider
            // lines.
            foreach (float rowHeight in new float[] { 22, 4, 27, 22, 22, 22, 22, 22, 22, 4, 22, 22, 4, 22, 22, 22, 7 })
                BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            // Four equal 25 percent columns for labels and fields, then a fixed 10 pixel column as
            // right margin.
            for (int column = 0; column < 4; column++)
                BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));
            // At this point the window has no final size, so this minimum comes from the default
            // width only.
            BasicParametersLayoutPanel.MinimumSize = new Size(this.Width, 0);
            BasicParametersLayoutPanel.SetColumnSpan(name, 3);
            BasicParametersLayoutPanel.SetColumnSpan(twoSided, 2);
            BasicParametersLayoutPanel.SetColumnSpan(DividerName, 5);
            BasicParametersLayoutPanel.SetColumnSpan(faceColorBiasLabel, 2);
            BasicParametersLayoutPanel.SetColumnSpan(DividerTransparency, 5);
            BasicParametersLayoutPanel.SetColumnSpan(DividerAnisotropy, 5);
            BasicParametersLayoutPanel.SetColumnSpan(roughnessLabel, 2);

            texture.SuspendLayout();
            texture.SelectedElementChanged += new EventHandler(texture_SelectedChanged);
            textureProjection.SelectedIndexChanged += new EventHandler(textureProjection_SelectedIndexChanged);
            textureInterpolation.ToggleStateChanged += new StateChangedEventHandler(textureInterpolation_ToggleStateChanged);
            textureTiling.ToggleStateChanged += new StateChangedEventHandler(textureTiling_ToggleStateChanged);
            textureAmount.ValueChanged += new EventHandler(textureAmount_ValueChanged);
            textureScaleX.ValueChanged += new EventHandler(textureScales_ValueChanged);
            textureScaleY.ValueChanged += new EventHandler(textureScales_ValueChanged);
            textureOffsetX.ValueChanged += new EventHandler(textureOffsets_ValueChanged);
            textureOffsetY.ValueChanged += new EventHandler(textureOffsets_ValueChanged);
            reflectionColor.SuspendLayout();
            reflectionColor.SelectedElementChanged += new EventHandler(reflectionColor_SelectedChanged);
            reflectionMap.SuspendLayout();
            reflectionMap.SelectedElementChanged += new EventHandler(reflectionMap_SelectedChanged);
            reflection.ValueChanged += new EventHandler(reflection_ValueChanged);
            anisotropyOrientationMap.SelectedElementChanged += new EventHandler(anisotropyOrientationMap_SelectedChanged);
            anisotropyOrientationMap.SuspendLayout();
            anisotropyOrientationScaleX.ValueChanged += new EventHandler(anisotropyOrientationScales_ValueChanged);
            anisotropyOrientationScaleY.ValueChanged += new EventHandler(anisotropyOrientationScales_ValueChanged);
            bumpMap.SuspendLayout();
            bumpMap.SelectedElementChanged += new EventHandler(bumpMap_SelectedChanged);
            bumpMapProjection.SelectedIndexChanged += new EventHandler(bumpMapProjection_SelectedIndexChanged);
            bumpiness.ValueChanged += new EventHandler(bumpiness_ValueChanged);
            bumpMapScaleX.ValueChanged += new EventHandler(bumpMapScales_ValueChanged);
            bumpMapScaleY.ValueChanged += new EventHandler(bumpMapScales_ValueChanged);
            solidTexture.SuspendLayout();
            solidTexture.SelectedElementChanged += new EventHandler(solidTexture_SelectedChanged);
            colorMap.SuspendLayout();
            colorMap.SelectedElementChanged += new EventHandler(colorMap_SelectedChanged);

            BasicParametersPageViewPage = new RadPageViewPage
            {
                Text = " Basic Parameters",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft
            };
            BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
            BasicParametersPageViewPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BasicParametersPageViewPage.SuspendLayout();

            MapsPageLayoutPanel.Controls.Add(textureLabel, 0, 0);
            MapsPageLayoutPanel.Controls.Add(BitMapLabel, 0, 1);
            MapsPageLayoutPanel.Controls.Add(texture, 1, 1);
            MapsPageLayoutPanel.Controls.Add(textureAmountLabel, 2, 1);
            MapsPageLayoutPanel.Controls.Add(textureAmount, 3, 1);
            MapsPageLayoutPanel.Controls.Add(textureProjectionLabel, 1, 2);
            MapsPageLayoutPanel.Controls.Add(textureProjection, 3, 2);
            MapsPageLayoutPanel.Controls.Add(textureInterpolation, 1, 3);
            MapsPageLayoutPanel.Controls.Add(textureTiling, 3, 3);
            MapsPageLayoutPanel.Controls.Add(textureScaleXLabel, 0, 4);
            MapsPageLayoutPanel.Controls.Add(textureScaleX, 1, 4);
            MapsPageLayoutPanel.Controls.Add(textureScaleYLabel, 2, 4);
            MapsPageLayoutPanel.Controls.Add(textureScaleY, 3, 4);
            MapsPageLayoutPanel.Controls.Add(textureOffsetXLabel, 0, 5);
            MapsPageLayoutPanel.Controls.Add(textureOffsetX, 1, 5);
            MapsPageLayoutPanel.Controls.Add(textureOffsetYLabel, 2, 5);
            MapsPageLayoutPanel.Controls.Add(textureOffsetY, 3, 5);
            MapsPageLayoutPanel.Controls.Add(DividerTexture, 0, 6);
            MapsPageLayoutPanel.Controls.Add(reflectionGroup, 0, 7);
            MapsPageLayoutPanel.Controls.Add(reflectionMapLabel, 0, 8);
            MapsPageLayoutPanel.Controls.Add(reflectionMap, 1, 8);
            MapsPageLayoutPanel.Controls.Add(reflectionLabel, 2, 8);
            MapsPageLayoutPanel.Controls.Add(reflection, 3, 8);
            MapsPageLayoutPanel.Controls.Add(reflectionColorLabel, 2, 9);
            MapsPageLayoutPanel.Controls.Add(reflectionColor, 3, 9);
            MapsPageLayoutPanel.Controls.Add(DividerReflection, 0, 10);
            MapsPageLayoutPanel.Controls.Add(anisotropyMaps, 0, 11);
            MapsPageLayoutPanel.Controls.Add(anisotropyOrientationMapLabel, 1, 12);
            MapsPageLayoutPanel.Controls.Add(anisotropyOrientationMap, 3, 12);
            MapsPageLayoutPanel.Controls.Add(anisotropyOrientationScaleXLabel, 0, 13);
            MapsPageLayoutPanel.Controls.Add(anisotropyOrientationScaleX, 1, 13);
            MapsPageLayoutPanel.Controls.Add(anisotropyOrientationScaleYLabel, 2, 13);
            MapsPageLayoutPanel.Controls.Add(anisotropyOrientationScaleY, 3, 13);
            MapsPageLayoutPanel.Controls.Add(DividerAnisotropyMaps, 0, 14);
            MapsPageLayoutPanel.Controls.Add(bumpGroup, 0, 15);
            MapsPageLayoutPanel.Controls.Add(bumpMapLabel, 0, 16);
            MapsPageLayoutPanel.Controls.Add(bumpMap, 1, 16);
            MapsPageLayoutPanel.Controls.Add(bumpinessLabel, 2, 16);
            MapsPageLayoutPanel.Controls.Add(bumpiness, 3, 16);
            MapsPageLayoutPanel.Controls.Add(bumpMapProjectionLabel, 1, 17);
            MapsPageLayoutPanel.Controls.Add(bumpMapProjection, 3, 17);
            MapsPageLayoutPanel.Controls.Add(bumpMapScaleXLabel, 0, 18);
            MapsPageLayoutPanel.Controls.Add(bumpMapScaleX, 1, 18);
            MapsPageLayoutPanel.Controls.Add(bumpMapScaleYLabel, 2, 18);
            MapsPageLayoutPanel.Controls.Add(bumpMapScaleY, 3, 18);
            // Twenty row heights for the twenty rows of the maps table; the 4 pixel rows hold
            // dividers and the last adds spacing at the bottom.
            foreach (float rowHeight in new float[] { 22, 22, 22, 22, 22, 22, 4, 22, 22, 22, 4, 22, 22, 22, 4, 22, 22, 22, 22, 14 })
                MapsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            for (int column = 0; column < 4; column++)
                MapsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            MapsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));
            MapsPageLayoutPanel.SetColumnSpan(DividerTexture, 5);
            MapsPageLayoutPanel.SetColumnSpan(DividerReflection, 5);
            MapsPageLayoutPanel.SetColumnSpan(DividerAnisotropyMaps, 5);
            MapsPageLayoutPanel.SetColumnSpan(anisotropyOrientationMapLabel, 2);
            MapsPageLayoutPanel.SetColumnSpan(bumpMapProjectionLabel, 2);
            MapsPageLayoutPanel.SetColumnSpan(textureProjectionLabel, 2);

            MapsPageViewPage = new RadPageViewPage
            {
                Text = " Maps",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft
            };
            MapsPageViewPage.Controls.Add(MapsPageLayoutPanel);
            MapsPageViewPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            MapsPageViewPage.SuspendLayout();

            MaterialPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            MaterialPageView.ViewElement.PositionOffset = new SizeF(0, 1);
            ((RadPageViewExplorerBarElement)MaterialPageView.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            MaterialPageView.ViewElement.ItemSpacing = 2;
            MaterialPageView.SuspendLayout();
            MaterialPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
            // Pages are added Maps first, so the maps page appears above the basic parameters
            // page.
            MaterialPageView.Pages.Add(MapsPageViewPage);
            MaterialPageView.Pages.Add(BasicParametersPageViewPage);
            MaterialPageView.PageCollapsed += new EventHandler<RadPageViewEventArgs>(MaterialPageView_PageCollapsed);
            MaterialPageView.PageExpanded += new EventHandler<RadPageViewEventArgs>(MaterialPageView_PageExpanded);
            // The preview model renders into previewLabel, so the label's native control is
            // created right after so there is a surface to draw on.
            preview = new Model(previewLabel);
            previewLabel.CreateControl();
            middle.Controls.Add(previewLabel);
            // The handlers are attached after the model is built; Ready then loads the sphere, and
            // Opened sets it up.
            preview.Ready += new EventHandler(preview_Ready);
            preview.Opened += new EventHandler(preview_Opened);

            topSplit = new SplitPanel
            {
                AutoSize = false,
                MinimumSize = new Size(0, 165),
                
            };
            topSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            topSplit.Controls.Add(top);
            topSplit.Controls.Add(middle);
            topSplit.BorderStyle = BorderStyle.None;
            // The top panel is kept at least 165 pixels tall, both as a control and in the
            // splitter's own size rules, so the preview cannot be dragged away.
            topSplit.SizeInfo.MinimumSize = new Size(0, 165);
            // Resizing the top panel re-fits the square preview within it.
            topSplit.SizeChanged += new EventHandler(middle_Resize);
            bottomSplit = new SplitPanel
            {
                AutoSize = false,                
            };
            bottomSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            // The bottom panel takes all height the splitter does not give the top panel.
            bottomSplit.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;
            bottomSplit.Controls.Add(MaterialPageView);

            splitter = new RadSplitContainer(Orientation.Horizontal) { ThemeName = "Priberix" };
            splitter.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            splitter.SplitterWidth = 1;
            splitter.Controls.Add(topSplit);
            splitter.Controls.Add(bottomSplit);

            this.Controls.AddRange(new Control[] { splitter });
            this.DoubleBuffered = false;
            this.Enter += new EventHandler(MaterialWindow_Enter);
            // No material exists yet, so the editor stays disabled until a model is opened.
            Disable();
        }
        private void middle_Resize(object sender, EventArgs e)
        {
            if (preview != null)
                ModelLabelSize();
        }

        private void MaterialPageView_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_vertical;
        }
        private void MaterialPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_horizontal;
        }
        /// <summary>
        /// Keeps the preview square: its side is the smaller of the preview area's width and height
        /// minus 5 pixels, centred along the longer side.
        /// </summary>
        private void ModelLabelSize()
        {
            if (middle.Height > middle.Width)
            {
                previewLabel.Width = middle.Width - 5;
                previewLabel.Height = middle.Width - 5;
                // For example, a 200 wide and 300 tall area gives a 195 pixel square with 52
                // pixels above and below and 5 on the right.
                previewLabel.Margin = new Padding(0, (middle.Height - previewLabel.Height) / 2, middle.Width - previewLabel.Width, (middle.Height - previewLabel.Height) / 2);
            }
            else
            {
                previewLabel.Height = middle.Height - 5;
                previewLabel.Width = middle.Height - 5;
                previewLabel.Margin = new Padding((middle.Width - previewLabel.Width) / 2, 0, (middle.Width - previewLabel.Width) / 2, middle.Height - previewLabel.Height);
            }
            previewLabel.Update();
        }
        /// <summary>
        /// Refreshes when the window gains focus, covering changes made while it was a hidden tab
        /// and skipped by event_CurrentChanged.
        /// </summary>
        private void MaterialWindow_Enter(object sender, EventArgs e)
        {
            try
            {
                if (materials != null)
                {
                    // Picks the first material when none is current; an empty list throws here.
                    if (materials.Current == null) materials.Current = materials[0];
                    UpdateControls();
                }
            }
            catch
            {
            }
        }
    }
}
