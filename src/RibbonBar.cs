/*
 * Holds the state and control fields of a Telerik ribbon bar, declared as a partial class. The
 * fields cover the application menu, the quick access buttons, the tabs, the camera and instance
 * tools, the view toggles and the screen tips attached to them. A few public fields record what
 * was last chosen, such as the shading mode and tool, so other code can read or restore them. The
 * readonly controls can only be assigned while the ribbon is being constructed, so each element
 * object stays fixed for the ribbon's lifetime.
 */
namespace JallaLin
{
   using System.Windows.Forms;

   using Telerik.WinControls.UI;
   
   using JallaLin.UI;

   internal partial class RibbonBar : RadRibbonBar
   {
      /// <summary>
      /// Both flags start as false and are public fields, so any code holding the ribbon can read
      /// or change them.
      /// </summary>
      public bool added = false, exitFlag = false;
      /// <summary>
      /// Starts as ShadingMode.Wireframe and is public, so code outside the ribbon can read or
      /// overwrite the remembered shading mode.
      /// </summary>
      public ShadingMode LastShadingMode = ShadingMode.Wireframe;
      /// <summary>
      /// Unlike LastShadingMode, this remembered mode is private and starts at AA8xSamples.
      /// </summary>
      private AntialiasingMode LastAntialiasingMode = AntialiasingMode.AA8xSamples;
      /// <summary>
      /// Typed as object, so these can hold any kind of element or value without a cast at
      /// assignment.
      /// </summary>
      public object LastToolSelected, LastTool;
      
      /// <summary>
      /// Application menu entries; being readonly, the same item objects stay in place after
      /// construction.
      /// </summary>
      private readonly RadMenuItem new_, open, add, save, saveAs, saveAsModel, saveAsObject, Resources_about, Resources_GettingStarted, Resources_license, Resources_homepage, Resources_activation, Resources_deactivation, Resources_group, help;
      
      /// <summary>
      /// Undo and redo are split buttons rather than plain buttons, so each has a main action plus
      /// a drop-down part.
      /// </summary>
      private readonly RadSplitButtonElement undo, redo;
      
      private readonly RadButtonElement Quicknew, Quickopen, Quickadd, Quicksave, QuicksaveAsModel, QuicksaveAsObject, QuickCheckUpdates;
      
      /// <summary>
      /// The only quick access button that is public, so code outside the ribbon can reach it.
      /// </summary>
      public readonly RadButtonElement QuickNotifyUpdatebutton;
      /// <summary>
      /// Public and not readonly, so it can be replaced at any time after construction.
      /// </summary>
      public WebUpdate web;

      private readonly RibbonTab tools, view, assembly;
      
      private readonly RadButtonElement defaultView, fitViewToScene;
      private readonly RadSplitButtonElement orbit, rotate, horizontalMove, verticalMove, zoom;
      private readonly RadButtonElement instanceCopy, instanceDelete;
      private readonly RadSplitButtonElement object_;
      private readonly RadButtonElement instanceObject;
      private readonly RadSplitButtonElement instanceRotate, instanceMove, instancePlaneMove;
      private readonly ToggleButtonElement instanceSize;

      /// <summary>
      /// These are RadToggleButtonElement, a different type from the ToggleButtonElement fields on
      /// the wireframe and instanceSize lines.
      /// </summary>
      private readonly RadToggleButtonElement axes, parentHooksVisible, childHooksVisible, hotSpotsVisible, hotSegmentsVisible;
      private readonly RadToggleButtonElement lights;
      private readonly RadToggleButtonElement selection;
      private readonly ToggleButtonElement wireframe, flat, textured, realistic, scripts;
      private readonly RadSplitButtonElement antialiasing, snapshot;
      private readonly RadSplitButtonElement hotSpots4, hotSpots8, hotSegmentsFrontBack, hotSegmentsLeftRight, hotSegmentsVertical, hotSegments4;
      private readonly RadSplitButtonElement childHooksLeft, childHooksFront, childHooksRight, childHooksBack, childHooksTopBottom,
                                             parentHooksLeft, parentHooksFront, parentHooksRight, parentHooksBack, parentHooksTopBottom;

      /// <summary>
      /// Several tips come in pairs whose second name ends in _not.
      /// </summary>
      private readonly RadOffice2007ScreenTipElement CameraDF, CameraFVTS, CameraCO, CameraCOC, CameraLA, CameraLR, CameraUD, CameraR, CameraHM, CameraM, CameraFW, CameraW, CameraF,
                                                     CameraMXZ, CameraMZ, CameraMX, CameraZ, CameraSP, CameraCC, CameraID, CameraID_not, CameraIC, CameraIC_not,
                                                     CameraOC, CameraORX, CameraORY, CameraORZ, CameraIA, CameraIA_not, CameraIR, CameraIVR, CameraIHR, CameraIAA, CameraIRAZ, CameraIRAX, CameraIRAY,
                                                     CameraIHM, CameraIDM, CameraIVM, CameraIMLZ, CameraIMLX, CameraIMLY, CameraIMXY, CameraIMXZ, CameraIS,
                                                     CameraANV, CameraANV_not, CameraSSS, CameraSSS_not, CameraLNV, CameraLNV_not, CameraWF, CameraFT, CameraTT, CameraRL,
                                                     CameraALA, CameraALON, CameraALOFF, CameraVSF, CameraVSC,ExperiencingScreenTip,
                                                     CameraPHV, CameraCHV, CameraHSPV, CameraHSEV, CameraPHV_not, CameraCHV_not, CameraHSPV_not, CameraHSEV_not,
                                                     CameraCHLM, CameraCHLT, CameraCHLB, CameraCHRM, CameraCHRT, CameraCHRB, CameraCHFM, CameraCHFT, CameraCHFB, CameraCHBM, CameraCHBT, CameraCHBB,
                                                     CameraCHB, CameraCHT,
                                                     CameraPRLM, CameraPRLT, CameraPRLB, CameraPRRM, CameraPRRT, CameraPRRB, CameraPRFM, CameraPRFT, CameraPRFB, CameraPRBM, CameraPRBT, CameraPRBB,
                                                     CameraPRB, CameraPRT,
                                                     CameraHS4A, CameraHS4T, CameraHS4U, CameraHS4F, CameraHS4B, CameraHS4L, CameraHS4R,
                                                     CameraHS8A, CameraHS8T, CameraHS8U, CameraHS8F, CameraHS8B, CameraHS8L, CameraHS8R,
                                                     CameraSFB, CameraSFT, CameraSBB, CameraSBT, CameraSRB, CameraSRT, CameraSLB, CameraSLT, CameraSFL, CameraSFR, CameraSBL, CameraSBR,
                                                     CameraFRONT, CameraBACK, CameraTOP, CameraBOTTOM,
                                                     QuickUndoScreenTip, QuickRedoScreenTip, QuicknewScreenTip, QuickopenScreenTip, QuickaddScreenTip, QuicksaveScreenTip,
                                                     QuicksaveAsModelScreenTip, QuicksaveAsObjectScreenTip, QuickCheckUpdatesScreenTip;

      /// <summary>
      /// A Windows Forms timer raises its Tick event on the UI thread, so its handlers can touch
      /// the ribbon controls directly.
      /// </summary>
      private readonly System.Windows.Forms.Timer timer;
   }
}
