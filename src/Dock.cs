/*
 * Builds the one docking host for the application and controls where its windows may go. The
 * constructor creates a single document container, attaches handlers for window and drag events,
 * and ends with ResetLayout. ResetLayout docks every tool window singleton around a model column
 * on the left and a palette column on the right. LoadLayout replaces that arrangement from XML,
 * and SaveLayout writes XML with the document container's contents removed. Throughout, each
 * CustomToolWindow's menu item is kept checked while its window is not hidden. The drag-drop
 * handlers keep model windows in the document area and tool windows in tool strips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
	class Dock : RadDock
	{
		/// <summary>
		/// Created once in the constructor. It serves as both MainDocumentContainer and a child
		/// control, so document windows always land here.
		/// </summary>
		private readonly DocumentContainer container;

		/// <summary>
		/// Starts false. ModelToolWindow's drop handler sets it to true when the model's current
		/// tool differs from the ribbon's last selected tool; nothing in this class reads it.
		/// </summary>
		public bool toolChanged;

		/// <summary>
		/// Private, so the only Dock is the static instance. That instance is built when the type
		/// is first used, and its constructor already touches every tool window singleton through
		/// ResetLayout.
		/// </summary>
		private Dock()
			: base()
		{
			container = new DocumentContainer();
			ShowDocumentCloseButton = true;
			ToolTabsAlignment = TabStripAlignment.Top;
			MainDocumentContainer = container;
			DockWindowAdded += new DockWindowEventHandler(event_DockWindowAdded);
			DockWindowClosing += new DockWindowCancelEventHandler(event_DockWindowClosing);
			DockStateChanged += new DockWindowEventHandler(event_DockStateChanged);
			TransactionCommitted += new RadDockTransactionEventHandler(event_TransactionCommitted);
			DockTabStripNeeded += new DockTabStripNeededEventHandler(event_DockTabStripNeeded);

			// These edges are only a starting value, because service_Starting replaces them at the
			// start of each drag.
			DragDropService d = this.GetService<DragDropService>();
			d.AllowedDockManagerEdges = AllowedDockPosition.Left | AllowedDockPosition.Right;

			d.PreviewDockPosition += new DragDropDockPositionEventHandler(service_PreviewDockPosition);
			d.Starting += new StateServiceStartingEventHandler(service_Starting);

			this.Dock = DockStyle.Fill;
			this.ThemeName = "Priberix";

			toolChanged = false;

			// Gives the container a document tab strip from the start, created if none exists yet.
			container.Controls.Add(GetDefaultDocumentTabStrip(true));
			Controls.Add(container);
			// Runs after all handlers are attached, so DockWindowAdded and DockStateChanged
			// already update menu checks while the default layout is built.
			ResetLayout();
		}

		/// <summary>
		/// Returns the base RadDock name so the theme styles this subclass the way it styles a
		/// plain RadDock.
		/// </summary>
		public override string ThemeClassName
		{
			get
			{
				return typeof(RadDock).FullName;
			}
		}

		/// <summary>
		/// Only Float transactions are handled. For each CustomToolWindow that becomes floating,
		/// its floating host gets a minimum of 340x175 and then the window's RecomendedSize.
		/// Windows of any other type keep the library's default size.
		/// </summary>
		void event_TransactionCommitted(object sender, RadDockTransactionEventArgs args)
		{
			if (args.Transaction.TransactionType == DockTransactionType.Float)
			{
				foreach (DockWindow window in args.Transaction.AssociatedWindows)
				{
					if (window is CustomToolWindow)
					{
						CustomToolWindow ctw = (CustomToolWindow)window;
						FloatingWindow fw = window.FloatingParent;
						fw.MinimumSize = new Size(340, 175);
						fw.Size = ctw.RecomendedSize;
					}
				}
			}
		}

		/// <summary>
		/// The menu item stays checked in every state except Hidden, so Docked, Floating or
		/// AutoHide all count as shown.
		/// </summary>
		void event_DockStateChanged(object sender, DockWindowEventArgs args)
		{
			DockWindow window = args.DockWindow;
			if (window is CustomToolWindow)
			{
				((CustomToolWindow)window).MenuItem.IsChecked = (window.DockState != DockState.Hidden);
			}
		}

		/// <summary>
		/// Gives a newly added window the same menu check rule as a change of dock state.
		/// </summary>
		void event_DockWindowAdded(object sender, DockWindowEventArgs args)
		{
			if (args.DockWindow is CustomToolWindow)
			{
				((CustomToolWindow)args.DockWindow).MenuItem.IsChecked = (args.DockWindow.DockState != DockState.Hidden);
			}
		}

		/// <summary>
		/// Only a ModelToolWindow flagged InteractiveClose asks its Model, stored in Tag, whether
		/// it may close. If Close returns false, the close is cancelled. Any other close goes ahead
		/// without asking.
		/// </summary>
		void event_DockWindowClosing(object sender, DockWindowCancelEventArgs args)
		{
			if (args.NewWindow is ModelToolWindow)
			{
				ModelToolWindow tw = (ModelToolWindow)args.NewWindow;
				if (tw.InteractiveClose)
				{
					args.Cancel = !((Model)tw.Tag).Close();
				}
			}
		}

		/// <summary>
		/// Each new tool strip is 240 pixels wide at minimum and 360 at the start. Document strips
		/// are not set here, so the library builds its default.
		/// </summary>
		void event_DockTabStripNeeded(object sender, DockTabStripNeededEventArgs args)
		{
			if (args.DockType == DockType.ToolWindow)
			{
				args.Strip = new ToolTabStrip();
				args.Strip.SizeInfo.MinimumSize = new Size(240, 0);
				args.Strip.SizeInfo.AbsoluteSize = new Size(360, 0);
			}
		}

		/// <summary>
		/// Runs once per drag and decides which outer edges of the dock the dragged item may use.
		/// Tool windows and tab strip panels may use left and right. A floating window may use them
		/// only if it hosts a CustomToolWindow. Everything else gets no outer edge.
		/// </summary>
		void service_Starting(object sender, StateServiceStartingEventArgs args)
		{
			DragDropService s = (DragDropService)sender;
			if (args.Context is ToolWindow || args.Context is TabStripPanel)
			{
				s.AllowedDockManagerEdges = AllowedDockPosition.Left | AllowedDockPosition.Right;
			}
			else if (args.Context is FloatingWindow)
			{
				FloatingWindow floatWindow = (FloatingWindow)args.Context;
				// Reaches the hosted window by following the first child three levels down. Each
				// of those levels must have at least one child.
				if (floatWindow.Controls[0].Controls[0].Controls[0] is CustomToolWindow)
				{
					s.AllowedDockManagerEdges = AllowedDockPosition.Left | AllowedDockPosition.Right;
				}
				else
					s.AllowedDockManagerEdges = AllowedDockPosition.None;
			}
			else
				s.AllowedDockManagerEdges = AllowedDockPosition.None;
		}

		/// <summary>
		/// Runs for each anchor the drag passes over. The first step decides whether the dragged
		/// item is model content. The second step allows positions by anchor type.
		/// </summary>
		void service_PreviewDockPosition(object sender, DragDropDockPositionEventArgs args)
		{
			DragDropService s = (DragDropService)sender;

			object a = s.DropAnchor;

			bool model = false;
			switch (s.DragDropContext)
			{
				case DragDropContext.ToolTabStrip:
				case DragDropContext.ToolWindow:
					model = false;
					break;
				case DragDropContext.FloatingWindow:
					FloatingWindow floatWindow = (FloatingWindow)s.Context;
					// A floating window counts as model content unless its first hosted window is
					// a CustomToolWindow.
					model = !(floatWindow.Controls[0].Controls[0].Controls[0] is CustomToolWindow);
					break;
				case DragDropContext.DocumentWindow:
					model = true;
					break;
				default:
					model = false;
					break;
			}
			// Model content is fully allowed over a DocumentTabStrip and only as Fill over the
			// bare DocumentContainer. Tool content is allowed only over a ToolTabStrip. For
			// example, a floating main view dragged over a ToolTabStrip gets None.
			if (model)
			{
				if (a is DocumentTabStrip)
				{
					args.AllowedDockPosition = AllowedDockPosition.All;
				}
				else if (a is DocumentContainer)
				{
					args.AllowedDockPosition = AllowedDockPosition.Fill;
				}
				else
					args.AllowedDockPosition = AllowedDockPosition.None;
			}
			else
			{
				if (a is ToolTabStrip)
				{
					args.AllowedDockPosition = AllowedDockPosition.All;
				}
				else
					args.AllowedDockPosition = AllowedDockPosition.None;
			}
		}

		/// <summary>
		/// Pending window messages are handled first. Windows are then placed in order, and each is
		/// hidden right after it is placed.
		/// </summary>
		public void ResetLayout()
		{
			Application.DoEvents();
			{
				// Puts ModelWindow on the left. Setting its strip's AbsoluteSize to MinimumSize
				// shrinks it from the 360 it got in DockTabStripNeeded to 240.
				DockWindow(ModelWindow.Instance, CameraWindow.Instance, DockPosition.Left);
				ModelWindow.Instance.TabStrip.SizeInfo.AbsoluteSize = ModelWindow.Instance.TabStrip.SizeInfo.MinimumSize;

				// The right column starts with PicturePalette and is also narrowed to 240.
				DockWindow(PicturePalette.Instance, DockPosition.Right);
				PicturePalette.Instance.TabStrip.SizeInfo.AbsoluteSize = PicturePalette.Instance.TabStrip.SizeInfo.MinimumSize;

				// From here on, each window is tabbed with Fill into the strip of ModelWindow or
				// PicturePalette and then hidden. Each one still has a place in the layout, and
				// its menu item ends unchecked.
				DockWindow(ColorPalette.Instance, PicturePalette.Instance, DockPosition.Fill);
				DockWindow(MaterialPalette.Instance, PicturePalette.Instance, DockPosition.Fill);
				ColorPalette.Instance.DockState = DockState.Hidden;
				MaterialPalette.Instance.DockState = DockState.Hidden;

				DockWindow(AnimationWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				AnimationWindow.Instance.DockState = DockState.Hidden;

				DockWindow(BackgroundWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				BackgroundWindow.Instance.DockState = DockState.Hidden;

				DockWindow(CameraWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				CameraWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ChildHooksWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				ChildHooksWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ColorWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				ColorWindow.Instance.DockState = DockState.Hidden;

				DockWindow(HotSegmentsWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				HotSegmentsWindow.Instance.DockState = DockState.Hidden;

				DockWindow(HotSpotsWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				HotSpotsWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ModelInfoWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				ModelInfoWindow.Instance.DockState = DockState.Hidden;

				DockWindow(InstanceWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				InstanceWindow.Instance.DockState = DockState.Hidden;

				DockWindow(LightSourcesPalette.Instance, ModelWindow.Instance, DockPosition.Fill);
				LightSourcesPalette.Instance.DockState = DockState.Hidden;

				DockWindow(LightingWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				LightingWindow.Instance.DockState = DockState.Hidden;

				DockWindow(LightSourceWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				LightSourceWindow.Instance.DockState = DockState.Hidden;

				DockWindow(MaterialWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				MaterialWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ObjectWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				ObjectWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ParentHooksWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				ParentHooksWindow.Instance.DockState = DockState.Hidden;

				DockWindow(RealisticLightsWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				RealisticLightsWindow.Instance.DockState = DockState.Hidden;

				DockWindow(WorkLightsWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				WorkLightsWindow.Instance.DockState = DockState.Hidden;

				DockWindow(SaveToWebWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				SaveToWebWindow.Instance.DockState = DockState.Hidden;
				
				DockWindow(ObjectGatheringWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				ObjectGatheringWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ScriptsPalette.Instance, PicturePalette.Instance, DockPosition.Fill);
				ScriptsPalette.Instance.DockState = DockState.Hidden;

				DockWindow(MaterialGatheringWindow.Instance, ModelWindow.Instance, DockPosition.Fill);
				MaterialGatheringWindow.Instance.DockState = DockState.Hidden;

				DockWindow(ScriptsWindow.Instance, PicturePalette.Instance, DockPosition.Fill);
				ScriptsWindow.Instance.DockState = DockState.Hidden;

				// PicturePalette is hidden only after the last window that uses it as a Fill
				// target has been placed.
				PicturePalette.Instance.DockState = DockState.Hidden;
			}
		}

		/// <summary>
		/// If the file does not exist, nothing changes and EndInit is not called. If anything
		/// throws, the error goes to standard error and the default layout is rebuilt.
		/// </summary>
		public void LoadLayout(string path)
		{
			try
			{
				if (System.IO.File.Exists(path))
				{
					Application.DoEvents();
					LoadFromXml(path);
					
					// After loading, each listed window's menu check is recomputed from its
					// restored DockState.
					AnimationWindow.Instance.MenuItem.IsChecked = (AnimationWindow.Instance.DockState != DockState.Hidden);
					BackgroundWindow.Instance.MenuItem.IsChecked = (BackgroundWindow.Instance.DockState != DockState.Hidden);
					CameraWindow.Instance.MenuItem.IsChecked = (CameraWindow.Instance.DockState != DockState.Hidden);
					ChildHooksWindow.Instance.MenuItem.IsChecked = (ChildHooksWindow.Instance.DockState != DockState.Hidden);
					ColorPalette.Instance.MenuItem.IsChecked = (ColorPalette.Instance.DockState != DockState.Hidden);
					ModelWindow.Instance.MenuItem.IsChecked = (ModelWindow.Instance.DockState != DockState.Hidden);
					PicturePalette.Instance.MenuItem.IsChecked = (PicturePalette.Instance.DockState != DockState.Hidden);
					MaterialPalette.Instance.MenuItem.IsChecked = (MaterialPalette.Instance.DockState != DockState.Hidden);
					ColorWindow.Instance.MenuItem.IsChecked = (ColorWindow.Instance.DockState != DockState.Hidden);
					HotSegmentsWindow.Instance.MenuItem.IsChecked = (HotSegmentsWindow.Instance.DockState != DockState.Hidden);
					HotSpotsWindow.Instance.MenuItem.IsChecked = (HotSpotsWindow.Instance.DockState != DockState.Hidden);
					ModelInfoWindow.Instance.MenuItem.IsChecked = (ModelInfoWindow.Instance.DockState != DockState.Hidden);
					InstanceWindow.Instance.MenuItem.IsChecked = (InstanceWindow.Instance.DockState != DockState.Hidden);
					LightSourcesPalette.Instance.MenuItem.IsChecked = (LightSourcesPalette.Instance.DockState != DockState.Hidden);
					MaterialWindow.Instance.MenuItem.IsChecked = (MaterialWindow.Instance.DockState != DockState.Hidden);
					ObjectWindow.Instance.MenuItem.IsChecked = (ObjectWindow.Instance.DockState != DockState.Hidden);
					ParentHooksWindow.Instance.MenuItem.IsChecked = (ParentHooksWindow.Instance.DockState != DockState.Hidden);
					RealisticLightsWindow.Instance.MenuItem.IsChecked = (RealisticLightsWindow.Instance.DockState != DockState.Hidden);
					WorkLightsWindow.Instance.MenuItem.IsChecked = (WorkLightsWindow.Instance.DockState != DockState.Hidden);
					LightingWindow.Instance.MenuItem.IsChecked = (LightingWindow.Instance.DockState != DockState.Hidden);
					LightSourceWindow.Instance.MenuItem.IsChecked = (LightSourceWindow.Instance.DockState != DockState.Hidden);
					ScriptsPalette.Instance.MenuItem.IsChecked = (ScriptsPalette.Instance.DockState != DockState.Hidden);
					SaveToWebWindow.Instance.MenuItem.IsChecked = (SaveToWebWindow.Instance.DockState != DockState.Hidden);
					ObjectGatheringWindow.Instance.MenuItem.IsChecked = (ObjectGatheringWindow.Instance.DockState != DockState.Hidden);
					MaterialGatheringWindow.Instance.MenuItem.IsChecked = (MaterialGatheringWindow.Instance.DockState != DockState.Hidden);
					ScriptsWindow.Instance.MenuItem.IsChecked = (ScriptsWindow.Instance.DockState != DockState.Hidden);

					// The active model's control is cast to ModelToolWindow and made floating.
					if (Model.Active != null)
					{
						((ModelToolWindow)Model.Active.Control).DockState = DockState.Floating;
					}

					Designer.Instance.EndInit();
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Recoverable error: " + ex.ToString());
				ResetLayout();
			}
		}

		/// <summary>
		/// The layout is saved in full to a temporary file and then copied to path line by line.
		/// Lines between a DocumentContainer opening-tag line and its closing-tag line are dropped,
		/// but both tag lines are kept. For example, the lines opening tag, tab strip, closing tag
		/// come out as opening tag, closing tag. The temporary file is deleted afterwards.
		/// </summary>
		public void SaveLayout(string path)
		{
			string temp = System.IO.Path.GetTempFileName();

			CleanUp();

			SaveToXml(temp);

			// Leave out the contents of the document container
			System.IO.StreamReader input = new System.IO.StreamReader(temp);
			System.IO.StreamWriter output = new System.IO.StreamWriter(path);
			bool skip = false;
			while (!input.EndOfStream)
			{
				string s = input.ReadLine();
				if (s.Contains("<Telerik.WinControls.UI.Docking.DocumentContainer"))
				{
					output.WriteLine(s);
					skip = true;
				}
				else if (s.Contains("</Telerik.WinControls.UI.Docking.DocumentContainer"))
				{
					output.WriteLine(s);
					skip = false;
				}
				else if (!skip)
				{
					output.WriteLine(s);
				}
			}
			input.Close();
			output.Close();
			System.IO.File.Delete(temp);
		}

		/// <summary>
		/// Gives the single instance that is created on the next line.
		/// </summary>
		public static Dock Instance { get { return instance; } }

		private static readonly Dock instance = new Dock();
	}
}
