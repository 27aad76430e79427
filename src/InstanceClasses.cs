/*
 * Mirrors one instance of a 3D object held on the player side, and the list that creates such
 * instances. Every property is addressed to the player by the class name "Instance" and the
 * instance's index. Setters send the value with model.Call and then read the accepted value back
 * into a cached field. Getters return the cached field. Poll reloads every field and Apply pushes
 * every cached field back. Update calls Poll only when the player's version number has changed.
 * Serialize and Deserialize save and load the transform (orientation, position, scales, size) as
 * XML. EmitJavaScript writes the same four values as script calls. InstanceList creates instances
 * through the player and keeps the current material in step with the current instance.
 */
using System.Collections.Generic;
using System.Xml;

namespace JallaLin
{
    /// <summary>
    /// Instanciation of a Model 3D object.
    /// </summary>
    internal class Instance : ObjectElement
    {
        /// <summary>
        /// Defaults used until the first Poll. version is -1, so the first Update polls unless the
        /// player also reports -1.
        /// </summary>
        public Instance()
        {
            materialScale = 1.0;
            scales = new Vect3(1, 1, 1);
            size = 1;
            version = -1;
            tooltip = "";
        }

        protected override string ClassName { get { return "Instance"; } }

        public bool CatchMaterial
        {
            get { return catchMaterial; }
            set
            {
                // Setters here write first, then read back through the matching typed call. The
                // cached field holds what the player kept, which can differ from the value passed
                // in.
                model.Call(ClassName, index, "CatchMaterial", value);
                catchMaterial = model.CallBool(ClassName, index, "CatchMaterial");
            }
        }

        public bool Frozen
        {
            get { return frozen; }
            set
            {
                model.Call(ClassName, index, "Frozen", value);
                frozen = model.CallBool(ClassName, index, "Frozen");
            }
        }

        public Material Material
        {
            // material is an index into model.Materials. Poll, Update and this property's setter
            // keep it in step with the player.
            get { return model.Materials[material]; }
            set
            {
                // A material owned by another model is sent as "playerName:index" text, kept for
                // Apply, and the local index is set to -1, since the index would be meaningless in
                // this model.
                if (value != null && ((Element)value).Owner != model)
                {
                    materialReference = ((Element)value).Owner.Player.Name + ":" + ((Element)value).Index;
                    model.Call(ClassName, index, "Material", materialReference);
                    material = -1;
                }
                else
                {
                    model.Call(ClassName, index, "Material", value);
                    materialReference = null;
                    // For a material of this model, the index comes from the player's reply and
                    // not from the value passed in.
                    material = model.CallIndex(ClassName, index, "Material");
                }


            }
        }

        public bool MaterialGlobalReference
        {
            get { return materialGlobalReference; }
            set
            {
                // Poll and Apply read this flag to decide whether the material orientation,
                // position and scale are exchanged at all.
                model.Call(ClassName, index, "MaterialGlobalReference", value);
                materialGlobalReference = model.CallBool(ClassName, index, "MaterialGlobalReference");
            }
        }

        public Vect3 MaterialOrientation
        {
            get { return materialOrientation; }
            set
            {
                model.Call(ClassName, index, "MaterialOrientation", value);
                materialOrientation = model.CallVect3(ClassName, index, "MaterialOrientation");
            }
        }

        public Vect3 MaterialPosition
        {
            get { return materialPosition; }
            set
            {
                model.Call(ClassName, index, "MaterialPosition", value);
                materialPosition = model.CallVect3(ClassName, index, "MaterialPosition");
            }
        }

        public double MaterialScale
        {
            get { return materialScale; }
            set
            {
                model.Call(ClassName, index, "MaterialScale", value);
                materialScale = model.CallReal(ClassName, index, "MaterialScale");
            }
        }

        public Object_ Object_
        {
            get { return model.Objects[object_]; }
            set
            {
                // The player-side member is named "Object", while this side uses Object_ and
                // stores the returned index in object_.
                model.Call(ClassName, index, "Object", value);
                object_ = model.CallIndex(ClassName, index, "Object");
            }
        }

        public Vect3 Orientation
        {
            get
            {
                return orientation;
            }
            set
            {

                model.Call(ClassName, index, "Orientation", value);
                orientation = model.CallVect3(ClassName, index, "Orientation");
            }
        }


        public Vect3 Position
        {
            get { return position; }
            set
            {
                model.Call(ClassName, index, "Position", value);
                position = model.CallVect3(ClassName, index, "Position");
            }
        }
        public Vect3 Scales
        {
            get { return scales; }
            set
            {
                model.Call(ClassName, index, "Scales", value);
                scales = model.CallVect3(ClassName, index, "Scales");
            }
        }

        public bool Selectable
        {
            get { return selectable; }
            set
            {
                model.Call(ClassName, index, "Selectable", value);
                selectable = model.CallBool(ClassName, index, "Selectable");
            }
        }

        public double Size
        {
            get { return size; }
            set
            {
                model.Call(ClassName, index, "Size", value);
                size = model.CallReal(ClassName, index, "Size");
            }
        }

        public string Tooltip
        {
            get { return tooltip; }
            set
            {
                model.Call(ClassName, index, "Tooltip", value);
                tooltip = model.CallStr(ClassName, index, "Tooltip");
            }
        }

        /// <summary>
		/// Gets the version of the instance. This is used to determine in an efficient
		/// manner if something has changed in the instance.
		/// </summary>
		public int GetVersion()
        {
            // Asked of the player on each call; nothing is cached here. Update compares the result
            // with the stored version.
            return model.CallInt(ClassName, index, "GetVersion");
        }

        public override void Apply()
        {
            base.Apply();
            model.Call(ClassName, index, "CatchMaterial", catchMaterial);
            model.Call(ClassName, index, "Frozen", frozen);
            model.Call(ClassName, index, "Selectable", selectable);
            // A cross-model material set through the Material setter leaves material at -1 with
            // the text reference kept, so that reference is resent. In every other case the
            // Material object is sent.
            if (material == -1 && materialReference != null)
                model.Call(ClassName, index, "Material", materialReference);
            else
                model.Call(ClassName, index, "Material", Material);
            model.Call(ClassName, index, "MaterialGlobalReference", materialGlobalReference);
            // The material transform is sent only for a material held as a local index (material
            // other than -1) that is not a global reference; this is the same test Poll uses.
            if (material != -1 && !materialGlobalReference)
            {
                model.Call(ClassName, index, "MaterialOrientation", materialOrientation);
                model.Call(ClassName, index, "MaterialPosition", materialPosition);
                model.Call(ClassName, index, "MaterialScale", materialScale);
            }
            model.Call(ClassName, index, "Object", Object_);
            model.Call(ClassName, index, "Orientation", orientation);
            model.Call(ClassName, index, "Position", position);
            model.Call(ClassName, index, "Scales", scales);
            model.Call(ClassName, index, "Selectable", selectable);
            model.Call(ClassName, index, "Size", size);
        }

        public override void Poll()
        {
            base.Poll();
            catchMaterial = model.CallBool(ClassName, index, "CatchMaterial");
            frozen = model.CallBool(ClassName, index, "Frozen");
            selectable = model.CallBool(ClassName, index, "Selectable");
            material = model.CallIndex(ClassName, index, "Material");
            materialGlobalReference = model.CallBool(ClassName, index, "MaterialGlobalReference");
            // When the material has no local transform to read, the three fields are reset to
            // defaults. Stale values are therefore never kept from an earlier material.
            if (material != -1 && !materialGlobalReference)
            {
                materialOrientation = model.CallVect3(ClassName, index, "MaterialOrientation");
                materialPosition = model.CallVect3(ClassName, index, "MaterialPosition");
                materialScale = model.CallReal(ClassName, index, "MaterialScale");
            }
            else
            {
                materialOrientation = default
                    (Vect3);
                materialPosition = default
                   (Vect3);
                materialScale = 0;
            }
            // Transform and object fields are read unconditionally, after the material block.
            object_ = model.CallIndex(ClassName, index, "Object");
            orientation = model.CallVect3(ClassName, index, "Orientation");
            position = model.CallVect3(ClassName, index, "Position");
            scales = model.CallVect3(ClassName, index, "Scales");
            selectable = model.CallBool(ClassName, index, "Selectable");
            size = model.CallReal(ClassName, index, "Size");
        }

        public override bool Update()
        {
            // Example: if version is 7 and the player reports 8, version becomes 8, Poll reloads
            // every field and true is returned. A second call that still gets 8 returns false and
            // reads nothing more.
            int currentVersion = GetVersion();
            if (currentVersion != version) { version = currentVersion; Poll(); return true; }
            else return false;
        }

        public XmlNode Serialize(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement(ClassName);
            // Alternating name/value pairs, read two at a time. With eight entries the loop visits
            // m = 0, 2, 4 and 6, pairing each name with the value after it.
            List<object> members = new List<object>
            {
                "Orientation", Orientation,
                "Position", Position,
                "Scales", Scales,
                "Size", Size
            };
            for (var m = 0; m < members.Count; m += 2)
            {
                XmlText text;
                // Doubles go through Priberix3DPlayer.DoubleToString so the text matches what
                // StringToDouble reads back; Vect3 uses its own ToString.
                if (members[m + 1] is double)
                    text = doc.CreateTextNode(Priberix3DPlayer.DoubleToString((double)members[m + 1]));
                else
                    text = doc.CreateTextNode(members[m + 1].ToString());
                XmlElement elem = doc.CreateElement((string)members[m]);
                elem.AppendChild(text);
                node.AppendChild(elem);
            }

            return node;
        }

        public void Deserialize(XmlNode node)
        {
            // A node of any other name throws FormatException. Child elements with unknown names
            // are skipped, and only the four transform values are read.
            if (node.Name != ClassName) throw new System.FormatException();
            foreach (XmlNode n in node.ChildNodes)
            {
                // Each child must hold a text node. For an empty element FirstChild is null, and
                // reading Value throws NullReferenceException.
                XmlNode text = n.FirstChild;
                // Values are assigned through the properties, so each one is sent to the player
                // and read back, just like an edit.
                if (n.Name == "Orientation") Orientation = new Vect3(text.Value);
                else if (n.Name == "Position") Position = new Vect3(text.Value);
                else if (n.Name == "Scales") Scales = new Vect3(text.Value);
                else if (n.Name == "Size") Size = Priberix3DPlayer.StringToDouble(text.Value);
            }
        }

        public string EmitJavaScript(string name)
        {

            // For name "p", the first line reads p.Do("Instance Orientation " followed by the
            // orientation text and a closing quote and parenthesis. Size is formatted with
            // DoubleToString, as in Serialize.
            var script = name + ".Do(\"Instance Orientation " + Orientation + "\");\n"
                + name + ".Do(\"Instance Position " + Position + "\");\n"
                + name + ".Do(\"Instance Scales " + Scales.ToString() + "\");\n"
                + name + ".Do(\"Instance Size " + Priberix3DPlayer.DoubleToString(Size) + "\");\n";

            return script;
        }

        private int version;
        private bool catchMaterial;
        private bool frozen;
        private bool selectable;
        /// <summary>
        /// Index into model.Materials; -1 when the material belongs to another model, with
        /// materialReference holding the "playerName:index" text.
        /// </summary>
        private int material;
        private string materialReference;
        private bool materialGlobalReference;
        private Vect3 materialOrientation;
        private Vect3 materialPosition;
        private double materialScale;
        private int object_;

        private Vect3 orientation;
        private Vect3 position;
        private Vect3 scales;
        private double size;
        private string tooltip;
    }

    internal class InstanceList : ObjectElementList<Instance>
    {
        public InstanceList(Model owner)
            : base(owner)
        {
            // Subscribed in the constructor so every change of the current instance also moves the
            // material list's current item.
            this.CurrentChanged += event_CurrentChanged;
        }

        protected override string ClassName { get { return "Instance"; } }

        private void event_CurrentChanged(object sender, System.EventArgs args)
        {
            Instance current = Current;
            if (current != null)
            {
                // The current material follows the current instance, and clearing the instance
                // also clears the material selection.
                model.Materials.Current = current.Material;
            }
            else
            {
                model.Materials.Current = null;
            }
        }

        public override Instance New()
        {
            // With no object given, the new instance is attached to the model's first object other
            // than the current one, which cannot hold an instance of itself; undo and redo then set
            // its real object.
            Object_ current = model.Objects.Current;
            // Enumerable.First throws InvalidOperationException when the model has no object other
            // than the current one. The player's returned index selects the new entry in this
            // list.
            return this[model.CallInt(ClassName, "New", (Element)System.Linq.Enumerable.First(model.Objects, o => o != current))];
        }
        /// <summary>
        /// Adds a new instance to list and attaches it to an object.
        /// </summary>
        public Instance New(Object_ obj)
        {

            // The object is passed as an Element. The index the player returns for the new
            // instance is used to fetch it from this list.
            return this[model.CallInt(ClassName, "New", (Element)obj)];
        }

    }
}
