/*
 * Mirrors the model's camera as cached fields kept in step with the model through model.Call
 * requests. Each setter sends a value and then reads it back, so a field holds what the model
 * reports rather than what was asked for. Apply pushes all cached fields at once and Poll pulls
 * them all, and Update re-polls only when the model's version number changes. Serialize and
 * Deserialize turn the cached values into an XML element and back, and EmitJavaScript writes them
 * as script commands.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace JallaLin
{
    /// <summary>
    /// Unlike the ModelElement base, every model call here passes only ClassName and no index, so
    /// the camera is addressed as one object.
    /// </summary>
    class Camera : ModelElement
    {
        /// <summary>
        /// Cached copies of the camera settings; they change only through the property setters,
        /// Poll or Update.
        /// </summary>
        double eyesSeparation;
        double fieldOfView;
        double frontClipDistance;
        bool frontClipPlane;
        Vect3 orientation;
        bool perspective;
        Vect3 position;
        double scale;
        bool stereo;

      public Camera()
      {
      }

      protected override string ClassName
      {
         get { return "Camera"; }
      }

      public double EyesSeparation
      {
         get { return eyesSeparation; }
         // The value is read back after it is sent, so if the model alters it the field stores the
         // model's result; every setter below follows the same send-then-read pattern.
         set
         {
            model.Call(ClassName, "EyesSeparation", value);
            eyesSeparation = model.CallReal(ClassName, "EyesSeparation");
         }
      }

      public double FieldOfView
      {
         get { return fieldOfView; }
         set
         {
            model.Call(ClassName, "FieldOfView", value);
            fieldOfView = model.CallReal(ClassName, "FieldOfView");
         }
      }

      public double FrontClipDistance
      {
         get { return frontClipDistance; }
         set
         {
            model.Call(ClassName, "FrontClipDistance", value);
            frontClipDistance = model.CallReal(ClassName, "FrontClipDistance");
         }
      }

      public bool FrontClipPlane
      {
         get { return frontClipPlane; }
         set
         {
            model.Call(ClassName, "FrontClipPlane", value);
            frontClipPlane = model.CallBool(ClassName, "FrontClipPlane");
         }
      }

      public Vect3 Orientation
      {
         get { return orientation; }
         set
         {
            model.Call(ClassName, "Orientation", value);
            orientation = model.CallVect3(ClassName, "Orientation");
         }
      }

      public bool Perspective
      {
         get { return perspective; }
         set
         {
            model.Call(ClassName, "Perspective", value);
            perspective = model.CallBool(ClassName, "Perspective");
         }
      }

      public Vect3 Position
      {
         get { return position; }
         set
         {
            model.Call(ClassName, "Position", value);
            position = model.CallVect3(ClassName, "Position");
         }
      }

      public double Scale
      {
         get { return scale; }
         set
         {
            model.Call(ClassName, "Scale", value);
            scale = model.CallReal(ClassName, "Scale");
         }
      }

      public bool Stereo
      {
         get { return stereo; }
         set
         {
            model.Call(ClassName, "Stereo", value);
            stereo = model.CallBool(ClassName, "Stereo");
         }
      }

      public void DefaultView()
      {
         model.Call(ClassName, "DefaultView");
      }

      public void FitViewToScene()
      {
         model.Call(ClassName, "FitViewToScene");
      }

      public override int GetVersion()
      {
          // Replaces the base version query, which passes an index, with a call that passes none.
          return model.CallInt(ClassName, "GetVersion");
      }

      /// <summary>
      /// Sends every cached field in a fixed order and reads nothing back, so the fields are not
      /// refreshed here; the base Apply is not called, so Name is not sent.
      /// </summary>
      public override void Apply()
      {
          model.Call(ClassName, "EyesSeparation", eyesSeparation);
          model.Call(ClassName, "FieldOfView", fieldOfView);
          model.Call(ClassName, "FrontClipDistance", frontClipDistance);
          model.Call(ClassName, "FrontClipPlane", frontClipPlane);
          model.Call(ClassName, "Orientation", orientation);
          model.Call(ClassName, "Perspective", perspective);
          model.Call(ClassName, "Position", position);
          model.Call(ClassName, "Scale", scale);
          model.Call(ClassName, "Stereo", stereo);
      }

      /// <summary>
      /// Overwrites all nine cached fields from the model; the base Name is not polled.
      /// </summary>
      public override void Poll()
      {
          eyesSeparation = model.CallReal(ClassName, "EyesSeparation");
          fieldOfView = model.CallReal(ClassName, "FieldOfView");
          frontClipDistance = model.CallReal(ClassName, "FrontClipDistance");
          frontClipPlane = model.CallBool(ClassName, "FrontClipPlane");
          orientation = model.CallVect3(ClassName, "Orientation");
          perspective = model.CallBool(ClassName, "Perspective");
          position = model.CallVect3(ClassName, "Position");
          scale = model.CallReal(ClassName, "Scale");
          stereo = model.CallBool(ClassName, "Stereo");
      }

      /// <summary>
      /// The inherited version starts at -1, so the first call polls unless the model reports -1;
      /// after that it polls and returns true only when the version differs from the last one seen.
      /// </summary>
      public override bool Update()
      {
          int newVersion = GetVersion();
          if (newVersion != version)
          {
              version = newVersion;
              Poll();
              return true;
          }
          else
              return false;
      }

        public void LookAt(Vect3 pos)
        {
            model.Call(ClassName, "LookAt", pos);
        }

      /// <summary>
      /// Reads the cached values through the getters, so the XML reflects the last Poll or setter
      /// result, not a fresh query to the model.
      /// </summary>
      public System.Xml.XmlNode Serialize(System.Xml.XmlDocument doc)
      {
         XmlElement xml = doc.CreateElement(ClassName);
         // Names and values alternate: even indices hold element names and odd indices the boxed
         // values, which is why the loop steps by two.
         List<Object> primitives = new List<Object>()
         { 
            "EyesSeparation", this.EyesSeparation,
            "FieldOfView", this.FieldOfView,
            "FrontClipDistance", this.FrontClipDistance,
            "FrontClipPlane", this.FrontClipPlane,
            "Orientation", this.Orientation,
            "Perspective", this.Perspective,
            "Position", this.Position,
            "Scale", this.Scale,
            "Stereo", this.Stereo
         };
         for (int i = 0; i < primitives.Count; i += 2)
         {
             XmlText value;
             // Doubles go through DoubleToString, while bools and vectors use ToString, so a true
             // flag is written as True, which Boolean.Parse in Deserialize accepts.
             if (primitives[i + 1] is Double)
                 value = doc.CreateTextNode(Priberix3DPlayer.DoubleToString((double)primitives[i + 1]));
             else
                 value = doc.CreateTextNode(primitives[i + 1].ToString());
            XmlElement element = doc.CreateElement((string)primitives[i]);
            element.AppendChild(value);
            xml.AppendChild(element);
         }
         return xml;
      }

      /// <summary>
      /// Each recognized child must hold a text node as its first child, since its Value is read
      /// directly; children with other names are skipped.
      /// </summary>
      public void Deserialize(XmlNode node)
      {
         // The root must be named Camera; any other name throws FormatException before any
         // property changes.
         if (node.Name != "Camera") throw new System.FormatException();
         foreach (XmlNode cn in node.ChildNodes)
         {
             XmlNode value = cn.FirstChild;
            // Assigning through the setters sends each value to the model and stores the read-back
            // result, in the order the children appear in the XML.
            if (cn.Name == "EyesSeparation") EyesSeparation = Priberix3DPlayer.StringToDouble(value.Value);
            else if (cn.Name == "FieldOfView") FieldOfView = Priberix3DPlayer.StringToDouble(value.Value);
            else if (cn.Name == "FrontClipDistance") FrontClipDistance = Priberix3DPlayer.StringToDouble(value.Value);
            else if (cn.Name == "FrontClipPlane") FrontClipPlane = Boolean.Parse(value.Value);
            else if (cn.Name == "Orientation") Orientation = new Vect3(value.Value);
            else if (cn.Name == "Perspective") Perspective = Boolean.Parse(value.Value);
            else if (cn.Name == "Position") Position = new Vect3(value.Value);
            else if (cn.Name == "Scale") Scale = Priberix3DPlayer.StringToDouble(value.Value);
            else if (cn.Name == "Stereo") Stereo = Boolean.Parse(value.Value);
         }
      }

      /// <summary>
      /// Builds one statement per setting that calls Do on the given variable name; flags become 1
      /// or 0 here rather than True or False, so with name p and Stereo true the last line is
      /// p.Do("Camera Stereo 1");
      /// </summary>
      public string EmitJavaScript(string name)
      {
          string script = 
              name + ".Do(\"Camera EyesSeparation " + Priberix3DPlayer.DoubleToString(EyesSeparation) + "\");\n" +
              name + ".Do(\"Camera FieldOfView " + Priberix3DPlayer.DoubleToString(FieldOfView) + "\");\n" +
              name + ".Do(\"Camera FrontClipDistance " + Priberix3DPlayer.DoubleToString(FrontClipDistance) + "\");\n" +
              name + ".Do(\"Camera FrontClipPlane " + (FrontClipPlane ? "1" : "0") + "\");\n" +
              name + ".Do(\"Camera Orientation " + Orientation + "\");\n" +
              name + ".Do(\"Camera Perspective " + (Perspective ? "1" : "0") + "\");\n" +
              name + ".Do(\"Camera Position " + Position + "\");\n" +
              name + ".Do(\"Camera Scale " + Priberix3DPlayer.DoubleToString(Scale) + "\");\n" +
              name + ".Do(\"Camera Stereo " + (Stereo ? "1" : "0") + "\");\n";
          return script;
      }
   }
}
