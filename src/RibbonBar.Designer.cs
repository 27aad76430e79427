#region Using directives

using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;

#endregion

namespace JallaLin
{
    internal partial class RibbonBar : RadRibbonBar
    {
        public bool firstmodel = true;

        /// <summary>
        /// Holds one saved ToggleState per slot, seven in all. The array is created filled with the
        /// enum's default value, so every slot reads as that value until something writes to it.
        /// </summary>
        private readonly ToggleState[] LastDisplayState = new ToggleState[7];

        /// <summary>
        /// Builds every ribbon element, wires its handlers and then disables the contents. Screen
        /// tips are created and filled first, because the buttons below take them by reference in
        /// their initializers. A tip still unassigned at that point would leave the button holding
        /// null.
        /// </summary>
        public RibbonBar()
        {
            EnableKeyMap = true;
            // Each screen tip is a separate instance. A tip shared by two buttons would carry one
            // caption for both, and a change to it would show on both.
            CameraDF = new RadOffice2007ScreenTipElement();
            CameraFVTS = new RadOffice2007ScreenTipElement();
            CameraCO = new RadOffice2007ScreenTipElement();
            CameraCOC = new RadOffice2007ScreenTipElement();
            CameraLA = new RadOffice2007ScreenTipElement();
            CameraLR = new RadOffice2007ScreenTipElement();
            CameraUD = new RadOffice2007ScreenTipElement();
            CameraR = new RadOffice2007ScreenTipElement();
            CameraHM = new RadOffice2007ScreenTipElement();
            CameraM = new RadOffice2007ScreenTipElement();
            CameraFW = new RadOffice2007ScreenTipElement();
            CameraW = new RadOffice2007ScreenTipElement();
            CameraF = new RadOffice2007ScreenTipElement();
            CameraMXZ = new RadOffice2007ScreenTipElement();
            CameraMZ = new RadOffice2007ScreenTipElement();
            CameraMX = new RadOffice2007ScreenTipElement();
            CameraZ = new RadOffice2007ScreenTipElement();
            CameraSP = new RadOffice2007ScreenTipElement();
            CameraCC = new RadOffice2007ScreenTipElement();
            CameraID = new RadOffice2007ScreenTipElement();
            // The _not variants pair with a base tip of the same name. Delete, copy, access, axes,
            // selection, lights and the four assembly display toggles start with the _not variant
            // attached. The base variant is filled here but not attached anywhere in this
            // constructor.
            CameraID_not = new RadOffice2007ScreenTipElement();
            CameraIC = new RadOffice2007ScreenTipElement();
            CameraIC_not = new RadOffice2007ScreenTipElement();
            CameraOC = new RadOffice2007ScreenTipElement();
            CameraORX = new RadOffice2007ScreenTipElement();
            CameraORY = new RadOffice2007ScreenTipElement();
            CameraORZ = new RadOffice2007ScreenTipElement();
            CameraIA = new RadOffice2007ScreenTipElement();
            CameraIA_not = new RadOffice2007ScreenTipElement();
            CameraIR = new RadOffice2007ScreenTipElement();
            CameraIVR = new RadOffice2007ScreenTipElement();
            CameraIHR = new RadOffice2007ScreenTipElement();
            CameraIAA = new RadOffice2007ScreenTipElement();
            CameraIRAZ = new RadOffice2007ScreenTipElement();
            CameraIRAX = new RadOffice2007ScreenTipElement();
            CameraIRAY = new RadOffice2007ScreenTipElement();
            CameraIHM = new RadOffice2007ScreenTipElement();
            CameraIDM = new RadOffice2007ScreenTipElement();
            CameraIVM = new RadOffice2007ScreenTipElement();
            CameraIMLZ = new RadOffice2007ScreenTipElement();
            CameraIMLX = new RadOffice2007ScreenTipElement();
            CameraIMLY = new RadOffice2007ScreenTipElement();
            CameraIMXY = new RadOffice2007ScreenTipElement();
            CameraIMXZ = new RadOffice2007ScreenTipElement();
            CameraIS = new RadOffice2007ScreenTipElement();
            CameraANV = new RadOffice2007ScreenTipElement();
            CameraANV_not = new RadOffice2007ScreenTipElement();
            CameraSSS = new RadOffice2007ScreenTipElement();
            CameraSSS_not = new RadOffice2007ScreenTipElement();
            CameraLNV = new RadOffice2007ScreenTipElement();
            CameraLNV_not = new RadOffice2007ScreenTipElement();
            CameraWF = new RadOffice2007ScreenTipElement();
            CameraFT = new RadOffice2007ScreenTipElement();
            CameraTT = new RadOffice2007ScreenTipElement();
            CameraRL = new RadOffice2007ScreenTipElement();
            CameraALA = new RadOffice2007ScreenTipElement();
            CameraALON = new RadOffice2007ScreenTipElement();
            CameraALOFF = new RadOffice2007ScreenTipElement();
            CameraVSF = new RadOffice2007ScreenTipElement();
            CameraVSC = new RadOffice2007ScreenTipElement();
            ExperiencingScreenTip = new RadOffice2007ScreenTipElement();
            CameraPHV = new RadOffice2007ScreenTipElement();
            CameraCHV = new RadOffice2007ScreenTipElement();
            CameraHSPV = new RadOffice2007ScreenTipElement();
            CameraHSEV = new RadOffice2007ScreenTipElement();
            CameraPHV_not = new RadOffice2007ScreenTipElement();
            CameraCHV_not = new RadOffice2007ScreenTipElement();
            CameraHSPV_not = new RadOffice2007ScreenTipElement();
            CameraHSEV_not = new RadOffice2007ScreenTipElement();
            CameraCHLM = new RadOffice2007ScreenTipElement();
            CameraCHLT = new RadOffice2007ScreenTipElement();
            CameraCHLB = new RadOffice2007ScreenTipElement();
            CameraCHRM = new RadOffice2007ScreenTipElement();
            CameraCHRT = new RadOffice2007ScreenTipElement();
            CameraCHRB = new RadOffice2007ScreenTipElement();
            CameraCHFM = new RadOffice2007ScreenTipElement();
            CameraCHFT = new RadOffice2007ScreenTipElement();
            CameraCHFB = new RadOffice2007ScreenTipElement();
            CameraCHBM = new RadOffice2007ScreenTipElement();
            CameraCHBT = new RadOffice2007ScreenTipElement();
            CameraCHBB = new RadOffice2007ScreenTipElement();
            CameraCHB = new RadOffice2007ScreenTipElement();
            CameraCHT = new RadOffice2007ScreenTipElement();
            CameraPRLM = new RadOffice2007ScreenTipElement();
            CameraPRLT = new RadOffice2007ScreenTipElement();
            CameraPRLB = new RadOffice2007ScreenTipElement();
            CameraPRRM = new RadOffice2007ScreenTipElement();
            CameraPRRT = new RadOffice2007ScreenTipElement();
            CameraPRRB = new RadOffice2007ScreenTipElement();
            CameraPRFM = new RadOffice2007ScreenTipElement();
            CameraPRFT = new RadOffice2007ScreenTipElement();
            CameraPRFB = new RadOffice2007ScreenTipElement();
            CameraPRBM = new RadOffice2007ScreenTipElement();
            CameraPRBT = new RadOffice2007ScreenTipElement();
            CameraPRBB = new RadOffice2007ScreenTipElement();
            CameraPRB = new RadOffice2007ScreenTipElement();
            CameraPRT = new RadOffice2007ScreenTipElement();
            CameraHS4A = new RadOffice2007ScreenTipElement();
            CameraHS4T = new RadOffice2007ScreenTipElement();
            CameraHS4U = new RadOffice2007ScreenTipElement();
            CameraHS4F = new RadOffice2007ScreenTipElement();
            CameraHS4B = new RadOffice2007ScreenTipElement();
            CameraHS4L = new RadOffice2007ScreenTipElement();
            CameraHS4R = new RadOffice2007ScreenTipElement();
            CameraHS8A = new RadOffice2007ScreenTipElement();
            CameraHS8T = new RadOffice2007ScreenTipElement();
            CameraHS8U = new RadOffice2007ScreenTipElement();
            CameraHS8F = new RadOffice2007ScreenTipElement();
            CameraHS8B = new RadOffice2007ScreenTipElement();
            CameraHS8L = new RadOffice2007ScreenTipElement();
            CameraHS8R = new RadOffice2007ScreenTipElement();
            CameraSFB = new RadOffice2007ScreenTipElement();
            CameraSFT = new RadOffice2007ScreenTipElement();
            CameraSBB = new RadOffice2007ScreenTipElement();
            CameraSBT = new RadOffice2007ScreenTipElement();
            CameraSRB = new RadOffice2007ScreenTipElement();
            CameraSRT = new RadOffice2007ScreenTipElement();
            CameraSLB = new RadOffice2007ScreenTipElement();
            CameraSLT = new RadOffice2007ScreenTipElement();
            CameraSFL = new RadOffice2007ScreenTipElement();
            CameraSFR = new RadOffice2007ScreenTipElement();
            CameraSBL = new RadOffice2007ScreenTipElement();
            CameraSBR = new RadOffice2007ScreenTipElement();
            CameraFRONT = new RadOffice2007ScreenTipElement();
            CameraBACK = new RadOffice2007ScreenTipElement();
            CameraBOTTOM = new RadOffice2007ScreenTipElement();
            CameraTOP = new RadOffice2007ScreenTipElement();
            QuickUndoScreenTip = new RadOffice2007ScreenTipElement();
            QuickRedoScreenTip = new RadOffice2007ScreenTipElement();
            QuicknewScreenTip = new RadOffice2007ScreenTipElement();
            QuickopenScreenTip = new RadOffice2007ScreenTipElement();
            QuickaddScreenTip = new RadOffice2007ScreenTipElement();
            QuicksaveScreenTip = new RadOffice2007ScreenTipElement();
            QuicksaveAsModelScreenTip = new RadOffice2007ScreenTipElement();
            QuicksaveAsObjectScreenTip = new RadOffice2007ScreenTipElement();
            QuickCheckUpdatesScreenTip = new RadOffice2007ScreenTipElement();

            // Captions and body texts come from Localization, so the tips follow the resource
            // culture. Changing a key name here needs the matching resource entry as well.
            CameraDF.CaptionLabel.Text = Localization.Camera_Default_command_title;
            CameraDF.MainTextLabel.Text = Localization.Camera_Default_command_text;
            CameraFVTS.CaptionLabel.Text = Localization.Fit_View_To_Scene_command_title;
            CameraFVTS.MainTextLabel.Text = Localization.Fit_View_To_Scene_command_text;
            CameraCO.CaptionLabel.Text = Localization.Camera_orbit_title;
            CameraCO.MainTextLabel.Text = Localization.Camera_orbit_text;
            CameraCOC.CaptionLabel.Text = Localization.Camera_orbit_center_title;
            CameraCOC.MainTextLabel.Text = Localization.Camera_orbit_center_text;
            CameraLA.CaptionLabel.Text = Localization.Camera_Look_At_tool_title;
            CameraLA.MainTextLabel.Text = Localization.Camera_Look_At_tool_text;
            CameraLR.CaptionLabel.Text = Localization.Camera_Left_Right_tool_title;
            CameraLR.MainTextLabel.Text = Localization.Camera_Left_Right_tool_text;
            CameraUD.CaptionLabel.Text = Localization.Camera_Up_Down_tool_title;
            CameraUD.MainTextLabel.Text = Localization.Camera_Up_Down_tool_text;
            CameraR.CaptionLabel.Text = Localization.Camera_Roll_tool_title;
            CameraR.MainTextLabel.Text = Localization.Camera_Roll_tool_text;
            CameraHM.CaptionLabel.Text = Localization.Camera_Horizontal_Plane_tool_title;
            CameraHM.MainTextLabel.Text = Localization.Camera_Horizontal_Plane_tool_text;
            CameraM.CaptionLabel.Text = Localization.Camera_Move_tool_title;
            CameraM.MainTextLabel.Text = Localization.Camera_Move_tool_text;
            CameraFW.CaptionLabel.Text = Localization.Camera_Free_Walk_tool_title;
            CameraFW.MainTextLabel.Text = Localization.Camera_Free_Walk_tool_text;
            CameraW.CaptionLabel.Text = Localization.Camera_Walk_tool_title;
            CameraW.MainTextLabel.Text = Localization.Camera_Walk_tool_text;
            CameraF.CaptionLabel.Text = Localization.Camera_Fly_tool_title;
            CameraF.MainTextLabel.Text = Localization.Camera_Fly_tool_text;
            CameraMXZ.CaptionLabel.Text = Localization.Camera_Move_Frontal_Plane_tool_title;
            CameraMXZ.MainTextLabel.Text = Localization.Camera_Move_Frontal_Plane_tool_text;
            CameraMZ.CaptionLabel.Text = Localization.Camera_Move_Vertical_tool_title;
            CameraMZ.MainTextLabel.Text = Localization.Camera_Move_Vertical_tool_text;
            CameraMX.CaptionLabel.Text = Localization.Camera_Move_Horizontal_tool_title;
            CameraMX.MainTextLabel.Text = Localization.Camera_Move_Horizontal_tool_text;
            CameraZ.CaptionLabel.Text = Localization.Camera_Zoom_tool_title;
            CameraZ.MainTextLabel.Text = Localization.Camera_Zoom_tool_text;
            CameraSP.CaptionLabel.Text = Localization.Camera_Smart_Perspective_tool_title;
            CameraSP.MainTextLabel.Text = Localization.Camera_Smart_Perspective_tool_text;
            CameraCC.CaptionLabel.Text = Localization.Camera_Clip_tool_title;
            CameraCC.MainTextLabel.Text = Localization.Camera_Clip_tool_text;
            CameraID.CaptionLabel.Text = Localization.Delete_Instance_command_title;
            CameraID.MainTextLabel.Text = Localization.Delete_Instance_command_text;
            CameraID_not.CaptionLabel.Text = Localization.Delete_Instance_command_not_title;
            CameraID_not.MainTextLabel.Text = Localization.Delete_Instance_command_not_text;
            CameraIC.CaptionLabel.Text = Localization.Instance_Copy_command_title;
            CameraIC.MainTextLabel.Text = Localization.Instance_Copy_command_text;
            CameraIC_not.CaptionLabel.Text = Localization.Instance_Copy_command_not_title;
            CameraIC_not.MainTextLabel.Text = Localization.Instance_Copy_command_not_text;
            CameraOC.CaptionLabel.Text = Localization.Center_Instances_command_title;
            CameraOC.MainTextLabel.Text = Localization.Center_Instances_command_text;
            CameraORX.CaptionLabel.Text = Localization.Rotate_Instances_X_command_title;
            CameraORX.MainTextLabel.Text = Localization.Rotate_Instances_X_command_text;
            CameraORY.CaptionLabel.Text = Localization.Rotate_Instances_Y_command_title;
            CameraORY.MainTextLabel.Text = Localization.Rotate_Instances_Y_command_text;
            CameraORZ.CaptionLabel.Text = Localization.Rotate_Instances_Z_command_title;
            CameraORZ.MainTextLabel.Text = Localization.Rotate_Instances_Z_command_text;
            CameraIA.CaptionLabel.Text = Localization.Instance_Object_Access_command_title;
            CameraIA.MainTextLabel.Text = Localization.Instance_Object_Access_command_text;
            CameraIA_not.CaptionLabel.Text = Localization.Instance_Object_Access_command_not_title;
            CameraIA_not.MainTextLabel.Text = Localization.Instance_Object_Access_command_not_text;
            CameraIR.CaptionLabel.Text = Localization.Instance_Rotate_tool_title;
            CameraIR.MainTextLabel.Text = Localization.Instance_Rotate_tool_text;
            CameraIVR.CaptionLabel.Text = Localization.Instance_Rotate_Vertical_tool_title;
            CameraIVR.MainTextLabel.Text = Localization.Instance_Rotate_Vertical_tool_text;
            CameraIHR.CaptionLabel.Text = Localization.Instance_Rotate_Horizontal_tool_title;
            CameraIHR.MainTextLabel.Text = Localization.Instance_Rotate_Horizontal_tool_text;
            CameraIAA.CaptionLabel.Text = Localization.Instance_Aim_At_tool_title;
            CameraIAA.MainTextLabel.Text = Localization.Instance_Aim_At_tool_text;
            CameraIRAZ.CaptionLabel.Text = Localization.Instance_Rotate_Single_Axis_Z_tool_title;
            CameraIRAZ.MainTextLabel.Text = Localization.Instance_Rotate_Single_Axis_Z_tool_text;
            CameraIRAX.CaptionLabel.Text = Localization.Instance_Rotate_Single_Axis_X_tool_title;
            CameraIRAX.MainTextLabel.Text = Localization.Instance_Rotate_Single_Axis_X_tool_text;
            CameraIRAY.CaptionLabel.Text = Localization.Instance_Rotate_Single_Axis_Y_tool_title;
            CameraIRAY.MainTextLabel.Text = Localization.Instance_Rotate_Single_Axis_Y_tool_text;
            CameraIHM.CaptionLabel.Text = Localization.Instance_Move_Horizontal_tool_title;
            CameraIHM.MainTextLabel.Text = Localization.Instance_Move_Horizontal_tool_text;
            CameraIDM.CaptionLabel.Text = Localization.Instance_Move_Depth_tool_title;
            CameraIDM.MainTextLabel.Text = Localization.Instance_Move_Depth_tool_text;
            CameraIVM.CaptionLabel.Text = Localization.Instance_Move_Vertical_tool_title;
            CameraIVM.MainTextLabel.Text = Localization.Instance_Move_Vertical_tool_text;
            CameraIMLZ.CaptionLabel.Text = Localization.Instance_Move_Local_Axes_Z_tool_title;
            CameraIMLZ.MainTextLabel.Text = Localization.Instance_Move_Local_Axes_Z_tool_text;
            CameraIMLX.CaptionLabel.Text = Localization.Instance_Move_Local_Axes_X_tool_title;
            CameraIMLX.MainTextLabel.Text = Localization.Instance_Move_Local_Axes_X_tool_text;
            CameraIMLY.CaptionLabel.Text = Localization.Instance_Move_Local_Axes_Y_tool_title;
            CameraIMLY.MainTextLabel.Text = Localization.Instance_Move_Local_Axes_Y_tool_text;
            CameraIMXY.CaptionLabel.Text = Localization.Instance_Move_Horizontal_Plane_tool_title;
            CameraIMXY.MainTextLabel.Text = Localization.Instance_Move_Horizontal_Plane_tool_text;
            CameraIMXZ.CaptionLabel.Text = Localization.Instance_Move_Frontal_Plane_tool_title;
            CameraIMXZ.MainTextLabel.Text = Localization.Instance_Move_Frontal_Plane_tool_text;
            CameraIS.CaptionLabel.Text = Localization.Instance_Sizing_tool_title;
            CameraIS.MainTextLabel.Text = Localization.Instance_Sizing_tool_text;
            CameraANV.CaptionLabel.Text = Localization.Axes_Style_title;
            CameraANV.MainTextLabel.Text = Localization.Axes_Style_text;
            CameraANV_not.CaptionLabel.Text = Localization.Axes_Style_not_title;
            CameraANV_not.MainTextLabel.Text = Localization.Axes_Style_not_text;
            CameraSSS.CaptionLabel.Text = Localization.Selection_Style_title;
            CameraSSS.MainTextLabel.Text = Localization.Selection_Style_text;
            CameraSSS_not.CaptionLabel.Text = Localization.Selection_Style_not_title;
            CameraSSS_not.MainTextLabel.Text = Localization.Selection_Style_not_text;
            CameraLNV.CaptionLabel.Text = Localization.Lights_Visible_title;
            CameraLNV.MainTextLabel.Text = Localization.Lights_Visible_text;
            CameraLNV_not.CaptionLabel.Text = Localization.Lights_Visible_not_title;
            CameraLNV_not.MainTextLabel.Text = Localization.Lights_Visible_not_text;
            CameraWF.CaptionLabel.Text = Localization.Wireframe_title;
            CameraWF.MainTextLabel.Text = Localization.Wireframe_text;
            CameraFT.CaptionLabel.Text = Localization.Flat_Shading_title;
            CameraFT.MainTextLabel.Text = Localization.Flat_Shading_text;
            CameraTT.CaptionLabel.Text = Localization.Textured_Shading_title;
            CameraTT.MainTextLabel.Text = Localization.Textured_Shading_text;
            CameraRL.CaptionLabel.Text = Localization.Realistic_Shading_title;
            CameraRL.MainTextLabel.Text = Localization.Realistic_Shading_text;
            CameraALA.CaptionLabel.Text = Localization.Antialiasing_Auto_title;
            CameraALA.MainTextLabel.Text = Localization.Antialiasing_Auto_text;
            CameraALON.CaptionLabel.Text = Localization.Antialiasing_On_title;
            CameraALON.MainTextLabel.Text = Localization.Antialiasing_On_text;
            CameraALOFF.CaptionLabel.Text = Localization.Antialiasing_OFF_title;
            CameraALOFF.MainTextLabel.Text = Localization.Antialiasing_OFF_text;
            CameraVSF.CaptionLabel.Text = Localization.Snapshot_to_File_command_title;
            CameraVSF.MainTextLabel.Text = Localization.Snapshot_to_File_command_text;
            CameraVSC.CaptionLabel.Text = Localization.Snapshot_to_Clipboard_command_title;
            CameraVSC.MainTextLabel.Text = Localization.Snapshot_to_Clipboard_command_text;
            ExperiencingScreenTip.CaptionLabel.Text = Localization.Experiencing_Title;
            ExperiencingScreenTip.MainTextLabel.Text = Localization.Experiencing_Text;
            CameraPHV.CaptionLabel.Text = Localization.Child_Hook_Style_title;
            CameraPHV.MainTextLabel.Text = Localization.Child_Hook_Style_text;
            CameraCHV.CaptionLabel.Text = Localization.Parent_Hook_Style_title;
            CameraCHV.MainTextLabel.Text = Localization.Parent_Hook_Style_text;
            CameraHSPV.CaptionLabel.Text = Localization.Hot_Spot_Style_title;
            CameraHSPV.MainTextLabel.Text = Localization.Hot_Spot_Style_text;
            CameraHSEV.CaptionLabel.Text = Localization.Hot_Segment_Style_title;
            CameraHSEV.MainTextLabel.Text = Localization.Hot_Segment_Style_text;
            CameraPHV_not.CaptionLabel.Text = Localization.Child_Hook_Style_not_title;
            CameraPHV_not.MainTextLabel.Text = Localization.Child_Hook_Style_not_text;
            CameraCHV_not.CaptionLabel.Text = Localization.Parent_Hook_Style_not_title;
            CameraCHV_not.MainTextLabel.Text = Localization.Parent_Hook_Style_not_text;
            CameraHSPV_not.CaptionLabel.Text = Localization.Hot_Spot_Style_not_title;
            CameraHSPV_not.MainTextLabel.Text = Localization.Hot_Spot_Style_not_text;
            CameraHSEV_not.CaptionLabel.Text = Localization.Hot_Segment_Style_not_title;
            CameraHSEV_not.MainTextLabel.Text = Localization.Hot_Segment_Style_not_text;
            CameraCHLM.CaptionLabel.Text = Localization.Child_Hook_Left_Middle_command_title;
            CameraCHLM.MainTextLabel.Text = Localization.Child_Hook_Left_Middle_command_text;
            CameraCHLT.CaptionLabel.Text = Localization.Child_Hook_Left_up_command_title;
            CameraCHLT.MainTextLabel.Text = Localization.Child_Hook_Left_up_command_text;
            CameraCHLB.CaptionLabel.Text = Localization.Child_Hook_Left_Down_command_title;
            CameraCHLB.MainTextLabel.Text = Localization.Child_Hook_Left_Down_command_text;
            CameraCHRM.CaptionLabel.Text = Localization.Child_Hook_Right_middle_command_title;
            CameraCHRM.MainTextLabel.Text = Localization.Child_Hook_Right_middle_command_text;
            CameraCHRT.CaptionLabel.Text = Localization.Child_Hook_Right_up_command_title;
            CameraCHRT.MainTextLabel.Text = Localization.Child_Hook_Right_up_command_text;
            CameraCHRB.CaptionLabel.Text = Localization.Child_Hook_Right_Down_command_title;
            CameraCHRB.MainTextLabel.Text = Localization.Child_Hook_Right_Down_command_text;
            CameraCHFM.CaptionLabel.Text = Localization.Child_Hook_Front_middle_command_title;
            CameraCHFM.MainTextLabel.Text = Localization.Child_Hook_Front_middle_command_text;
            CameraCHFT.CaptionLabel.Text = Localization.Child_Hook_Front_up_command_title;
            CameraCHFT.MainTextLabel.Text = Localization.Child_Hook_Front_up_command_text;
            CameraCHFB.CaptionLabel.Text = Localization.Child_Hook_Front_Down_command_title;
            CameraCHFB.MainTextLabel.Text = Localization.Child_Hook_Front_Down_command_text;
            CameraCHBM.CaptionLabel.Text = Localization.Child_Hook_Back_Middle_command_title;
            CameraCHBM.MainTextLabel.Text = Localization.Child_Hook_Back_Middle_command_text;
            CameraCHBT.CaptionLabel.Text = Localization.Child_Hook_Back_Up_command_title;
            CameraCHBT.MainTextLabel.Text = Localization.Child_Hook_Back_Up_command_text;
            CameraCHBB.CaptionLabel.Text = Localization.Child_Hook_Back_Bottom_command_title;
            CameraCHBB.MainTextLabel.Text = Localization.Child_Hook_Back_Bottom_command_text;
            CameraCHB.CaptionLabel.Text = Localization.Child_Hook_Bottom_command_title;
            CameraCHB.MainTextLabel.Text = Localization.Child_Hook_Bottom_command_text;
            CameraCHT.CaptionLabel.Text = Localization.Child_Hook_Top_command_title;
            CameraCHT.MainTextLabel.Text = Localization.Child_Hook_Top_command_text;
            CameraPRLM.CaptionLabel.Text = Localization.Parent_Hook_Left_Middle_command_title;
            CameraPRLM.MainTextLabel.Text = Localization.Parent_Hook_Left_Middle_command_text;
            CameraPRLT.CaptionLabel.Text = Localization.Parent_Hook_Left_up_command_title;
            CameraPRLT.MainTextLabel.Text = Localization.Parent_Hook_Left_up_command_text;
            CameraPRLB.CaptionLabel.Text = Localization.Parent_Hook_Left_Down_command_title;
            CameraPRLB.MainTextLabel.Text = Localization.Parent_Hook_Left_Down_command_text;
            CameraPRRM.CaptionLabel.Text = Localization.Parent_Hook_Right_middle_command_title;
            CameraPRRM.MainTextLabel.Text = Localization.Parent_Hook_Right_middle_command_text;
            CameraPRRT.CaptionLabel.Text = Localization.Parent_Hook_Right_up_command_title;
            CameraPRRT.MainTextLabel.Text = Localization.Parent_Hook_Right_up_command_text;
            CameraPRRB.CaptionLabel.Text = Localization.Parent_Hook_Right_Down_command_title;
            CameraPRRB.MainTextLabel.Text = Localization.Parent_Hook_Right_Down_command_text;
            CameraPRFM.CaptionLabel.Text = Localization.Parent_Hook_Front_middle_command_title;
            CameraPRFM.MainTextLabel.Text = Localization.Parent_Hook_Front_middle_command_text;
            CameraPRFT.CaptionLabel.Text = Localization.Parent_Hook_Front_up_command_title;
            CameraPRFT.MainTextLabel.Text = Localization.Parent_Hook_Front_up_command_text;
            CameraPRFB.CaptionLabel.Text = Localization.Parent_Hook_Front_Down_command_title;
            CameraPRFB.MainTextLabel.Text = Localization.Parent_Hook_Front_Down_command_text;
            CameraPRBM.CaptionLabel.Text = Localization.Parent_Hook_Back_Middle_command_title;
            CameraPRBM.MainTextLabel.Text = Localization.Parent_Hook_Back_Middle_command_text;
            CameraPRBT.CaptionLabel.Text = Localization.Parent_Hook_Back_Up_command_title;
            CameraPRBT.MainTextLabel.Text = Localization.Parent_Hook_Back_Up_command_text;
            CameraPRBB.CaptionLabel.Text = Localization.Parent_Hook_Back_Down_command_title;
            CameraPRBB.MainTextLabel.Text = Localization.Parent_Hook_Back_Down_command_text;
            CameraPRB.CaptionLabel.Text = Localization.Parent_Hook_Bottom_command_title;
            CameraPRB.MainTextLabel.Text = Localization.Parent_Hook_Bottom_command_text;
            CameraPRT.CaptionLabel.Text = Localization.Parent_Hook_Top_command_title;
            CameraPRT.MainTextLabel.Text = Localization.Parent_Hook_Top_command_text;
            CameraHS4A.CaptionLabel.Text = Localization.Hot_Spot_All_4x_command_title;
            CameraHS4A.MainTextLabel.Text = Localization.Hot_Spot_All_4x_command_text;
            CameraHS4T.CaptionLabel.Text = Localization.Hot_Spot_Up_4x_command_title;
            CameraHS4T.MainTextLabel.Text = Localization.Hot_Spot_Up_4x_command_text;
            CameraHS4U.CaptionLabel.Text = Localization.Hot_Spot_Bottom_4x_command_title;
            CameraHS4U.MainTextLabel.Text = Localization.Hot_Spot_Bottom_4x_command_text;
            CameraHS4F.CaptionLabel.Text = Localization.Hot_Spot_Front_4x_command_title;
            CameraHS4F.MainTextLabel.Text = Localization.Hot_Spot_Front_4x_command_text;
            CameraHS4B.CaptionLabel.Text = Localization.Hot_Spot_Back_4x_command_title;
            CameraHS4B.MainTextLabel.Text = Localization.Hot_Spot_Back_4x_command_text;
            CameraHS4L.CaptionLabel.Text = Localization.Hot_Spot_Left_4x_command_title;
            CameraHS4L.MainTextLabel.Text = Localization.Hot_Spot_Left_4x_command_text;
            CameraHS4R.CaptionLabel.Text = Localization.Hot_Spot_Right_4x_command_title;
            CameraHS4R.MainTextLabel.Text = Localization.Hot_Spot_Right_4x_command_text;
            CameraHS8A.CaptionLabel.Text = Localization.Hot_Spot_All_8x_command_title;
            CameraHS8A.MainTextLabel.Text = Localization.Hot_Spot_All_8x_command_text;
            CameraHS8T.CaptionLabel.Text = Localization.Hot_Spot_Up_8x_command_title;
            CameraHS8T.MainTextLabel.Text = Localization.Hot_Spot_Up_8x_command_text;
            CameraHS8U.CaptionLabel.Text = Localization.Hot_Spot_Bottom_8x_command_title;
            CameraHS8U.MainTextLabel.Text = Localization.Hot_Spot_Bottom_8x_command_text;
            CameraHS8F.CaptionLabel.Text = Localization.Hot_Spot_Front_8x_command_title;
            CameraHS8F.MainTextLabel.Text = Localization.Hot_Spot_Front_8x_command_text;
            CameraHS8B.CaptionLabel.Text = Localization.Hot_Spot_Back_8x_command_title;
            CameraHS8B.MainTextLabel.Text = Localization.Hot_Spot_Back_8x_command_text;
            CameraHS8L.CaptionLabel.Text = Localization.Hot_Spot_Left_8x_command_title;
            CameraHS8L.MainTextLabel.Text = Localization.Hot_Spot_Left_8x_command_text;
            CameraHS8R.CaptionLabel.Text = Localization.Hot_Spot_Right_8x_command_title;
            CameraHS8R.MainTextLabel.Text = Localization.Hot_Spot_Right_8x_command_text;
            CameraSFB.CaptionLabel.Text = Localization.Hot_Segment_Front_Down_command_title;
            CameraSFB.MainTextLabel.Text = Localization.Hot_Segment_Front_Down_command_text;
            CameraSFT.CaptionLabel.Text = Localization.Hot_Segment_Front_Up_command_title;
            CameraSFT.MainTextLabel.Text = Localization.Hot_Segment_Front_Up_command_text;
            CameraSBB.CaptionLabel.Text = Localization.Hot_Segment_Back_Down_command_title;
            CameraSBB.MainTextLabel.Text = Localization.Hot_Segment_Back_Down_command_text;
            CameraSBT.CaptionLabel.Text = Localization.Hot_Segment_Back_Up_command_title;
            CameraSBT.MainTextLabel.Text = Localization.Hot_Segment_Back_Up_command_text;
            CameraSRB.CaptionLabel.Text = Localization.Hot_Segment_Right_Down_command_title;
            CameraSRB.MainTextLabel.Text = Localization.Hot_Segment_Right_Down_command_text;
            CameraSRT.CaptionLabel.Text = Localization.Hot_Segment_Right_Up_command_title;
            CameraSRT.MainTextLabel.Text = Localization.Hot_Segment_Right_Up_command_text;
            CameraSLB.CaptionLabel.Text = Localization.Hot_Segment_Left_Down_command_title;
            CameraSLB.MainTextLabel.Text = Localization.Hot_Segment_Left_Down_command_text;
            CameraSLT.CaptionLabel.Text = Localization.Hot_Segment_Left_Up_command_title;
            CameraSLT.MainTextLabel.Text = Localization.Hot_Segment_Left_Up_command_text;
            CameraSFL.CaptionLabel.Text = Localization.Hot_Segment_Front_Left_command_title;
            CameraSFL.MainTextLabel.Text = Localization.Hot_Segment_Front_Left_command_text;
            CameraSFR.CaptionLabel.Text = Localization.Hot_Segment_Front_Right_command_title;
            CameraSFR.MainTextLabel.Text = Localization.Hot_Segment_Front_Right_command_text;
            CameraSBL.CaptionLabel.Text = Localization.Hot_Segment_Back_Left_command_title;
            CameraSBL.MainTextLabel.Text = Localization.Hot_Segment_Back_Left_command_text;
            CameraSBR.CaptionLabel.Text = Localization.Hot_Segment_Back_Right_command_title;
            CameraSBR.MainTextLabel.Text = Localization.Hot_Segment_Back_Right_command_text;
            CameraFRONT.CaptionLabel.Text = Localization.Hot_Segment_Front_command_title;
            CameraFRONT.MainTextLabel.Text = Localization.Hot_Segment_Front_command_text;
            CameraTOP.CaptionLabel.Text = Localization.Hot_Segment_Top_command_title;
            CameraTOP.MainTextLabel.Text = Localization.Hot_Segment_Top_command_text;
            CameraBOTTOM.CaptionLabel.Text = Localization.Hot_Segment_Bottom_command_title;
            CameraBOTTOM.MainTextLabel.Text = Localization.Hot_Segment_Bottom_command_text;
            CameraBACK.CaptionLabel.Text = Localization.Hot_Segment_Back_command_title;
            CameraBACK.MainTextLabel.Text = Localization.Hot_Segment_Back_command_text;
            QuickUndoScreenTip.CaptionLabel.Text = Localization.Undo;
            QuickUndoScreenTip.MainTextLabel.Text = Localization.Undo_Main_Text;
            QuickRedoScreenTip.CaptionLabel.Text = Localization.Redo;
            QuickRedoScreenTip.MainTextLabel.Text = Localization.Redo_Main_Text;
            QuicknewScreenTip.CaptionLabel.Text = Localization.Quicknew_Title;
            QuicknewScreenTip.MainTextLabel.Text = Localization.Quicknew_Text;
            QuickopenScreenTip.CaptionLabel.Text = Localization.Quickopen_Title;
            QuickopenScreenTip.MainTextLabel.Text = Localization.Quickopen_Text;
            QuickaddScreenTip.CaptionLabel.Text = Localization.Quickadd_Title;
            QuickaddScreenTip.MainTextLabel.Text = Localization.Quickadd_Text;
            QuicksaveScreenTip.CaptionLabel.Text = Localization.Quicksave_Title;
            QuicksaveScreenTip.MainTextLabel.Text = Localization.Quicksave_Text;
            QuicksaveAsModelScreenTip.CaptionLabel.Text = Localization.QuicksaveAsModel_Title;
            QuicksaveAsModelScreenTip.MainTextLabel.Text = Localization.QuicksaveAsModel_Text;
            QuicksaveAsObjectScreenTip.CaptionLabel.Text = Localization.QuicksaveAsObject_Title;
            QuicksaveAsObjectScreenTip.MainTextLabel.Text = Localization.QuicksaveAsObject_Text;
            QuickCheckUpdatesScreenTip.CaptionLabel.Text = Localization.QuickCheckUpdates_Title;
            QuickCheckUpdatesScreenTip.MainTextLabel.Text = Localization.QuickCheckUpdates_Text;





            // AutoSize and the WrapAroundChildren root make the ribbon's height follow its
            // content. Docking to the top keeps it above the rest of the form.
            AutoSize = true;
            Dock = DockStyle.Top;
            RootElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;

            ExitButton.Text = Localization.Exit;
            OptionsButton.Text = Localization.Options;
            OptionsButton.Click += optionsButton_Click;
            StartButtonImage = Icons.StartButton;
            // The theme is chosen by name as a string. A name that does not match a loaded theme
            // is not caught by the compiler.
            ThemeName = "Ribbon";

            ShowHelpButton = true;
            // The help button and the Help menu item further down use the same handler, so both
            // run the same code.
            HelpButton.Click += helpButton_Click;

            //General
            new_ = new RadMenuItem { Text = Localization.New, Image = Icons.App_NewModel };
            // The start-menu items and the quick-access buttons share their click handlers. For
            // example, new_ and Quicknew both call new_Click, so a change in a handler affects
            // both entry points.
            new_.Click += new_Click;

            open = new RadMenuItem { Text = Localization.Open, Image = Icons.App_OpenModel };
            open.Click += open_Click;

            add = new RadMenuItem { Text = Localization.Add, Image = Icons.App_AddModel };
            add.Click += add_Click;

            save = new RadMenuItem { Text = Localization.Save, Image = Icons.App_SaveModel };
            save.Click += save_Click;

            saveAsModel = new RadMenuItem { Text = "Save Model as", Image = Icons.App_SaveAS_Model };
            saveAsModel.Click += saveAsModel_Click;

            saveAsObject = new RadMenuItem { Text = Localization.SaveObject, Image = Icons.App_SaveAS_Object };
            saveAsObject.Click += saveAsObject_Click;

            saveAs = new RadMenuItem { Text = Localization.Save_as, Image = Icons.App_SaveASModel };
            // Save As is a parent only: it has no Click handler of its own, and its two children
            // carry the actual commands.
            saveAs.Items.AddRange(new RadMenuItem[] { saveAsModel, saveAsObject });

            Resources_about = new RadMenuItem { Text = Localization.About_Priberix3DDesigner, Image = Icons.App_Resources_About };
            Resources_about.Click += Resources_about_Click;

            Resources_GettingStarted = new RadMenuItem { Text = "Getting Started", Image = Icons.App_Resources_Update };
            Resources_GettingStarted.Click += Resources_GettingStarted_Click;

            Resources_license = new RadMenuItem { Text = Localization.SyvaVel_DesignerLicenseTerms, Image = Icons.App_Resources_Licensing };
            Resources_license.Click += Resources_license_Click;

            Resources_homepage = new RadMenuItem { Text = Localization.Home_Page_Product, Image = Icons.App_Resources_HomeDesigner };
            Resources_homepage.Click += Resources_homepage_Click;

            // Activation and deactivation start disabled. Their handlers are attached now, but
            // they cannot fire until something enables the items.
            Resources_activation = new RadMenuItem { Text = Localization.Activation_Product, Enabled = false, Image = Icons.App_Resources_Activate };
            Resources_activation.Click += Resources_activation_Click;

            Resources_deactivation = new RadMenuItem { Text = Localization.Deactivation_Product, Enabled = false, Image = Icons.App_Resources_Desactivate };
            Resources_deactivation.Click += Resources_deactivation_Click;

            Resources_group = new RadMenuItem { Text = Localization.Resources, Image = Icons.App_Resources };
            Resources_group.Items.AddRange(new RadMenuItem[] { Resources_about, Resources_GettingStarted, Resources_license, Resources_homepage, Resources_activation, Resources_deactivation });
            // The Resources group also reacts to hover, not only to opening through a click.
            Resources_group.MouseHover+=Resources_group_MouseHover;

            // A MaxSize of 300 by 0 caps the popup width at 300 pixels, and the zero height leaves
            // the height unconstrained. The Save As popup below uses the same cap.
            Resources_group.DropDown.PopupElement.MaxSize = new System.Drawing.Size(300, 0);

            saveAs.DropDown.PopupElement.MaxSize = new System.Drawing.Size(300, 0);

            help = new RadMenuItem { Text = Localization.Help, Image = Icons.App_Help };
            help.Click += helpButton_Click;

            // The order in this array is the order shown in the start menu. The bare separator
            // splits the file commands from Resources and Help.
            StartMenuItems.AddRange(new RadItem[] { new_, open, add, save, saveAs, new RadMenuSeparatorItem { }, Resources_group, help });
            // The right column starts with only the Recent files header. Recent entries are added
            // by event_FillRecentFileList when the option changes.
            StartMenuRightColumnItems.AddRange(new RadItem[] { new RadMenuHeaderItem { Text = Localization.Recent_files } });
            // Capacity only reserves room for the header plus later recent-file entries. It does
            // not cap how many items the column can hold.
            StartMenuRightColumnItems.Capacity = 11;


            // The subscription goes on an Options singleton, which therefore keeps a reference to
            // this ribbon for as long as the handler stays attached.
            Options.Instance["File", "RecentPathList"].Changed += event_FillRecentFileList;

            //Quick
            #region Undo
            undo = new RadSplitButtonElement
                                    {
                                        DisplayStyle = DisplayStyle.Image,
                                        Enabled = false,
                                        Image = Icons.Undo,
                                        Text = Localization.Undo
                                    };
            // The negative margins pull the action and arrow parts of the split button together so
            // it fits the quick-access bar's height. The separator between them is collapsed for
            // the same compact look. Redo repeats the same values so the two buttons line up.
            undo.ActionButton.Margin = new System.Windows.Forms.Padding(-3, -2, 0, -2);
            undo.ActionButton.ImagePrimitive.Margin=new System.Windows.Forms.Padding(1,2,0,0);
            undo.ArrowButton.Margin = new System.Windows.Forms.Padding(-1, -2, -2, -2);
            undo.ButtonSeparator.Visibility=ElementVisibility.Collapsed;
            // The undo dropdown starts with just a separator and a header. Any history entries
            // have to be added to Items elsewhere.
            undo.Items.AddRange(new RadItem[] { new RadMenuSeparatorItem { },
                                                new RadMenuHeaderItem { Text = Localization.Undo } });
            // The tip goes on the ActionButton rather than on the split element, so it appears
            // over the main part of the button and not over the arrow.
            undo.ActionButton.ScreenTip = QuickUndoScreenTip;
           
            #endregion

            #region Redo
            // Redo mirrors undo element for element: disabled at start, same margins, same
            // collapsed separator.
            redo = new RadSplitButtonElement
                                    {
                                        DisplayStyle = DisplayStyle.Image,
                                        Enabled = false,
                                        Image = Icons.Redo,
                                        Text = Localization.Redo
                                    };
            redo.ActionButton.Margin = new System.Windows.Forms.Padding(-3, -2, 0, -2);
            redo.ActionButton.ImagePrimitive.Margin = new System.Windows.Forms.Padding(1, 2, 0, 0);
            redo.ArrowButton.Margin = new System.Windows.Forms.Padding(-1, -2, -2, -2);
            redo.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            redo.Items.AddRange(new RadItem[] { new RadMenuSeparatorItem { },
                                                new RadMenuHeaderItem { Text = Localization.Redo }});
            redo.ActionButton.ScreenTip = QuickRedoScreenTip;
            
            #endregion

            // Each quick button carries a Name. Text is set but not displayed because DisplayStyle
            // is Image only.
            Quicknew = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.New,
                Image = Icons.App_NewModel,
                Name = "Quicknew"
            };
            Quicknew.ScreenTip = QuicknewScreenTip;
            Quicknew.Click += new_Click;

            Quickopen = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.Open,
                Image = Icons.App_OpenModel,
                Name = "Quickopen"
            };
            Quickopen.ScreenTip = QuickopenScreenTip;
            Quickopen.Click += open_Click;

            Quickadd = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.Add,
                Image = Icons.App_AddModel,
                Name = "Quickadd"
            };
            Quickadd.ScreenTip = QuickaddScreenTip;
            Quickadd.Click += add_Click;

            Quicksave = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.Save,
                Image = Icons.App_SaveModel,
                Name = "Quicksave"
            };
            Quicksave.ScreenTip = QuicksaveScreenTip;
            Quicksave.Click += save_Click;

            QuicksaveAsModel = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.Model,
                Image = Icons.App_SaveAS_Model,
                Name = "QuicksaveAsModel"
            };
            QuicksaveAsModel.ScreenTip = QuicksaveAsModelScreenTip;
            QuicksaveAsModel.Click += saveAsModel_Click;
            
            QuicksaveAsObject = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.SaveObject,
                Image = Icons.App_SaveAS_Object,
                Name = "QuicksaveAsObject"
            };
            QuicksaveAsObject.ScreenTip = QuicksaveAsObjectScreenTip;
            QuicksaveAsObject.Click += saveAsObject_Click;

            // Check for Updates is built disabled and has no Click handler. It is also not in the
            // quick-access list below, so it does not appear on the bar.
            QuickCheckUpdates = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Image,
                Text = Localization.Check_for_Updates,
                Image = Icons.App_Resources_Update,
                Enabled = false,
                Name = "QuickCheckUpdates"
            };
            QuickCheckUpdates.ScreenTip = QuickCheckUpdatesScreenTip;


            QuickNotifyUpdatebutton = new RadButtonElement
            {
                DisplayStyle = DisplayStyle.Text,
                Enabled = true,
                ForeColor = System.Drawing.Color.White,
                Name = "Update",
                Text = "News Update"
            };
            // This hides the child at index 1 of the button, which leaves only the white text
            // visible. It depends on the element's internal child order; if that order differs, a
            // different part is hidden.
            QuickNotifyUpdatebutton.Children[1].Visibility = ElementVisibility.Collapsed;
            QuickNotifyUpdatebutton.Click += QuickNotifyUpdatebutton_Click;


            // The order in this array is the left-to-right order on the quick-access bar.
            QuickAccessToolBarItems.AddRange(new RadItem[] { undo, redo,
                                                             Quicknew, Quickopen,
                                                             Quickadd, Quicksave,
                                                             QuicksaveAsModel, QuicksaveAsObject,QuickNotifyUpdatebutton
                                                            });

            //RibbonTab1
            defaultView = new RadButtonElement
            {
                Image = Icons.Camera_DefaultView,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter
            };
            defaultView.Click += defaultView_Click;
            defaultView.ScreenTip = CameraDF;

            fitViewToScene = new RadButtonElement
            {
                Image = Icons.Camera_FitViewToScene,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter
            };
            fitViewToScene.Click += fitViewToScene_Click;
            fitViewToScene.ScreenTip = CameraFVTS;

            // Each camera tool item carries a Tools value as its Tag, and every camera split
            // button routes to toolSplit_Click. The ActionButton tip is set to the first item's
            // tip. If the items are reordered, that tip should be updated to match.
            orbit = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.CameraOrbit, Text = "Camera Orbit" ,Image=Icons.Camera_CameraOrbit
                                                                        ,ScreenTip=CameraCO},
                                                                        new RadMenuItem {Tag = Tools.CameraOrbitCenter, Text = "Camera Orbit Center",Image=Icons.Camera_CameraOrbitCenter,
                                                                        ScreenTip=CameraCOC} });
            // Every split button built here collapses its separator, so the action part and the
            // arrow read as a single button.
            orbit.ButtonSeparator.Visibility=ElementVisibility.Collapsed;
            orbit.ActionButton.ScreenTip = CameraCO;

            rotate = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.CameraLookAt, Text = "Camera Look At" ,Image=Icons.Camera_CameraUpDownLeftRight
                                                                        ,ScreenTip=CameraLA},
                                                                         new RadMenuItem {Tag = Tools.CameraLeftRight, Text = "Camera Left Right",Image=Icons.Camera_CameraLeftRight,
                                                                         ScreenTip=CameraLR},
                                                                         new RadMenuItem {Tag = Tools.CameraUpDown, Text = "Camera Up Down",Image=Icons.Camera_CameraUpDown,
                                                                         ScreenTip=CameraUD},
                                                                         new RadMenuItem {Tag = Tools.CameraRoll, Text = "Camera Roll",Image=Icons.Camera_CameraRoll,
                                                                         ScreenTip=CameraR}
                                                                        });
            rotate.ButtonSeparator.Visibility=ElementVisibility.Collapsed;
            rotate.ActionButton.ScreenTip = CameraLA;            

            horizontalMove = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.CameraPlaneMove, Text = "Camera Move Plane",Image=Icons.Camera_CameraPlaneMove
                                                                        ,ScreenTip=CameraHM},
                                                                         new RadMenuItem {Tag = Tools.CameraMove, Text = "Camera Move Frontal",Image=Icons.Camera_Tool_Move,
                                                                         ScreenTip=CameraM},
                                                                         new RadMenuItem {Tag = Tools.CameraWalk, Text = "Camera Walk",Image=Icons.Camera_CameraWalk,
                                                                         ScreenTip=CameraW},
                                                                         new RadMenuItem {Tag = Tools.CameraFreeWalk, Text = "Camera Free Walk",Image=Icons.Camera_CameraFreeWalk,
                                                                         ScreenTip=CameraFW},
                                                                         new RadMenuItem {Tag = Tools.CameraFly, Text = "Camera Fly",Image=Icons.Camera_CameraFly,
                                                                         ScreenTip=CameraF}
                                                                        });
            horizontalMove.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            horizontalMove.ActionButton.ScreenTip = CameraHM;

            verticalMove = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.CameraFrontalMove, Text = "Camera Pan",Image=Icons.Camera_CameraFrontalMove
                                                                        ,ScreenTip=CameraMXZ},
                                                                         new RadMenuItem {Tag = Tools.CameraHorizontalMove, Text = "Camera Move Horizontal",Image=Icons.Camera_CameraHorizontalMove,
                                                                         ScreenTip=CameraMX},
                                                                         new RadMenuItem {Tag = Tools.CameraVerticalMove, Text = "Camera Move Vertical",Image=Icons.Camera_CameraVerticalMove,
                                                                         ScreenTip=CameraMZ}
                                                                        });
            verticalMove.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            verticalMove.ActionButton.ScreenTip = CameraMXZ;

            zoom = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.CameraZoom, Text = "Camera Zoom",Image=Icons.Camera_CameraZoom
                                                                        ,ScreenTip=CameraZ},
                                                                         new RadMenuItem {Tag = Tools.CameraSmartPerspective, Text = "Camera Smart Perspective",Image=Icons.Camera_CameraSmartPerspective,
                                                                         ScreenTip=CameraSP},
                                                                         new RadMenuItem {Tag = Tools.CameraClip, Text = "Camera Clip",Image=Icons.Camera_CameraClip,
                                                                         ScreenTip=CameraCC}
                                                                        });
            zoom.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            zoom.ActionButton.ScreenTip = CameraZ;

        
            instanceDelete = new RadButtonElement
            {
                Image = Icons.Instance_Delete,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                ScreenTip = CameraID_not
            };
            instanceDelete.Click += instanceDelete_Click;

            instanceCopy = new RadButtonElement
            {
                Image = Icons.Instance_Copy,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                ScreenTip = CameraIC_not
            };
            instanceCopy.Click += instanceCopy_Click;                        

            // Unlike the tool split buttons, the object items carry plain strings such as "Center"
            // and "Rotate X" as their Tag. Whatever reads these tags has to match these exact
            // strings.
            object_ = UI.Helper.SplitButtonElement(object_Click, new[] {new RadMenuItem {Tag = "Center", Text = "Object Center",Image=Icons.Object_Center
                                                                        ,ScreenTip=CameraOC},
                                                                         new RadMenuItem {Tag = "Rotate X", Text = "Object Rotate X",Image=Icons.Object_RotateX,
                                                                         ScreenTip=CameraORX},
                                                                         new RadMenuItem {Tag = "Rotate Y", Text = "Object Rotate Y",Image=Icons.Object_RotateY,
                                                                         ScreenTip=CameraORY},
                                                                         new RadMenuItem {Tag = "Rotate Z", Text = "Object Rotate Z",Image=Icons.Object_RotateZ,
                                                                         ScreenTip=CameraORZ}
                                                                        });
            object_.ButtonSeparator.Visibility=ElementVisibility.Collapsed;
            object_.ActionButton.ScreenTip = CameraOC;
           

       // Like delete and copy, access starts with its _not tip.
       instanceObject = new RadButtonElement
            {
                Image = Icons.Instance_Access,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                ScreenTip = CameraIA_not
            };
            instanceObject.Click += instanceObject_Click;

            // Plain rotate items carry a bare Tools value, while the single-axis items carry a
            // ToolAxis that pairs InstanceRotateSingleAxis with an Axis. toolSplit_Click therefore
            // receives two different Tag types from the same menu.
            instanceRotate = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.InstanceRotate, Text = "Instance Rotate",Image=Icons.InstanceRotate
                                                                        ,ScreenTip=CameraIR},
                                                                         new RadMenuItem {Tag = Tools.InstanceVerticalRotate, Text = "Instance Rotate Vertical",Image=Icons.InstanceVerticalRotate,
                                                                         ScreenTip=CameraIVR},
                                                                         new RadMenuItem {Tag = Tools.InstanceHorizontalRotate, Text = "Instance Rotate Horizontal",Image=Icons.InstanceHorizontalRotate,
                                                                         ScreenTip=CameraIHR},
                                                                         new RadMenuItem {Tag = Tools.InstanceAimAt, Text = "Instance Aim At",Image=Icons.InstanceAimAt,
                                                                         ScreenTip=CameraIAA},
                                                                         new RadMenuItem {Tag = new ToolAxis(Tools.InstanceRotateSingleAxis,Axis.Z), Text = "Instance Rotate Single Axis Z",Image=Icons.Instance_RotateAxisZ,
                                                                         ScreenTip=CameraIRAZ},
                                                                         new RadMenuItem {Tag = new ToolAxis(Tools.InstanceRotateSingleAxis,Axis.X), Text = "Instance Rotate Single Axis X",Image=Icons.Instance_RotateAxisX,
                                                                         ScreenTip=CameraIRAX},
                                                                         new RadMenuItem {Tag = new ToolAxis(Tools.InstanceRotateSingleAxis,Axis.Y), Text = "Instance Rotate Single Axis Y",Image=Icons.Instance_RotateAxisY,
                                                                         ScreenTip=CameraIRAY}
                                                                        });
            instanceRotate.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            instanceRotate.ActionButton.ScreenTip = CameraIR;

            // The move menu mixes the same two tag shapes: a bare Tools value for the
            // screen-relative moves and a ToolAxis with InstanceMoveSingleAxis for the local X, Y
            // and Z moves.
            instanceMove = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.InstanceHorizontalMove, Text = "Instance Move Horizontal",Image=Icons.InstanceHorizontalMove
                                                                        ,ScreenTip=CameraIHM},
                                                                         new RadMenuItem {Tag = Tools.InstanceDepthMove, Text = "Instance Move Depth",Image=Icons.InstanceDepthMove,
                                                                         ScreenTip=CameraIDM},
                                                                         new RadMenuItem {Tag = Tools.InstanceVerticalMove, Text = "Instance Move Vertical",Image=Icons.InstanceVerticalMove,
                                                                         ScreenTip=CameraIVM},
                                                                         new RadMenuItem {Tag = new ToolAxis(Tools.InstanceMoveSingleAxis,Axis.Z), Text = "Instance Move Local Axes Z",Image=Icons.Instance_MoveAxisZ,
                                                                         ScreenTip=CameraIMLZ},
                                                                         new RadMenuItem {Tag = new ToolAxis(Tools.InstanceMoveSingleAxis,Axis.X), Text = "Instance Move Local Axes X",Image=Icons.Instance_MoveAxisX,
                                                                         ScreenTip=CameraIMLX},
                                                                         new RadMenuItem {Tag = new ToolAxis(Tools.InstanceMoveSingleAxis,Axis.Y), Text = "Instance Move Local Axes Y",Image=Icons.Instance_MoveAxisY,
                                                                         ScreenTip=CameraIMLY}
                                                                        });
            instanceMove.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            // The right margin of 4 here, and the 2 and 4 on the plane-move button, space out the
            // buttons that share the Instance group.
            instanceMove.ActionButton.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            instanceMove.ActionButton.ScreenTip = CameraIHM;

            instancePlaneMove = UI.Helper.SplitButtonElement(toolSplit_Click, new[] {new RadMenuItem {Tag = Tools.InstanceHorizontalPlaneMove, Text = "Instance Move Horizontal Plane",Image=Icons.InstanceHorizontalPlaneMove
                                                                        ,ScreenTip=CameraIMXY},
                                                                         new RadMenuItem {Tag = Tools.InstanceFrontalPlaneMove, Text = "Instance Move Frontal Plane",Image=Icons.InstanceFrontalPlaneMove,
                                                                         ScreenTip=CameraIMXZ}
                                                                        });
            instancePlaneMove.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            instancePlaneMove.ActionButton.Margin = new System.Windows.Forms.Padding (2, 0, 4, 0);
            instancePlaneMove.ActionButton.ScreenTip = CameraIMXY;

            // The sizing entry is a toggle that carries Tools.InstanceSizing, not a split button.
            // It is routed through toolButton_Click, whereas the split buttons use
            // toolSplit_Click.
            instanceSize = new ToggleButtonElement
            {
                Tag = Tools.InstanceSizing,
                Image = Icons.InstanceSizing,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                ScreenTip = CameraIS
            };
            instanceSize.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            instanceSize.Click += toolButton_Click;

            tools = new RibbonTab { Text = Localization.Tools };
            // Each RibbonBarGroup takes its items in display order. The transparent separators
            // sized 1 by 0 act only as spacers between the instance buttons and draw no visible
            // line.
            tools.Items.AddRange(new RadItem[]
                             {
                                 UI.Helper.RibbonBarGroup(Localization.View, new RadItem[] { defaultView, fitViewToScene }),
                                 UI.Helper.RibbonBarGroup(Localization.Camera, new RadItem[] { orbit, rotate, horizontalMove, verticalMove, zoom }),
                                 UI.Helper.RibbonBarGroup(Localization.Edit, new RadItem[] { instanceCopy, instanceDelete ,object_,instanceObject}),
                                 UI.Helper.RibbonBarGroup(Localization.Instance, new RadItem[] { instanceRotate,instancePlaneMove,
                                 new RadMenuSeparatorItem{BackColor=System.Drawing.Color.Transparent,Size=new System.Drawing.Size(1,0)},
                                 instanceMove,new RadMenuSeparatorItem{BackColor=System.Drawing.Color.Transparent,Size=new System.Drawing.Size(1,0)},instanceSize })
                             });

            //RibbonTab2
            axes = new RadToggleButtonElement
            {
                Image = Icons.View_AxesNotVisible,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                ScreenTip = CameraANV_not
            };
            // Axes, selection and lights are two-state toggles. Each reports through its own
            // ToggleStateChanged handler, and each starts with its _not tip attached.
            axes.ToggleStateChanged += axes_ToggleStateChanged;

            selection = new RadToggleButtonElement
            {
                Image = Icons.View_SelectionStyleShadows,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                ScreenTip = CameraSSS_not
            };
            // The negative right and bottom margins on the first child pull the image so the
            // stacked selection and lights buttons line up.
            selection.Children[0].Margin = new System.Windows.Forms.Padding(0,0,-1,-1);
            selection.ToggleStateChanged += selection_ToggleStateChanged;

            lights = new RadToggleButtonElement
            {
                Image = Icons.View_LightNotVisible,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                ScreenTip = CameraLNV_not
            };
            lights.Children[0].Margin = new System.Windows.Forms.Padding(0, 0, -1, -1);
            lights.ToggleStateChanged += lights_ToggleStateChanged;


            // All four shading toggles share shading_ToggleStateChanged. Each button's Tag holds
            // its ShadingMode, which is how the handler can tell them apart.
            wireframe = new ToggleButtonElement
            {
                Image = Icons.ShadingMode_Wireframe,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                Tag = ShadingMode.Wireframe,
                ScreenTip = CameraWF

            };
            wireframe.ToggleStateChanged += shading_ToggleStateChanged;

            flat = new ToggleButtonElement
            {
                Image = Icons.ShadingMode_Flat,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                Tag = ShadingMode.Flat,
                ScreenTip = CameraFT
            };
            flat.ToggleStateChanged += shading_ToggleStateChanged;

            textured = new ToggleButtonElement
            {
                Image = Icons.ShadingMode_Textured,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                Tag = ShadingMode.Textured,
                ScreenTip = CameraTT
            };
            textured.ToggleStateChanged += shading_ToggleStateChanged;

            realistic = new ToggleButtonElement
            {
                Image = Icons.ShadingMode_Realistic,
                ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
                Tag = ShadingMode.Realistic,
                ScreenTip = CameraRL
            };
            realistic.ToggleStateChanged += shading_ToggleStateChanged;

            // Antialiasing items carry an AntialiasingMode as their Tag. The action tip shows
            // Auto, which is the first item.
            antialiasing = UI.Helper.SplitButtonElement(antialiasing_Click, new[] {new RadMenuItem {Tag = AntialiasingMode.Auto, Text = Localization.Automatic,Image=Icons.View_AntialiasAUTO,
                                                                        ScreenTip=CameraALA},
                                                                         new RadMenuItem {Tag = AntialiasingMode.On, Text = Localization.On,Image=Icons.View_AntialiasON,
                                                                         ScreenTip=CameraALON},
                                                                         new RadMenuItem {Tag = AntialiasingMode.Off, Text = Localization.Off,Image=Icons.View_AntialiasOff,
                                                                         ScreenTip=CameraALOFF}
                                                                        });
            antialiasing.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            antialiasing.ActionButton.ScreenTip = CameraALA;

            // The snapshot Tag is a bool: true for render to file and false for render to
            // clipboard. snapshot_Click receives the bool rather than a mode value.
            snapshot = UI.Helper.SplitButtonElement(snapshot_Click, new[] {new RadMenuItem {Tag = true, Text = Localization.Render_to_file,Image=Icons.View_Snapshot_File,
                                                                        ScreenTip=CameraVSF},
                                                                         new RadMenuItem {Tag = false, Text = Localization.Render_to_clipboard,Image=Icons.View_Snapshot_Clipboard,
                                                                         ScreenTip=CameraVSC}
                                                                        });
            snapshot.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            snapshot.ActionButton.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            snapshot.ActionButton.ScreenTip = CameraVSF;

            // The experiencing toggle starts with the not-active image. Its state changes go to
            // scripts_ToggleStateChanged.
            scripts = new ToggleButtonElement
            {
                Image = Icons.Script_ExpMode_NotActive,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                ScreenTip = ExperiencingScreenTip
            };
            scripts.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            scripts.ToggleStateChanged += scripts_ToggleStateChanged;

            view = new RibbonTab(Localization.View) { };
            // Two vertical button groups inside Display stack the toggles: axes above lights in
            // one column, and selection alone in the second.
            view.Items.AddRange(new RadItem[]
                             {
                                 UI.Helper.RibbonBarGroup(Localization.Display, new RadItem[] { UI.Helper.RibbonBarVButtonGroup(new RadItem[] { axes, lights }), 
                                                                                                UI.Helper.RibbonBarVButtonGroup(new RadItem[] { selection }) }),
                                 UI.Helper.RibbonBarGroup(Localization.Rendering, new RadItem[] { wireframe, flat, textured, realistic, antialiasing }),
                                 UI.Helper.RibbonBarGroup(Localization.Snapshot, new RadItem[] { snapshot }),
                                 UI.Helper.RibbonBarGroup(Localization.Experiencing, new RadItem[] { scripts })
                             });

            //RibbonTab3
            parentHooksVisible = new RadToggleButtonElement
            {
                Image = Icons.View_ParentHook_NotVisible,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                StretchVertically = false,
                ScreenTip = CameraCHV_not
            };
            parentHooksVisible.ToggleStateChanged += parentHooksVisible_ToggleStateChanged;

            childHooksVisible = new RadToggleButtonElement
            {
                Image = Icons.View_ChildHook_NotVisible,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                StretchVertically = false,
                ScreenTip = CameraPHV_not
            };
            childHooksVisible.ToggleStateChanged += childHooksVisible_ToggleStateChanged;

            hotSpotsVisible = new RadToggleButtonElement
            {
                Image = Icons.View_HotSpot_NotVisible,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                StretchVertically = false,
                ScreenTip = CameraHSPV_not
            };
            hotSpotsVisible.ToggleStateChanged += hotSpotsVisible_ToggleStateChanged;

            hotSegmentsVisible = new RadToggleButtonElement
            {
                Image = Icons.View_HotSegment_NotVisible,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                StretchVertically = false,
                ScreenTip = CameraHSEV_not
            };
            hotSegmentsVisible.ToggleStateChanged += hotSegmentsVisible_ToggleStateChanged;
            
            // The hook items carry a Creation value as their Tag. Child and parent
            // buttons use the same Creation values and are told apart only by their handler,
            // childHooks_Click or parentHooks_Click.
            childHooksLeft = UI.Helper.SplitButtonElement(childHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ChildHook_LeftMiddle,Tag = Creation.Left, Text = Localization.Left,
                                                                        ScreenTip=CameraCHLM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_LeftTop,Tag = Creation.LeftTop, Text = Localization.Left_top,
                                                                         ScreenTip=CameraCHLT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_LeftBottom,Tag = Creation.LeftBottom, Text = Localization.Left_bottom,
                                                                         ScreenTip=CameraCHLB}
                                                                        });
            childHooksLeft.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            childHooksLeft.ActionButton.ScreenTip = CameraCHLM;

            childHooksFront = UI.Helper.SplitButtonElement(childHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ChildHook_FrontMiddle,Tag = Creation.Front, Text = Localization.Front,
                                                                        ScreenTip=CameraCHFM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_FrontTop,Tag = Creation.FrontTop, Text = Localization.Front_top,
                                                                         ScreenTip=CameraCHFT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_FrontBottom,Tag = Creation.FrontBottom, Text = Localization.Front_bottom,
                                                                         ScreenTip=CameraCHFB}
                                                                        });
            childHooksFront.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            childHooksFront.ActionButton.ScreenTip = CameraCHFM;

            childHooksRight = UI.Helper.SplitButtonElement(childHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ChildHook_RightMiddle,Tag = Creation.Right, Text = Localization.Right,
                                                                        ScreenTip=CameraCHRM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_RightTop,Tag = Creation.RightTop, Text = Localization.Right_top,
                                                                         ScreenTip=CameraCHRT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_RightBottom,Tag = Creation.RightBottom, Text = Localization.Right_bottom,
                                                                         ScreenTip=CameraCHRB}
                                                                        });
            childHooksRight.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            childHooksRight.ActionButton.ScreenTip = CameraCHRM;

            childHooksBack = UI.Helper.SplitButtonElement(childHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ChildHook_BackMiddle,Tag = Creation.Back, Text = Localization.Back,
                                                                        ScreenTip=CameraCHBM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_BackTop,Tag = Creation.BackTop, Text = Localization.Back_top,
                                                                         ScreenTip=CameraCHBT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_BackBottom,Tag = Creation.BackBottom, Text = Localization.Back_bottom,
                                                                         ScreenTip=CameraCHBB}
                                                                        });
            childHooksBack.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            childHooksBack.ActionButton.ScreenTip = CameraCHBM;

            // In the child top/bottom button, Bottom is listed first and its tip sits on the
            // action button. The parent version below lists Top first instead.
            childHooksTopBottom = UI.Helper.SplitButtonElement(childHooks_Click, new[] {new RadMenuItem {Image=Icons.Assembly_ChildHook_Bottom, Tag = Creation.Bottom, Text = Localization.Bottom,
                                                                        ScreenTip=CameraCHB},
                                                                         new RadMenuItem { Image=Icons.Assembly_ChildHook_Top,Tag = Creation.Top, Text = Localization.Top,
                                                                         ScreenTip=CameraCHT}
                                                                        });
            childHooksTopBottom.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            childHooksTopBottom.ActionButton.ScreenTip = CameraCHB;

            parentHooksLeft = UI.Helper.SplitButtonElement(parentHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ParentHook_LeftMiddle,Tag = Creation.Left, Text = Localization.Left,
                                                                        ScreenTip=CameraPRLM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_LeftTop,Tag = Creation.LeftTop, Text = Localization.Left_top,
                                                                         ScreenTip=CameraPRLT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_LeftBottom,Tag = Creation.LeftBottom, Text = Localization.Left_bottom,
                                                                         ScreenTip=CameraPRLB}
                                                                        });
            parentHooksLeft.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            parentHooksLeft.ActionButton.ScreenTip = CameraPRLM;

            parentHooksFront = UI.Helper.SplitButtonElement(parentHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ParentHook_FrontMiddle,Tag = Creation.Front, Text = Localization.Front,
                                                                        ScreenTip=CameraPRFM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_FrontTop,Tag = Creation.FrontTop, Text = Localization.Front_top,
                                                                         ScreenTip=CameraPRFT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_FrontBottom,Tag = Creation.FrontBottom, Text = Localization.Front_bottom,
                                                                         ScreenTip=CameraPRFB}
                                                                        });
            parentHooksFront.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            parentHooksFront.ActionButton.ScreenTip = CameraPRFM;


            parentHooksRight = UI.Helper.SplitButtonElement(parentHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ParentHook_RightMiddle,Tag = Creation.Right, Text = Localization.Right,
                                                                        ScreenTip=CameraPRRM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_RightTop,Tag = Creation.RightTop, Text = Localization.Right_top,
                                                                         ScreenTip=CameraPRRT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_RightBottom,Tag = Creation.RightBottom, Text = Localization.Right_bottom,
                                                                         ScreenTip=CameraPRRB}
                                                                        });
            parentHooksRight.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            parentHooksRight.ActionButton.ScreenTip = CameraPRRM;


            parentHooksBack = UI.Helper.SplitButtonElement(parentHooks_Click, new[] {new RadMenuItem { Image=Icons.Assembly_ParentHook_BackMiddle,Tag = Creation.Back, Text = Localization.Back,
                                                                        ScreenTip=CameraPRBM},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_BackTop,Tag = Creation.BackTop, Text = Localization.Back_top,
                                                                         ScreenTip=CameraPRBT},
                                                                         new RadMenuItem { Image=Icons.Assembly_ParentHook_BackBottom,Tag = Creation.BackBottom, Text = Localization.Back_bottom,
                                                                         ScreenTip=CameraPRBB}
                                                                        });
            parentHooksBack.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            parentHooksBack.ActionButton.ScreenTip = CameraPRBM;

            // Top comes first here, and the action tip is CameraPRT to match. Swapping the order
            // needs the tip swapped as well.
            parentHooksTopBottom = UI.Helper.SplitButtonElement(parentHooks_Click, new[] { new RadMenuItem { Image = Icons.Assembly_ParentHook_Top, Tag = Creation.Top, Text = Localization.Top,
                                                                        ScreenTip=CameraPRT},
                                                                        new RadMenuItem { Image=Icons.Assembly_ParentHook_Bottom,Tag = Creation.Bottom, Text = Localization.Bottom,
                                                                        ScreenTip=CameraPRB}
                                                                        });
            parentHooksTopBottom.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            parentHooksTopBottom.ActionButton.ScreenTip = CameraPRT;

            // Hot spots 4x and 8x use the same Creation tags, including All. Only the handler,
            // hotSpots4_Click or hotSpots8_Click, separates the two counts.
            hotSpots4 = UI.Helper.SplitButtonElement(hotSpots4_Click, new[] {new RadMenuItem { Image=Icons.Assembly_HotSpots_All4x,Tag = Creation.All, Text = Localization.All,
                                                                        ScreenTip=CameraHS4A},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Top4x,Tag = Creation.Top, Text =Localization.Top,
                                                                        ScreenTip=CameraHS4T},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Bottom4x,Tag = Creation.Bottom, Text = Localization.Bottom,
                                                                        ScreenTip=CameraHS4U},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Front4x,Tag = Creation.Front, Text = Localization.Front,
                                                                        ScreenTip=CameraHS4F},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Back4x,Tag = Creation.Back, Text = Localization.Back,
                                                                        ScreenTip=CameraHS4B},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Left4x,Tag = Creation.Left, Text = Localization.Left,
                                                                        ScreenTip=CameraHS4L},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Right4x,Tag = Creation.Right, Text = Localization.Right,
                                                                        ScreenTip=CameraHS4R}});
            hotSpots4.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            hotSpots4.ActionButton.ScreenTip = CameraHS4A;

            hotSpots8 = UI.Helper.SplitButtonElement(hotSpots8_Click, new[] {new RadMenuItem { Image=Icons.Assembly_HotSpots_All8x,Tag = Creation.All, Text = Localization.All,
                                                                        ScreenTip=CameraHS8A},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Top8x,Tag = Creation.Top, Text = Localization.Top,
                                                                        ScreenTip=CameraHS8T},
                                                                         new RadMenuItem {Image=Icons.Assembly_HotSpots_Bottom8x, Tag = Creation.Bottom, Text =Localization.Bottom,
                                                                        ScreenTip=CameraHS8U},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Front8x,Tag = Creation.Front, Text = Localization.Front,
                                                                        ScreenTip=CameraHS8F},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Back8x,Tag = Creation.Back, Text = Localization.Back,
                                                                        ScreenTip=CameraHS8B},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Left8x,Tag = Creation.Left, Text = Localization.Left,
                                                                        ScreenTip=CameraHS8L},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSpots_Right8x,Tag = Creation.Right, Text = Localization.Right,
                                                                        ScreenTip=CameraHS8R}});
            hotSpots8.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            hotSpots8.ActionButton.ScreenTip = CameraHS8A;

            // Each hot-segment Tag is an int array of corner indices read in pairs, one pair per
            // segment. The indices run from 0 to 7. Going by the item names, 0 and 1 are the front
            // top corners, 2 and 3 the front bottom ones, 4 and 5 the back top ones, and 6 and 7
            // the back bottom ones.
            hotSegmentsFrontBack = UI.Helper.SplitButtonElement(hotSegments_Click, new[] {new RadMenuItem { Image=Icons.Assembly_HotSegment_FrontBottom,Tag = new[]{2,3}, Text = Localization.Front_bottom,
                                                                        ScreenTip=CameraSFB},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_FrontTop,Tag = new[]{0,1}, Text = Localization.Front_top,
                                                                        ScreenTip=CameraSFT},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_BackBottom,Tag = new[]{6,7}, Text =Localization.Back_bottom,
                                                                        ScreenTip=CameraSBB},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_BackTop,Tag = new[]{4,5}, Text = Localization.Back_top,
                                                                        ScreenTip=CameraSBT}
                                                                        });
            hotSegmentsFrontBack.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            hotSegmentsFrontBack.ActionButton.ScreenTip = CameraSFB;

            // The left and right edges connect front corners to back ones. For example, Right
            // bottom {3,7} joins front corner 3 to back corner 7.
            hotSegmentsLeftRight = UI.Helper.SplitButtonElement(hotSegments_Click, new[] {new RadMenuItem { Image=Icons.Assembly_HotSegment_RightBottom,Tag = new[]{3,7}, Text = Localization.Right_bottom,
                                                                        ScreenTip=CameraSRB},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_RightTop,Tag = new[]{4,0}, Text = Localization.Right_top,
                                                                        ScreenTip=CameraSRT},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_LeftBottom,Tag = new[]{2,6}, Text =Localization.Left_bottom,
                                                                        ScreenTip=CameraSLB},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_LeftTop,Tag = new[]{5,1}, Text = Localization.Left_top,
                                                                        ScreenTip=CameraSLT}
                                                                        });
            hotSegmentsLeftRight.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            hotSegmentsLeftRight.ActionButton.ScreenTip = CameraSRB;

            // The vertical edges join a top corner to a bottom corner on the same face. For
            // example, Front left {1,2} and Back right {7,4}.
            hotSegmentsVertical = UI.Helper.SplitButtonElement(hotSegments_Click, new[] {new RadMenuItem { Image=Icons.Assembly_HotSegment_FrontLeft,Tag = new[]{1,2}, Text = Localization.Front_left,
                                                                        ScreenTip=CameraSFL},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_FrontRight,Tag = new[]{3,0}, Text = Localization.Front_right,
                                                                        ScreenTip=CameraSFR},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_BackLeft,Tag = new[]{5,6}, Text =Localization.Back_left,
                                                                        ScreenTip=CameraSBL},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_BackRight,Tag = new[]{7,4}, Text = Localization.Back_right,
                                                                        ScreenTip=CameraSBR}
                                                                        });
            hotSegmentsVertical.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            hotSegmentsVertical.ActionButton.ScreenTip = CameraSFL;

            // Each face item lists four segments that close a loop. For example, Front
            // {0,1,1,2,2,3,3,0} is the segments 0-1, 1-2, 2-3 and 3-0, which is eight ints. The
            // arrays must keep an even length for the pairs to line up.
            hotSegments4 = UI.Helper.SplitButtonElement(hotSegments_Click, new[] {new RadMenuItem { Image=Icons.Assembly_HotSegment_Front4x,Tag = new[]{0,1,1,2,2,3,3,0}, Text = Localization.Front,
                                                                        ScreenTip=CameraFRONT},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_Top4x,Tag = new[]{0,1,1,5,5,4,4,0}, Text = Localization.Top,
                                                                        ScreenTip=CameraTOP},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_Bottom4x,Tag = new[]{2,3,3,7,7,6,6,2}, Text = Localization.Bottom,
                                                                        ScreenTip=CameraBOTTOM},
                                                                         new RadMenuItem { Image=Icons.Assembly_HotSegment_Back4x,Tag = new[]{4,5,5,6,6,7,7,4}, Text =Localization.Back,
                                                                        ScreenTip=CameraBACK}
                                                                        });
            hotSegments4.ButtonSeparator.Visibility = ElementVisibility.Collapsed;
            hotSegments4.ActionButton.ScreenTip = CameraFRONT;

            assembly = new RibbonTab { Text = Localization.Assembly };
            // In the assembly Display group, child hooks are stacked above hot spots, and parent
            // hooks above hot segments.
            assembly.Items.AddRange(new RadItem[]
                             {
                                 UI.Helper.RibbonBarGroup(Localization.Display, new RadItem[] { UI.Helper.RibbonBarVButtonGroup(new RadItem[] { childHooksVisible, hotSpotsVisible }),
                                                                                                UI.Helper.RibbonBarVButtonGroup(new RadItem[] { parentHooksVisible, hotSegmentsVisible}) }),
                                 UI.Helper.RibbonBarGroup(Localization.Child_hooks, new RadItem[] { childHooksLeft, childHooksFront, childHooksRight, childHooksBack,childHooksTopBottom }),
                                 UI.Helper.RibbonBarGroup(Localization.Parent_hooks, new RadItem[] { parentHooksLeft, parentHooksFront, parentHooksRight, parentHooksBack, parentHooksTopBottom }),
                                 UI.Helper.RibbonBarGroup(Localization.Hot_spots, new RadItem[] { hotSpots4, hotSpots8}),
                                 UI.Helper.RibbonBarGroup(Localization.Hot_segments, new RadItem[] { hotSegmentsFrontBack, hotSegmentsLeftRight, hotSegmentsVertical, hotSegments4 })
                             });

        

            // The order in this array is the order of the ribbon tabs: Tools, View, Assembly.
            CommandTabs.AddRange(new RibbonTab[] { tools, view, assembly });
            // The Tracker singleton now holds a reference to this ribbon through tracker_Changed,
            // for as long as the handler stays attached.
            Tracker.Instance.Changed += tracker_Changed;

            // The timer ticks once per second, since the interval is 1000 ms. It is not started
            // here, so timer_Tick runs only after something else enables it.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += timer_Tick;
         
            exitFlag = true;
            // Hiding the expand button means the user cannot collapse the ribbon with it.
            ExpandButton.Visibility=ElementVisibility.Collapsed;
            // DisableContents runs last, after every tab and group has been added, so that it
            // reaches all the items built above.
            DisableContents();
        }
    }
}
