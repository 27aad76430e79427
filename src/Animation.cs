/*
 * Mirrors the animation settings of a model, sending every change and command through that model's
 * Call methods under the "Animation" group. Each setter writes the new value and then reads it
 * back, so the cached field holds what the model reports, not the value that was asked for.
 * Getters return only the cache, so it can fall behind the model until Update re-reads all six
 * settings.
 */
namespace JallaLin
{
    class Animation
    {
        /// <summary>
        /// The model that every read, write and command goes through. The constructor sets it and
        /// nothing replaces it.
        /// </summary>
        private Model model;
        private int currentFrame;
        private int firstFrame;
        private bool recording;
        private int lastFrame;
        private bool fixedTimeStep;
        private double frameRate;

        public Animation(Model owner) { model = owner; }

        public int CurrentFrame
        {
            get { return (currentFrame); }
            set
            {
                // Integer frames are sent as double but read back with CallInt, so currentFrame
                // ends up as whatever integer the model reports after the write.
                model.Call("Animation", "CurrentFrame", (double)value);
                currentFrame = model.CallInt("Animation", "CurrentFrame");
            }
        }

        public int FirstFrame
        {
            get { return (firstFrame); }
            set
            {
                model.Call("Animation", "FirstFrame", (double)value);
                firstFrame = model.CallInt("Animation", "FirstFrame");
            }
        }

        public bool Recording
        {
            get { return (recording); }
            set
            {
                // Boolean settings are passed straight through and read back with CallBool,
                // following the same write-then-confirm order.
                model.Call("Animation", "Recording", value);
                recording = model.CallBool("Animation", "Recording");
            }
        }

        public int LastFrame
        {
            get { return (lastFrame); }
            set
            {
                model.Call("Animation", "LastFrame", (double)value);
                lastFrame = model.CallInt("Animation", "LastFrame");
            }
        }

        public bool FixedTimeStep
        {
            get { return (fixedTimeStep); }
            set
            {
                model.Call("Animation", "FixedTimeStep", value);
                fixedTimeStep = model.CallBool("Animation", "FixedTimeStep");
            }
        }

        public double FrameRate
        {
            get { return (frameRate); }
            set
            {
                model.Call("Animation", "FrameRate", value);
                frameRate = model.CallReal("Animation", "FrameRate");
            }
        }

        /// <summary>
        /// Play, Stop and the key-navigation methods return the model's boolean result and leave
        /// the cached fields untouched, so call Update afterward to see a changed current frame.
        /// </summary>
        public bool Play()
        {
            return (model.CallBool("Animation", "Play"));
        }

        public bool Stop()
        {
            return (model.CallBool("Animation", "Stop"));
        }

        public bool FirstKey()
        {
            return (model.CallBool("Animation", "FirstKey"));
        }

        public bool LastKey()
        {
            return (model.CallBool("Animation", "LastKey"));
        }

        public bool NextKey()
        {
            return (model.CallBool("Animation", "NextKey"));
        }

        public bool PreviousKey()
        {
            return (model.CallBool("Animation", "PreviousKey"));
        }

        public bool deleteKey()
        {
            return (model.CallBool("Animation", "DeleteKey"));
        }

        public bool getPlaying()
        {
            return (model.CallBool("Animation", "GetPlaying"));
        }


        /// <summary>
        /// Refreshes every cached setting from the model without writing anything.
        /// </summary>
        public void Update()
        {
            currentFrame = model.CallInt("Animation", "CurrentFrame");
            firstFrame = model.CallInt("Animation", "FirstFrame");
            recording = model.CallBool("Animation", "Recording");
            lastFrame = model.CallInt("Animation", "LastFrame");
            fixedTimeStep = model.CallBool("Animation", "FixedTimeStep");
            frameRate = model.CallReal("Animation", "FrameRate");
        }
    }
}
