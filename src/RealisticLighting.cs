/*
 * Caches the scene-wide realistic lighting settings kept by the model, addressed by class and
 * property name with no element index. Each setter writes through model.Call and reads the stored
 * value back into its field. Getters only return those cached fields. Update re-reads every
 * setting when the version the model reports differs from the stored one.
 */
namespace JallaLin
{
    class RealisticLighting
    {
        /// <summary>
        /// version starts at -1 and is not reassigned, so Update reloads whenever the model reports
        /// any other value.
        /// </summary>
        public RealisticLighting(Model owner)
        {
            model = owner;
            version = -1;
        }

        public Color AmbientColor
        {
            get { return ambientColor; }
            set
            {
                model.Call("RealisticLighting", "AmbientColor", value);
                // Colors come back as an index into model.Colors and are resolved here, so this
                // class keeps Color values where RealisticLight keeps the index.
                ambientColor = model.Colors[model.CallIndex("RealisticLighting", "AmbientColor")];
            }
        }

        public double AmbientIntensity
        {
            get { return ambientIntensity; }
            set
            {
                model.Call("RealisticLighting", "AmbientIntensity", value);
                ambientIntensity = model.CallReal("RealisticLighting", "AmbientIntensity");
            }
        }

        public bool Fog
        {
            get { return fog; }
            set
            {
                model.Call("RealisticLighting", "Fog", value);
                fog = model.CallBool("RealisticLighting", "Fog");
            }
        }

        public Color FogColor
        {
            get { return fogColor; }
            set
            {
                model.Call("RealisticLighting", "FogColor", value);
                fogColor = model.Colors[model.CallIndex("RealisticLighting", "FogColor")];
            }
        }

        public double FogDistance
        {
            get { return fogDistance; }
            set
            {
                model.Call("RealisticLighting", "FogDistance", value);
                fogDistance = model.CallReal("RealisticLighting", "FogDistance");
            }
        }

        public double Reflections
        {
            get { return reflections; }
            set
            {
                model.Call("RealisticLighting", "Reflections", value);
                reflections = model.CallReal("RealisticLighting", "Reflections");
            }
        }

        public double Multiplier
        {
            get { return multiplier; }
            set
            {
                model.Call("RealisticLighting", "Multiplier", value);
                multiplier = model.CallReal("RealisticLighting", "Multiplier");
            }
        }

        public bool ShadowCasting
        {
            get { return shadowCasting; }
            set
            {
                model.Call("RealisticLighting", "ShadowCasting", value);
                shadowCasting = model.CallBool("RealisticLighting", "ShadowCasting");
            }
        }

        /// <summary>
        /// Also read by RealisticLightList.Update to decide whether the lights need polling.
        /// </summary>
        public int GetVersion()
        {
            return model.CallInt("RealisticLighting", "GetVersion");
        }

        /// <summary>
        /// Asks the model for its version first; when it differs from the stored one, all eight
        /// cached settings are reloaded in the order the properties are declared.
        /// </summary>
        public void Update()
        {
            int v = GetVersion();

            if (v != version)
            {
                ambientColor = model.Colors[model.CallIndex("RealisticLighting", "AmbientColor")];
                ambientIntensity = model.CallReal("RealisticLighting", "AmbientIntensity");
                fog = model.CallBool("RealisticLighting", "Fog");
                fogColor = model.Colors[model.CallIndex("RealisticLighting", "FogColor")];
                fogDistance = model.CallReal("RealisticLighting", "FogDistance");
                reflections = model.CallReal("RealisticLighting", "Reflections");
                multiplier = model.CallReal("RealisticLighting", "Multiplier");
                shadowCasting = model.CallBool("RealisticLighting", "ShadowCasting");
            }
        }

        /// <summary>
        /// model is fixed at construction; values stay only as fresh as the last setter call or
        /// Update.
        /// </summary>
        readonly Model model;
        readonly int version;


        Color ambientColor;
        double ambientIntensity;
        bool fog;
        Color fogColor;
        double fogDistance;
        double reflections;
        double multiplier;
        bool shadowCasting;
    }
}
