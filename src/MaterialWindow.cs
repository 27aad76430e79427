/*
 * Connects the material editor to an open model and keeps its controls and the model's current
 * material in step. model_Opened binds the pickers to the model's colors, pictures, solid textures
 * and color maps, then subscribes to the material list's ListChanged and CurrentChanged events.
 * Those events lead to UpdateControls and UpdateMaterial, which copy the current material into the
 * controls through their Quiet setters and enable or disable whole sections based on the
 * material's values. In the other direction, each control's handler writes its value into
 * materials.Current, shows the material's stored value again, and passes the old and new values to
 * Tracker.Instance.RecordModel. A private layout engine sets the bounds of the split panels, the
 * preview area and the two parameter pages by hand.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Telerik.WinControls;

using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.Layouts;
using System.Xml.Serialization;
using Telerik.WinControls.Styles;
using System.Drawing.Drawing2D;

namespace JallaLin
{
    internal partial class MaterialWindow : CustomToolWindow
    {
        /// <summary>
        /// One layout engine object is shared by every MaterialWindow and is returned by the
        /// LayoutEngine override below.
        /// </summary>
        private static readonly MaterialLayoutEngine materialLayoutEngine = new MaterialLayoutEngine();
        /// <summary>
        /// The only window is built once, when the type is initialized. The constructor ends with
        /// Disable(), so the window stays disabled until a model with a current material arrives.
        /// </summary>
        private static readonly MaterialWindow instance = new MaterialWindow { Name = "material", Text = Localization.Material };
        /// <summary>
        /// The opened model's material list. It stays null until model_Opened runs. The value
        /// handlers read materials.Current without a check, so they depend on this field having
        /// been set.
        /// </summary>
        private MaterialList materials;

        /// <summary>
        /// Lays out the window's children by absolute bounds instead of by Dock or Anchor. For a
        /// 340×600 window whose topSplit is 165 high and whose splitter is 1 wide, bottomSplit gets
        /// 600 − 165 − 1 = 434 and MaterialPageView gets 600 − 165 = 435.
        /// </summary>
        class MaterialLayoutEngine : System.Windows.Forms.Layout.LayoutEngine
        {
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                // The container is always this window, because the engine is only returned by
                // MaterialWindow's LayoutEngine property.
                MaterialWindow window = container as MaterialWindow;

                // The top strip has a fixed height of 32. middle is placed under it, so this
                // height also sets how much room the preview has.
                window.top.Height = 32;
                window.top.Width = window.Width;
                window.splitter.Location = new System.Drawing.Point(0, 0);
                window.splitter.Width = window.Width;
                window.splitter.Height = window.Height;
                window.topSplit.Width = window.Width;
                // bottomSplit starts where topSplit ends, so changing the split position moves the
                // parameter pages with it.
                window.bottomSplit.Location = new Point(0, window.topSplit.Bottom);
                window.bottomSplit.Width = window.Width;
                window.bottomSplit.Height = window.Height - window.topSplit.Height - window.splitter.SplitterWidth;
                // When top sits at y 0, top.Bottom is 32. middle then starts at y 31, overlapping
                // the strip by one pixel, and its height is topSplit.Height − 32 (133 for the 165
                // minimum).
                window.middle.Location = new Point(0, window.top.Bottom - 1);
                window.middle.Width = window.topSplit.Width;
                window.middle.Height = window.topSplit.Height - window.top.Bottom;
                window.MaterialPageView.Location = new Point(0, 0);
                window.MaterialPageView.Width = window.Width;
                window.MaterialPageView.Height = window.Height - window.topSplit.Height;
                // Both page panels get the same width, which is the window width minus
                // VerticalScroll.LargeChange.
                window.BasicParametersLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
                window.MapsPageLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
                // Returning false tells WinForms that the parent does not need another layout pass
                // after this one.
                return false;

            }
        }

        /// <summary>
        /// With this override, WinForms sends this window's layout requests to materialLayoutEngine
        /// and does not use the default dock and anchor engine.
        /// </summary>
        public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine
        {
            get { return materialLayoutEngine; }
        }
        /// <summary>
        /// The size this tool window asks for when it is shown, 340 wide and 600 high.
        /// </summary>
        public override Size RecomendedSize
        {
            get { return new Size(340, 600); }
        }
        public static MaterialWindow Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// Called when a model opens. Points every picker at the matching list of that model,
        /// refreshes the solid texture and color map lists before binding them, and subscribes to
        /// the material list. If no material is current, the first one is selected, and
        /// UpdateControls then fills and enables the form.
        /// </summary>
        public void model_Opened(object sender, EventArgs args)
        {

            Model m = (Model)sender;
            ambientColor.ElementList = m.Colors;
            anisotropyOrientationMap.ElementList = m.Pictures;
            bumpMap.ElementList = m.Pictures;
            diffuseColor.ElementList = m.Colors;
            reflectionColor.ElementList = m.Colors;
            reflectionMap.ElementList = m.Pictures;
            specularColor.ElementList = m.Colors;
            texture.ElementList = m.Pictures;
            // Update is called on the solid texture list before it is handed to the picker, and
            // the same is done for color maps below.
            m.SolidTextures.Update();
            solidTexture.ElementList = m.SolidTextures;
            m.ColorMaps.Update();
            colorMap.ElementList = m.ColorMaps;
            materials = m.Materials;
            // From here on, list edits and changes of the current material reach event_ListChanged
            // and event_CurrentChanged.
            materials.ListChanged += new ListChangedEventHandler(event_ListChanged);
            materials.CurrentChanged += new EventHandler(event_CurrentChanged);
            if (materials != null) 
                if (materials.Current == null) materials.Current = materials[0];
            UpdateControls();
        }
        /// <summary>
        /// Called when the model closes. Clears every control to its neutral value and disables the
        /// window, so no handler can run without a material.
        /// </summary>
        public void model_Closed(object sender, EventArgs args)
        {
            ResetMaterial();
            Disable();
        }
        /// <summary>
        /// Refreshes the form when the current material itself changed, or when the list version
        /// differs from the one saved at the last refresh. For example, if material 3 changes while
        /// material 1 is current and the version is the same, nothing is redrawn.
        /// </summary>
        void event_ListChanged(object sender, ListChangedEventArgs args)
        {
            Material selected = materials.Current;
            // −1 stands for no current material, so an ItemChanged for a real index never matches
            // it.
            int selectedIndex = selected != null ? selected.Index : -1;
            if ((args.ListChangedType == ListChangedType.ItemChanged && args.NewIndex == selectedIndex) ||
                materialVersion != materials.GetListVersion())
            {
                UpdateMaterial(selected);
                // Saves the version just shown, so later events with the same version only refresh
                // when the current item changes.
                materialVersion = materials.GetListVersion();
            }
            // After a deletion the current material may have changed or become null, so a full
            // UpdateControls runs. It re-enables the form or resets and disables it.
            if (args.ListChangedType == ListChangedType.ItemDeleted) 
                UpdateControls();
        }
        /// <summary>
        /// Refreshes only while the window can be seen, floating or as the active tab of its dock
        /// strip, or when the current material is cleared; a hidden tab is refreshed later by
        /// MaterialWindow_Enter.
        /// </summary>
        void event_CurrentChanged(object sender, EventArgs args)
        {
            if (materials.Current == null || this.DockState == DockState.Floating || (this.DockState == DockState.Docked && this.DockTabStrip.ActiveWindow == this))
                UpdateControls();
        }        
        /// <summary>
        /// Once the preview model is ready, it loads the sphere scene used to show the material.
        /// </summary>
        private void preview_Ready(object sender, EventArgs e)
        {
            ((Model)sender).OpenFromString(Models.sphere);
        }
        /// <summary>
        /// Sets up the preview scene: it names the player, takes the background from the third
        /// color, selects the orbit camera tool, makes object 1 and instance 0 current, and puts
        /// the current material on instance 0. UpdateMaterial keeps instance 0 pointed at whichever
        /// material is shown later.
        /// </summary>
        private void preview_Opened(object sender, EventArgs e)
        {
            Model m = (Model)sender;
            m.Player.Name = "preview";
            m.Background.Color = m.Colors[2];
            m.Tool.Current = Tools.CameraOrbitCenter;
            m.Objects.Current = m.Objects[1];
            m.Instances.Current = m.Instances[0];
            if(materials != null)
                m.Instances[0].Material = materials.Current;
        }
        /// <summary>
        /// Hooked to the name box's LostFocus in the constructor, so the name is saved when the
        /// focus leaves the field.
        /// </summary>
        private void name_TextChanged(object sender, EventArgs e)
        {
            nameChange();
        }
        private void name_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter (Keys.Return) also saves the name without leaving the field.
            if (e.KeyData == Keys.Return) nameChange();
        }
        /// <summary>
        /// Writes the typed name, then shows the name the material actually stored. The tracker
        /// receives the old name and the stored one, not the typed text.
        /// </summary>
        private void nameChange()
        {            
            Material mat = materials.Current;
            string old = mat.Name;
            mat.Name = name.Text;
            name.Text = mat.Name;
            Tracker.Instance.RecordModel("Material", mat.Index, "Name", old, mat.Name);
        }
        /// <summary>
        /// This is the pattern of every numeric handler: read the old value, write the box's value
        /// to the current material, write the material's value back to the box so the box shows
        /// what was stored, then record the old and stored values under the property's name.
        /// </summary>
        private void ambient_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Ambient;
            mat.Ambient = ambient.Value;
            ambient.Value = mat.Ambient;
            Tracker.Instance.RecordModel("Material", mat.Index, "Ambient", old, mat.Ambient);
        }
        private void diffuse_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Diffuse;
            mat.Diffuse = diffuse.Value;
            diffuse.Value = mat.Diffuse;
            Tracker.Instance.RecordModel("Material", mat.Index, "Diffuse", old, mat.Diffuse);
        }
        /// <summary>
        /// Emissive is not gated by any other value, so this box stays enabled whenever the form is
        /// enabled.
        /// </summary>
        private void emissive_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Emissive;
            mat.Emissive = emissive.Value;
            emissive.Value = mat.Emissive;
            Tracker.Instance.RecordModel("Material", mat.Index, "Emissive", old, mat.Emissive);
        }
        /// <summary>
        /// Specular decides whether roughness, face color bias and anisotropy are enabled, but
        /// these handlers do not refresh that gating. It changes when the list raises ItemChanged
        /// for this material and UpdateMaterial runs.
        /// </summary>
        private void specular_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Specular;
            mat.Specular = specular.Value;
            specular.Value = mat.Specular;
            Tracker.Instance.RecordModel("Material", mat.Index, "Specular", old, mat.Specular);
        }
        /// <summary>
        /// Enabled only while Specular is above zero. The designer gives this box a degree suffix
        /// instead of a percent factor.
        /// </summary>
        private void roughness_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Roughness;
            mat.Roughness = roughness.Value;
            roughness.Value = mat.Roughness;
            Tracker.Instance.RecordModel("Material", mat.Index, "Roughness", old, mat.Roughness);
        }
        private void faceColorBias_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.FaceColorBias;
            mat.FaceColorBias = faceColorBias.Value;
            faceColorBias.Value = mat.FaceColorBias;
            Tracker.Instance.RecordModel("Material", mat.Index, "FaceColorBias", old, mat.FaceColorBias);
        }
        /// <summary>
        /// Anisotropy above zero, together with specular above zero, enables the orientation
        /// controls in UpdateMaterial.
        /// </summary>
        private void anisotropy_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Anisotropy;
            mat.Anisotropy = anisotropy.Value;
            anisotropy.Value = mat.Anisotropy;
            Tracker.Instance.RecordModel("Material", mat.Index, "Anisotropy", old, mat.Anisotropy);
        }
        private void anisotropyOrientation_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.AnisotropyOrientation;
            mat.AnisotropyOrientation = anisotropyOrientation.Value;
            anisotropyOrientation.Value = mat.AnisotropyOrientation;
            Tracker.Instance.RecordModel("Material", mat.Index, "AnisotropyOrientation", old, mat.AnisotropyOrientation);
        }
        /// <summary>
        /// Picker handlers store the selected element directly and do not write it back to the
        /// picker.
        /// </summary>
        private void anisotropyOrientationMap_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Picture old = mat.AnisotropyOrientationMap;
            mat.AnisotropyOrientationMap = anisotropyOrientationMap.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "AnisotropyOrientationMap", old, mat.AnisotropyOrientationMap);
        }
        /// <summary>
        /// Both scale boxes share this handler. Editing one box sends a new Vect2 built from both
        /// boxes, so the other box's current value is stored again unchanged. Both boxes are then
        /// set from the stored vector.
        /// </summary>
        private void anisotropyOrientationScales_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            Vect2 old = mat.AnisotropyOrientationScales;
            mat.AnisotropyOrientationScales = new Vect2(anisotropyOrientationScaleX.Value, anisotropyOrientationScaleY.Value);
            Vect2 v = mat.AnisotropyOrientationScales;
            anisotropyOrientationScaleX.Value = v.X;
            anisotropyOrientationScaleY.Value = v.Y;
            Tracker.Instance.RecordModel("Material", mat.Index, "AnisotropyOrientationScales", old, mat.AnisotropyOrientationScales);
        }
        /// <summary>
        /// Transparency above zero enables the edges opacity box in UpdateMaterial.
        /// </summary>
        private void transparency_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Transparency;
            mat.Transparency = transparency.Value;
            transparency.Value = mat.Transparency;
            Tracker.Instance.RecordModel("Material", mat.Index, "Transparency", old, mat.Transparency);
        }
        private void edgeOpacity_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.EdgesOpacity;
            mat.EdgesOpacity = edgesOpacity.Value;
            edgesOpacity.Value = mat.EdgesOpacity;
            Tracker.Instance.RecordModel("Material", mat.Index, "EdgesOpacity", old, mat.EdgesOpacity);
        }
        /// <summary>
        /// The new state comes from the event arguments, not from the checkbox. The checkbox is
        /// then set to the material's stored flag, so a rejected change snaps back.
        /// </summary>
        private void twoSided_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            Material mat = materials.Current;
            bool old = mat.TwoSided;
            mat.TwoSided = e.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            bool val = mat.TwoSided;
            twoSided.ToggleState = val ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            Tracker.Instance.RecordModel("Material", mat.Index, "TwoSided", old, val);
        }
        /// <summary>
        /// Color pickers, like picture pickers, store the selection without writing it back to the
        /// picker.
        /// </summary>
        private void ambientColor_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Color old = mat.AmbientColor;
            mat.AmbientColor = ambientColor.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "AmbientColor", old, mat.AmbientColor);
        }
        private void diffuseColor_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Color old = mat.DiffuseColor; 
            // This assigns through materials.Current, which is the same object held in mat, so the
            // tracker reads the new value from mat.
            materials.Current.DiffuseColor = diffuseColor.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "DiffuseColor", old, mat.DiffuseColor);
        }
        private void specularColor_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Color old = mat.SpecularColor;
            mat.SpecularColor = specularColor.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "SpecularColor", old, mat.SpecularColor);
        }
        private void reflectionColor_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Color old = mat.ReflectionColor;
            mat.ReflectionColor = reflectionColor.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "ReflectionColor", old, mat.ReflectionColor);
        }
        private void texture_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Picture old = mat.Texture;
            mat.Texture = texture.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "Texture", old, mat.Texture);
        }
        /// <summary>
        /// The Projection value is read from the selected item's Tag, which the designer sets for
        /// each of the eight items. The dropdown is closed once the value is stored.
        /// </summary>
        private void textureProjection_SelectedIndexChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            Projection val = (Projection)((RadComboBoxItem)textureProjection.SelectedItem).Tag;
            Projection old = mat.TextureProjection;
            mat.TextureProjection = val;
            textureProjection.CloseDropDown();
            Tracker.Instance.RecordModel("Material", mat.Index, "TextureProjection", old, mat.TextureProjection);
        }
        /// <summary>
        /// Same toggle pattern as twoSided, for the texture interpolation flag.
        /// </summary>
        private void textureInterpolation_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            Material mat = materials.Current;
            bool old = mat.TextureInterpolation;
            mat.TextureInterpolation = e.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            bool val = mat.TextureInterpolation;
            textureInterpolation.ToggleState = val ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            Tracker.Instance.RecordModel("Material", mat.Index, "TextureInterpolation", old, mat.TextureInterpolation);
        }
        private void textureTiling_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            Material mat = materials.Current;
            bool old = mat.TextureTiling;
            mat.TextureTiling = e.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            bool val = mat.TextureTiling;
            textureTiling.ToggleState = val ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            Tracker.Instance.RecordModel("Material", mat.Index, "TextureTiling", old, mat.TextureTiling);
        }
        private void textureAmount_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.TextureAmount;
            mat.TextureAmount = textureAmount.Value;
            textureAmount.Value = mat.TextureAmount;
            Tracker.Instance.RecordModel("Material", mat.Index, "TextureAmount", old, mat.TextureAmount);
        }
        /// <summary>
        /// Both texture scale boxes share this handler and send both values as one Vect2, as the
        /// anisotropy scales do.
        /// </summary>
        private void textureScales_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            Vect2 old = mat.TextureScales;
            mat.TextureScales = new Vect2(textureScaleX.Value, textureScaleY.Value);
            Vect2 val = mat.TextureScales;
            textureScaleX.Value = val.X;
            textureScaleY.Value = val.Y;
            Tracker.Instance.RecordModel("Material", mat.Index, "TextureScales", old, val);
        }
        /// <summary>
        /// Shared by the U and V offset boxes. These boxes are only enabled while the texture uses
        /// UV projection.
        /// </summary>
        private void textureOffsets_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            Vect2 old = mat.TextureOffsets;
            mat.TextureOffsets = new Vect2(textureOffsetX.Value, textureOffsetY.Value);
            Vect2 val = mat.TextureOffsets;
            textureOffsetX.Value = val.X;
            textureOffsetY.Value = val.Y;
            Tracker.Instance.RecordModel("Material", mat.Index, "TextureOffsets", old, val);
        }
        /// <summary>
        /// Choosing or clearing a bump map changes hasBump, which enables or disables every other
        /// bump control on the next UpdateMaterial.
        /// </summary>
        private void bumpMap_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Picture old = mat.BumpMap;
            mat.BumpMap = bumpMap.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "BumpMap", old, mat.BumpMap);
        }
        /// <summary>
        /// Same as the texture projection handler: the Projection value comes from the item's Tag,
        /// and the dropdown is closed after storing it.
        /// </summary>
        private void bumpMapProjection_SelectedIndexChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            Projection old = mat.BumpMapProjection;
            mat.BumpMapProjection = (Projection)((RadComboBoxItem)bumpMapProjection.SelectedItem).Tag;
            bumpMapProjection.CloseDropDown();
            Tracker.Instance.RecordModel("Material", mat.Index, "BumpMapProjection", old, mat.BumpMapProjection);
        }
        private void bumpiness_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Bumpiness;
            mat.Bumpiness = bumpiness.Value;
            bumpiness.Value = mat.Bumpiness;
            Tracker.Instance.RecordModel("Material", mat.Index, "Bumpiness", old, mat.Bumpiness);
        }
        private void bumpMapScales_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            Vect2 old = mat.BumpScales;
            mat.BumpScales = new Vect2(bumpMapScaleX.Value, bumpMapScaleY.Value);
            Vect2 val = mat.BumpScales;
            bumpMapScaleX.Value = val.X;
            bumpMapScaleY.Value = val.Y;
            Tracker.Instance.RecordModel("Material", mat.Index, "BumpScales", old, mat.BumpScales);
        }
        /// <summary>
        /// A solid texture being set is what enables the color map picker in UpdateMaterial.
        /// </summary>
        private void solidTexture_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            SolidTexture old = mat.SolidTexture;
            mat.SolidTexture = solidTexture.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "SolidTexture", old, mat.SolidTexture);
        }
        private void colorMap_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            ColorMap old = mat.ColorMap;
            mat.ColorMap = colorMap.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "ColorMap", old, mat.ColorMap);
        }
        /// <summary>
        /// A reflection map being set enables the reflection amount and reflection color controls.
        /// </summary>
        private void reflectionMap_SelectedChanged(object sender, EventArgs args)
        {
            Material mat = materials.Current;
            Picture old = mat.ReflectionMap;
            mat.ReflectionMap = reflectionMap.SelectedElement;
            Tracker.Instance.RecordModel("Material", mat.Index, "ReflectionMap", old, mat.ReflectionMap);
        }
        private void reflection_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Reflection;
            mat.Reflection = reflection.Value;
            reflection.Value = mat.Reflection;
            Tracker.Instance.RecordModel("Material", mat.Index, "Reflection", old, mat.Reflection);
        }
        /// <summary>
        /// Scale is not gated by anything, and ResetMaterial puts it back to 1, not 0.
        /// </summary>
        private void scale_ValueChanged(object sender, EventArgs e)
        {
            Material mat = materials.Current;
            double old = mat.Scale;
            mat.Scale = scale.Value;
            scale.Value = mat.Scale;
            Tracker.Instance.RecordModel("Material", mat.Index, "Scale", old, mat.Scale);
        }
        /// <summary>
        /// Shows the current material or clears the form. Any exception while reading Current is
        /// treated the same as having no current material. With a material, the controls are
        /// filled, the list version is saved and the window is enabled; otherwise everything is
        /// reset and disabled.
        /// </summary>
        void UpdateControls()
        {
            Material selected;
            try
            {
                selected = materials.Current;
            }
            catch
            {
                selected = null;
            }
            if (selected != null)
            {
                UpdateMaterial(selected);
                materialVersion = materials.GetListVersion();
                Enable();
            }
            else
            {
                ResetMaterial();
                Disable();
            }

        }
        /// <summary>
        /// Copies one material into the controls and enables only the sections that have an effect.
        /// If a section is disabled, its values are not refreshed, so it keeps showing what it
        /// showed before.
        /// </summary>
        void UpdateMaterial(Material material)
        {
            if (material == null) return;
            bool hasSpecular = material.Specular > 0;
            // The flags form a chain: anisotropy needs specular above zero, and the orientation
            // map scales need anisotropy. For example, Specular 0 with Anisotropy 0.5 gives
            // hasAnisotropy false, and every orientation control is disabled.
            bool hasAnisotropy = material.Anisotropy > 0 && hasSpecular;
            bool hasAnisotropyMap = material.AnisotropyOrientationMap != null && hasAnisotropy;
            bool hasTransparency = material.Transparency > 0;
            bool hasTexture = material.Texture != null;
            // Offsets are only offered for UV projection on a material that has a texture. Any
            // other projection disables them even when a texture is set.
            bool hasTextureProject = material.TextureProjection == Projection.UV && hasTexture;
            bool hasBump = material.BumpMap != null;
            bool hasSolidTexture = material.SolidTexture != null;
            bool hasReflectionMap = material.ReflectionMap != null;

            // Keeps the preview sphere showing the material being edited.
            if (preview != null) preview.Instances[0].Material = material;

            // The Quiet setters are used here and in ResetMaterial, while the handlers above
            // assign Value, Text and SelectedElement directly.
            name.QuietText = material.Name;

            ambient.QuietValue = material.Ambient;
            ambientColor.QuietSelectedElement = material.AmbientColor;
            // The color's display name is looked up through Model.Active, by material index and
            // property name. A material with no ambient color shows an empty string.
            ambientColor.Text = material.AmbientColor != null ?
                Model.Active.CallStr("Color", Model.Active.CallIndex("Material", material.Index, "AmbientColor"), "Name") : "";

            diffuse.QuietValue = material.Diffuse;
            diffuseColor.QuietSelectedElement = material.DiffuseColor;
            diffuseColor.Text = material.DiffuseColor != null ?
                Model.Active.CallStr("Color", Model.Active.CallIndex("Material", material.Index, "DiffuseColor"), "Name") : "";

            emissive.QuietValue = material.Emissive;

            specular.QuietValue = material.Specular;
            specularColor.QuietSelectedElement = material.SpecularColor;
            specularColor.Text = material.SpecularColor != null ?
                Model.Active.CallStr("Color", Model.Active.CallIndex("Material", material.Index, "SpecularColor"), "Name") : "";

            // Reflection color is gated by the reflection map, not by the reflection amount.
            reflectionColor.Enabled = hasReflectionMap;
            reflectionColorLabel.Enabled = hasReflectionMap;
            reflectionColor.QuietSelectedElement = material.ReflectionColor;
            reflectionColor.Text = material.ReflectionColor != null ?
                Model.Active.CallStr("Color", Model.Active.CallIndex("Material", material.Index, "ReflectionColor"), "Name") : "";

            
            roughnessLabel.Enabled = hasSpecular;
            roughness.Enabled = hasSpecular;
            faceColorBiasLabel.Enabled = hasSpecular;
            faceColorBias.Enabled = hasSpecular;
            anisotropyLabel.Enabled = hasSpecular;
            anisotropy.Enabled = hasSpecular;
            // Roughness, face color bias and anisotropy amount are only refreshed when specular is
            // above zero. Their enabled state was set just above.
            if (hasSpecular)
            {
                roughness.QuietValue = material.Roughness;
                faceColorBias.QuietValue = material.FaceColorBias;
                anisotropy.QuietValue = material.Anisotropy;
            }
            // The anisotropy level label follows specular, like the anisotropy box it labels.
            levelLabel.Enabled = hasSpecular;

            anisotropyOrientationLabel.Enabled = hasAnisotropy;
            anisotropyOrientation.Enabled = hasAnisotropy;

            // The orientation map picker needs only anisotropy. Its U and V scale boxes also need
            // a map to be selected.
            anisotropyOrientationMapLabel.Enabled = hasAnisotropy;
            anisotropyOrientationMap.Enabled = hasAnisotropy;
            anisotropyMaps.Enabled = hasAnisotropy;
            anisotropyOrientationScaleXLabel.Enabled = hasAnisotropyMap;
            anisotropyOrientationScaleX.Enabled = hasAnisotropyMap;
            anisotropyOrientationScaleYLabel.Enabled = hasAnisotropyMap;
            anisotropyOrientationScaleY.Enabled = hasAnisotropyMap;
            if (hasAnisotropy)
            {
                anisotropyOrientation.QuietValue = material.AnisotropyOrientation;
                anisotropyOrientationMap.QuietSelectedElement = material.AnisotropyOrientationMap;
                anisotropyOrientationMap.Text = material.AnisotropyOrientationMap != null ?
                    Model.Active.CallStr("Picture", Model.Active.CallIndex("Material", material.Index, "AnisotropyOrientationMap"), "Name") : "";
                if (hasAnisotropyMap)
                {
                    anisotropyOrientationScaleX.QuietValue = material.AnisotropyOrientationScales.X;
                    anisotropyOrientationScaleY.QuietValue = material.AnisotropyOrientationScales.Y;
                }
            }
            
            transparency.QuietValue = material.Transparency;

            // Edges opacity only applies when transparency is above zero, so its value is
            // refreshed only in that case.
            edgesOpacityLabel.Enabled = hasTransparency;
            edgesOpacity.Enabled = hasTransparency;
            if (hasTransparency)
                edgesOpacity.QuietValue = material.EdgesOpacity;

            // The two-sided checkbox is always refreshed, whatever the other flags are.
            twoSided.QuietToggleState = material.TwoSided ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;

            texture.QuietSelectedElement = material.Texture;
            texture.Text = material.Texture != null ?
                Model.Active.CallStr("Picture", Model.Active.CallIndex("Material", material.Index, "Texture"), "Name") : "";

            // Every texture setting except the bitmap picker itself depends on a texture being
            // selected.
            textureProjectionLabel.Enabled = hasTexture;
            textureProjection.Enabled = hasTexture;
            textureInterpolation.Enabled = hasTexture;
            textureTiling.Enabled = hasTexture;
            textureAmountLabel.Enabled = hasTexture;
            textureAmount.Enabled = hasTexture;
            textureScaleXLabel.Enabled = hasTexture;
            textureScaleX.Enabled = hasTexture;
            textureScaleYLabel.Enabled = hasTexture;
            textureScaleY.Enabled = hasTexture;

            textureOffsetXLabel.Enabled = hasTextureProject;
            textureOffsetX.Enabled = hasTextureProject;
            textureOffsetYLabel.Enabled = hasTextureProject;
            textureOffsetY.Enabled = hasTextureProject;
            if (hasTexture)
            {
                // The projection combo is set by writing the enum's name as its Text, not by
                // selecting an item.
                textureProjection.Text = material.TextureProjection.ToString();
                textureInterpolation.QuietToggleState = material.TextureInterpolation ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
                textureTiling.QuietToggleState = material.TextureTiling ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
                textureAmount.QuietValue = material.TextureAmount;
                textureScaleX.QuietValue = material.TextureScales.X;
                textureScaleY.QuietValue = material.TextureScales.Y;
                if (hasTextureProject)
                {
                    textureOffsetX.QuietValue = material.TextureOffsets.X;
                    textureOffsetY.QuietValue = material.TextureOffsets.Y;
                }
            }
            
            bumpMap.QuietSelectedElement = material.BumpMap;
            bumpMap.Text = material.BumpMap != null ?
                Model.Active.CallStr("Picture", Model.Active.CallIndex("Material", material.Index, "BumpMap"), "Name") : "";

            bumpMapProjectionLabel.Enabled = hasBump;
            bumpMapProjection.Enabled = hasBump;
            bumpinessLabel.Enabled = hasBump;
            bumpiness.Enabled = hasBump;
            bumpMapScaleXLabel.Enabled = hasBump;
            bumpMapScaleX.Enabled = hasBump;
            bumpMapScaleYLabel.Enabled = hasBump;
            bumpMapScaleY.Enabled = hasBump;
            if (hasBump)
            {
                // The bump projection is shown the same way as the texture projection, through
                // Text set from the enum name.
                bumpMapProjection.Text = material.BumpMapProjection.ToString();
                bumpiness.QuietValue = material.Bumpiness;
                bumpMapScaleX.QuietValue = material.BumpScales.X;
                bumpMapScaleY.QuietValue = material.BumpScales.Y;
            }
            
            solidTexture.QuietSelectedElement = material.SolidTexture;
            // Solid texture and color map names are read from the object's own Name, while
            // pictures and colors are looked up through Model.Active.
            solidTexture.Text = material.SolidTexture != null ? material.SolidTexture.Name : "";
            // The color map picker is enabled only while a solid texture is set. Its selection is
            // refreshed either way.
            colorMapLabel.Enabled = hasSolidTexture;
            colorMap.Enabled = hasSolidTexture;
            colorMap.QuietSelectedElement = material.ColorMap;
            colorMap.Text = material.ColorMap != null ? material.ColorMap.Name : "";
            reflectionMap.QuietSelectedElement = material.ReflectionMap;
            reflectionMap.Text = material.ReflectionMap != null ?
                Model.Active.CallStr("Picture", Model.Active.CallIndex("Material", material.Index, "ReflectionMap"), "Name") : "";
            // The reflection amount is enabled, and its value refreshed, only when a reflection
            // map is set.
            reflectionLabel.Enabled = hasReflectionMap;
            reflection.Enabled = hasReflectionMap;
            if (hasReflectionMap)
                reflection.QuietValue = material.Reflection;

            scale.QuietValue = material.Scale;

        }
        /// <summary>
        /// Puts every control back to a neutral state. Amounts go to 0, texture and bump scales and
        /// the material scale go to 1, toggles go off, pickers are cleared and both projection
        /// combos show their first item.
        /// </summary>
        void ResetMaterial()
        {
            name.QuietText = null;

            ambient.QuietValue = 0;
            ambientColor.Text = null;

            diffuse.QuietValue = 0;
            diffuseColor.QuietSelectedElement = null;

            emissive.QuietValue = 0;

            specular.QuietValue = 0;
            specularColor.QuietSelectedElement = null;

            reflection.QuietValue = 0;
            reflectionColor.QuietSelectedElement = null;

            roughness.QuietValue = 0;
            faceColorBias.QuietValue = 0;
            anisotropy.QuietValue = 0;

            anisotropyOrientation.QuietValue = 0;
            anisotropyOrientationMap.QuietSelectedElement = null;
            anisotropyOrientationScaleX.QuietValue = 0;
            anisotropyOrientationScaleY.QuietValue = 0;

            transparency.QuietValue = 0;
            edgesOpacity.QuietValue = 0;

            twoSided.QuietToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;

            texture.QuietSelectedElement = null;
            // Items[0] is the UV entry in the designer's item list, so a reset form shows UV
            // projection.
            textureProjection.Text = textureProjection.Items[0].Text;
            textureInterpolation.QuietToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
            textureTiling.QuietToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
            textureAmount.QuietValue = 0;
            textureScaleX.QuietValue = 1;
            textureScaleY.QuietValue = 1;
            textureOffsetX.QuietValue = 0;
            textureOffsetY.QuietValue = 0;

            bumpMap.QuietSelectedElement = null;
            bumpMapProjection.Text = bumpMapProjection.Items[0].Text;
            bumpiness.QuietValue = 0;
            bumpMapScaleX.QuietValue = 1;
            bumpMapScaleY.QuietValue = 1;

            solidTexture.QuietSelectedElement = null;
            colorMap.QuietSelectedElement = null;

            reflectionMap.QuietSelectedElement = null;
            reflection.QuietValue = 0;

            // Scale resets to 1, the same neutral value as the texture and bump scales.
            scale.QuietValue = 1;
        }
    }
}
