/*
 * Ribbon handlers that turn toggle and menu clicks into settings on the active model's view,
 * renderer, snapshot and hook or hot-spot lists, then update each button's image and screen tip to
 * match. Display toggles store their last state in slots of LastDisplayState. Shading and
 * antialiasing choices are kept in LastShadingMode and LastAntialiasingMode. Split-button menu
 * handlers share one pattern: do the action, make the clicked item the button's default, and copy
 * its screen tip onto the action button. The scripts toggle switches experience mode and, when it
 * is turned off, restores and highlights the tool held in LastToolSelected. DisableContents turns
 * ribbon items off.
 */
using System.Drawing;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using System;
using JallaLin.UI;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Linq;
using Telerik.WinControls;

namespace JallaLin
{
	partial class RibbonBar : RadRibbonBar
	{
		void Resources_homepage_Click(object sender, EventArgs e)
		{
			// Passes Localization.product_page straight to Process.Start, so the operating system
			// shell chooses how to open it.
			Process.Start(Localization.product_page);
		}

        void axes_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // Needs an active model: Model.Active is used without a null check, so model.View
            // throws when no model is active. The other display toggles below work the same way.
            Model model = Model.Active;

            if (e.ToggleState == ToggleState.On)
            {
                model.View.AxesStyle = AxesStyle.Reference;
                axes.Image = Icons.View_AxesVisible;
                axes.ScreenTip = CameraANV;
            }
            else
            {
                model.View.AxesStyle = AxesStyle.None;
                axes.Image = Icons.View_AxesNotVisible;
                axes.ScreenTip = CameraANV_not;
            }

			// LastDisplayState slots are fixed per toggle: 0 axes, 1 selection, 2 lights, 3 parent
			// hooks, 4 child hooks, 5 hot spots, 6 hot segments.
			LastDisplayState[0] = e.ToggleState;
        }

		void selection_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Model model = Model.Active;

			if(e.ToggleState == ToggleState.On)
			{
				model.View.SelectionStyle = SelectionStyle.Highlight;
				selection.Image = Icons.View_SelectionStyleShadows;
                selection.ScreenTip = CameraSSS;
			}
			else
			{
				model.View.SelectionStyle = SelectionStyle.None;
				selection.Image = Icons.View_SelectionStyleNone;
                selection.ScreenTip = CameraSSS_not;
			}

			LastDisplayState[1] = e.ToggleState;
		}

		void lights_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Model model = Model.Active;

			if(e.ToggleState == ToggleState.On)
			{
				model.View.LightsVisible = true;
				lights.Image = Icons.View_LightVisible;
                lights.ScreenTip = CameraLNV;
			}
			else
			{
				model.View.LightsVisible = false;
				lights.Image = Icons.View_LightNotVisible;
                lights.ScreenTip = CameraLNV_not;
			}

			LastDisplayState[2] = e.ToggleState;
		}

        void shading_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            ToggleButtonElement source = sender as ToggleButtonElement;
            // Four buttons share this handler, and each button's Tag holds its ShadingMode, so the
            // Tag must be set and of that type or the cast throws.
            ShadingMode mode = (ShadingMode) source.Tag;

            // Only an On event changes the renderer. An Off event still runs the resync below.
            if(e.ToggleState == ToggleState.On)
            {
                Model.Active.Renderer.Shading = mode;
            }

            // The four buttons are set from the sender's mode, so exactly one is on, like a radio
            // group. Example: clicking flat sets flat On and wireframe, textured and realistic
            // Off. Because mode always comes from the sender, clicking a button that is already on
            // sets it back On, so it cannot be switched off directly.
            wireframe.QuietToggleState = (mode == ShadingMode.Wireframe) ? ToggleState.On : ToggleState.Off;
            flat.QuietToggleState = (mode == ShadingMode.Flat) ? ToggleState.On : ToggleState.Off;
            textured.QuietToggleState = (mode == ShadingMode.Textured) ? ToggleState.On : ToggleState.Off;
            realistic.QuietToggleState = (mode == ShadingMode.Realistic) ? ToggleState.On : ToggleState.Off;
            LastShadingMode = mode;
        }

        void antialiasing_Click(object sender, EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;
            // Each antialiasing menu item belongs to a split button. The as-casts give null if
            // sender or owner is another type, and the next line would then throw.
            RadSplitButtonElement element = item.Owner as RadSplitButtonElement;
            // Making the clicked item the default lets the split button's action part repeat this
            // choice.
            element.DefaultItem = item;
            // The item's Tag carries its AntialiasingMode. The same value is kept in
            // LastAntialiasingMode.
            Model.Active.Renderer.Antialiasing = (AntialiasingMode) item.Tag;
            LastAntialiasingMode = (AntialiasingMode)item.Tag;
            element.ActionButton.ScreenTip = item.ScreenTip;
        }

        void snapshot_Click(object sender, EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;
            RadSplitButtonElement element = item.Owner as RadSplitButtonElement;
            element.DefaultItem = item;
            element.ActionButton.ScreenTip = item.ScreenTip;

			// The item's Tag is a bool. True asks for a file through a save dialog, and false
			// renders to the clipboard.
			if((bool) item.Tag)
			{
				FileDialog select = new SaveFileDialog();
				select.Filter = "JPEG (.jpg)|*.jpg|CompuServe Graphics Interchange (.gif)|*.gif|Portable Network Graphics (.png)|*.png|Tagged Image File Format (.tif)|*.tif|Windows Bitmap (.bmp)|*.bmp";
				select.FilterIndex = 0;

				// Starts in the stored path when it is non-empty and still exists, and otherwise
				// in OptionsForm.directoryinput_text. Example: a stored folder that has since been
				// deleted falls back to the options value.
				select.InitialDirectory = Designer.Instance.PriberixSettings.Path != String.Empty ?
					Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;

				if(select.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// The chosen folder is stored before rendering, so it is kept as the next
						// start folder even when RenderToPath throws.
						Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(select.FileName);
						Model.Active.Snapshot.RenderToPath(select.FileName);
					}
					catch
					{
						// Any exception from storing the path or rendering ends the handler
						// quietly, with no message shown.
						return;
					}
				}
			}
			else
			{
				Model.Active.Snapshot.RenderToClipBoard();
			}
        }

		void scripts_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			// exp is true when experience mode is being switched on.
			Boolean exp = e.ToggleState == ToggleState.On;

			// Without an active model nothing happens: the tool state, button image and status
			// text all stay as they were.
			if(Model.Active != null)
			{
				Model.Active.ToolsPreferences.Experiencing = exp;
				// Status strip label text mirrors the mode.
				StatusStrip.Instance.ExperienceMode.Text = exp ? "EXP: ON" : "EXP: OFF";

				if(!exp)
				{
					scripts.Image = Icons.Script_ExpMode_NotActive;
	                // Restores the tool that was current before experience mode. With none
	                // recorded, the tool is set through the model's generic Call with a null
	                // argument.
	                if (LastToolSelected != null) 
	                {
	                    Model.Active.Tool.Current = (Tools)LastToolSelected;
	                }
	                else
	                {
	                    Model.Active.Call("Tool", "SetCurrent", null);                       
	                }
	                
					// Leaving experience mode clears any current instance.
					if(Model.Active.Instances.Current != null)
						Model.Active.Instances.Current = null;
	                
					// Clears the local back colour and gradient percentage on all eight tool split
					// buttons, removing the orange highlight set further down. Only the restored
					// tool's button is highlighted again afterwards.
					orbit.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                orbit.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                rotate.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                rotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                horizontalMove.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                horizontalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                verticalMove.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                verticalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                zoom.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                zoom.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                instanceRotate.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                instanceRotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                instanceMove.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                instanceMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
	                instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);
	                
					// instanceSize is turned off first. If it owns the restored tool, it is turned
					// back on and the method returns before the split-button search. Its Tag must
					// be non-null, since Equals is called on it.
					instanceSize.ToggleState = ToggleState.Off;

					if(instanceSize.Tag.Equals(LastToolSelected))
					{
						instanceSize.ToggleState = ToggleState.On;
						return;
					}

	                // Searches the split buttons in a fixed order: orbit, rotate, horizontalMove,
	                // verticalMove, zoom, instanceRotate, instanceMove, instancePlaneMove. The
	                // first item whose Tag equals LastToolSelected wins and the method returns, so
	                // at most one button is highlighted. If nothing matches, none is. Every item
	                // Tag visited must be non-null.
	                for (int i = 0; i < orbit.Items.Count; i++)
	                {
	                    if (orbit.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)orbit.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        // Orange fill with a linear gradient marks the action button of the
	                        // active tool. The item also becomes the default, so the button shows
	                        // that tool.
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                // Same match-and-highlight steps as the orbit loop, repeated for each later
	                // button in the search order.
	                for (int i = 0; i < rotate.Items.Count; i++)
	                {
	                    if (rotate.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)rotate.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                for (int i = 0; i < horizontalMove.Items.Count; i++)
	                {
	                    if (horizontalMove.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)horizontalMove.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                for (int i = 0; i < verticalMove.Items.Count; i++)
	                {
	                    if (verticalMove.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)verticalMove.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                for (int i = 0; i < zoom.Items.Count; i++)
	                {
	                    if (zoom.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)zoom.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                for (int i = 0; i < instanceRotate.Items.Count; i++)
	                {
	                    if (instanceRotate.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)instanceRotate.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                for (int i = 0; i < instanceMove.Items.Count; i++)
	                {
	                    if (instanceMove.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)instanceMove.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
	                for (int i = 0; i < instancePlaneMove.Items.Count; i++)
	                {
	                    if (instancePlaneMove.Items[i].Tag.Equals(LastToolSelected))
	                    {
	                        RadMenuItem _item = (RadMenuItem)instancePlaneMove.Items[i];
	                        RadSplitButtonElement _element = (RadSplitButtonElement)_item.Owner;
	                        _element.DefaultItem = _item;
	                        _element.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
	                        _element.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;
	                        _element.ActionButton.ScreenTip = _item.ScreenTip;

	                        return;
	                    }
	                }
				}else
				{
	                // Entering experience mode copies the current selection into LastTool and only
	                // swaps the image. No tool or highlight state is touched.
	                LastTool = LastToolSelected;
					scripts.Image = Icons.Script_ExpMode;
				}
			}
		}

		void parentHooksVisible_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			// Same pattern as the other display toggles: set the view flag, swap image and screen
			// tip, store the state.
			Model model = Model.Active;

			if(e.ToggleState == ToggleState.On)
			{
				model.View.ParentHooksVisible = true;
				parentHooksVisible.Image = Icons.View_ParentHook_Visible;
                parentHooksVisible.ScreenTip = CameraCHV;
			}
			else
			{
				model.View.ParentHooksVisible = false;
				parentHooksVisible.Image = Icons.View_ParentHook_NotVisible;
                parentHooksVisible.ScreenTip = CameraCHV_not;
			}

			// Slot 3 holds the parent hooks toggle.
			LastDisplayState[3] = e.ToggleState;
		}

		void childHooksVisible_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Model model = Model.Active;

			if(e.ToggleState == ToggleState.On)
			{
				model.View.ChildHooksVisible = true;
				childHooksVisible.Image = Icons.View_ChildHook_Visible;
                childHooksVisible.ScreenTip = CameraPHV;
			}
			else
			{
				model.View.ChildHooksVisible = false;
				childHooksVisible.Image = Icons.View_ChildHook_NotVisible;
                childHooksVisible.ScreenTip = CameraPHV_not;
			}

			// Slot 4 holds the child hooks toggle.
			LastDisplayState[4] = e.ToggleState;
		}

		void hotSpotsVisible_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Model model = Model.Active;

			if(e.ToggleState == ToggleState.On)
			{
				model.View.HotSpotsVisible = true;
				hotSpotsVisible.Image = Icons.View_HotSpot_Visible;
                hotSpotsVisible.ScreenTip = CameraHSPV;
			}
			else
			{
				model.View.HotSpotsVisible = false;
				hotSpotsVisible.Image = Icons.View_HotSpot_NotVisible;
                hotSpotsVisible.ScreenTip = CameraHSPV_not;
			}

			// Slot 5 holds the hot spots toggle.
			LastDisplayState[5] = e.ToggleState;
		}

		void hotSegmentsVisible_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Model model = Model.Active;

			if(e.ToggleState == ToggleState.On)
			{
				model.View.HotSegmentsVisible = true;
				hotSegmentsVisible.Image = Icons.View_HotSegment_Visible;
                hotSegmentsVisible.ScreenTip = CameraHSEV;
			}
			else
			{
				model.View.HotSegmentsVisible = false;
				hotSegmentsVisible.Image = Icons.View_HotSegment_NotVisible;
                hotSegmentsVisible.ScreenTip = CameraHSEV_not;
			}

			// Slot 6 holds the hot segments toggle.
			LastDisplayState[6] = e.ToggleState;
		}

		void parentHooks_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			RadSplitButtonElement element = item.Owner as RadSplitButtonElement;

			ParentHookList parenthooks = Model.Active.ParentHooks;
			// The item's Tag is the Creation value passed to Create. The new hook is then handed
			// to Tracker.Instance together with its list.
			ParentHook new_hook = parenthooks.Create((Creation) item.Tag);
			Tracker.Instance.RecordObjectAdd<ParentHook>(parenthooks, new_hook);

			// The default item and screen tip change only after creation succeeds, because an
			// exception from Create or the tracker skips these lines.
			element.DefaultItem = item;
			element.ActionButton.ScreenTip = item.ScreenTip;
		}

		void childHooks_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			RadSplitButtonElement element = item.Owner as RadSplitButtonElement;

			ChildHookList childhooks = Model.Active.ChildHooks;
			// Same steps as parentHooks_Click, applied to the model's child hook list.
			ChildHook new_hook = childhooks.Create((Creation) item.Tag);
			Tracker.Instance.RecordObjectAdd<ChildHook>(childhooks, new_hook);

			element.DefaultItem = item;
			element.ActionButton.ScreenTip = item.ScreenTip;
		}

		void hotSpots4_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			RadSplitButtonElement element = item.Owner as RadSplitButtonElement;

			HotSpotList hotspots = Model.Active.HotSpots;
			HotSpot[] spots;

			// Any single Creation value makes one Create4 call. Creation.All instead combines a
			// Bottom and a Top call.
			if((Creation) item.Tag != Creation.All)
			{
				spots = hotspots.Create4((Creation) item.Tag);
			}
			else
			{
				HotSpot[] n1 = hotspots.Create4(Creation.Bottom);
				HotSpot[] n2 = hotspots.Create4(Creation.Top);
				// Eight slots: 4 from Bottom and 4 from Top. Each Create4 result must hold at
				// least four spots, or the copy below throws.
				spots = new HotSpot[8];

				// Bottom spots fill indices 0–3 and Top spots fill 4–7, so a single tracker call
				// records all eight.
				for(Int32 i = 0; i < 4; i++)
					spots[i] = n1[i];

				for(Int32 i = 4; i < 8; i++)
					spots[i] = n2[i-4];
			}

			Tracker.Instance.RecordObjectAdd<HotSpot>(hotspots, spots);

			element.DefaultItem = item;
			element.ActionButton.ScreenTip = item.ScreenTip;
		}

		void hotSpots8_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			RadSplitButtonElement element = item.Owner as RadSplitButtonElement;

			HotSpotList hotspots = Model.Active.HotSpots;
			HotSpot[] spots;

			if((Creation) item.Tag != Creation.All)
			{
				spots = hotspots.Create8((Creation) item.Tag);
			}
			else
			{
				// Creation.All calls Create8 for all four sides. Bottom and Top must return at
				// least 8 spots each, and Left and Right at least 8 each, since index 7 is read.
				HotSpot[] n1 = hotspots.Create8(Creation.Bottom);
				HotSpot[] n2 = hotspots.Create8(Creation.Top);
				HotSpot[] n3 = hotspots.Create8(Creation.Left);
				HotSpot[] n4 = hotspots.Create8(Creation.Right);
				// 20 = 8 Bottom + 8 Top + 2 from Left + 2 from Right.
				spots = new HotSpot[20];

				for(Int32 i = 0; i < 8; i++)
					spots[i] = n1[i];

				for(Int32 i = 8; i < 16; i++)
					spots[i] = n2[i-8];

				// Only elements 3 and 7 of the Left and Right results are placed in spots, so the
				// tracker call receives exactly these four from those two sides.
				spots[16] = n3[3];
				spots[17] = n3[7];
				spots[18] = n4[3];
				spots[19] = n4[7];
			}

			// The whole array is recorded in one call, whether it came from one Create8 call or
			// the combined build above.
			Tracker.Instance.RecordObjectAdd<HotSpot>(hotspots, spots);

			element.DefaultItem = item;
			element.ActionButton.ScreenTip = item.ScreenTip;
		}

		void hotSegments_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			RadSplitButtonElement element = item.Owner as RadSplitButtonElement;

			HotSegmentList hotsegments = Model.Active.HotSegments;
			// The item's Tag is an Int32 array passed to Create, and every segment in the returned
			// array is recorded in one tracker call.
			HotSegment[] new_segment = hotsegments.Create((Int32[]) item.Tag);
			Tracker.Instance.RecordObjectAdd<HotSegment>(hotsegments, new_segment);

			element.DefaultItem = item;
			element.ActionButton.ScreenTip = item.ScreenTip;
		}

		void optionsButton_Click(object sender, EventArgs e)
		{
			// The options form is a shared instance. Its owner is set to the designer before the
			// modeless Show.
			OptionsForm.Instance.Owner = Designer.Instance;
			OptionsForm.Instance.Show();
		}

		void DisableContents()
		{
			// Disables every item in every tab of CommandTabs. add, save and saveAs are then
			// disabled by name. Nothing here re-enables them.
			foreach(RibbonTab ribbontab in CommandTabs)
			{
				foreach(RadItem item in ribbontab.Items)
				{
					item.Enabled = false;
				}
			}

			add.Enabled = false;
			save.Enabled = false;
			saveAs.Enabled = false;
		}
	}
}
