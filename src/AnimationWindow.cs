/*
 * Builds the dockable animation tool window: transport and key-frame buttons, a record toggle,
 * editors for the current, first and last frame and frame rate, and a fixed-time-step check box,
 * all bound to the Animation of the opened model. model_Opened must run before any button or
 * editor handler, because they all dereference the animation field it sets. Each handler pushes
 * the user's change into the animation, reads the accepted value back and usually logs old and new
 * values through Tracker. UpdateContents then pulls the animation's state back into every control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using JallaLin.Resources;
using JallaLin.UI;

namespace JallaLin
{
    /// <summary>
    /// Tool window whose controls stay disabled until a model is opened and are disabled again when
    /// it closes.
    /// </summary>
    class AnimationWindow : CustomToolWindow
    {
        /// <summary>
        /// Set only by model_Opened; null before that, so any handler or UpdateContents call that
        /// runs earlier throws.
        /// </summary>
        private Animation animation;

        readonly RadButton stop;
        readonly RadButton FirstKey;
        readonly RadButton play;
        readonly RadButton LastKey;
        readonly RadButton NextKey;
        readonly RadButton PreviousKey;
        readonly RadButton DeleteKey;
        readonly RadToggleButton record;
        readonly TextLabel currentLabel;
        readonly IntegerEditBox current;
        readonly TextLabel firstLabel;
        readonly IntegerEditBox first;
        readonly TextLabel lastLabel;
        readonly IntegerEditBox last;
        readonly UI.CheckBox fixedTimeStep;
        readonly TextLabel frameRateLabel;
        readonly FloatEditBox frameRate;
        readonly TablePanel bottom;
        readonly TableLayoutPanel panel;
        readonly RadSeparator Divider;

        /// <summary>
        /// Shared window created once when the type is first used, with its docking name and
        /// localized caption preset; the constructor itself is still public.
        /// </summary>
        private static readonly AnimationWindow instance = new AnimationWindow
        {
            Name = "animation",
            Text = Localization.Animation
        };

        public AnimationWindow()
        {
            stop = new RadButton 
            { 
                Image = Icons.Animation_Stop,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            // Every button is wired once here; only play's Click is later detached and reattached
            // by UpdateContents.
            stop.Click += new EventHandler(this.stop_Click);

            FirstKey = new RadButton 
            { 
                Image = Icons.Animation_FirstKeyFrame,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            FirstKey.Click += new EventHandler(this.FirstKey_Click);

            play = new RadButton 
            { 
                Image = Icons.Animation_Play,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            play.Click += new EventHandler(this.play_Click);

            LastKey = new RadButton 
            { 
                Image = Icons.Animation_LastKeyFrame,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            LastKey.Click += new EventHandler(this.LastKey_Click);

            NextKey = new RadButton
            {
                Image = Icons.Animation_NextKeyFrame,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            NextKey.Click += new EventHandler(this.NextKey_Click);

            PreviousKey = new RadButton
            {
                Image = Icons.Animation_PreviousKeyFrame,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            PreviousKey.Click += new EventHandler(this.PreviousKey_Click);

            DeleteKey = new RadButton
            {
                Image = Icons.Animation_CancelKeyFrame,
                Size = new Size(38, 38),
                ThemeName = "Priberix"
            };
            DeleteKey.Click += new EventHandler(this.DeleteKey_Click);

            record = new RadToggleButton 
            { 
                Image = Icons.Animation_Rec,
                Size = new Size(38, 38),
                ThemeName = "Priberix",
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter
            };
            record.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.record_ToggleStateChanged);
       
            // The three integer editors and the frame-rate editor share a 90 pixel width and right
            // anchoring so they line up in the grid's right-hand columns.
            current = new IntegerEditBox();
            current.Width = 90;
            current.Anchor = AnchorStyles.Right;
            current.ValueChanged += new EventHandler(this.current_ValueChanged);
          
            frameRate = new FloatEditBox();
            frameRate.Anchor = AnchorStyles.Right;
            frameRate.Width = 90;
            frameRate.ValueChanged += new EventHandler(this.frameRate_ValueChanged);

            first = new IntegerEditBox();
            first.Width = 90;
            first.Anchor = AnchorStyles.Right;
            first.ValueChanged += new EventHandler(this.first_ValueChanged);
           
            last = new IntegerEditBox();
            last.Width = 90;
            last.Anchor = AnchorStyles.Right;
            last.ValueChanged += new EventHandler(this.last_ValueChanged);

            currentLabel = new TextLabel { Text = Localization.Current_frame ,Anchor = AnchorStyles.Right};
            firstLabel = new TextLabel { Text = Localization.First_frame, Anchor = AnchorStyles.Right };
            lastLabel = new TextLabel { Text = Localization.Last_frame, Anchor = AnchorStyles.Right };
            frameRateLabel = new TextLabel { Text = "Frame rate", Anchor = AnchorStyles.Right };
           
            // Unlike the frame labels, this caption and the frame-rate label are literal strings,
            // not localized resources.
            fixedTimeStep = new UI.CheckBox { Text = "Fixed time step", 
              CheckAlignment = System.Drawing.ContentAlignment.MiddleRight};
      
            fixedTimeStep.Anchor = AnchorStyles.Right;
            fixedTimeStep.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.fixedTimeStep_ToggleStateChanged);

            Divider = new RadSeparator { Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, ThemeName = "Priberix"};

            // Grid of 7 columns by 8 rows: record and current frame on row 0, key navigation and
            // delete on row 1, divider on row 2, play, stop and first frame on row 3, last frame
            // on row 4, fixed time step on row 5, frame rate on row 6; row 7 stays empty.
            panel = new TableLayoutPanel
            {
                AutoSize = false,
                Dock = DockStyle.Fill,
                ColumnCount = 7,
                RowCount = 8
            };

            panel.Controls.Add(record, 0, 0);
            panel.Controls.Add(currentLabel, 3, 0);
            panel.Controls.Add(current, 5, 0);

            panel.Controls.Add(FirstKey, 0, 1);
            panel.Controls.Add(PreviousKey, 1, 1);
            panel.Controls.Add(NextKey, 2, 1);
            panel.Controls.Add(LastKey, 3, 1);
            panel.Controls.Add(DeleteKey, 5, 1);

            panel.Controls.Add(Divider, 0, 2);

            panel.Controls.Add(play, 0, 3);
            panel.Controls.Add(stop, 1, 3);
            panel.Controls.Add(firstLabel, 3, 3);
            panel.Controls.Add(first, 5, 3);
         
            panel.Controls.Add(lastLabel, 3, 4);
            panel.Controls.Add(last, 5, 4);
  
            panel.Controls.Add(fixedTimeStep, 4, 5);

            panel.Controls.Add(frameRateLabel, 3, 6);
            panel.Controls.Add(frameRate, 5, 6);

            // Seven equal 14 percent columns add up to 98 percent, so the table spreads the
            // columns proportionally across its width.
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14));

            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            // The divider spans all seven columns to act as a full-width rule; each editor spans
            // two columns from column 5, and the check box spans three from column 4.
            panel.SetColumnSpan(Divider, 7);
            panel.SetColumnSpan(current, 2);
            panel.SetColumnSpan(first, 2);
            panel.SetColumnSpan(last, 2);
            panel.SetColumnSpan(fixedTimeStep, 3);
            panel.SetColumnSpan(frameRate, 2);

            bottom = new TablePanel
            {
                AutoSize = true,
                ColumnCount = 1,
                RowCount = 1,
                ThemeName = "Priberix"
            };
            bottom.Controls.Add(panel);
            // The table is wrapped in the themed panel, which is both added as a child and handed
            // to the base window as its Filler.
            this.Filler = bottom;

            this.DoubleBuffered = false;

            this.Enter += new EventHandler(this.AnimationWindow_Enter);

            Controls.Add(bottom);

            // Starts disabled, since no animation is bound yet.
            Disable();
        }

        /// <summary>
        /// Fixed preferred size of 340 by 320 pixels.
        /// </summary>
        public override Size RecomendedSize { get { return new Size(340, 320); } }

        public static AnimationWindow Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// While the window floats, any change of active dock window moves focus to the record
        /// button; in other dock states nothing happens.
        /// </summary>
        private void DockManager_ActiveWindowChanged(object sender, DockWindowEventArgs e)
        {
            if(this.DockState == DockState.Floating)
            {
                this.record.Focus();
            }
        }

        /// <summary>
        /// Expects the sender to be a Model; a different sender type throws an InvalidCastException
        /// in the cast. Binds its Animation, refreshes and enables the controls, then subscribes to
        /// dock activation changes, which model_Closed removes again.
        /// </summary>
        public void model_Opened(Object sender, EventArgs args)
        {
            animation = ((Model)sender).Animation;
            UpdateContents();
            Enable();

            this.DockManager.ActiveWindowChanged += DockManager_ActiveWindowChanged;
        }

        /// <summary>
        /// Clears the controls and disables them but leaves the animation field pointing at the
        /// closed model's animation.
        /// </summary>
        public void model_Closed(Object sender, EventArgs args)
        {
            ResetContents();
            Disable();

            this.DockManager.ActiveWindowChanged -= DockManager_ActiveWindowChanged;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this refreshes when the window floats, or when
        /// it is docked and is the active tab of its strip; hidden or background tabs skip the work
        /// and are refreshed on Enter instead.
        /// </summary>
        public void model_Changed(Object sender, EventArgs args)
        {
            if (this.DockState == DockState.Floating || this.DockState == DockState.Docked && this.DockTabStrip.ActiveWindow==this)
            {
                UpdateContents();
            }
        }

        public void Animation_Finished(Object sender, EventArgs args)
        {
            UpdateContents();
        }

        /// <summary>
        /// Each transport and key-frame click performs the animation call and then refreshes, since
        /// the call can change the current frame, playing state and what the other buttons allow.
        /// </summary>
        private void stop_Click(Object sender, EventArgs args)
        {
            animation.Stop();
            UpdateContents();
        }
        private void FirstKey_Click(Object sender, EventArgs args)
        {
            animation.FirstKey();
            UpdateContents();
        }

        private void play_Click(Object sender, EventArgs args)
        {
            animation.Play();
            UpdateContents();
        }


        private void LastKey_Click(Object sender, EventArgs args)
        {
            animation.LastKey();
            UpdateContents();
        }

        private void NextKey_Click(Object sender, EventArgs e)
        {
            animation.NextKey();
            UpdateContents();
        }
        private void PreviousKey_Click(Object sender, EventArgs e)
        {
            animation.PreviousKey();
            UpdateContents();
        }

        /// <summary>
        /// Remembers the frame before deleting; only when deleteKey reports success are the
        /// controls refreshed and the frame change logged through the model tracker.
        /// </summary>
        private void DeleteKey_Click(Object sender, EventArgs e)
        {
            int oldValue = animation.CurrentFrame;
            if (animation.deleteKey())
            {
                UpdateContents();
                Tracker.Instance.RecordModel("Animation", 0, "CurrentFrame", oldValue, animation.CurrentFrame);
            }
        }

        /// <summary>
        /// Mirrors the new toggle state in the button image, then reads Recording back after
        /// assigning it, so the current-frame editor is enabled only if the animation actually
        /// entered recording mode.
        /// </summary>
        private void record_ToggleStateChanged(Object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            var boolNewValue = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            record.ToggleState = boolNewValue ? ToggleState.On : ToggleState.Off;
            if (record.ToggleState == ToggleState.On)
                record.Image = Icons.Animation_Recording;
            else
                record.Image = Icons.Animation_Rec;
            animation.Recording = boolNewValue;
            boolNewValue = animation.Recording;
            currentLabel.Enabled = boolNewValue;
            current.Enabled = boolNewValue;
        }

        /// <summary>
        /// The animation's accepted value decides the editors and the final check state: frame rate
        /// is editable only without a fixed time step. The logged old value is taken as the
        /// negation of the accepted new one, e.g. turning it on logs false then true.
        /// </summary>
        private void fixedTimeStep_ToggleStateChanged(Object sender, StateChangedEventArgs args)
        {
            var boolNewValue = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            animation.FixedTimeStep = boolNewValue;
            boolNewValue = animation.FixedTimeStep;
            frameRateLabel.Enabled = !boolNewValue;
            frameRate.Enabled = !boolNewValue;
            fixedTimeStep.ToggleState = boolNewValue ? ToggleState.On : ToggleState.Off;
            Tracker.Instance.Record("Animation", "FixedTimeStep", !boolNewValue, animation.FixedTimeStep);
        }

        /// <summary>
        /// Captures the old frame, assigns the edited value, then writes back whatever the
        /// animation kept, so an adjusted value is what the editor shows and the tracker records.
        /// </summary>
        private void current_ValueChanged(Object sender, EventArgs args)
        {
            int oldValue = animation.CurrentFrame;
            animation.CurrentFrame = current.Value;
            current.Value = animation.CurrentFrame;
            Tracker.Instance.Record("Animation", "CurrentFrame", oldValue, animation.CurrentFrame);
        }

        /// <summary>
        /// Same capture, assign, read back and log sequence as the frame editors, using a double.
        /// </summary>
        private void frameRate_ValueChanged(Object sender, EventArgs e)
        {
            double oldValue = animation.FrameRate;
            animation.FrameRate = frameRate.Value;
            frameRate.Value = animation.FrameRate;
            Tracker.Instance.Record("Animation", "FrameRate", oldValue, animation.FrameRate);
        }

        /// <summary>
        /// Same sequence for the first frame of the range.
        /// </summary>
        private void first_ValueChanged(Object sender, EventArgs args)
        {
            int oldValue = animation.FirstFrame;
            animation.FirstFrame = first.Value;
            first.Value = animation.FirstFrame;
            Tracker.Instance.Record("Animation", "FirstFrame", oldValue, animation.FirstFrame);
        }

        /// <summary>
        /// Same sequence for the last frame of the range.
        /// </summary>
        private void last_ValueChanged(Object sender, EventArgs args)
        {
            int oldValue = animation.LastFrame;
            animation.LastFrame = last.Value;
            last.Value = animation.LastFrame;
            Tracker.Instance.Record("Animation", "LastFrame", oldValue, animation.LastFrame);
        }

        /// <summary>
        /// Refreshes whenever the window gains focus. Any exception from UpdateContents, for
        /// example when no model has been opened yet and animation is null, is discarded, so
        /// entering the window never fails.
        /// </summary>
        private void AnimationWindow_Enter(Object sender, EventArgs e)
        {
            try
            {
                UpdateContents();
            }
            catch
            { }
        }

        /// <summary>
        /// Copies the animation's whole state into the controls. Recording is read first, before
        /// the inquiry block below makes its calls.
        /// </summary>
        private void UpdateContents()
        {
            var recording = animation.Recording;

            // The transport and key-frame calls below are bracketed by InquiryOnly true and false
            // on the active model's player, and their boolean results become each button's Enabled
            // state.
            Model.Active.Player.InquiryOnly = true;

            if (animation.getPlaying())
            {
                play.Image = Icons.Animation_Playing;
                // While playing, the Click handler is detached so pressing play does nothing;
                // otherwise it is removed before being added so repeated refreshes never stack
                // duplicate handlers. Removing a handler that is not attached has no effect.
                play.Click -= new EventHandler(this.play_Click);
            }
            else
            {
                play.Image = Icons.Animation_Play;
                play.Click -= new EventHandler(this.play_Click);
                play.Click += new EventHandler(this.play_Click);
            }

            play.Enabled = animation.Play();
            stop.Enabled = animation.Stop();
            FirstKey.Enabled = animation.FirstKey();
            PreviousKey.Enabled = animation.PreviousKey();
            NextKey.Enabled = animation.NextKey();
            LastKey.Enabled = animation.LastKey();
            DeleteKey.Enabled = animation.deleteKey();

            // The flag is cleared again only after all seven queries; the order matters because
            // the click handlers call these same methods to act.
            Model.Active.Player.InquiryOnly = false;

            // The handler is detached while the toggle is set from code, so restoring the display
            // does not run record_ToggleStateChanged and write Recording back into the animation.
            record.ToggleStateChanged -= new Telerik.WinControls.UI.StateChangedEventHandler(this.record_ToggleStateChanged);
            record.ToggleState = recording ? ToggleState.On : ToggleState.Off;
            if (record.ToggleState == ToggleState.On)
                record.Image = Icons.Animation_Recording;
            else
                record.Image = Icons.Animation_Rec;
            record.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.record_ToggleStateChanged);
            
            // As in record_ToggleStateChanged, the current frame can be edited only while
            // recording.
            currentLabel.Enabled = recording;
            current.Enabled = recording;
            // Editors and the check box are written through their Quiet setters rather than Value
            // or ToggleState, which are the properties the change handlers above assign during
            // user edits.
            current.QuietValue = animation.CurrentFrame;

            first.QuietValue = animation.FirstFrame;

            last.QuietValue = animation.LastFrame;

            fixedTimeStep.QuietToggleState = animation.FixedTimeStep ? ToggleState.On : ToggleState.Off;

            // Frame rate is editable only without a fixed time step, matching
            // fixedTimeStep_ToggleStateChanged.
            frameRateLabel.Enabled = !animation.FixedTimeStep;
            frameRate.Enabled = !animation.FixedTimeStep;
            frameRate.QuietValue = animation.FrameRate;
        }

        /// <summary>
        /// Puts every control back to its empty state without touching the animation: record off
        /// with its idle image, all frame numbers 0, fixed time step off, frame rate 0.
        /// </summary>
        private void ResetContents()
        {
            // Detached for the same reason as in UpdateContents, so clearing the toggle does not
            // switch recording off in the animation.
            record.ToggleStateChanged -= new Telerik.WinControls.UI.StateChangedEventHandler(this.record_ToggleStateChanged);
            record.ToggleState = ToggleState.Off;
            // The state was just set to Off, so this always selects the idle record image.
            if (record.ToggleState == ToggleState.On)
                record.Image = Icons.Animation_Recording;
            else
                record.Image = Icons.Animation_Rec;
            record.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.record_ToggleStateChanged);

            current.QuietValue = 0;

            first.QuietValue = 0;

            last.QuietValue = 0;

            fixedTimeStep.QuietToggleState = ToggleState.Off;

            frameRate.QuietValue = 0.0d;
        }
    }
}
