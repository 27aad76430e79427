/*
 * Mirrors one light element of a model and draws a small thumbnail of it. Every property setter
 * writes through the owning model and reads the value back, addressed by ClassName and the
 * element's index, while getters return cached fields. Poll refreshes all those fields from the
 * model and then renders a new 32 by 32 preview through a shared preview model. Update calls Poll
 * only when the base update returns true. Apply works the other way, pushing cached values to the
 * model. LightSourceList is the matching collection under the same class name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JallaLin 
{
    internal class LightSource : ModelElement, IDrop
    {
        /// <summary>
        /// Cached copies of the model's values; they change only through the setters below, Poll,
        /// or the constructor defaults.
        /// </summary>
        private double aperture;
        private double attenuation0;
        private double attenuation1;
        private double attenuation2;
        private bool castShadows;
        /// <summary>
        /// Index into model.Colors, resolved by the Color getter on each read.
        /// </summary>
        private int color;
        private bool directional;
        private bool enabled;
        private bool falloff;
        private double intensity;
        private double noAttenuationRange;
        private double range;
        private double softening;
        /// <summary>
        /// Light color with each component expected in 0 to 1, filled by the RGB setter or Poll.
        /// </summary>
        private Vect3 rgb;
        /// <summary>
        /// Thumbnail returned by Preview; UpdatePreview replaces this object with a newly rendered
        /// image.
        /// </summary>
        private Bitmap preview;
        /// <summary>
        /// Index into model.LightSources for the light this one is linked to.
        /// </summary>
        private int lightsource;

        /// <summary>
        /// Only these fields get non-zero defaults; everything else starts at zero or false until
        /// Poll reads the model.
        /// </summary>
        public LightSource()
        {
            aperture = 90;
            attenuation0 = 1;
            enabled = true;
            intensity = 1;
            range = 10;
            softening = 0.5;

            // Format32bppArgb gives an empty, fully transparent 32 by 32 image until UpdatePreview
            // renders one.
            preview = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        protected override string ClassName
        {
            get { return "LightSource"; }
        }

        public double Aperture
        {
            get { return aperture; }
            set
            {
                // Like every setter here, this writes the value and then reads the model's value
                // back, so Aperture returns whatever the model reports after the write, not
                // necessarily value.
                model.Call(ClassName, index, "Aperture", value);
                aperture = model.CallReal(ClassName, index, "Aperture");
            }
        }

        public double Attenuation0
        {
            get { return attenuation0; }
            set
            {
                model.Call(ClassName, index, "Attenuation0", value);
                attenuation0 = model.CallReal(ClassName, index, "Attenuation0");
            }
        }

        public double Attenuation1
        {
            get { return attenuation1; }
            set
            {
                model.Call(ClassName, index, "Attenuation1", value);
                attenuation1 = model.CallReal(ClassName, index, "Attenuation1");
            }
        }

        public double Attenuation2
        {
            get { return attenuation2; }
            set
            {
                model.Call(ClassName, index, "Attenuation2", value);
                attenuation2 = model.CallReal(ClassName, index, "Attenuation2");
            }
        }

        public bool CastShadows
        {
            get { return castShadows; }
            set
            {
                model.Call(ClassName, index, "CastShadows", value);
                castShadows = model.CallBool(ClassName, index, "CastShadows");
            }
        }

        public JallaLin.Color Color
        {
            get { return model.Colors[color]; }
            set
            {
                // The color object goes to the model, but only the index it reports back is kept.
                model.Call(ClassName, index, "Color", value);
                color = model.CallIndex(ClassName, index, "Color");
            }
        }

        public bool Directional
        {
            get { return directional; }
            set
            {
                model.Call(ClassName, index, "Directional", value);
                directional = model.CallBool(ClassName, index, "Directional");
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                model.Call(ClassName, index, "Enabled", value);
                enabled = model.CallBool(ClassName, index, "Enabled");
            }
        }

        public bool Falloff
        {
            get { return falloff; }
            set
            {
                model.Call(ClassName, index, "Falloff", value);
                falloff = model.CallBool(ClassName, index, "Falloff");
            }
        }

        public double Intensity
        {
            get { return intensity; }
            set
            {
                model.Call(ClassName, index, "Intensity", value);
                intensity = model.CallReal(ClassName, index, "Intensity");
            }
        }

        public double NoAttenuationRange
        {
            get { return noAttenuationRange; }
            set
            {
                model.Call(ClassName, index, "NoAttenuationRange", value);
                noAttenuationRange = model.CallReal(ClassName, index, "NoAttenuationRange");
            }
        }

        public double Range
        {
            get { return range; }
            set
            {
                model.Call(ClassName, index, "Range", value);
                range = model.CallReal(ClassName, index, "Range");
            }
        }

        public double Softening
        {
            get { return softening; }
            set
            {
                model.Call(ClassName, index, "Softening", value);
                softening = model.CallReal(ClassName, index, "Softening");
            }
        }

        public override Image Preview
        {
            get { return preview; }
        }

        public LightSource Lightsource
        {
            get { return model.LightSources[lightsource]; }
            set
            {
                // A light from another model can't be linked by index, so its settings are copied
                // one by one through the setters. Each copy makes its own round trip, and the link
                // index is left unchanged.
                if (value != null && value.Owner != model)
                {
                    Aperture = value.Aperture;
                    Attenuation0 = value.Attenuation0;
                    Attenuation1 = value.Attenuation1;
                    Attenuation2 = value.Attenuation2;
                    CastShadows = value.CastShadows;
                    // A missing source color is copied as white, into a new color when this light
                    // has none.
                    if (this.Color == null)
                    {
                        this.Color = model.Colors.New();
                    }
                    if (value.Color != null)
                    {
                        this.Color.RGB = value.Color.RGB;
                    }
                    else
                    {
                        this.Color.RGB = System.Drawing.Color.White;
                    }
                    Directional = value.Directional;
                    Enabled = value.Enabled;
                    Falloff = value.Falloff;
                    Intensity = value.Intensity;
                    NoAttenuationRange = value.NoAttenuationRange;
                    Range = value.Range;
                    Softening = value.Softening;
                }
                else
                {
                    // A light of this model, or null, is passed to the model as the link, and the
                    // cached index is re-read from it.
                    model.Call(ClassName, index, "LightSource", value);
                    lightsource = model.CallIndex(ClassName, index, "LightSource");
                }
            }
        }

        public System.Drawing.Color RGB
        {
            get
            {
                // Scales the 0 to 1 components to bytes by truncation, so 0.5 gives 127; a
                // component above 1 or below 0 yields a value that FromArgb rejects with an
                // exception.
                return System.Drawing.Color.FromArgb(
                    (int)(rgb.X * 255.0),
                    (int)(rgb.Y * 255.0),
                    (int)(rgb.Z * 255.0)
                );
            }
            set
            {
                // Converts bytes back to fractions, so 128 becomes about 0.502; the alpha channel
                // is dropped.
                double x = value.R / 255.0;
                double y = value.G / 255.0;
                double z = value.B / 255.0;

                model.Call(ClassName, index, "RGB", new Vect3(x, y, z));
                rgb = model.CallVect3(ClassName, index, "RGB");
            }
        }

        #region Drop Members

        /// <summary>
        /// Both overloads refuse every drop, whatever the point or inquiry flag.
        /// </summary>
        public bool Drop(System.Drawing.Point p)
        {
            return false;
        }

        public bool Drop(System.Drawing.Point p, bool inquiry)
        {
            return false;
        }

        #endregion Drop Members



        #region Model Members

        /// <summary>
        /// Sends the base element's state and then every cached setting except RGB and the linked
        /// light back to the model, without reading anything back.
        /// </summary>
        public override void Apply()
        {
            base.Apply();

            model.Call(ClassName, index, "Aperture", Aperture);
            model.Call(ClassName, index, "Attenuation0", Attenuation0);
            model.Call(ClassName, index, "Attenuation1", Attenuation1);
            model.Call(ClassName, index, "Attenuation2", Attenuation2);
            model.Call(ClassName, index, "CastShadows", CastShadows);
            // Passes the color object looked up from the cached index, not the index itself.
            model.Call(ClassName, index, "Color", this.Color);
            model.Call(ClassName, index, "Directional", Directional);
            model.Call(ClassName, index, "Enabled", Enabled);
            model.Call(ClassName, index, "Falloff", Falloff);
            model.Call(ClassName, index, "Intensity", Intensity);
            model.Call(ClassName, index, "NoAttenuationRange", NoAttenuationRange);
            model.Call(ClassName, index, "Range", Range);
            model.Call(ClassName, index, "Softening", Softening);
        }

        /// <summary>
        /// Re-reads all cached fields, including RGB and the link index, and then re-renders the
        /// preview, so every Poll costs a render in the preview model.
        /// </summary>
        public override void Poll()
        {
            base.Poll();

            aperture = model.CallReal(ClassName, index, "Aperture");
            attenuation0 = model.CallReal(ClassName, index, "Attenuation0");
            attenuation1 = model.CallReal(ClassName, index, "Attenuation1");
            attenuation2 = model.CallReal(ClassName, index, "Attenuation2");
            castShadows = model.CallBool(ClassName, index, "CastShadows");
            color = model.CallIndex(ClassName, index, "Color");
            directional = model.CallBool(ClassName, index, "Directional");
            enabled = model.CallBool(ClassName, index, "Enabled");
            falloff = model.CallBool(ClassName, index, "Falloff");
            intensity = model.CallReal(ClassName, index, "Intensity");
            noAttenuationRange = model.CallReal(ClassName, index, "NoAttenuationRange");
            range = model.CallReal(ClassName, index, "Range");
            softening = model.CallReal(ClassName, index, "Softening");
            rgb = model.CallVect3(ClassName, index, "RGB");
            lightsource = model.CallIndex(ClassName, index, "LightSource");

            UpdatePreview();
        }

        public override bool Update()
        {
            // Polls, and so re-renders the preview, only when base.Update returns true.
            if (base.Update() == true)
            {
                Poll();
                return true;
            }
            return false;
        }

        #endregion Model Members

        /// <summary>
        /// Renders this light's settings onto the current light of the shared preview model and
        /// keeps the result as the thumbnail; nothing happens when that model has no current light.
        /// </summary>
        private void UpdatePreview()
        {
            Model modelPreview = LightSourceWindow.Instance.Lightsourcemodel;
            if (modelPreview.LightSources.Current != null)
            {
                // Display refresh stays off while the many property writes below happen, and it is
                // turned back on only after the preview is drawn.
                modelPreview.Player.RefreshDisplay = false;
                modelPreview.Background.Style = Background.Styles.Picture;
                // The snapshot size is saved, shrunk to 32 by 32 for the render and restored right
                // after it, so the preview model's snapshot keeps its previous size.
                System.Drawing.Size size = modelPreview.Snapshot.Size;
                modelPreview.Snapshot.Size = new System.Drawing.Size(32, 32);

                modelPreview.LightSources.Current.Aperture = this.Aperture;
                modelPreview.LightSources.Current.Attenuation0 = this.Attenuation0;
                modelPreview.LightSources.Current.Attenuation1 = this.Attenuation1;
                modelPreview.LightSources.Current.Attenuation2 = this.Attenuation2;
                modelPreview.LightSources.Current.CastShadows = this.CastShadows;
                // A light without a color is previewed as white, matching the copy in the
                // Lightsource setter.
                if (this.Color != null)
                {
                    modelPreview.LightSources.Current.Color.RGB = this.Color.RGB;
                }
                else
                {
                    modelPreview.LightSources.Current.Color.RGB = System.Drawing.Color.White;
                }
                modelPreview.LightSources.Current.Directional = this.Directional;
                modelPreview.LightSources.Current.Enabled = this.Enabled;
                modelPreview.LightSources.Current.Falloff = this.Falloff;
                modelPreview.LightSources.Current.Intensity = this.Intensity;
                modelPreview.LightSources.Current.NoAttenuationRange = this.NoAttenuationRange;
                modelPreview.LightSources.Current.Range = this.Range;
                modelPreview.LightSources.Current.Softening = this.Softening;

                // The rendered image replaces the preview bitmap outright.
                this.preview = modelPreview.Snapshot.RenderToImage();

                modelPreview.Snapshot.Size = size;

                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(
                    (System.Drawing.Image)this.preview);

                System.Drawing.Pen pen = new System.Drawing.Pen(this.RGB);
                pen.Color = System.Drawing.Color.Transparent;
                g.FillEllipse(pen.Brush, 0, 0, this.preview.Width, this.preview.Height);
                g.Dispose();

                modelPreview.Player.RefreshDisplay = true;
            }
        }
    }

    /// <summary>
    /// Collection of LightSource elements, bound to the model under the same class name as the
    /// element.
    /// </summary>
    internal class LightSourceList : ModelElementList<LightSource>
    {
        public LightSourceList(Model owner)
            : base(owner)
        {
        }

        protected override string ClassName
        {
            get { return "LightSource"; }
        }
    }
}
