/*
 * Runs one embedded 3D player per model window and exposes its scene through text commands. The
 * constructor ties a Model to a control, and the player is created when the control's window
 * handle appears and shut down when it goes. The Call helpers format each command and parse the
 * reply, both for this class's own properties and methods and for the sub-objects that Initialize
 * gives this model. Player signals reach FireTell on the player's own thread and are re-posted to
 * the control's thread. There they move the model through its states, raise its events and feed
 * the undo tracker around tool actions. A Refresh signal makes the active, opened model pull
 * changed data into its sub-objects, and version numbers let it skip parts that did not change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using JallaLin.Resources;

using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
	/// <summary>
	/// Wraps one embedded Priberix3DPlayer bound to a control's window handle. Every scene query and
	/// edit is sent to the player as a text command, "Class op args" or "Class[i] op args", and the
	/// reply string is parsed back into a value.
	/// </summary>
	class Model
	{
		/// <summary>
		/// Lifecycle of a model: WarmUp from construction, Ready when the player signals Ready, and
		/// Opened after a ModelOpened signal, or right after Ready when there is no path.
		/// OpenFailed is set by event_Ready when the open is cancelled. Refresh signals are acted
		/// on only in Opened.
		/// </summary>
		private enum State
		{
			WarmUp,
			Ready,
			Opened,
			OpenFailed
		}

		/// <summary>
		/// Shared by all models; event_Ready names each player from it and then increments it, so
		/// the first player is "player_1" and the next "player_2".
		/// </summary>
		private static int count = 1;

		/// <summary>
		/// Null until the control's handle is created; every Call helper dereferences it, so a
		/// scene query made before then throws NullReferenceException.
		/// </summary>
		private Priberix3DPlayer player;
		private readonly Control control;
		private State state;
		/// <summary>
		/// The file opened when the player becomes Ready; null means an empty model that is marked
		/// Opened straight after Ready.
		/// </summary>
		private string path;

		/// <summary>
		/// Sub-objects built by Initialize, each given this model; they are replaced only if
		/// Initialize runs again.
		/// </summary>
		public _3DSImporter _3DSImporter { get; private set; }
		public Animation Animation { get; private set; }
		public Background Background { get; private set; }
		public CameraList Cameras { get; private set; }
		public ChildHookList ChildHooks { get; private set; }
		public ColorList Colors { get; private set; }
		public ColorMapList ColorMaps { get; private set; }
		public DXFImporter DXFImporter { get; private set; }
		public HotSegmentList HotSegments { get; private set; }
		public HotSpotList HotSpots { get; private set; }
		public InstanceList Instances { get; private set; }
		public LightSourceList LightSources { get; private set; }
		public MaterialList Materials { get; private set; }
		public ObjectList Objects { get; private set; }
		public PictureList Pictures { get; private set; }
		public ParentHookList ParentHooks { get; private set; }
		public Player Player { get; private set; }
		public RealisticLightList RealisticLights { get; private set; }
		public RealisticLighting RealisticLighting { get; private set; }
		public Renderer Renderer { get; private set; }
		public Snapshot Snapshot  { get; private set; }
		public SolidTextureList SolidTextures { get; private set; }
		public Tool Tool { get; private set; }
		public ToolsPreferences ToolsPreferences { get; private set; }
		public View View { get; private set; }
		public WorkLightList WorkLights { get; private set; }
		public WorkLighting WorkLighting { get; private set; }
		public ScriptList Scripts {get;private set;}
		
		/// <summary>
		/// Static, so one number is shared by all models; Update compares the player's model
		/// version with it and reloads the version-tracked parts only when the two differ.
		/// </summary>
		public static int version;
		/// <summary>
		/// Filled by Update from the player's tree view version, and only while the model tree
		/// window is not hidden; nothing in this class compares it.
		/// </summary>
		public int treeVersion;
		
		/// <summary>
		/// Last list version seen for each list; Update reloads a list only when the player reports
		/// a different list version, then stores the new one. The one-argument constructor sets
		/// them to -1, while the path constructor leaves them at 0.
		/// </summary>
		private int ColorsGetListVersion;
		private int LightSourcesGetListVersion;
		private int MaterialsGetListVersion;
		private int ObjectsGetListVersion;
		private int PicturesGetListVersion;
		private int ScriptsGetListVersion;
		
		/// <summary>
		/// Values captured by BeginRecordTool before a tool acts and paired with the values after
		/// it in EndRecordTool, so each undo record gets both sides. Only fields whose change flag
		/// is set are refreshed; the others keep older values but are not recorded either.
		/// </summary>
		private double camera_FieldOfView;
		private double camera_FrontClipDistance;
		private Vect3 camera_Orientation;
		private Vect3 camera_Position;
		private double camera_Scale;
		/// <summary>
		/// The instance a tool action started on; set in BeginRecordTool and cleared in
		/// EndRecordTool, and while it is null EndRecordTool records nothing for instances.
		/// </summary>
		private Instance instance;
		private Vect3 instance_Orientation;
		private Vect3 instance_Position;
		private double instance_Size;
		
		/// <summary>
		/// Static flag read by event_Ready: while it is false, an open that answers WrongPassword
		/// is retried; once true the loop stops and the window is closed. event_Ready resets it to
		/// false at the end.
		/// </summary>
		public static bool canceloption = false;
		/// <summary>
		/// Set back to true at the end of every event_Ready; nothing in this class reads it.
		/// </summary>
		public static bool firstopen=true;

		/// <summary>
		/// Maps each control's window handle to its model, so FireTell, which gets only a handle
		/// from the player, can find the model. Every access is locked because FireTell reads it on
		/// the player's thread while the handle events change it on the UI thread.
		/// </summary>
		private static readonly Dictionary<IntPtr, Model> players = new Dictionary<IntPtr, Model>();
		
		/// <summary>
		/// Creates an uninitialized model.
		/// </summary>
		/// <param name="control">The control for rendering.</param>
		public Model(Control control)
			: this(control, null)
		{
			// Runs after the chained constructor, which has already called Initialize; it resets
			// the shared version again and sets every list version to -1, so each list comparison
			// in the first Update differs unless the player reports -1.
			version=-1;
			this.treeVersion=-1;
			this.ColorsGetListVersion=-1;
			this.LightSourcesGetListVersion=-1;
			this.MaterialsGetListVersion=-1;
			this.ObjectsGetListVersion=-1;
			this.PicturesGetListVersion=-1;
			this.ScriptsGetListVersion=-1;
		}

		/// <summary>
		/// Creates an initialized model from a file path.
		/// </summary>
		/// <param name="control">The control for rendering.</param>
		/// <param name="path">The path of the Priberix object.</param>
		public Model(Control control, string path)
		{
			this.control = control;
			this.path = path;

			// Tag lets the shared handle handlers get from the sender back to this model. No
			// player is made here: it waits for HandleCreated.
			control.Tag = this;
			control.HandleCreated += event_HandleCreated;
			control.HandleDestroyed += event_HandleDestroyed;

			state = State.WarmUp;
			// The shared version restarts for every model, so its first Refresh updates all of it.
			version = -1;

			// Builds the sub-objects now, so the properties are non-null from construction, though
			// they cannot reach the scene until the player exists.
			Initialize();
		}

		public double PicturesQuality
		{
			// Not cached: every get and set is a round trip to the player.
			get { return CallReal("Model", "PicturesQuality"); }
			set { Call("Model", "PicturesQuality", value); }
		}

		public bool SavePictures
		{
			get { return CallBool("Model", "SavePictures"); }
			set { Call("Model", "SavePictures", value); }
		}

		public string Path
		{
			get { return path; }
			set {
				// PathChanged is raised only on a real change, so assigning the same string again
				// is silent. Save() relies on this setter to notify listeners when the user picks
				// a new file name.
				if (path != value) {
					path = value;
					OnPathChanged(EventArgs.Empty);
				}
			}
		}

		public Control Control { get { return control; } }

#region Events

		public event EventHandler Ready;
		
		protected virtual void OnReady(EventArgs args)
		{
			if (Ready != null)
				Ready(this, args);
		}

		public event EventHandler Opened;

		protected virtual void OnOpened(EventArgs args)
		{
			if (Opened != null)
				Opened(this, args);
		}

		public event EventHandler AnimationFinished;

		protected virtual void OnAnimationFinished(EventArgs args)
		{
			if (AnimationFinished != null)
				AnimationFinished(this, args);
		}

		public event EventHandler Closed;

		protected virtual void OnClosed(EventArgs args)
		{
			// Nothing happens when no handler is attached, not even the ribbon updates. With
			// handlers, after they run the ribbon keeps this model's shading mode as
			// LastShadingMode and clears its two flags, but only when the active model is in
			// Opened.
			if (Closed != null){
				Closed(this, args);
				if (Active.state == State.Opened) {
					RibbonBar.Instance.firstmodel = false;
				    RibbonBar.Instance.LastShadingMode = this.Renderer.Shading;
				    RibbonBar.Instance.added = false;
				}
			}
		}

		public event EventHandler PathChanged;

		protected virtual void OnPathChanged(EventArgs args)
		{
			if (PathChanged != null)
				PathChanged(this, args);
		}

		public event EventHandler Refreshed;

		protected virtual void OnRefreshed(EventArgs args)
		{
			if (Refreshed != null)
				Refreshed(this, args);
		}

		public event EventHandler Changed;

		protected virtual void OnChanged(EventArgs args)
		{
			if (Changed != null)
				Changed(this, args);
		}

		private void event_HandleCreated(object sender, EventArgs args)
		{
			// Both handle handlers are shared through the control, so the model is taken from the
			// sender's Tag.
			Control control = sender as Control;
			Model model = control.Tag as Model;
			IntPtr handle = model.control.Handle;

			lock (players) {
				// The player is bound to the window handle and given FireTell for signals and
				// QueryPassword for passwords. The same handle keys the players map, so a second
				// registration under a handle that is still present makes Dictionary.Add throw.
				model.player = new Priberix3DPlayer(handle, FireTell, QueryPassword);
				players.Add(handle, model);
			}
		}

		private void event_HandleDestroyed(object sender, EventArgs args)
		{
			Control control = sender as Control;
			Model model = control.Tag as Model;

			// Closed is raised before the player shuts down, so Closed handlers can still send
			// commands to it.
			if (model.Closed != null)
				model.OnClosed(EventArgs.Empty);
			
			lock (players) {
				model.player.Shutdown();
				
				// Once removed under the lock, later FireTell calls for this handle find nothing
				// and drop their signal. Active is cleared only when it was this model.
				players.Remove(model.control.Handle);

				if (model == Active)
					Active = null;
			}
		}

#endregion			

		/// <summary>
		/// Subscribed to Ready by RegisterEventHandlers and run on the control's thread from
		/// FireTell's Ready case, after state has become Ready. It names the player, pushes the
		/// option settings and opens the path, if there is one.
		/// </summary>
		private static void event_Ready(object sender, EventArgs args)
		{
			Model model = sender as Model;
			
			model.Player.Name = "player_" + count++;
			
			// Needs the sub-objects and a live player, both present by the time Ready is raised.
			model.ApplyOptions();
			
			if (model.Path != null) {
				OpenModelStatus status;
				
				// Each pass sends a fresh Open; while canceloption stays false, WrongPassword
				// answers keep the loop going with no limit.
				do status = model.Open(model.Path);
				while (status == OpenModelStatus.WrongPassword && !canceloption);
			}
			
		    // The model becomes active even before a cancelled open closes it, so the windows'
		    // Closed handlers still find a live model. The user key and licence type are then
		    // read from the player.
		    Active = model;
			active.GetUserKey();
            active.GetLicenseType();
			
			if (canceloption) {
				// Marks the current active model as failed before its window is closed.
				if (Active != null) Active.state = State.OpenFailed;
			    // After a cancelled open, the window holding this model is closed through the
			    // dock.
			    Dock.Instance.CloseWindow(model.Control as ModelToolWindow);
			}
			
			// Both static flags are reset so the next model starts with retries enabled.
			firstopen = true;
			canceloption = false;
		}

		private void event_Objects_CurrentChanged(object sender, EventArgs args)
		{
			// When the current object becomes null, the first top-level object is made current and
			// the first camera is fitted to the scene. Any exception, such as one from an empty
			// top-level list, is swallowed, leaving Current null.
			if (Objects.Current == null) {
				try {
					Objects.Current = Objects.TopLevel()[0];
					Cameras[0].FitViewToScene();
				}
				catch {}
			}
		}

		public void RegisterEventHandlers(ModelToolWindow window)
		{
			// Ready is subscribed only here, so a model that skips this call never opens its path.
			// Call it once per model after construction, because Objects must exist. A second call
			// would subscribe every handler twice. The windows wired below are singletons, so each
			// of them receives the events of every model registered this way.
			Ready += event_Ready;
			
			Objects.CurrentChanged += event_Objects_CurrentChanged;
			
			Opened += Tracker.Instance.model_Opened;
			Closed += Tracker.Instance.model_Closed;
			
			Opened += window.model_Opened;
			
			Opened += Designer.Instance.model_Opened;
			Closed += Designer.Instance.model_Closed;
			PathChanged += Designer.Instance.model_PathChanged;
			
			Opened += OptionsForm.Instance.model_Opened;
			
			Opened += StatusStrip.Instance.model_Opened;
			Closed += StatusStrip.Instance.model_Closed;
			Refreshed += StatusStrip.Instance.model_Refreshed;
			
			Opened += RibbonBar.Instance.model_Opened;
			Closed += RibbonBar.Instance.model_Closed;
			Refreshed += RibbonBar.Instance.model_Refreshed;
			
		    Opened   += AnimationWindow.Instance.model_Opened;
            Closed   += AnimationWindow.Instance.model_Closed;
            Changed  += AnimationWindow.Instance.model_Changed;
            AnimationFinished += AnimationWindow.Instance.Animation_Finished;

            Opened  += BackgroundWindow.Instance.model_Opened;
            Closed  += BackgroundWindow.Instance.model_Closed;
            Changed += BackgroundWindow.Instance.model_Changed;

            Opened  += CameraWindow.Instance.model_Opened;
            Closed  += CameraWindow.Instance.model_Closed;

            Opened  += ChildHooksWindow.Instance.model_Opened;
            Closed  += ChildHooksWindow.Instance.model_Closed;

            Opened += ColorPalette.Instance.model_Opened;
            Closed += ColorPalette.Instance.model_Closed;

            Opened  += ColorWindow.Instance.model_Opened;
            Closed  += ColorWindow.Instance.model_Closed;

            Opened  += HotSegmentsWindow.Instance.model_Opened;
            Closed  += HotSegmentsWindow.Instance.model_Closed;

            Opened  += HotSpotsWindow.Instance.model_Opened;
            Closed  += HotSpotsWindow.Instance.model_Closed;

            Opened  += InstanceWindow.Instance.model_Opened;
            Closed  += InstanceWindow.Instance.model_Closed;
            Changed += InstanceWindow.Instance.model_Changed;
            
            Opened += LightingWindow.Instance.model_Opened;
            Closed += LightingWindow.Instance.model_Closed;

            Opened += LightSourcesPalette.Instance.model_Opened;
            Closed += LightSourcesPalette.Instance.model_Closed;

            Opened += LightSourceWindow.Instance.model_Opened;
            Closed += LightSourceWindow.Instance.model_Closed;

            Opened += MaterialPalette.Instance.model_Opened;
            Closed += MaterialPalette.Instance.model_Closed;

            Opened += MaterialWindow.Instance.model_Opened;
            Closed += MaterialWindow.Instance.model_Closed;
			
			Opened += SaveToWebWindow.Instance.model_Opened;
            Closed += SaveToWebWindow.Instance.model_Closed;
            Objects.CurrentChanged += SaveToWebWindow.Instance.ObjectCurrent_Changed;
            Refreshed += SaveToWebWindow.Instance.model_Refreshed;
            
            Opened += ObjectGatheringWindow.Instance.model_Opened;
            Closed += ObjectGatheringWindow.Instance.model_Closed;
			Objects.CurrentChanged += ObjectGatheringWindow.Instance.ObjectCurrent_Changed;
			Refreshed += ObjectGatheringWindow.Instance.ObjectGatheringModel_Refreshed;
			
			Opened += MaterialGatheringWindow.Instance.model_Opened;
            Closed += MaterialGatheringWindow.Instance.model_Closed;
			Objects.CurrentChanged += MaterialGatheringWindow.Instance.ObjectCurrent_Changed;
			Refreshed += MaterialGatheringWindow.Instance.MaterialGatheringModel_Refreshed;
			
            Opened  += ModelWindow.Instance.model_Opened;
            Closed  += ModelWindow.Instance.model_Closed;

            Opened  += ModelInfoWindow.Instance.model_Opened;
            Closed  += ModelInfoWindow.Instance.model_Closed;
            PathChanged += ModelInfoWindow.Instance.model_PathChanged;

            Opened  += ObjectWindow.Instance.model_Opened;
            Closed  += ObjectWindow.Instance.model_Closed;

            Opened  += ParentHooksWindow.Instance.model_Opened;
            Closed  += ParentHooksWindow.Instance.model_Closed;

            Opened += PicturePalette.Instance.model_Opened;
            Closed += PicturePalette.Instance.model_Closed;

            Opened  += RealisticLightsWindow.Instance.model_Opened;
            Closed  += RealisticLightsWindow.Instance.model_Closed;

            Opened  += WorkLightsWindow.Instance.model_Opened;
            Closed  += WorkLightsWindow.Instance.model_Closed;

            Opened  += ScriptsPalette.Instance.model_Opened;
            Closed  += ScriptsPalette.Instance.model_Closed;
            
			Opened  += ScriptsWindow.Instance.model_Opened;
            Closed  += ScriptsWindow.Instance.model_Closed;
		}

	  	/// <summary>
	  	/// Called by the player for each signal, given as "Name args". Most signals pass through
	  	/// twice: first on the player's thread, where the call only re-posts itself to the UI
	  	/// thread, then on the UI thread, where the signal is parsed and handled.
	  	/// </summary>
	  	private void FireTell(IntPtr handle, string str)
	  	{
			Model model;
			
			// A player thread that calls in is a background thread, as native threads are on .NET,
			// so it never keeps the process alive after the last window closes.
			System.Threading.Thread.CurrentThread.IsBackground = true;
			lock (players) {
				// A signal for a handle that has already been removed is dropped.
				if (!players.TryGetValue(handle, out model))
					return;
			}
			// The player signals from a thread of its own; the handlers touch controls, so they run
			// on the thread that owns the model's control.
			if (model.control.InvokeRequired) {
				// A tool signal is handled before the player goes on with the tool's action, so
				// the undo record takes the values from before it.
				try {
					// Every signal other than a tool signal uses BeginInvoke and returns at once,
					// so its handling may run after later player work. If the control is disposed
					// or has no handle by then, the signal is dropped.
					if (str.StartsWith("Tool")) model.control.Invoke(new Priberix3DPlayer.ProcessFireTell(FireTell), handle, str);
					else model.control.BeginInvoke(new Priberix3DPlayer.ProcessFireTell(FireTell), handle, str);
				}
				catch (ObjectDisposedException) {}
				catch (InvalidOperationException) {}
				return;
			}
	  		
			// Only the first word picks the signal; the words after it are arguments, such as the
			// key code for KeyDown and KeyUp. A word that names no Signal member ends the call
			// silently.
			string[] words = str.Split(' ');
			Signal signal;
			
			try {
				signal = (Signal)Enum.Parse(typeof(Signal), words[0]);
			}
			catch (Exception) {
				return;
			}
			
			switch (signal) {
			case Signal.Ready:
				// OnReady runs first, and event_Ready opens the path inside that call. With a
				// path, the state then stays Ready until a ModelOpened signal arrives; without
				// one, the model is treated as open at once.
				model.state = State.Ready;
				model.OnReady(EventArgs.Empty);
				
				if (model.path == null) {
					model.state = State.Opened;
					model.OnOpened(EventArgs.Empty);
				}
				
				break;
			
			case Signal.ModelOpened:
				model.state = State.Opened;
                model.OnOpened(EventArgs.Empty);
                
				break;
			
			case Signal.Refresh:
				// Only the active, opened model refreshes; Refresh signals from other windows, or
				// from a model still warming up or opening, are ignored.
				if (model.state == State.Opened && model == Active) {
					model.Update();
					model.OnRefreshed(EventArgs.Empty);
				}
				
				break;
			
			case Signal.KeyDown:
				// int.Parse throws if the signal has no numeric second word, and nothing here
				// catches it.
				int vk_code = int.Parse(words[1]);

				// Key code 27 only turns full screen off and never turns it on.
				if (vk_code == 27 && View.FullScreen) {
					View.FullScreen = false;
				}
				
				break;

			case Signal.KeyUp:
				int vk_code2 = int.Parse(words[1]);
				
				// Key code 46 deletes the current instance as an undoable step, but only when
				// there is both a current object and a current instance.
				if (vk_code2 == 46 && Objects.Current != null && Instances.Current != null)
				{
					Instances.Current.Frozen = false;
					
					// Frozen is cleared before the clone is made, so the clone is unfrozen. The
					// clone and its absolute position and orientation are read from the active
					// model before Delete, while the index still refers to this instance. The
					// tracker then gets the clone as the record of what was deleted.
					Instance instanceAux = (Instance)Instances.Current.Clone();
					instanceAux.Position = active.CallVect3("Instance", Instances.Current.Index, "GetAbsolutePosition");
					instanceAux.Orientation = active.CallVect3("Instance", Instances.Current.Index, "GetAbsoluteOrientation");
					
					Instances.Delete(Instances.Current);
					
					Tracker.Instance.RecordObjectDelete(Instances, instanceAux);
				}

				
				if (vk_code2 == 27 && View.FullScreen) {
					View.FullScreen = false;
				}
                
				break;
			
			case Signal.ToolActionStarting:
				// Actions pass false and clicks pass true; BeginRecordTool and EndRecordTool
				// record camera changes for both, but instance changes only for actions.
				model.BeginRecordTool(false);
				break;
			
			case Signal.ToolActionFinished:
				model.EndRecordTool(false);
				break;
			
			case Signal.ToolClickStarting:
				model.BeginRecordTool(true);
				break;
			
			case Signal.ToolClickFinished:
				model.EndRecordTool(true);
				break;
			
			case Signal.AnimationFinished:
				model.OnAnimationFinished(EventArgs.Empty);
				break;
			
			// Pick and WarmUp are known signals with no handling here, the same as any other
			// unlisted signal.
			case Signal.Pick:
				break;
			
			case Signal.WarmUp:
				break;

			default:
				break;
			}
			
		}
	  	
	  	/// <summary>
	  	/// Runs when the player asks for a password; a dialog closed without OK yields an empty
	  	/// string, never null.
	  	/// </summary>
	  	private string QueryPassword()
	  	{
			PasswordDialog dialog = new PasswordDialog();
			if (dialog.ShowDialog() == DialogResult.OK){
				return dialog.Password;
			}
			return "";
		}

		/// <summary>
		/// updates the model.
		/// </summary>
		private void Update()
		{
			// The display is held off for the whole pass and turned back on at the end, so the
			// player does not repaint from half-updated state.
			Player.RefreshDisplay = false;
			
			int currentVersion=GetVersion();
			// The tree view version is fetched only while the model tree window is not hidden,
			// which saves a round trip otherwise.
			if(ModelWindow.Instance.DockState != DockState.Hidden) 
				this.treeVersion = this.GetTreeViewVersion();
			// Parts without a list version (animation, background, lighting) reload whenever the
			// model version changes. The lists below reload only when their own list version has
			// also moved. Changed is raised once per changed model version.
			if(version!=currentVersion){
				version = currentVersion;
				this.Animation.Update();
				this.Background.Update();
				this.RealisticLighting.Update();
				this.RealisticLights.Update();
				this.WorkLighting.Update();
				this.WorkLights.Update();
				// Pictures and Materials also wait for RibbonBar's exitFlag, and only the
				// Materials branch clears it. Example: with exitFlag true and both list versions
				// changed, Pictures reload, then Materials reload and clear the flag; if only
				// Pictures changed, the flag stays true. A skipped list keeps its old stored
				// version, so it reloads on a later pass that has both a model version change and
				// the flag set.
				if(this.PicturesGetListVersion != this.Pictures.GetListVersion() && RibbonBar.Instance.exitFlag) {
					this.Pictures.Update();
					this.PicturesGetListVersion=this.Pictures.GetListVersion();
				}
				if(this.MaterialsGetListVersion != this.Materials.GetListVersion() && RibbonBar.Instance.exitFlag) {
					this.Materials.Update(); 
					this.MaterialsGetListVersion=this.Materials.GetListVersion();
					RibbonBar.Instance.exitFlag = false;
				}
				if(this.ColorsGetListVersion != this.Colors.GetListVersion()){
					this.Colors.Update(); 
					this.ColorsGetListVersion=this.Colors.GetListVersion();
				}
				if(this.LightSourcesGetListVersion != this.LightSources.GetListVersion()){
					this.LightSources.Update();
					this.LightSourcesGetListVersion=this.LightSources.GetListVersion();
				}
				if(this.ObjectsGetListVersion != this.Objects.GetListVersion()){
					this.Objects.Update();
					this.ObjectsGetListVersion=this.Objects.GetListVersion();
				}
				if(this.ScriptsGetListVersion != this.Scripts.GetListVersion()){
					this.Scripts.Update();
					this.ScriptsGetListVersion=this.Scripts.GetListVersion();
				}
				this.OnChanged(EventArgs.Empty);
			}

			// These four update on every Refresh, whether or not the model version changed.
			this.Cameras.Update();
			this.Player.Update();
			this.Renderer.Update();
			this.View.Update();

			this.Cameras.PollEvents();
			// Polling is limited to lists whose window can be seen: floating, or docked and the
			// selected tab of its strip. && binds tighter than ||, so each Docked test pairs with
			// its own ActiveWindow test. Objects are polled on every pass.
			if(ColorPalette.Instance.DockState==DockState.Floating || 
			   ColorPalette.Instance.DockState==DockState.Docked && ColorPalette.Instance.DockTabStrip.ActiveWindow==ColorPalette.Instance  ||
			   ColorWindow.Instance.DockState==DockState.Floating ||
			   ColorWindow.Instance.DockState==DockState.Docked && ColorWindow.Instance.DockTabStrip.ActiveWindow==ColorWindow.Instance) 
			   this.Colors.PollEvents();
			if(LightSourcesPalette.Instance.DockState==DockState.Floating || 
			   LightSourcesPalette.Instance.DockState==DockState.Docked && LightSourcesPalette.Instance.DockTabStrip.ActiveWindow==LightSourcesPalette.Instance  ||
			   LightSourceWindow.Instance.DockState==DockState.Floating ||
			   LightSourceWindow.Instance.DockState==DockState.Docked && LightSourceWindow.Instance.DockTabStrip.ActiveWindow==LightSourceWindow.Instance) 
				this.LightSources.PollEvents();
			if(MaterialPalette.Instance.DockState==DockState.Floating || 
			   MaterialPalette.Instance.DockState==DockState.Docked && MaterialPalette.Instance.DockTabStrip.ActiveWindow==MaterialPalette.Instance  ||
			   MaterialWindow.Instance.DockState==DockState.Floating ||
			   MaterialWindow.Instance.DockState==DockState.Docked && MaterialWindow.Instance.DockTabStrip.ActiveWindow==MaterialWindow.Instance) 
				this.Materials.PollEvents();
			this.Objects.PollEvents();
			if(PicturePalette.Instance.DockState==DockState.Floating ||
			   PicturePalette.Instance.DockState==DockState.Docked && PicturePalette.Instance.DockTabStrip.ActiveWindow==PicturePalette.Instance) 
			   this.Pictures.PollEvents();
			if(RealisticLightsWindow.Instance.DockState==DockState.Floating ||
			   RealisticLightsWindow.Instance.DockState==DockState.Docked && RealisticLightsWindow.Instance.DockTabStrip.ActiveWindow==RealisticLightsWindow.Instance) 
			   this.RealisticLights.PollEvents();
			if(WorkLightsWindow.Instance.DockState==DockState.Floating ||
			   WorkLightsWindow.Instance.DockState==DockState.Docked && WorkLightsWindow.Instance.DockTabStrip.ActiveWindow==WorkLightsWindow.Instance) 
			   this.WorkLights.PollEvents();
			if(ScriptsPalette.Instance.DockState==DockState.Floating ||
			   ScriptsPalette.Instance.DockState==DockState.Docked && ScriptsPalette.Instance.DockTabStrip.ActiveWindow==ScriptsPalette.Instance) 
			   this.Scripts.PollEvents();
			
			this.Player.RefreshDisplay = true;
		}

		/// <summary>
		/// Copies the static option values held by OptionsForm into the player through the
		/// sub-objects, so it needs a live player.
		/// </summary>
		public void ApplyOptions()
		{
			_3DSImporter.AutoSmoothing = OptionsForm._3DSImporter_autoSmoothing_bool;
			_3DSImporter.CenterScene = OptionsForm._3DSImporter_centerScene_bool;
			_3DSImporter.FixBadParity = OptionsForm._3DSImporter_fixBadParity_bool;
			_3DSImporter.LightsSize = OptionsForm._3DSImporter_lightsSize_double;
			_3DSImporter.MergeTriangles = OptionsForm._3DSImporter_mergeTriangles_bool;
			_3DSImporter.SmoothingAngle = OptionsForm._3DSImporter_smoothingAngle_double;
			_3DSImporter.TwoSidedFaces = OptionsForm._3DSImporter_twoSidedFaces_bool;
			_3DSImporter.UnifyNormals = OptionsForm._3DSImporter_unifyNormals_bool;
			
			DXFImporter.ArcsAngle = OptionsForm.DXFImporter_arcsAngle_double;
			DXFImporter.AutoSmoothing = OptionsForm.DXFImporter_autoSmoothing_bool;
			DXFImporter.CenterScene = OptionsForm.DXFImporter_centerScene_bool;
			DXFImporter.MergeTriangles = OptionsForm.DXFImporter_mergeTriangles_bool;
			DXFImporter.SmoothingAngle = OptionsForm.DXFImporter_smoothingAngle_double;
			DXFImporter.TwoSidedFaces = OptionsForm.DXFImporter_twoSidedFaces_bool;
			DXFImporter.UnifyNormals = OptionsForm.DXFImporter_unifyNormals_bool;
			
			Player.RefreshPeriod = OptionsForm.player_refreshPeriod_int;
			
			Snapshot.Size = OptionsForm.snapshot_size;
			Snapshot.Quality = OptionsForm.snapshot_quality_int;
			
			ToolsPreferences.DragDropDefaultPosition = OptionsForm.toolsPreferences_dragDropDefaultPosition_bool;
			
			// For the string-valued choices only the listed names change the setting; any other
			// text leaves the current mode unchanged.
			if (OptionsForm.toolsPreferences_dragDropModeBox_text == "Auto") this.ToolsPreferences.DragdropMode = DragDropMode.Auto;
			if (OptionsForm.toolsPreferences_dragDropModeBox_text == "Hooks") this.ToolsPreferences.DragdropMode = DragDropMode.Hooks;
			if (OptionsForm.toolsPreferences_dragDropModeBox_text == "Versatile") this.ToolsPreferences.DragdropMode = DragDropMode.Versatile;
			
			ToolsPreferences.AssignMaterialAutoOrientation = OptionsForm.assignMaterialAutoOrientation_bool;
			ToolsPreferences.AssignMaterialGlobalReference = OptionsForm.assignMaterialGlobalReference_bool;
			ToolsPreferences.MaxWalkSpeed = OptionsForm.toolsPreferences_maxWalkSpeed_double;
			ToolsPreferences.PanoramaFixedsize = OptionsForm.toolsPreferences_panoramaFixedsize_bool;
			ToolsPreferences.PanoramaMaxQuality = OptionsForm.toolsPreferences_panoramaMaxQuality_bool;
			ToolsPreferences.PanoramaSize = OptionsForm.toolsPreferences_panoramaSize_int;
			ToolsPreferences.SnapDistance = OptionsForm.toolsPreferences_snapDistance_double;
			ToolsPreferences.SnapDragDrop = OptionsForm.toolsPreferences_snapDragDrop_bool;
			ToolsPreferences.SnapMoves = OptionsForm.toolsPreferences_snapMoves_bool;
			ToolsPreferences.WalkDistanceToGround = OptionsForm.toolsPreferences_walkDistanceToGround_double;
			ToolsPreferences.DebugExperiencing = OptionsForm.experiencingmode_bool;
			
			Renderer.Brightness = OptionsForm.renderer_brightness_double;
			Renderer.BumpMapping = OptionsForm.renderer_bumpMapping_bool;
			Renderer.Gamma = OptionsForm.renderer_gamma_double;
			Renderer.MipmapsScaling = OptionsForm.renderer_mipmapsScaling_double;
			if (OptionsForm.renderer_antialiasingFilter_string == "Box") Renderer.Antialiasingfilter = AntialiasingFilter.Box; 
			if (OptionsForm.renderer_antialiasingFilter_string == "Gaussian") Renderer.Antialiasingfilter = AntialiasingFilter.Gaussian;
			if (OptionsForm.renderer_antialiasingFilter_string == "RaisedCosine") Renderer.Antialiasingfilter = AntialiasingFilter.RaisedCosine;
			Renderer.AntialiasingFilterRadius = OptionsForm.renderer_antialiasingFilterRadius_double;
			Renderer.AntialiasingJitter = OptionsForm.renderer_antialiasingJitter_double;
			if (OptionsForm.renderer_antialiasingMethod_string == "4x") Renderer.Antialiasingmethod = AntialiasingMethod.x4;
			if (OptionsForm.renderer_antialiasingMethod_string == "Adaptive") Renderer.Antialiasingmethod = AntialiasingMethod.Adaptive;
			Renderer.AntialiasingSensitivity = OptionsForm.renderer_antialiasingSensitivity_double;
			Renderer.Reflections = OptionsForm.renderer_reflections_bool;
			Renderer.SmoothShading = OptionsForm.renderer_smoothShading_bool;
			Renderer.SpecularLighting = OptionsForm.renderer_specularLighting_bool;
		}

		public void Initialize()
		{
			// Each sub-object gets this model. Calling this again replaces them all, and handlers
			// subscribed on the old ones, such as on Objects.CurrentChanged, stay on objects the
			// properties no longer return.
			_3DSImporter = new _3DSImporter(this);
			Animation = new Animation(this);
			Background = new Background(this);
			Cameras = new CameraList(this);
			ChildHooks = new ChildHookList(this);
			Colors = new ColorList(this);
			ColorMaps = new ColorMapList(this);
			DXFImporter = new DXFImporter(this);
			HotSegments = new HotSegmentList(this);
			HotSpots = new HotSpotList(this);
			Instances = new InstanceList(this);
			LightSources = new LightSourceList(this);
			Materials = new MaterialList(this);
			Objects = new ObjectList(this);
			ParentHooks = new ParentHookList(this);
			Pictures = new PictureList(this);
			Player = new Player(this);
			RealisticLights = new RealisticLightList(this);
			RealisticLighting = new RealisticLighting(this);
			Renderer = new Renderer(this);
			Snapshot = new Snapshot(this);
			SolidTextures = new SolidTextureList(this);
			Tool = new Tool(this);
			ToolsPreferences = new ToolsPreferences(this);
			View = new View(this);
			WorkLights = new WorkLightList(this);
			WorkLighting = new WorkLighting(this);
			Scripts = new ScriptList(this);
		}

		public bool OpenFromString(string data)
		{
			return CallBool("Model", "OpenFromString", data);
		}

		public bool New()
		{
			return CallBool("Model", "New");
		}

		public OpenModelStatus Open(string path)
		{
			// Display refresh is switched off for the load; the next Update switches it back on at
			// its end.
			Player.RefreshDisplay = false;
			
			// The path is wrapped in single quotes. The reply is parsed by name into
			// OpenModelStatus, so an unknown reply throws.
			return CallEnum<OpenModelStatus>("Model", "Open", ("'" + path + "'"));
		}

		public bool Close()
		{
			// Returns false only when the user cancels; an unmodified model returns true with no
			// prompt. OK saves before returning true, and any other dialog result returns true
			// without saving.
			CloseModelDialog dialog = new CloseModelDialog();
			// The dialog shows the file name alone, or the window text for a model that has never
			// been saved.
			if (path != null)
				dialog.Path = System.IO.Path.GetFileName(Path);
			else
				dialog.Path = Control.Text;


			if (GetModified()) {
				DialogResult result = dialog.ShowDialog();

				if (result == DialogResult.OK)
					Save();
				else if (result == DialogResult.Cancel)
					return false;
			}

			return true;

		}

		public OpenModelStatus Add(string path)
		{
			// Formatted like Open, but display refresh is left as it is.
			return CallEnum<OpenModelStatus>("Model", "Add", ("'" + path + "'"));
		}

		public void WriteModelLicense()
		{
    	    // Does nothing while no computer key is known. A trial licence writes an empty user
    	    // key, and any other licence writes the computer key. TypeOfLicense 2 maps to Limited
    	    // and every other value maps to Unlimited.
    	    if(Designer.Instance.LicenseComputerKey != "")
    	    {
    	       	if(Designer.Instance.trialLicense) this.SetUserKey("");
    	       	else this.SetUserKey(Designer.Instance.LicenseComputerKey);
    	       	LicenseType lictype=(Designer.Instance.TypeOfLicense == 2 ? LicenseType.Limited : LicenseType.Unlimited); 
    	       	this.SetLicenseType(lictype);
    	    }
        }
        
		public bool Save()
		{
			// Only a model without a path asks for a file. On OK the folder is remembered in the
			// settings and Path is set, raising PathChanged before the save runs. Cancel returns
			// false and leaves Path null.
			if (Path == null) {
				SaveFileDialog save_filedialog = new SaveFileDialog();
				save_filedialog.Filter = "KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*";
				save_filedialog.FilterIndex = 0;
				// The dialog starts in the remembered folder when one is set and still exists, and
				// in the folder from the options otherwise.
				save_filedialog.InitialDirectory =
					(Designer.Instance.PriberixSettings.Path != string.Empty)?
					(Directory.Exists(Designer.Instance.PriberixSettings.Path))? 
					Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;

				if (save_filedialog.ShowDialog() == DialogResult.OK) {
					Designer.Instance.PriberixSettings.Path = System.IO.Path.GetDirectoryName(save_filedialog.FileName);
					Path = save_filedialog.FileName;
				} else {
					return false;
				}
			}
			
			return Save(Path);
		}

		public bool Save(string path)
		{
			// Licence data is written into the model before every save, including a save to a path
			// passed in directly.
			WriteModelLicense();
			return CallBool("Model", "Save", path);
		}

		public string SaveToString()
		{
			return CallStr("Model", "SaveToString");
		}

		public bool GetModified()
		{
			return CallBool("Model", "GetModified");
		}

		public int GetPicturesMemory()
		{
			return CallInt("Model", "GetPicturesMemory");
		}

		public int GetVersion()
		{
			return CallInt("Model", "GetVersion");
		}

		public int GetTreeViewVersion()
		{
			return CallInt ("Model", "GetTreeViewVersion");
		}

		public string GetOwnerPasswordHash()
		{
			return CallStr("Model", "GetOwnerPasswordHash");
		}

		public string GetUserKey()
		{
			return CallStr("Model", "GetUserKey");
		}
		
		public bool SetLicenseType(LicenseType lictype){
			return CallBool("Model", "SetLicenseType", lictype);
		}
		public LicenseType GetLicenseType(){
			return CallEnum<LicenseType>("Model", "GetLicenseType");
		}
		public bool SetUserKey(string userkey)
		{
			// User keys, like passwords below, are sent inside single quotes.
			return this.CallBool("Model", "SetUserKey", ("'" + userkey + "'"));
		}

		public bool SetOwnerPassword(string password)
		{
			return CallBool("Model", "SetOwnerPassword", ("'" + password + "'"));
		}

		public string GetMetadata(MetadataType index)
		{
			return CallStr("Model", "GetMetadata", index);
		}

		public bool SetMetadata(MetadataType mdt, string value)
		{
			// Uses the CallBool overload that sends "Model SetMetadata type,'value'", with the
			// metadata type first.
			return this.CallBool("Model", mdt, "SetMetadata", value);
		}
		
		public void BeginRecordTool(bool click)
		{
			// Reads which properties the current tool may change and snapshots their old values.
			// Camera flags win: when any camera flag is set, instance flags are ignored even if
			// they are set too. The camera branch runs for clicks and actions and opens a tracker
			// group only in a ModelToolWindow; the instance branch is skipped for clicks.
			ChangeFlags varChangeF = Tool.GetChangeFlags();
			Tools tool = Tool.Current;
			
			if ((varChangeF & (ChangeFlags.Camera_FieldOfView | ChangeFlags.Camera_FrontClipDistance | ChangeFlags.Camera_Orientation | ChangeFlags.Camera_Position | ChangeFlags.Camera_Scale)) != 0) {
				if (Control is ModelToolWindow) Tracker.Instance.BeginMulti(JallaLin.Resources.Localization.tool + " " + tool);

				// Poll runs before the values are read, as in EndRecordTool, so both snapshots are
				// taken the same way.
				Cameras[0].Poll();

				if ((varChangeF & ChangeFlags.Camera_FieldOfView) != 0) camera_FieldOfView = Cameras[0].FieldOfView;
				if ((varChangeF & ChangeFlags.Camera_FrontClipDistance) != 0) camera_FrontClipDistance = Cameras[0].FrontClipDistance;
				if ((varChangeF & ChangeFlags.Camera_Orientation) != 0) camera_Orientation = Cameras[0].Orientation;
				if ((varChangeF & ChangeFlags.Camera_Position) != 0) camera_Position = Cameras[0].Position;
				if ((varChangeF & ChangeFlags.Camera_Scale) != 0) camera_Scale = Cameras[0].Scale;
			}
			else if ((varChangeF & (ChangeFlags.Instance_Orientation | ChangeFlags.Instance_Position | ChangeFlags.Instance_Size)) != 0 && !click) {
				instance = Instances.Current;
				
				// With no current instance nothing is captured and no group is opened, and
				// EndRecordTool then skips recording because instance stays null.
				if (instance == null) return;

				if (Control is ModelToolWindow) Tracker.Instance.BeginObjectMulti(JallaLin.Resources.Localization.tool + " " + tool);

				instance.Poll();

				if ((varChangeF & ChangeFlags.Instance_Orientation) != 0) instance_Orientation = instance.Orientation;
				if ((varChangeF & ChangeFlags.Instance_Position) != 0) instance_Position = instance.Position;
				if ((varChangeF & ChangeFlags.Instance_Size) != 0) instance_Size = instance.Size;
			}
		}

		public void EndRecordTool(bool click)
		{
			// Must follow BeginRecordTool for the same tool: it rereads the change flags and pairs
			// each stored snapshot with the current value. If the flags changed between the two
			// calls, a record could pair with a stale or never-set snapshot. Camera records and
			// the group close happen only in a ModelToolWindow.
			ChangeFlags varChangeF = Tool.GetChangeFlags();
			
			if ((varChangeF & (ChangeFlags.Camera_FieldOfView | ChangeFlags.Camera_FrontClipDistance | ChangeFlags.Camera_Orientation | ChangeFlags.Camera_Position | ChangeFlags.Camera_Scale)) != 0) {
				Camera camera = Cameras[0];
				camera.Poll();

				if ((varChangeF & ChangeFlags.Camera_FieldOfView) != 0 && Control is ModelToolWindow) Tracker.Instance.Record("Camera", "FieldOfView", camera_FieldOfView, camera.FieldOfView);
				if ((varChangeF & ChangeFlags.Camera_FrontClipDistance) != 0 && Control is ModelToolWindow) Tracker.Instance.Record("Camera", "FrontClipDistance", camera_FrontClipDistance, camera.FrontClipDistance);
				if ((varChangeF & ChangeFlags.Camera_Orientation) != 0 && Control is ModelToolWindow) Tracker.Instance.Record("Camera", "Orientation", camera_Orientation, camera.Orientation);
				if ((varChangeF & ChangeFlags.Camera_Position) != 0 && Control is ModelToolWindow) Tracker.Instance.Record("Camera", "Position", camera_Position, camera.Position);
				if ((varChangeF & ChangeFlags.Camera_Scale) != 0 && Control is ModelToolWindow) Tracker.Instance.Record("Camera", "Scale", camera_Scale, camera.Scale);
				if (Control is ModelToolWindow) Tracker.Instance.EndMulti();
			}
			else if ((varChangeF & (ChangeFlags.Instance_Orientation | ChangeFlags.Instance_Position | ChangeFlags.Instance_Size)) != 0 && !click) {
				if (instance == null) return;
				
				instance.Poll();

				if ((varChangeF & ChangeFlags.Instance_Orientation) != 0) Tracker.Instance.RecordObject("Instance", instance.Index, "Orientation", instance_Orientation, instance.Orientation);
				if ((varChangeF & ChangeFlags.Instance_Position) != 0) Tracker.Instance.RecordObject("Instance", instance.Index, "Position", instance_Position, instance.Position);
				if ((varChangeF & ChangeFlags.Instance_Size) != 0) Tracker.Instance.RecordObject("Instance", instance.Index, "Size", instance_Size, instance.Size);
				
				// Clearing instance makes a later EndRecordTool without a matching Begin record
				// nothing.
				instance = null;
				Tracker.Instance.EndMulti();
			}
		}

		public string CallStr(string cl, string op)
		{
			// Every helper builds one command line: class, an optional [index], the operation,
			// then a space and any arguments. Example: CallStr("Camera", 0, "Position") sends
			// "Camera[0] Position". Replies come back as strings, and the typed variants convert
			// them.
			return player.Do(cl + " " + op);
		}

		public string CallStr(string cl, string op, object arg)
		{
			// A null arg throws here from ToString, before anything is sent.
			return player.Do(cl + " " + op + " " + arg.ToString());
		}

		public string CallStr(string cl, int i, string op)
		{
			return player.Do(cl + "[" + i + "] " + op);
		}
		
		public bool CallBool(string cl, string op)
		{
			// Only the exact reply "1" counts as true; "0", "true" or an empty reply are all
			// false.
			return player.Do(cl + " " + op) == "1";
		}

		public bool CallBool(string cl, int i, string op)
		{
			return player.Do(cl + "[" + i + "] " + op) == "1";
		}

		public bool CallBool(string cl, int i, string op, bool arg)
		{
			return player.Do(cl + "[" + i + "] " + op + " " + (arg ? "1" : "0")) == "1";
		}

		public bool CallBool(string cl, int i, string op, double arg)
		{
			// Doubles go through the player's own formatter, so the text matches what the player
			// parses rather than plain ToString output.
			return player.Do(cl + "[" + i + "] " + op + " " + Priberix3DPlayer.DoubleToString(arg)) == "1";
		}

		public bool CallBool(string cl, int i, string op, Point arg)
		{
			// A point becomes "X,Y"; for example, (3,4) is sent as "3,4".
			return player.Do(cl + "[" + i + "] " + op + " " + arg.X + "," + arg.Y) == "1";
		}

		public bool CallBool(string cl, object obj, string op, string arg)
		{
			// The object comes first and the string follows in single quotes, so a value abc is
			// sent as ",'abc'" after the object's text.
			return player.Do(cl + " " + op + " " + obj.ToString() + ",'" + arg + "'") == "1";
		}

		public bool CallBool(string cl, string op, object arg)
		{
			return player.Do(cl + " " + op + " " + arg.ToString()) == "1";
		}

		public bool CallBool(string cl, string op, bool arg)
		{
			return player.Do(cl + " " + op + " " + (arg ? "1" : "0")) == "1";
		}

		public int CallInt(string cl, string op)
		{
			// int.Parse throws FormatException on a non-numeric reply such as "null"; CallIndex
			// handles replies that may be null.
			return int.Parse(player.Do(cl + " " + op));
		}

		public int CallInt(string cl, string op, object arg)
		{
			return int.Parse(player.Do(cl + " " + op + " " + arg.ToString()));
		}

		public int CallInt(string cl, string op, Element arg)
		{
			// A null element is sent as the word null; otherwise its Index is sent.
			string argument = arg == null ? "null" : arg.Index.ToString();
			return int.Parse(player.Do(cl + " " + op + " " + argument));
		}

		public int CallInt(string cl, int i, string op)
		{
			return int.Parse(player.Do(cl + "[" + i + "] " + op));
		}

		public int CallIndex(string cl, string op)
		{
			// A reply of "null" maps to -1, so callers read -1 as no element.
			string k = player.Do(cl + " " + op);
			if (k == "null")
				return -1;
			else
				return int.Parse(k);
		}

		public int CallIndex(string cl, string op, object arg)
		{
			string k = player.Do(cl + " " + op + " " + arg.ToString());
			if (k == "null")
				return -1;
			else
				return int.Parse(k);
		}

		public int CallIndex(string cl, int i, string op)
		{
			string k = player.Do(cl + "[" + i + "] " + op);
			if (k == "null")
				return -1;
			else
				return int.Parse(k);
		}

		public double CallReal(string cl, string op)
		{
			// Replies are read back with the player's matching number parser.
			return Priberix3DPlayer.StringToDouble(player.Do(cl + " " + op));
		}

		public double CallReal(string cl, string op, object arg)
		{
			return Priberix3DPlayer.StringToDouble(player.Do(cl + " " + op + " " + arg.ToString()));
		}

		public double CallReal(string cl, int i, string op)
		{
			return Priberix3DPlayer.StringToDouble(player.Do(cl + "[" + i + "] " + op));
		}
		
		public Vect2 CallVect2(string cl, string op)
		{
			// Vect2 builds itself from the raw reply text.
			return new Vect2(player.Do(cl + " " + op));
		}

		public Vect2 CallVect2(string cl, int i, string op)
		{
			return new Vect2(player.Do(cl + "[" + i + "] " + op));
		}

		public Vect3 CallVect3(string cl, string op)
		{
			return new Vect3(player.Do(cl + " " + op));
		}

		public Vect3 CallVect3(string cl, int i, string op)
		{
			return new Vect3(player.Do(cl + "[" + i + "] " + op));
		}

		public Vect4 CallVect4(string cl, string op)
		{
			return new Vect4(player.Do(cl + " " + op));
		}

		public Vect4 CallVect4(string cl, int i, string op)
		{
			return new Vect4(player.Do(cl + "[" + i + "] " + op));
		}

		public Size CallSize(string cl, string op)
		{
			Vect2 v = new Vect2(player.Do(cl + " " + op));
			// The casts truncate toward zero: X 640.7 and Y 480.2 give a size of 640 by 480.
			return new Size((int)v.X, (int)v.Y);
		}

		public Size CallSize(string cl, int i, string op)
		{
			Vect2 v = new Vect2(player.Do(cl + "[" + i + "] " + op));
			return new Size((int)v.X, (int)v.Y);
		}

		public T CallEnum<T>(string cl, string op)
		{
			// Enum.Parse here is case-sensitive and throws ArgumentException when the reply names
			// no member.
			return (T) Enum.Parse(typeof(T), player.Do(cl + " " + op));
		}

		public T CallEnum<T>(string cl, int i, string op)
		{
			return (T) Enum.Parse(typeof(T), player.Do(cl + "[" + i + "] " + op));
		}

		public T CallEnum<T>(string cl, string op, object arg)
		{
			return (T) Enum.Parse(typeof(T), player.Do(cl + " " + op + " " + arg.ToString()));
		}

		public void Call(string cl, string op)
		{
			// The Call variants send the command and discard the reply.
			player.Do(cl + " " + op);
		}

		public void Call(string cl, string op, object arg)
		{
			player.Do(cl + " " + op + " " + arg.ToString());
		}

		public void Call(string cl, string op, object arg1, object arg2)
		{
			// Two arguments are joined by a comma with no spaces.
			player.Do(cl + " " + op + " " + arg1.ToString() + "," + arg2.ToString());
		}

		public void Call(string cl, int i, string op)
		{
			player.Do(cl + "[" + i + "] " + op);
		}

		public void Call(string cl, int i, string op, object arg)
		{
			player.Do(cl + "[" + i + "] " + op + " " + arg.ToString());
		}

		public void Call(string cl, string op, Element arg)
		{
			string argument = arg == null ? "null" : arg.Index.ToString();
			player.Do(cl + " " + op + " " + argument);
		}

		public void Call(string cl, int i, string op, Element arg)
		{
			string argument = arg == null ? "null" : arg.Index.ToString();
			player.Do(cl + "[" + i + "] " + op + " " + argument);
		}

		public void Call(string cl, string op, bool arg)
		{
			player.Do(cl + " " + op + " " + (arg ? "1" : "0"));
		}

		public void Call(string cl, int i, string op, bool arg)
		{
			player.Do(cl + "[" + i + "] " + op + " " + (arg ? "1" : "0"));
		}

		public void Call(string cl, string op, double arg)
		{
			player.Do(cl + " " + op + " " + Priberix3DPlayer.DoubleToString(arg));
		}

		public void Call(string cl, int i, string op, double arg)
		{
			player.Do(cl + "[" + i + "] " + op + " " + Priberix3DPlayer.DoubleToString(arg));
		}

		public void Call(string cl, string op, Size arg)
		{
			// A size is sent as "Width,Height".
			player.Do(cl + " " + op + " " + arg.Width + "," + arg.Height);
		}

		#region Global
		
		/// <summary>
		/// The one model that Refresh signals update and that the shared windows work on.
		/// event_Ready sets it, and it is cleared when that model's window handle is destroyed.
		/// </summary>
		private static Model active;
		
		public static Model Active {
			get { return active; }
			set { active = value; }
		}

		/// <summary>
		/// Replaces the active model with a new window for the path. The current model is asked to
		/// close first, and if the user cancels, nothing else happens.
		/// </summary>
		public static void OpenPath(string path)
		{
			ModelToolWindow window;

			Model model = Active;
			if (model != null) {
				if (model.Close()) {
					(model.Control as ModelToolWindow).InteractiveClose = false;
					Dock.Instance.CloseWindow(model.Control as ModelToolWindow);
				} else {
					return;
				}
			}

			window = new ModelToolWindow();
			window.InteractiveClose = true;

			// The model is built with the path but opens nothing yet. The open runs from
			// event_Ready after the new window's player signals Ready, which needs
			// RegisterEventHandlers to run before the window is docked.
			model = new Model(window, path);
			model.RegisterEventHandlers(window);
			Dock.Instance.AddDocument(window);
		}
		
		#endregion
	}
}
