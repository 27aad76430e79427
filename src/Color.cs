/*
 * Wraps one color held by the model and keeps a local copy of its red, green and blue parts as
 * doubles in rgb. Each part setter, and the RGB setter, sends the new value to the model with
 * model.Call and then reads back what the model stored, so the local copy follows the model's
 * result. Poll reloads rgb from the model and paints a solid 32x32 thumbnail that serves as the
 * preview. Update polls only when the base update reports true, and Apply writes the local copy
 * back.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;

namespace JallaLin
{
    class Color : ModelElement, IDrop
    {
        private Vect3 rgb;
        private Bitmap thumbnail;

        public Color()
            : base()
        {
            rgb = new Vect3(1.0, 1.0, 1.0);
            // The thumbnail stays blank until the first Poll paints it.
            thumbnail = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        protected override string ClassName
        {
            get { return "Color"; }
        }

        public double R
        {
            get { return rgb.X; }
            set { rgb.X = value; model.Call(ClassName, index, "RGB", rgb); rgb = model.CallVect3(ClassName, index, "RGB");  }
        }

        public double G
        {
            get { return rgb.Y; }
            set { rgb.Y = value; model.Call(ClassName, index, "RGB", rgb); rgb = model.CallVect3(ClassName, index, "RGB");  }
        }

        public double B
        {
            get { return rgb.Z; }
            set { rgb.Z = value; model.Call(ClassName, index, "RGB", rgb); rgb = model.CallVect3(ClassName, index, "RGB");   }
        }

        public System.Drawing.Color RGB
        {
            // Each part is scaled by 255 and truncated, so 0.5 gives 127 and 1.0 gives 255.
            get { return System.Drawing.Color.FromArgb((int)(rgb.X * 255.0), (int)(rgb.Y*255.0), (int)(rgb.Z*255.0)); }
            set
            {
                // Each byte is divided by 255, so 128 becomes about 0.502; the alpha of value is
                // not passed on.
                double r = (double)value.R / 255.0;
                double g = (double)value.G / 255.0;
                double b = (double)value.B / 255.0;
                model.Call(ClassName, index, "RGB", new Vect3(r,g,b));   
                rgb =  model.CallVect3(ClassName, index, "RGB");
            }
        }


        public override string Description
        {
            get { return "R: " + R.ToString("F3") + " G: " + G.ToString("F3")+ " B: " + B.ToString("F3"); }
        }

        public override Image Preview
        {
            get { return thumbnail; }
        }

        public bool Drop(Point p)
        {
            return model.CallBool(ClassName, index, "Drop", p);
        }

        public bool Drop(Point p, bool inquiry)
        {   
            // The inquiry flag is set for this one Drop call only and put back to false
            // afterwards.
            model.Player.InquiryOnly = inquiry;
            bool hit = model.CallBool(ClassName, index, "Drop", p);
            model.Player.InquiryOnly = false;
            return hit;
        }

        public override void Apply()
        {            
            base.Apply();
            model.Call(ClassName, index, "RGB", rgb);
        }

        public override void Poll()
        {
            base.Poll();
            rgb = model.CallVect3(ClassName, index, "RGB");
            // A fresh bitmap is made on each poll, filled with the color just read back from the
            // model.
            thumbnail = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(this.thumbnail);
            Pen p = new Pen(RGB);
            g.FillRectangle(p.Brush, 0,0, thumbnail.Width, thumbnail.Height);
            g.Dispose();
        }

        public override bool Update()
        {
            if (base.Update())
            {
                Poll();
                return true;
            }
            return false;
        }
    }
}
