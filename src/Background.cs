/*
 * Keeps a local copy of one model's background settings and routes every change through that
 * model. Each setter sends the new value with model.Call and then reads the value back, so the
 * cached field holds what the model reports rather than what the caller passed. Getters only
 * return the cache, so changes made in the model by other means show up here after Update re-reads
 * every field.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JallaLin 
{
    internal class Background
    {
        public enum Styles
    {
        CubeMap,
        Picture,
        PlainColor
    }

        /// <summary>
        /// The model that every read and write is sent to; it is fixed at construction.
        /// </summary>
        private readonly Model model;
        private bool backPlane;
        private double backPlaneDepth;
        private double backPlaneLuminosity;
        /// <summary>
        /// Index into model.Colors rather than a color object; the Color getter looks it up on each
        /// read.
        /// </summary>
        private int color;
        /// <summary>
        /// Index into model.Pictures, resolved the same way by the Picture getter.
        /// </summary>
        private int picture;
        private bool pictureInterpolation;
        private Styles style;

        public Background(Model owner)
        {
            this.model = owner;
            // Both indices start at -1 until a setter or Update reads a real index from the model.
            color = -1;
            picture = -1;
        }

        public bool BackPlane
        {
            get { return backPlane; }
            set
            {
                model.Call("Background", "BackPlane", value);
                backPlane = model.CallBool("Background", "BackPlane");
            }
        }

        public double BackPlaneDepth
        {
            get { return backPlaneDepth; }
            set
            {
                model.Call("Background", "BackPlaneDepth", value);
                backPlaneDepth = model.CallReal("Background", "BackPlaneDepth");
            }
        }

        public double BackPlaneLuminosity
        {
            get { return backPlaneLuminosity; }
            set
            {
                model.Call("Background", "BackPlaneLuminosity", value);
                backPlaneLuminosity = model.CallReal("Background", "BackPlaneLuminosity");
            }
        }

        #region Model.Background properties (which are in fact stored here)

        public JallaLin.Color Color
        {
            get { return model.Colors[color]; }
            set
            {
                model.Call("Background", "Color", value);
                // The model receives the color object but reports back an index, and the index is
                // what gets cached.
                color = model.CallIndex("Background", "Color");
            }
        }

        public Picture Picture
        {
            get { return model.Pictures[picture]; }
            set
            {
                model.Call("Background", "Picture", value);
                picture = model.CallIndex("Background", "Picture");
            }
        }

        public bool PictureInterpolation
        {
            get
            {
                return pictureInterpolation;
            }
            set
            {
                model.Call("Background", "PictureInterpolation", value);
                pictureInterpolation = model.CallBool("Background", "PictureInterpolation");
            }
        }

        public Styles Style
        {
            get { return style; }
            set
            {
                model.Call("Background", "Style", value);
                // The style comes back from the model as a Styles value through CallEnum.
                style = model.CallEnum<Styles>("Background", "Style");
            }
        }

        #endregion Model.Background properties (which are in fact stored here)

        #region Model Members

        /// <summary>
        /// Re-reads all seven settings from the model, replacing the cache without sending anything
        /// back.
        /// </summary>
        public void Update()
        {
            backPlane = model.CallBool("Background", "BackPlane");
            backPlaneDepth = model.CallReal("Background", "BackPlaneDepth");
            backPlaneLuminosity = model.CallReal("Background", "BackPlaneLuminosity");
            color = model.CallIndex("Background", "Color");
            picture = model.CallIndex("Background", "Picture");
            pictureInterpolation = model.CallBool("Background", "PictureInterpolation");
            style = model.CallEnum<Styles>("Background", "Style");
        }

        #endregion Model Members
    }
}
