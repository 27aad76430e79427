/*
 * Serves as the main view window for one Model. It may be tabbed, floating or hidden, and it is
 * disposed when closed. Once model_Opened is attached to a Model, the tab title follows that
 * model's current object through the object list events. Drags that carry DropData are tested in
 * DragOver and carried out in DragDrop, which records background or object changes with Tracker.
 * Each resize stores the client size in Options, and Dock reads InteractiveClose when this window
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
	class ModelToolWindow : ToolWindow
	{
		public ModelToolWindow()
		{
			this.AllowDrop = true;
			// The window cannot be docked into a tool strip, which matches Dock's rule that keeps
			// model windows in the document area.
			this.AllowedDockState = AllowedDockState.TabbedDocument | AllowedDockState.Hidden | AllowedDockState.Floating;
			this.CloseAction = DockWindowCloseAction.CloseAndDispose;
			this.Text = "Main View";
			this.DragOver += new DragEventHandler(event_DragOver);
			this.DragDrop += new DragEventHandler(event_DragDrop);
			this.SizeChanged += new EventHandler(event_SizeChanged);
			this.HandleCreated += new EventHandler(ModelToolWindow_HandleCreated);
		}

		/// <summary>
		/// Must be attached as a handler whose sender is a Model. It starts the title tracking for
		/// that model's objects.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			Model _this = (Model)sender;
			_this.Objects.CurrentChanged += new EventHandler(objects_CurrentChanged);
			_this.Objects.ListChanged += new ListChangedEventHandler(objects_ListChanged);
		}

		void ModelToolWindow_HandleCreated(object sender, EventArgs e)
		{
			// Changes only the tab's left and right padding, to 5 and 13, and keeps its top and
			// bottom padding.
			this.TabStripItem.Padding = new Padding(5, this.TabStripItem.Padding.Top, 13, this.TabStripItem.Padding.Bottom);
		}

		/// <summary>
		/// With no current object, the title becomes a single space.
		/// </summary>
		void objects_CurrentChanged(object sender, EventArgs args)
		{
			Object_ current = ((ObjectList)sender).Current;
			if (current != null)
			{
				this.Text = current.Name;
			}
			else
			{
				this.Text = " ";
			}
		}

		/// <summary>
		/// The title is refreshed only when the changed item is the current one, or when the list
		/// is reset. For example, with current Index 3, an ItemChanged at NewIndex 3 updates it,
		/// while one at 5 does not. With no current object the index is -1, so only a Reset
		/// applies, and it sets an empty title.
		/// </summary>
		void objects_ListChanged(object sender, ListChangedEventArgs args)
		{
			Object_ current = ((ObjectList)sender).Current;
			int index = current != null ? current.Index : -1;
			if ((args.ListChangedType == ListChangedType.ItemChanged && args.NewIndex == index) || args.ListChangedType == ListChangedType.Reset)
			{
				if (current != null)
				{
					this.Text = current.Name;
				}
				else
				{
					this.Text = "";
				}
			}
		}

		/// <summary>
		/// The screen position is converted to client coordinates. Drop(pos, true) is a test, and
		/// the drag shows Link only if it succeeds. Other data leaves Effect as it was.
		/// </summary>
		void event_DragOver(object sender, DragEventArgs args)
		{
			ToolWindow window = (ToolWindow)sender;
			Point pos = new Point(args.X, args.Y);
			pos = window.PointToClient(pos);
			if (args.Data.GetDataPresent(typeof(DropData)))
			{
				DropData d = (DropData)args.Data.GetData(typeof(DropData));
				if (d.Data.Drop(pos, true))
				{
					args.Effect = DragDropEffects.Link;
				}
				else
				{
					args.Effect = DragDropEffects.None;
				}
			}
		}

		/// <summary>
		/// The drop is tested again before Drop(pos) is run. Undo entries use the active model's
		/// background, and Tag gives the model for object adds.
		/// </summary>
		void event_DragDrop(object sender, DragEventArgs args)
		{
			ToolWindow window = (ToolWindow)sender;
			Model model = (Model)window.Tag;
			Point pos = new Point(args.X, args.Y);
			pos = window.PointToClient(pos);
			if (args.Data.GetDataPresent(typeof(DropData)))
			{
				DropData d = (DropData)args.Data.GetData(typeof(DropData));
				if (d.Data.Drop(pos, true))
				{
					d.Data.Drop(pos);

					Background background = Model.Active.Background;

					if (d.Data is Color)
					{
						Color prev = background.Color;
						background.Color = (Color)d.Data;
						Tracker.Instance.Record("Background", "Color", prev, background.Color);
					}

					if (d.Data is Picture)
					{
						Picture prev = background.Picture;
						background.Picture = (Picture)d.Data;
						Tracker.Instance.Record("Background", "Picture", prev, background.Picture);
					}

					if (d.Data is Object_)
					{
						Tracker.Instance.RecordObjectAdd(model.Instances, model.Instances[model.Instances.Count]);
					}
				}

				// Runs for every DropData drop, whether or not the drop was accepted.
				if (model.Tool.Current != (Tools)RibbonBar.Instance.LastToolSelected)
				{
					JallaLin.Dock.Instance.toolChanged = true;
				}
			}
		}

		void event_SizeChanged(object sender, EventArgs args)
		{
			ToolWindow window = (ToolWindow)sender;
			// Every resize overwrites the View/Size option with the current client size.
			Options.Instance["View", "Size"].Value = window.ClientSize;
		}

		/// <summary>
		/// User closing the window.
		/// </summary>
		public bool InteractiveClose { get; set; }
	}
}
