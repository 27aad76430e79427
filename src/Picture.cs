/*
 * Wraps one picture of the model: its file name, its video settings, and a 32x32 preview image.
 * Poll reloads the file name and re-renders the preview, and Update calls Poll only when the base
 * Update reports a change. The preview is rendered in the light source window's model by showing
 * this picture as that model's background, with its current object hidden, then putting every
 * changed setting back.
 */
using System;
using System.Drawing;

namespace JallaLin {
    internal class Picture : ModelElement, IDrop {
        public Picture() { }

        protected override string ClassName { get { return "Picture"; } }

        string filename;
        public string FileName {
            get { return filename; }
            set {
                // The file name is sent wrapped in single quotes; the getter then returns whatever
                // the model reports back.
                model.Call(ClassName, Index, "FileName", "'" + value + "'");
                filename = model.CallStr(ClassName, Index, "FileName");
            }
        }

        Bitmap preview;

        bool repeatvideo;
        public bool RepeatVideo {
            get { return repeatvideo; }
            set {
                model.Call(ClassName, Index, "RepeatVideo", value);
                repeatvideo = model.CallBool(ClassName, Index, "RepeatVideo");
            }
        }

        public bool GetIsVideo() { return model.CallBool(ClassName, Index, "GetIsVideo"); }
        public bool StopVideo() { return model.CallBool(ClassName, Index, "StopVideo"); }


        public override string Description { get { return String.Empty; } }
        public override Image Preview { get { return preview; } }

        public bool Drop(Point p) { return model.CallBool(ClassName, Index, "Drop", p); }
        public bool Drop(Point p, bool inquiry) {
            model.Player.InquiryOnly = inquiry;
            bool result = model.CallBool(ClassName, Index, "Drop", p);
            model.Player.InquiryOnly = false;
            return result;
        }

        public override void Apply() {
            base.Apply();
            model.Call(ClassName, index, "FileName", filename);
        }

        public override void Poll() {
            base.Poll();
            filename = model.CallStr(ClassName, index, "FileName");
            UpdatePreview();
        }

        public override bool Update() {
            if (base.Update()) {
                Poll();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The preview is rendered only when the light source model has a current object; otherwise
        /// the previous preview is kept.
        /// </summary>
        void UpdatePreview() {
            // GRAB LIGHT SOURCE MODEL
            Model lightsource_model = LightSourceWindow.Instance.Lightsourcemodel;
            // GRAB SNAPSHOT SIZE
            Size size = lightsource_model.Snapshot.Size;
            // GRAB BACKGROUND INFORMATION
            Background.Styles style = lightsource_model.Background.Style;
            // Background style, picture, color and snapshot size are saved here so they can be
            // restored after rendering.
            Picture picture = lightsource_model.Background.Picture;
            Color color = lightsource_model.Background.Color;
            // ASSIGN NEW INFORMATION
            if (lightsource_model.Objects.Current != null) {
                lightsource_model.Player.RefreshDisplay = false;
                lightsource_model.Objects.Current.Visible = false;
                lightsource_model.Background.Style = Background.Styles.Picture;
                // The picture is referenced as the active player's name, a colon, then this
                // picture's Index.
                lightsource_model.Call("Background", "Picture", Model.Active.Player.Name + ":" + Index);
                lightsource_model.Snapshot.Size = new Size(32, 32);
                preview = lightsource_model.Snapshot.RenderToImage();
                // Picture and color are restored before style, then size and visibility, with
                // display refresh switched back on last.
                lightsource_model.Background.Picture = picture;
                lightsource_model.Background.Color = color;
                lightsource_model.Background.Style = style;
                lightsource_model.Snapshot.Size = size;
                lightsource_model.Objects.Current.Visible = true;
                lightsource_model.Player.RefreshDisplay = true;
            }
        }
    }
}
