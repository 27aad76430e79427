/*
 * Keeps one process-wide table of application settings and stores it in options.xml under the user
 * path. Each Option carries a class name, an attribute name and a default value. The constructor
 * builds the defaults, then loads the XML file or creates an empty one. Load and Save both walk
 * every option and find or create its element at <Options>/<Class>/<Attribute>. Load asks each
 * option to deserialize from that element and calls Reset when that throws; Save asks each option
 * to serialize into it, then writes the file. Callers look options up through the indexer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.Drawing;

namespace JallaLin
{
    /// <summary>
    /// Singleton settings store; enumerating it yields the options in the order the constructor
    /// declares them.
    /// </summary>
    public class Options : System.Collections.Generic.IEnumerable<Option>
    {
        /// <summary>
        /// Holds every known option; Load and Save touch only these entries, so XML elements for
        /// names not listed here are kept in the document but never read.
        /// </summary>
        readonly System.Collections.Generic.List<Option> options;
        /// <summary>
        /// The in-memory XML shared by Load and Save for the whole process lifetime; GetNode
        /// appends missing elements to it, so even Load changes this document.
        /// </summary>
        readonly XmlDocument doc;
        /// <summary>
        /// Built at type initialization, so the first use of Options reads options.xml, which
        /// requires Designer.UserPath to be usable by then.
        /// </summary>
        static readonly Options instance = new Options();

        /// <summary>
        /// Private, so the static instance is the only Options object.
        /// </summary>
        Options()
        {
            // Options are keyed by the class and attribute pair, so the same attribute name under
            // different classes is a separate entry, for example ("View","Size") and
            // ("Web","Size"). Adding an entry here is enough for Load and Save to handle it.
            options = new System.Collections.Generic.List<Option>() 
            {
                new Option("View", "Size", new Size(640, 480)),
                new Option("View", "SizeList", new System.Collections.Generic.List<Size>() 
                    { new Size(320, 240), new Size(400, 300), new Size(500, 500), new Size(512, 384), new Size(640, 480), new Size(720, 480), new Size(800, 600), new Size(1024, 768) }),
                new Option("Layout", "Default", Application.StartupPath + "\\Layouts\\Default_layout.xml"),
                new Option("Layout", "List", new List<string>()),
                new Option("Directory", "DefaultFolder", Application.StartupPath + "\\Assets"),
                new Option("File", "RecentPathList", new System.Collections.Generic.List<string>()),
                new Option("File", "DebugExperiencing", false),

                new Option("Model", "PicturesQuality", 10d),
                new Option("Model", "SavePictures", true),

                new Option("Tracker", "Levels", 10),
                new Option("Tracker", "LevelsTemp", 10),

                new Option("_3DSImporter", "AutoSmoothing", false),
                new Option("_3DSImporter", "CenterScene", false),
                new Option("_3DSImporter", "FixBadParity", true),
                new Option("_3DSImporter", "LightsSize", 0.05),
                new Option("_3DSImporter", "MergeTriangles", true),
                new Option("_3DSImporter", "SmoothingAngle", 60.0),
                new Option("_3DSImporter", "TwoSidedFaces", false),
                new Option("_3DSImporter", "UnifyNormals", false),

                new Option("DXFImporter", "ArcsAngle", 10.0),
                new Option("DXFImporter", "AutoSmoothing", true),
                new Option("DXFImporter", "CenterScene", false),
                new Option("DXFImporter", "MergeTriangles", true),
                new Option("DXFImporter", "SmoothingAngle", 60.0),
                new Option("DXFImporter", "TwoSidedFaces", true),
                new Option("DXFImporter", "UnifyNormals", true),

                new Option("Snapshot", "Dimensions", new Size(1024, 768)),
                new Option("Snapshot", "Quality", 95),

                new Option("Camera", "GlobalDefaultPosition", false),

                new Option("Camera", "DefaultPosition", new Vect3(0, 0, 0)),
                new Option("Camera", "DefaultOrientation", new Vect3(0, 0, 0)),

                new Option("Player", "RefreshPeriod", 40),

                new Option("ToolsPreferences", "DragDropDefaultPosition", false),
                new Option("ToolsPreferences", "AssignMaterialAutoOrientation", true),
                new Option("ToolsPreferences", "AssignMaterialGlobalReference", false),
                new Option("ToolsPreferences", "MaxWalkSpeed", 0.0),
                new Option("ToolsPreferences", "PanoramaFixedsize", false),
                new Option("ToolsPreferences", "PanoramaMaxQuality", false),
                new Option("ToolsPreferences", "PanoramaSize", 512),
                new Option("ToolsPreferences", "SnapDistance", 200.0),
                new Option("ToolsPreferences", "SnapDragDrop", true),
                new Option("ToolsPreferences", "SnapMoves", true),
                new Option("ToolsPreferences", "WalkDistanceToGround", 0.0),

                new Option("Renderer", "AntialiasingFilter", "Box"),
                new Option("Renderer", "AntialiasingFilterRadius", 2.5),
                new Option("Renderer", "AntialiasingJitter", 0.0),
                new Option("Renderer", "AntialiasingMethod", "Adaptive"),
                new Option("Renderer", "AntialiasingSensitivity", 0.4),
                new Option("Renderer", "Brightness", 1.0),
                new Option("Renderer", "BumpMapping", true),
                new Option("Renderer", "Gamma", 1.0),
                new Option("Renderer", "MipmapsScaling", 1.0),
                new Option("Renderer", "Reflections", true),
                new Option("Renderer", "SmoothShading", true),
                new Option("Renderer", "SpecularLighting", true),

                new Option("File", "Colors", true),
                new Option("File", "Materials", true),
                new Option("File", "Pictures", true),
                new Option("File", "Lightsources", true),
                new Option("File", "SavePicturesQuality", 4d),

                new Option("File", "CurrentObject", true),

                new Option("File", "Attribute", "_WEB"),
                new Option("File", "Width", 80),
                new Option("File", "Height", 80),
                new Option("File", "ImageFormat", "JPEG(.jpg)"),
                new Option("File", "Quality", 100),
                new Option("File", "SetPassword", false),
                new Option("File", "Password", string.Empty),
                new Option("File", "Copyright", string.Empty),
                new Option("File", "Creator", string.Empty),
                new Option("File", "Publisher", string.Empty),
                new Option("File", "Refreshing_Camera_from_view", true),
                new Option("File", "Fit_View_on_Refresh", false),
                new Option("File", "Refreshing_only_current_Object", true),
                new Option("File", "Auto_Refresh_on_Edit_Object", false),
                new Option("File", "Get_name_from_Object", true),
                new Option("File", "HTML_file_extension", "Html"),
                new Option("ToolsPreferences", "DragDropMode", DragDropMode.Auto.ToString()),
                new Option("View", "SelectionTint", new Vect4(255, 255, 255, 102)),
                new Option("File", "BackColor", false),
                new Option("File", "BackColorValue", new Vect3(-1, -1, -1)),

                new Option("Web", "PlayerSize", true),
                new Option("Web", "Width", 640),
                new Option("Web", "Height", 480),
                new Option("Web", "Orbit", false),
                new Option("Web", "OrbitCenter", true),
                new Option("Web", "Rotate", true),
                new Option("Web", "Pan", true),
                new Option("Web", "NaturalMove", false),
                new Option("Web", "Walk", false),
                new Option("Web", "InstanceRotate", false),
                new Option("Web", "MoveHorizontalPlane", false),
                new Option("Web", "MoveVertical", false),
                new Option("Web", "Size", false),
                new Option("Web", "DefaultTool", "Orbit Center"),
                new Option("Web", "CameraDefault", true),
                new Option("Web", "WireFrame", true),
                new Option("Web", "Solid", true),
                new Option("Web", "Textured", true),
                new Option("Web", "Realistic", true),
                new Option("Web", "DefaultShading", "Realistic"),
                new Option("Web", "Catalogues", new List<string>()),

                new Option("OG", "FileExtension", "_OBJ"),
                new Option("OG", "SetPassword", false),
                new Option("OG", "SavePicturesQuality", 4d),
                new Option("OG", "Password", string.Empty),
                new Option("OG", "Copyright", string.Empty),
                new Option("OG", "Creator", string.Empty),
                new Option("OG", "ImageFormat", "JPEG(.jpg)"),
                new Option("OG", "Quality", 100),
                new Option("OG", "Width", 80),
                new Option("OG", "Height", 80),
                new Option("OG", "BackColor", false),
                new Option("OG", "BackColorValue", new Vect3(-1, -1, -1)),
                new Option("OG", "Refreshing_Camera_from_view", true),
                new Option("OG", "Fit_View_on_Refresh", false),
                new Option("OG", "Refreshing_only_current_Object", true),
                new Option("OG", "Auto_Refresh_on_Edit_Object", false),

                new Option("MG", "FileExtension", "_MAT"),
                new Option("MG", "SetPassword", false),
                new Option("MG", "SavePicturesQuality", 4d),
                new Option("MG", "Password", string.Empty),
                new Option("MG", "Copyright", string.Empty),
                new Option("MG", "Creator", string.Empty),
                new Option("MG", "ImageFormat", "JPEG(.jpg)"),
                new Option("MG", "Quality", 100),
                new Option("MG", "Width", 80),
                new Option("MG", "Height", 80),
                new Option("MG", "BackColor", false),
                new Option("MG", "BackColorValue", new Vect3(-1, -1, -1)),
                new Option("MG", "Refreshing_Camera_from_view", true),
                new Option("MG", "Fit_View_on_Refresh", false),
                new Option("MG", "Auto_Refresh_on_Edit_Object", false),

                new Option("UV", "Refreshing_Camera_from_view", true),
                new Option("UV", "Fit_View_on_Refresh", false),
                new Option("UV", "Auto_Refresh_on_Edit_Object", false)
            };

            // The document is read here, but values are not applied; options keep their defaults
            // until Load is called.
            doc = GetDoc();
        }

        public static Options Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Returns null when no option has this pair. For example, this["Web","Width"] yields the
        /// entry with default 640, not the ("File","Width") entry with default 80.
        /// </summary>
        public Option this[string class_, string attribute]
        {
            get { return Find(class_, attribute); }
        }

        public System.Collections.Generic.IEnumerator<Option> GetEnumerator()
        {
            return options.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        Option Find(string class_, string attribute)
        {
            // A linear scan with case-sensitive string equality that returns the first match.
            return options.Find(o => o.Class == class_ && o.Attribute == attribute);
        }

        /// <summary>
        /// Applies the stored values to every option, one at a time.
        /// </summary>
        public void Load()
        {
            foreach (var option in options)
            {
                // When the file lacks this option, GetNode creates an empty element, so
                // Deserialize still receives a non-null element.
                XmlElement n = GetNode(option.Class, option.Attribute);

                try
                {
                    option.Deserialize(n);
                }
                catch
                {
                    // Any exception from Deserialize is swallowed and only this option is reset;
                    // the rest of the loop continues.
                    option.Reset();
                }
            }
        }

        /// <summary>
        /// Writes every option back into the document and then to disk.
        /// </summary>
        public void Save()
        {
            foreach (var option in options)
            {
                XmlElement n = GetNode(option.Class, option.Attribute);
                // Writes into the same <Options>/<Class>/<Attribute> element that Load reads from,
                // so a value saved here is found by the next Load.
                option.Serialize(doc, n);
            }

            // A failed write is ignored; the in-memory values and the document stay as they are.
            try { doc.Save(Designer.UserPath + "\\options.xml"); }
            catch { }
        }

        /// <summary>
        /// Loads options.xml from the user path, or falls back to a new document.
        /// </summary>
        XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();

            // When the file is missing or unreadable, the result holds only an empty <Options>
            // root element. Every option then gets a new element on first lookup.
            try { doc.Load(Designer.UserPath + "\\options.xml"); }
            catch { doc = new XmlDocument(); doc.CreateXmlDeclaration("1.0", "UTF-8", "yes"); doc.AppendChild(doc.CreateElement("Options")); }

            return doc;
        }

        /// <summary>
        /// Finds the element for one option, creating the class and attribute elements when absent,
        /// and returns it. For example, with no &lt;Tracker&gt; in the file, the lookup for
        /// ("Tracker","Levels") appends &lt;Tracker&gt;&lt;Levels/&gt;&lt;/Tracker&gt;. The later
        /// lookup for "LevelsTemp" reuses that &lt;Tracker&gt; and appends &lt;LevelsTemp/&gt;
        /// beside &lt;Levels/&gt;.
        /// </summary>
        XmlElement GetNode(string class_, string attribute)
        {
            // The class elements are searched under the document's root element, which is expected
            // to be <Options>.
            XmlNode element = doc.DocumentElement;
            // Stays null until a child with a matching name is found.
            XmlElement eClass = null;
            XmlElement eAttribute = null;

            // Only direct children of the root are searched, so a class element nested deeper is
            // not found.
            foreach (XmlElement classNode in element.ChildNodes)
            {
                // The name comparison is case-sensitive, and the first matching element wins if
                // the file repeats a class name.
                if (classNode.Name == class_)
                {
                    eClass = classNode;
                    break;
                }
            }

            // A new class element is appended after existing ones, so elements added to the file
            // follow the order in which options are first looked up.
            if (eClass == null)
            {
                eClass = doc.CreateElement(class_);
                element.AppendChild(eClass);
            }

            // Same search one level down, limited to the chosen class element's direct children.
            foreach (XmlElement attributeNode in eClass.ChildNodes)
            {
                if (attributeNode.Name == attribute)
                {
                    eAttribute = attributeNode;
                    break;
                }
            }

            // Creating the element here means the returned value is never null.
            if (eAttribute == null)
            {
                eAttribute = doc.CreateElement(attribute);
                eClass.AppendChild(eAttribute);
            }

            // The returned element belongs to doc, so whatever Serialize writes into it is part of
            // the next doc.Save.
            return eAttribute;
        }
    }
}
