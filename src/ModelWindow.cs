/*
 * Shows the objects of the open model as a tree in a tool window, and gives a context menu and a
 * row of buttons that act on the selected node. Each top-level object is a root, and each of its
 * instances becomes a child, built recursively from that instance's own object. model_Opened must
 * run first, since it stores the model's object list and subscribes to its ListChanged event. From
 * then on, each change of the model's tree version rebuilds the whole tree, re-expands the nodes
 * that were open and marks the current object in bold. The edit, prev and next handlers move that
 * bold marker (tempNode) and set the model's current object, while UpdateButtons enables the
 * actions that suit the selected node.
 */
namespace JallaLin
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using JallaLin.UI;
	using JallaLin.Resources;
	using Telerik.WinControls.UI;
	using Telerik.WinControls;

	class ModelWindow : CustomToolWindow
	{
		/// <summary>
		/// Single shared window, created when the type is first used, with the fixed name "model"
		/// and a localized title.
		/// </summary>
		static readonly ModelWindow instance = new ModelWindow
				{
					Name = "model",
					Text = Localization.Model
				};
		/// <summary>
		/// Object list of the opened model, set by model_Opened. It is null until a model has been
		/// opened, so the handlers that call it depend on that order.
		/// </summary>
		private ObjectList objects;

		/// <summary>
		/// Screen tips for the bottom buttons; the constructor fills in each caption and body from
		/// Localization.
		/// </summary>
		private readonly RadOffice2007ScreenTipElement ModelDelete = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelNewTooltip = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelEditTooltip = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelCopyTooltip = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelDestroyTooltip = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelOtherToolTip = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelNextTooltip = new RadOffice2007ScreenTipElement();
		private readonly RadOffice2007ScreenTipElement BottomPanelPreviousTooltip = new RadOffice2007ScreenTipElement();
		/// <summary>
		/// Builds three stacked regions: the options drop-down at the top, the tree in the middle
		/// and eight action buttons at the bottom. It ends with Disable and Reset, so the window
		/// starts inactive and empty until a model is opened.
		/// </summary>
		public ModelWindow()
		{
			ModelDelete.CaptionLabel.Text = Localization.Remove_Object_command_title;
			ModelDelete.MainTextLabel.Text = Localization.Remove_Object_command_text;
			BottomPanelNewTooltip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_New_title;
			BottomPanelNewTooltip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_New_text;
			BottomPanelEditTooltip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_Edit_title;
			BottomPanelEditTooltip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_Edit_text;
			BottomPanelCopyTooltip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_Copy_title;
			BottomPanelCopyTooltip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_Copy_text;
			BottomPanelDestroyTooltip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_Destroy_title;
			BottomPanelDestroyTooltip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_Destroy_text;
			BottomPanelOtherToolTip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_Other_title;
			BottomPanelOtherToolTip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_Other_text;
			BottomPanelNextTooltip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_NextButton_title;
			BottomPanelNextTooltip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_NextButton_text;
			BottomPanelPreviousTooltip.CaptionLabel.Text = Localization.Bottom_ObjectWindow_Panel_PreviousButton_title;
			BottomPanelPreviousTooltip.MainTextLabel.Text = Localization.Bottom_ObjectWindow_Panel_PreviousButton_text;

			options = new RadDropDownButton
			{
				Image = Resources.Icons.Element_Prefs,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				ShowArrow = false,
				Size = new Size(24, 23),
				ThemeName = "Palette",
				Anchor = AnchorStyles.Right
			};
			foreach (RadMenuItem item in options.Items)
				item.Click += options_Click;

			top = new TablePanel
			{
				AutoSize = true,
				ColumnCount = 1,
				RowCount = 1
			};
			top.Controls.Add(options);

			// The tree fills the padded middle panel; the border settings that follow draw a
			// darker top and left edge and a lighter bottom and right edge.
			tree = new UI.TreeView
			{
				Dock = DockStyle.Fill,
				BackColor = System.Drawing.Color.FromArgb(168, 168, 168),
				AutoSize = true
			};
			tree.TreeViewElement.DrawBorder = true;
			tree.TreeViewElement.BorderThickness = new Padding(1);
			tree.TreeViewElement.BorderGradientStyle = GradientStyles.Solid;
			tree.TreeViewElement.BorderBoxStyle = BorderBoxStyle.FourBorders;
			tree.TreeViewElement.BorderDrawMode = BorderDrawModes.RightOverTop;
			tree.TreeViewElement.BorderBottomColor = System.Drawing.Color.FromArgb(215, 215, 215);
			tree.TreeViewElement.BorderBottomShadowColor = System.Drawing.Color.White;
			tree.TreeViewElement.BorderBottomWidth = 1F;
			tree.TreeViewElement.BorderLeftColor = System.Drawing.Color.FromArgb(98, 98, 98);
			tree.TreeViewElement.BorderLeftShadowColor = System.Drawing.Color.White;
			tree.TreeViewElement.BorderLeftWidth = 1F;
			tree.TreeViewElement.BorderRightColor = System.Drawing.Color.FromArgb(215, 215, 215);
			tree.TreeViewElement.BorderRightShadowColor = System.Drawing.Color.White;
			tree.TreeViewElement.BorderRightWidth = 1F;
			tree.TreeViewElement.BorderTopColor = System.Drawing.Color.FromArgb(98, 98, 98);
			tree.TreeViewElement.BorderTopShadowColor = System.Drawing.Color.White;
			tree.TreeViewElement.BorderTopWidth = 1F;
			tree.TreeViewElement.BorderGradientAngle = 270F;
			tree.TreeViewElement.BorderWidth = 1F;
			tree.TreeViewElement.BorderInnerColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlLightLight);
			tree.TreeViewElement.BorderInnerColor2 = System.Drawing.Color.FromKnownColor(KnownColor.Control);
			tree.TreeViewElement.BorderInnerColor3 = System.Drawing.Color.FromKnownColor(KnownColor.ControlDark);
			tree.TreeViewElement.BorderInnerColor4 = System.Drawing.Color.FromKnownColor(KnownColor.ControlDarkDark);
			// A negative spacing packs the rows three pixels tighter than the default.
			tree.TreeViewElement.NodeSpacing = -3;
			tree.FullRowSelect = false;
			tree.MouseDown += tree_MouseDown;
			tree.SelectedNodeChanged += tree_SelectedNodeChanged;
			// The MouseMove handler drives the hover highlight of node content.
			tree.MouseMove += new MouseEventHandler(tree_MouseMove);

			expandAll = new RadMenuItem { Text = Localization.Expand_all };
			expandAll.Click += expandAll_Click;
			collapseAll = new RadMenuItem { Text = Localization.Collapse_all };
			collapseAll.Click += collapseAll_Click;
			expandFirstLevel = new RadMenuItem { Text = Localization.Expand_first_level };
			expandFirstLevel.Click += expandFirstLevel_Click;
			new_m = new RadMenuItem { Text = Localization.Create_object };
			new_m.Click += new_Click;
			// This menu is shown for right-clicks outside a node's content; nodeMenu, built below,
			// is shown for right-clicks on a node.
			menu = new RadContextMenu { ThemeName = "Priberix" };
			menu.Items.AddRange(new RadItem[]{expandAll,collapseAll,expandFirstLevel,new RadMenuSeparatorItem(),
															 new_m});

			edit_m = new RadMenuItem { Text = Localization.Edit };
			edit_m.Click += edit_Click;
			expand = new RadMenuItem { Text = Localization.Expand };
			expand.Click += expand_Click;
			collapse = new RadMenuItem { Text = Localization.Collapse };
			collapse.Click += collapse_Click;
			create = new RadMenuItem { Text = Localization.Create_instance };
			create.Click += create_Click;
			remove_m = new RadMenuItem { Text = Localization.Remove_object };
			remove_m.Click += remove_Click;
			copy_m = new RadMenuItem { Text = Localization.Copy_object };
			copy_m.Click += copy_Click;
			destroy_m = new RadMenuItem { Text = Localization.Destroy_object };
			destroy_m.Click += destroy_Click;
			other_m = new RadMenuItem { Text = Localization.Destroy_all_other_objects };
			other_m.Click += other_Click;
			setPickable = new RadMenuItem { Text = Localization.Set_fully_pickable };
			setPickable.Click += setPickable_Click;
			clearPickable = new RadMenuItem { Text = Localization.Clear_fully_pickable };
			clearPickable.Click += clearPickable_Click;

			nodeMenu = new RadContextMenu { ThemeName = "Priberix" };
			nodeMenu.Items.AddRange(new RadItem[]{edit_m, new RadMenuSeparatorItem(), create,copy_m,remove_m,destroy_m,other_m,new RadMenuSeparatorItem(),setPickable,clearPickable});
			// Expand and collapse live in the options drop-down. Collapse starts disabled because
			// the tree starts collapsed.
			options.Items.AddRange(new RadItem[]{expand,collapse});
			collapse.Enabled = false;

			middle = new RadPanel
						{
							AutoSize = true,
							Padding = new Padding(6),
							ThemeName = "Priberix"
						};
			middle.Controls.Add(tree);
			Filler = middle;

			edit = new RadButton
			{
				Image = Resources.Icons.Element_Edit,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			edit.ButtonElement.ScreenTip = BottomPanelEditTooltip;
			edit.Click += edit_Click;
			// A detached placeholder node, so that the first edit_Click has a non-null node to
			// reset to the regular font.
			tempNode = new RadTreeNode();

			new_ = new RadButton
			{
				Image = Resources.Icons.Element_New,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			new_.Click += new_Click;
			new_.ButtonElement.ScreenTip = BottomPanelNewTooltip;

			copy = new RadButton
			{
				Image = Resources.Icons.Element_Copy,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			copy.Click += copy_Click;
			copy.ButtonElement.ScreenTip = BottomPanelCopyTooltip;

			remove = new RadButton
			{
				Image = Resources.Icons.Element_Delete,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			remove.ButtonElement.ScreenTip = ModelDelete;
			remove.Click += remove_Click;

			destroy = new RadButton
			{
				Image = Resources.Icons.Element_DeleteAllOthers,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			destroy.ButtonElement.ScreenTip = BottomPanelDestroyTooltip;
			destroy.Click += destroy_Click;

			other = new RadButton
			{
				Image = Resources.Icons.Element_Clean,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			other.ButtonElement.ScreenTip = BottomPanelOtherToolTip;
			other.Click += other_Click;

			prev = new RadButton
			{
				Image = Resources.Icons.Element_Previous,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			// Alt+Up and Ctrl+Alt+Up both trigger the previous button; next gets the matching Down
			// shortcuts below.
			prev.ButtonElement.Shortcuts.Add(new RadShortcut(Keys.Alt, Keys.Up));
			prev.ButtonElement.Shortcuts.Add(new RadShortcut(Keys.Control | Keys.Alt, Keys.Up));
			prev.ButtonElement.ScreenTip = BottomPanelPreviousTooltip;
			prev.Click += prev_Click;

			next = new RadButton
			{
				Image = Resources.Icons.Element_Next,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};
			next.ButtonElement.Shortcuts.Add(new RadShortcut(Keys.Alt, Keys.Down));
			next.ButtonElement.Shortcuts.Add(new RadShortcut(Keys.Control | Keys.Alt, Keys.Down));
			next.ButtonElement.ScreenTip = BottomPanelNextTooltip;
			next.Click += next_Click;

			bottom = new TablePanel
			{
				AutoSize = true,
				ColumnCount = 8,
				RowCount = 1
			};
			// Eight buttons, one for each of the eight columns set above, in left-to-right order.
			bottom.Controls.AddRange(new Control[] { edit, new_, copy, remove, destroy, other, prev, next });

			Controls.AddRange(new Control[]{top,middle,bottom});
			DoubleBuffered = false;

			Disable();
			Reset();
		}

		public override Size RecomendedSize
		{
			// Default window size of 310 by 300 pixels.
			get { return new Size(310, 300); }
		}

		public static ModelWindow Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Hover highlight: the node content under the pointer gets fill and border. When the
		/// pointer is on a node but off its content, the highlight is cleared unless that node is
		/// the selected one, so the selection keeps its highlight.
		/// </summary>
		void tree_MouseMove(object sender, MouseEventArgs e)
		{
			var element = tree.ElementTree.GetElementAtPoint(e.Location);
			var node = element as TreeNodeElement;
			if (node == null)
				return;

			if (node.ContentElement.IsMouseOverElement)
			{
				node.ContentElement.DrawFill = true;
				node.ContentElement.DrawBorder = true;
				return;
			}
			if (tree.SelectedNode != null)
			{
				if (node.IsSelected)
					return;
				node.ContentElement.DrawFill = false;
				node.ContentElement.DrawBorder = false;
				return;
			}
			node.ContentElement.DrawFill = false;
			node.ContentElement.DrawBorder = false;
		}

		/// <summary>
		/// The sender must be a Model, or the cast throws. treeVersion is reset to -1 so that the
		/// next ListChanged is not skipped as already seen, provided the model's counter is not -1
		/// itself.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			objects = ((Model)sender).Objects;
			objects.ListChanged += objects_ListChanged;
			treeVersion = -1;

			UpdateButtons();

			expand.Enabled = true;
			collapse.Enabled = false;

			Enable();
			// Expanding and then collapsing leaves every node collapsed, which matches expand
			// enabled and collapse disabled above.
			tree.ExpandAll();
			tree.CollapseAll();
		}

		public void model_Closed(object sender, EventArgs args)
		{
			// Disables the window and empties the tree.
			Disable();
			Reset();
		}

		void options_Click(object sender, EventArgs args)
		{
		}

		/// <summary>
		/// Returns the previously bolded node to the tree's regular font, bolds the selected node,
		/// makes its object current and fits camera 0 to the scene. It needs a selected node;
		/// UpdateButtons disables the button when there is none.
		/// </summary>
		void edit_Click(object sender, EventArgs args)
		{
			if (tempNode != null)
			{
				tempNode.Font = new Font(tree.Font.FontFamily, tree.Font.Size, FontStyle.Regular);
			}
			var obj = (Object_)tree.SelectedNode.Tag;
			tree.SelectedNode.Font = new Font(FontFamily.GenericSansSerif, (float)(10), FontStyle.Bold);
			Model.Active.Objects.Current = obj;
			Model.Active.Cameras[0].FitViewToScene();
			tempNode = tree.SelectedNode;
		}

		void new_Click(object sender, EventArgs args)
		{
			// Each action below only calls the object list. The tree picks up the change through
			// objects_ListChanged rather than here.
			objects.New();
		}

		void copy_Click(object sender, System.EventArgs e)
		{
			// Acts on the object stored in the selected node's Tag, which for child nodes is the
			// instance's object, not the instance.
			objects.Copy((Object_)tree.SelectedNode.Tag);
		}

		void remove_Click(object sender, EventArgs args)
		{
			objects.Delete((Object_)tree.SelectedNode.Tag);
		}

		void destroy_Click(object sender, EventArgs args)
		{
			objects.Destroy((Object_)tree.SelectedNode.Tag);
		}

		void other_Click(object sender, EventArgs args)
		{
			objects.DestroyOther((Object_)tree.SelectedNode.Tag);
		}

		/// <summary>
		/// Moves the bold marker and the current object one node up. The button is enabled only
		/// when the selected node has a previous node, so a root that is second in the list makes
		/// the first root current and bold.
		/// </summary>
		void prev_Click(object sender, EventArgs args)
		{
			if (tempNode != null)
			{
				tempNode.Font = new Font(tree.Font.FontFamily, tree.Font.Size, FontStyle.Regular);
			}
			var obj = (Object_)tree.SelectedNode.PrevSiblingNode.Tag;
			tree.SelectedNode.Font = new Font(FontFamily.GenericSansSerif, (float)(10), FontStyle.Regular);
			Model.Active.Objects.Current = obj;
			Model.Active.Cameras[0].FitViewToScene();
			tree.SelectedNode = tree.SelectedNode.PrevNode;
			tree.SelectedNode.Font = new Font (FontFamily.GenericSansSerif, (float)(10), FontStyle.Bold);
			tempNode = tree.SelectedNode;
			// Turns on fill and border for the whole tree element, not only for the node.
			tree.TreeViewElement.DrawFill = true;
			tree.TreeViewElement.DrawBorder = true;
		}

		void next_Click(object sender, EventArgs args)
		{
			if (tempNode != null)
			{
				tempNode.Font = new Font(tree.Font.FontFamily, tree.Font.Size, FontStyle.Regular);
			}
			var obj = (Object_)tree.SelectedNode.NextSiblingNode.Tag;
			tree.SelectedNode.Font = new Font(FontFamily.GenericSansSerif, (float)(10), FontStyle.Regular);
			Model.Active.Objects.Current = obj;
			Model.Active.Cameras[0].FitViewToScene();
			tree.SelectedNode = tree.SelectedNode.NextNode;
			tree.SelectedNode.Font = new Font (FontFamily.GenericSansSerif, (float)(10), FontStyle.Bold);
			tempNode = tree.SelectedNode;
			tree.TreeViewElement.DrawFill = true;
			tree.TreeViewElement.DrawBorder = true;
		}

		/// <summary>
		/// Adds a new instance of the selected object to the active model and records the addition
		/// with the Tracker. Any exception is swallowed, so a failure leaves nothing shown to the
		/// user.
		/// </summary>
		void create_Click(object sender, EventArgs args)
		{
			try
			{
				var model = Model.Active;
				var obj = (Object_)tree.SelectedNode.Tag;
				var instance = model.Instances.New(obj);
				Tracker.Instance.RecordObjectAdd(model.Instances, instance);
			}
			catch { }
		}

		/// <summary>
		/// On a right-click over a node's content, nodeMenu is shown with items set from that node.
		/// Remove, destroy and destroy-others are allowed only on roots (level 0), meaning
		/// top-level objects. Expand and collapse follow the clicked node's state and whether it
		/// has children.
		/// </summary>
		void tree_MouseDown(object sender, MouseEventArgs args)
		{
			if (args.Button == MouseButtons.Right)
			{
				var point = new System.Drawing.Point(args.X, args.Y);

				var selectedNode = tree.GetNodeAt(args.X, args.Y);
				var element = tree.ElementTree.GetElementAtPoint(point);

				var eve = element as TreeNodeElement;
				if (eve == null)
					return;

				if (selectedNode != null && eve.ContentElement.IsMouseOverElement)
				{
					collapse.Enabled = selectedNode.Expanded && selectedNode.Nodes.Count > 0;
					expand.Enabled = !selectedNode.Expanded && selectedNode.Nodes.Count > 0;
					remove_m.Enabled = selectedNode.Level == 0;
					destroy_m.Enabled = selectedNode.Level == 0;
					other_m.Enabled = selectedNode.Level == 0;
					nodeMenu.Show(tree, args.X, args.Y);
				}
				else
				{
					menu.Show(tree, args.X, args.Y);
				}
			}
		}

		void tree_SelectedNodeChanged(object sender, EventArgs args)
		{
			UpdateButtons();
		}

		void expandAll_Click(object sender, EventArgs args)
		{
			tree.ExpandAll();
		}

		void collapseAll_Click(object sender, EventArgs args)
		{
			tree.CollapseAll();
		}

		void expandFirstLevel_Click(object sender, EventArgs args)
		{
			// Expands only the first root node, not every root.
			tree.Nodes[0].Expand();
		}

		void expand_Click(object sender, EventArgs args)
		{
			tree.ExpandAll();
			expand.Enabled = false;
			collapse.Enabled = true;
		}

		void collapse_Click(object sender, EventArgs args)
		{
			tree.CollapseAll();
			expand.Enabled = true;
			collapse.Enabled = false;
		}

		/// <summary>
		/// Every ancestor is made pickable first, and then the selected node's whole subtree.
		/// Clearing touches only the subtree and leaves the ancestors unchanged.
		/// </summary>
		void setPickable_Click(object sender, EventArgs args)
		{
			// all parent nodes must be pickable
			for (var node = tree.SelectedNode.Parent; node != null; node = node.Parent)
				((Object_) node.Tag).Pickable = true;
			SetPickable(tree.SelectedNode, true);
		}

		void clearPickable_Click(object sender, EventArgs args)
		{
			SetPickable(tree.SelectedNode, false);
		}

		/// <summary>
		/// Rebuilds the tree after a list change. When the model's treeVersion equals the stored
		/// one the event is ignored, so repeated events for one version cause a single rebuild.
		/// </summary>
		void objects_ListChanged(object sender, ListChangedEventArgs args)
		{
			if (Model.Active.treeVersion == treeVersion)
			{
				return;
			}
			treeVersion = Model.Active.treeVersion;

			// Maps the UID of each expanded node's object to its Index; only the keys are used
			// later, to re-expand matching nodes in the rebuilt tree.
			var nodess = new Dictionary<int, int>();
			tree.SuspendUpdate();
			// Scroll position, saved before the rebuild and restored only on the non-Reset path.
			var sss = tree.VScrollBar.Value;

			foreach (RadTreeNode node in tree.Nodes)
			{
				nodesCollection(node, nodess);
				// Lets pending window messages run during the walk over the nodes.
				Application.DoEvents();
			}

			// On a Reset, the tree is rebuilt without restoring expansion. The root whose object
			// is current is bolded and selected; if none matches, the first root is bolded but not
			// selected.
			if (args.ListChangedType == ListChangedType.Reset)
			{
				tree.Nodes.Clear();
				tree.Nodes.AddRange(RebuildTree());
				tempNode = null;

				foreach (RadTreeNode it in tree.Nodes)
				{
					if (Model.Active.Objects.Current == (Object_)it.Tag)
					{
						it.Font = new Font(FontFamily.GenericSansSerif, (float)10, FontStyle.Bold);
						tempNode = it;
						tree.SelectedNode = it;
						break;
					}
					tempNode = null;
				}
				if (tempNode == null && tree.Nodes.Count != 0)
				{
					tree.Nodes[0].Font = new Font(FontFamily.GenericSansSerif, (float)10, FontStyle.Bold);
					tempNode = tree.Nodes[0];
				}
			}
			else
			{
				// On other changes, the tree is rebuilt and every node whose object UID was
				// recorded as expanded is expanded again. This costs one full tree scan per
				// recorded UID.
				tree.Nodes.Clear();
				tree.Nodes.AddRange(RebuildTree());

				foreach (int keyValue in nodess.Keys)
				{
					foreach (RadTreeNode it in tree.Nodes)
					{
						ScanNodes(it, keyValue);
						Application.DoEvents();
					}
				}
			}

			// Clears the old bold node, then bolds and selects the root whose object is current.
			// If no root matches, the first root is bolded and selected, and the saved scroll
			// position is put back.
			if (args.ListChangedType != ListChangedType.Reset)
			{
				if (tempNode != null)
					tempNode.Font = new Font(FontFamily.GenericSansSerif, (float)10, FontStyle.Regular);
				tempNode = null;
				foreach (RadTreeNode it in tree.Nodes)
				{
					Application.DoEvents();
					if (Model.Active.Objects.Current == (Object_)it.Tag)
					{
						it.Font = new Font(FontFamily.GenericSansSerif, (float)10, FontStyle.Bold);
						tempNode = it;
						tree.SelectedNode = it;
						break;
					}
					tempNode = null;
				}
				if (tempNode == null && tree.Nodes.Count != 0)
				{
					tree.Nodes[0].Font = new Font(FontFamily.GenericSansSerif, (float)10, FontStyle.Bold);
					tree.SelectedNode = tree.Nodes[0];
					tempNode = tree.Nodes[0];
				}
				if (tempNode != null && !tempNode.Expanded)
				{
					tempNode.Collapse();
				}
				tree.VScrollBar.Value = sss;
			}

			tree.ResumeUpdate();
			UpdateButtons();

			nodess = null;
		}

		/// <summary>
		/// Walks a subtree and records the UID of every expanded node. The catch wraps both the Add
		/// and the recursion, so a duplicate UID, a failed cast or a failed call stops collection
		/// for the rest of that subtree without error.
		/// </summary>
		void nodesCollection(RadTreeNode node, Dictionary<int, int> nodess)
		{
			try
			{
				if (node.Expanded == true)
				{
					// The UID comes from the model by object Index, so it can be matched against
					// the new node objects after a rebuild.
					nodess.Add(Model.Active.CallInt("Object", ((Object_)node.Tag).Index, "GetUID"), ((Object_)node.Tag).Index);
				}
				for (int i = 0; i < node.Nodes.Count; i++)
				{
					nodesCollection(node.Nodes[i], nodess);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expands the first node on each path whose object UID equals obj; it does not search
		/// below a match, but does keep scanning the sibling subtrees.
		/// </summary>
		void ScanNodes(RadTreeNode n, int obj)
		{
			if (Model.Active.CallInt("Object", ((Object_)n.Tag).Index, "GetUID") == obj)
			{
				n.Expanded = true;
				return;
			}
			foreach (RadTreeNode x in n.Nodes)
			{
				ScanNodes(x, obj);
			}
		}

		public void Reset()
		{
			tree.Nodes.Clear();
		}

		/// <summary>
		/// Tree version of the model for which the tree was last rebuilt; -1 after a model is
		/// opened.
		/// </summary>
		int treeVersion;

		/// <summary>
		/// One root per top-level object, labelled with its Name and tagged with the object, with
		/// children from CreateNodes.
		/// </summary>
		RadTreeNode[] RebuildTree()
		{
			var obj = objects.TopLevel();

			var nodes = new RadTreeNode[obj.Count];

			int i = 0;
			foreach (var it in obj)
			{
				var n = new RadTreeNode
				{
					Text = it.Name,
					Tag = it
				};

				n.Nodes.AddRange(CreateNodes(it));
				nodes[i++] = n;
			}

			return nodes;
		}

		/// <summary>
		/// One child per instance of obj, tagged with the instance's object and filled recursively
		/// from that object's own instances. Unnamed instances are numbered per object in list
		/// order, so unnamed instances of A, A and B first become "A #1", "A #2" and "B #1".
		/// </summary>
		RadTreeNode[] CreateNodes(Object_ obj)
		{
			var nodes = new RadTreeNode[obj.Instances.Count];
			var objCount = new Dictionary<Object_, int>(obj.Instances.Count);
			
			for (int i = 0; i < obj.Instances.Count; i++)
			{
				var it = obj.Instances[i];

				if (!objCount.ContainsKey(it.Object_))
				{
					objCount.Add(it.Object_, 0);
				}
				var index = objCount[it.Object_] + 1;
				string name;
				if (it.Name != "")
				{
					name = it.Name;
				}
				else
				{
					name = it.Object_.Name + " #" + index;
				}
				var n = new RadTreeNode
				{
					Text = name,
					Tag = it.Object_
				};

				objCount[it.Object_] = index;

				n.Nodes.AddRange(CreateNodes(it.Object_));
				nodes[i] = n;
			}

			// Any node whose object occurs only once and whose text ends in "#1" takes the plain
			// object name, so "B #1" in the example becomes "B".
			foreach (var node in nodes)
			{
				var tag = (Object_) node.Tag;
				if (objCount[tag] == 1 && node.Text.EndsWith("#1"))
					node.Text = tag.Name;
			}

			return nodes;
		}

		/// <summary>
		/// Makes src match dst: text and tag are copied, children are merged by position, extra dst
		/// children are added as clones and surplus src children are removed from the end.
		/// </summary>
		void MergeNode(RadTreeNode src, RadTreeNode dst)
		{
			if (src.Text != dst.Text)
				src.Text = dst.Text;
			if (src.Tag != dst.Tag)
				src.Tag = dst.Tag;

			for (int i = 0; i < dst.Nodes.Count; i++)
			{
				if (i >= src.Nodes.Count)
				{
					src.Nodes.Add((RadTreeNode)dst.Nodes[i].Clone());
				}
				else
				{
					MergeNode(src.Nodes[i], dst.Nodes[i]);
				}
				Application.DoEvents();
			}
			while (src.Nodes.Count > dst.Nodes.Count)
			{
				src.Nodes.RemoveAt(src.Nodes.Count - 1);
			}
		}

		/// <summary>
		/// With no selection, every button but new is disabled. Otherwise edit and copy are on,
		/// remove, destroy and destroy-others are on only for roots, and prev and next are on only
		/// when a previous or next node exists.
		/// </summary>
		void UpdateButtons()
		{
			if (tree.SelectedNode == null)
			{
				edit.Enabled = false;
				copy.Enabled = false;
				remove.Enabled = false;
				destroy.Enabled = false;
				other.Enabled = false;
				prev.Enabled = false;
				next.Enabled = false;
			}
			else
			{
				var removable = tree.SelectedNode.Level == 0;

				edit.Enabled = true;
				copy.Enabled = true;
				remove.Enabled = removable;
				destroy.Enabled = removable;
				other.Enabled = removable;
				prev.Enabled = !(tree.SelectedNode.PrevNode == null);
				next.Enabled = !(tree.SelectedNode.NextNode == null);
			}
		}

		/// <summary>
		/// Sets the flag on this node's object and, recursively, on the objects of all its
		/// descendants.
		/// </summary>
		void SetPickable(RadTreeNode node, bool pickable)
		{
			((Object_) node.Tag).Pickable = pickable;
			foreach (RadTreeNode it in node.Nodes)
			{
				SetPickable(it, pickable);
			}
		}

		readonly RadDropDownButton options;
		readonly TablePanel top;
		readonly RadMenuItem edit_m, expand, collapse, create, remove_m, copy_m, destroy_m, other_m, setPickable, clearPickable;
		readonly RadContextMenu nodeMenu;
		readonly RadMenuItem expandAll, collapseAll, expandFirstLevel, new_m;
		readonly RadContextMenu menu;
		public JallaLin.UI.TreeView tree;
		readonly RadPanel middle;
		readonly RadButton edit, copy, new_, remove, destroy, other, prev, next;
		readonly TablePanel bottom;
		/// <summary>
		/// Node shown in bold as the current object; it is null, a node of the tree, or the
		/// detached placeholder from the constructor.
		/// </summary>
		RadTreeNode tempNode;
	}

}
