/*
 * Declares the state of a tool window derived from CustomToolWindow: a model reference with cached
 * values such as color, picture, tool, shading mode and version, plus the controls the window
 * uses. The controls are a split layout with refresh and save buttons, three dropdown buttons,
 * fourteen screen tips and a page view with three public pages. Field groups sit beside the model,
 * preview and web pages by name, but this part only declares them and never wires them together.
 */
using JallaLin.UI;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace JallaLin
{
    partial class SaveToWebWindow : CustomToolWindow
    {
        /// <summary>
        /// Public and not readonly, so code outside this class can swap the model at any time.
        /// </summary>
        public Model SaveToWebModel;
        RadLabel SaveToWebModelLabel;
        string SaveToWebString;
        string TempPWD;
        /// <summary>
        /// The initializer matches the default a bool field would get anyway, so the window starts
        /// as not loaded.
        /// </summary>
        bool Loaded = false;
        Color ModelColor;
        Picture ModelPicture;
        /// <summary>
        /// Typed as object, so any value fits here and readers must cast before they can use it as
        /// a tool.
        /// </summary>
        object LastTool;
        ShadingMode LastShadindMode;
        int ModelActiveVersion;
        bool RefreshModeChanged;
        Object_ CurrentObject;

        /// <summary>
        /// With no initializer this instance field starts at 0.
        /// </summary>
        int framecount;

        /// <summary>
        /// Readonly fields can be assigned only in a field initializer or a constructor of this
        /// partial class. After that the reference is fixed, though each control's properties can
        /// still change.
        /// </summary>
        private readonly JallaLin.UI.TablePanel top;
        private readonly JallaLin.UI.TablePanel middle;
        private readonly Telerik.WinControls.UI.RadSplitContainer splitter;
        private readonly Telerik.WinControls.UI.SplitPanel topSplit;
        private readonly Telerik.WinControls.UI.SplitPanel bottomSplit;
        private readonly Telerik.WinControls.UI.RadButton refresh;
        private readonly Telerik.WinControls.UI.RadButton save;
        private readonly JallaLin.UI.TablePanel buttonpanel;

        private readonly Telerik.WinControls.UI.RadDropDownButton dropdownTools;
        private readonly Telerik.WinControls.UI.RadDropDownButton dropdownCommands;
        private readonly Telerik.WinControls.UI.RadDropDownButton dropdownMenu;
        
        /// <summary>
        /// Fourteen screen tip elements, each readonly and each given a separate field.
        /// </summary>
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraDF;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraFVTS;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraCO;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraCOC;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraPAN;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraHM;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraM;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraMXZ;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraMZ;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraMX;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraSP;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraReset;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraTT;
        private readonly Telerik.WinControls.UI.RadOffice2007ScreenTipElement CameraRL;

        /// <summary>
        /// Size is a struct, so reading LabelSize yields a copy. Setting Width on that copy leaves
        /// this 25 by 16 field as it was.
        /// </summary>
        private System.Drawing.Size LabelSize = new System.Drawing.Size(25, 16);

        private readonly Telerik.WinControls.UI.RadPageView SaveToWebPageView;
        /// <summary>
        /// Unlike the page view itself, these three pages are public and not readonly, so outside
        /// code can read or replace them.
        /// </summary>
        public Telerik.WinControls.UI.RadPageViewPage ModelPageViewPage;
        public Telerik.WinControls.UI.RadPageViewPage PreviewPageViewPage;
        public Telerik.WinControls.UI.RadPageViewPage WebPageViewPage;

        private readonly TableLayoutPanel ModelPageLayoutPanel;
        private readonly JallaLin.UI.CheckBox SaveModelObjectCheck;
        private readonly JallaLin.UI.TextLabel NameLabel;
        private readonly JallaLin.UI.TextBox NameBox;
        private readonly JallaLin.UI.TextLabel TitleLabel;
        private readonly JallaLin.UI.TextBox TitleBox;
        private readonly Telerik.WinControls.UI.RadSeparator DividerName;

        private readonly TableLayoutPanel PreviewPageLayoutPanel;
        private readonly JallaLin.UI.CheckBox SavePreview;
        private readonly JallaLin.UI.TextLabel WidthLabel;
        /// <summary>
        /// These preview width and height boxes are separate fields from WidthBox and HeightBox
        /// declared further down.
        /// </summary>
        private readonly JallaLin.UI.IntegerEditBox WidthEditBox;
        private readonly JallaLin.UI.TextLabel HeightLabel;
        private readonly JallaLin.UI.IntegerEditBox HeightEditBox;
        private readonly Telerik.WinControls.UI.RadSeparator DividerImageSettings;
        
        private readonly TableLayoutPanel WebPageLayoutPanel;
        private readonly JallaLin.UI.CheckBox CheckSaveWebPage;
        private readonly JallaLin.UI.TextLabel TollsLabel;
        private readonly JallaLin.UI.TextLabel DefaultTool;
        private readonly Telerik.WinControls.UI.RadComboBox DefaultToolBox;
        private readonly JallaLin.UI.TextLabel DefaultShading;
        private readonly Telerik.WinControls.UI.RadComboBox DefaultShadingBox;
        private readonly Telerik.WinControls.UI.RadSeparator DividerTools;
        private readonly Telerik.WinControls.UI.RadSeparator DividerCommands;
        private readonly JallaLin.UI.TextLabel WebWidthLabel;
        private readonly JallaLin.UI.IntegerEditBox WidthBox;
        private readonly JallaLin.UI.TextLabel WebHeightLabel;
        private readonly JallaLin.UI.IntegerEditBox HeightBox;
        private readonly Telerik.WinControls.UI.RadRadioButton ViewSize;
        private readonly Telerik.WinControls.UI.RadRadioButton PlayerSize;
        private readonly JallaLin.UI.CheckBox IncludeTools;        
        private readonly JallaLin.UI.CheckBox IncludeCommands;
        private readonly JallaLin.UI.CheckBox IncludeShadings;
        private readonly Telerik.WinControls.UI.RadButton CataloguesButton;
        /// <summary>
        /// Declared as a CheckBox despite its name, so it carries a checked state rather than only
        /// text.
        /// </summary>
        private readonly JallaLin.UI.CheckBox CatalogueLabel;

    }
}
