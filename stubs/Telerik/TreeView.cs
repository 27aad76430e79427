// Stands in for the control library's tree view: nodes shown by a WinForms TreeView, with selection, mouse and node drag events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	public enum ExpandAnimation { None, Opacity }

	/// <summary>
	/// NodeSpacing is only stored in this stub and no code reads it, so it never changes how far
	/// apart the nodes are drawn, unlike the library, where it sets the spacing between nodes.
	/// </summary>
	public class RadTreeViewElement : LightVisualElement
	{
		public int NodeSpacing { get; set; }
	}

	/// <summary>The element of a node under a point.</summary>
	public class TreeNodeElement : LightVisualElement
	{
		internal TreeNodeElement(RadTreeNode node) { Node = node; }

		public RadTreeNode Node { get; private set; }
		public LightVisualElement ContentElement { get; } = new LightVisualElement();
		public bool IsSelected { get { return Node.view.IsSelected; } }
	}

	public class RadTreeViewEventArgs : EventArgs
	{
		public RadTreeViewEventArgs(RadTreeNode node) { Node = node; }

		public RadTreeNode Node { get; private set; }
	}

	public class RadTreeViewCancelEventArgs : CancelEventArgs
	{
		public RadTreeViewCancelEventArgs(RadTreeNode node) { Node = node; }

		public RadTreeNode Node { get; private set; }
	}

	public class RadTreeViewDragCancelEventArgs : RadTreeViewCancelEventArgs
	{
		public RadTreeViewDragCancelEventArgs(RadTreeNode node, RadTreeNode target) : base(node) { TargetNode = target; }

		public RadTreeNode TargetNode { get; private set; }
	}

	public class RadTreeViewMouseEventArgs : EventArgs
	{
		public RadTreeViewMouseEventArgs(RadTreeNode node, MouseEventArgs e) { Node = node; OriginalEventArgs = e; }

		public RadTreeNode Node { get; private set; }
		public MouseEventArgs OriginalEventArgs { get; private set; }
	}

	/// <summary>A node; it is shown by a WinForms TreeNode.</summary>
	public class RadTreeNode
	{
		internal readonly TreeNode view;
		private Image image;

		public RadTreeNode() : this("") { }

		public RadTreeNode(string text)
		{
			view = new TreeNode(text) { Tag = this };
			Nodes = new RadTreeNodeCollection(this, null);
		}

		internal RadTreeView Tree { get { return view.TreeView == null ? null : (RadTreeView)view.TreeView.Parent; } }

		public RadTreeNodeCollection Nodes { get; private set; }
		public bool AllowDrop { get; set; } = true;
		public object Tag { get; set; }
		public string Text { get { return view.Text; } set { view.Text = value; } }
		public string ToolTipText { get { return view.ToolTipText; } set { view.ToolTipText = value; } }
		public Font Font { get { return view.NodeFont; } set { view.NodeFont = value; } }
		public string Name { get { return view.Name; } set { view.Name = value; } }
		public int Index { get { return view.Index; } }
		public int Level { get { return view.Level; } }
		public RadTreeNode Parent { get { return view.Parent == null ? null : (RadTreeNode)view.Parent.Tag; } }
		public RadTreeNode NextNode { get { return Of(view.NextNode); } }
		public RadTreeNode PrevNode { get { return Of(view.PrevNode); } }
		public RadTreeNode NextSiblingNode { get { return Of(view.NextNode); } }
		public RadTreeNode PrevSiblingNode { get { return Of(view.PrevNode); } }
		public RadTreeViewElement TreeViewElement { get { return Tree == null ? null : Tree.TreeViewElement; } }
		public bool Selected { get { return view.IsSelected; } set { if (value && Tree != null) Tree.SelectedNode = this; } }

		public bool Expanded
		{
			get { return view.IsExpanded; }
			set { if (value) view.Expand(); else view.Collapse(); }
		}

		public Image Image
		{
			get { return image; }
			set { image = value; if (Tree != null) Tree.ShowImage(this); }
		}

		internal static RadTreeNode Of(TreeNode node)
		{
			return node == null ? null : node.Tag as RadTreeNode;
		}

		public void Expand() { view.Expand(); }
		public void Collapse() { view.Collapse(); }
		public void ExpandAll() { view.ExpandAll(); }
		public void Remove() { view.Remove(); }
		public void EnsureVisible() { view.EnsureVisible(); }

		public void BeginEdit()
		{
			if (Tree != null && !Tree.Tree.LabelEdit) return;
			view.BeginEdit();
		}

		/// <summary>A copy with the same text, tag, image and a copy of each child.</summary>
		public object Clone()
		{
			var copy = new RadTreeNode(Text) { Tag = Tag, image = image, Font = Font, ToolTipText = ToolTipText, AllowDrop = AllowDrop };
			foreach (RadTreeNode child in Nodes) copy.Nodes.Add((RadTreeNode)child.Clone());
			return copy;
		}

		public override string ToString() { return Text; }
	}

	/// <summary>The children of a node or the top nodes of a tree.</summary>
	public class RadTreeNodeCollection : IEnumerable<RadTreeNode>
	{
		private readonly RadTreeNode owner;
		private readonly RadTreeView tree;

		internal RadTreeNodeCollection(RadTreeNode owner, RadTreeView tree)
		{
			this.owner = owner;
			this.tree = tree;
		}

		private TreeNodeCollection Views { get { return owner != null ? owner.view.Nodes : tree.Tree.Nodes; } }

		private RadTreeView Tree { get { return owner != null ? owner.Tree : tree; } }

		public RadTreeNode this[int index] { get { return RadTreeNode.Of(Views[index]); } }
		public int Count { get { return Views.Count; } }

		public RadTreeNode Add(string text)
		{
			var node = new RadTreeNode(text);
			Add(node);
			return node;
		}

		public void Add(RadTreeNode node)
		{
			if (node.view.TreeView != null || node.view.Parent != null) node.view.Remove();
			Views.Add(node.view);
			if (Tree != null) Tree.ShowImages(node);
		}

		public void AddRange(params RadTreeNode[] nodes)
		{
			foreach (RadTreeNode node in nodes) Add(node);
		}

		public void Insert(int index, RadTreeNode node)
		{
			if (node.view.TreeView != null || node.view.Parent != null) node.view.Remove();
			Views.Insert(index, node.view);
			if (Tree != null) Tree.ShowImages(node);
		}

		public void Clear()
		{
			Views.Clear();
			if (owner == null) tree.ResetImages();
		}
		public bool Contains(RadTreeNode node) { return node.view.Parent == (owner == null ? null : owner.view) && Views.Contains(node.view); }
		public int IndexOf(RadTreeNode node) { return Views.IndexOf(node.view); }
		public void Remove(RadTreeNode node) { Views.Remove(node.view); }
		public void RemoveAt(int index) { Views.RemoveAt(index); }

		/// <summary>Moves the node at one index to another.</summary>
		public void Move(int oldIndex, int newIndex)
		{
			if (oldIndex == newIndex || oldIndex < 0 || oldIndex >= Count) return;
			TreeNode moved = Views[oldIndex];
			RadTreeView t = Tree;
			bool wasSelected = t != null && t.Tree.SelectedNode == moved;
			Views.RemoveAt(oldIndex);
			Views.Insert(Math.Max(0, Math.Min(newIndex, Views.Count)), moved);
			if (wasSelected) t.Tree.SelectedNode = moved;
		}

		public IEnumerator<RadTreeNode> GetEnumerator()
		{
			var list = new List<RadTreeNode>();
			foreach (TreeNode n in Views) list.Add(RadTreeNode.Of(n));
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A tree of nodes with selection, node mouse and node drag events.</summary>
	public class RadTreeView : RadControl
	{
		private ImageList images;
		private TreeNode dragged;

		public RadTreeView()
		{
			var tree = new System.Windows.Forms.TreeView { HideSelection = false, ShowNodeToolTips = true, BorderStyle = BorderStyle.FixedSingle };
			Host(tree, true);
			Nodes = new RadTreeNodeCollection(null, this);
			Size = new Size(150, 250);
			tree.BeforeSelect += (s, e) =>
			{
				var args = new RadTreeViewCancelEventArgs(RadTreeNode.Of(e.Node));
				SelectedNodeChanging?.Invoke(this, args);
				e.Cancel = args.Cancel;
			};
			tree.AfterSelect += (s, e) => SelectedNodeChanged?.Invoke(this, new RadTreeViewEventArgs(RadTreeNode.Of(e.Node)));
			tree.MouseUp += (s, e) =>
			{
				RadTreeNode node = RadTreeNode.Of(tree.GetNodeAt(e.Location));
				if (node != null) NodeMouseUp?.Invoke(this, new RadTreeViewMouseEventArgs(node, e));
			};
			// A right press selects the node under it, as a left press does.
			tree.MouseDown += (s, e) =>
			{
				if (e.Button != MouseButtons.Right) return;
				TreeNode node = tree.GetNodeAt(e.Location);
				if (node != null) tree.SelectedNode = node;
			};
			tree.ItemDrag += Tree_ItemDrag;
			tree.DragOver += Tree_DragOver;
			tree.DragDrop += Tree_DragDrop;
			tree.AfterLabelEdit += (s, e) => { if (e.Label != null) e.Node.Text = e.Label; };
			tree.SizeChanged += (s, e) => TreeViewElement.Bounds = new Rectangle(Point.Empty, tree.Size);
			VScrollBar = new RadVScrollBar();
			VScrollBar.GetValue = () => TopIndex();
			VScrollBar.SetValue = v => SetTopIndex(v);
		}

		internal System.Windows.Forms.TreeView Tree { get { return (System.Windows.Forms.TreeView)Inner; } }

		internal override bool InnerText { get { return false; } }

		public RadTreeNodeCollection Nodes { get; private set; }
		public RadTreeViewElement TreeViewElement { get; } = new RadTreeViewElement();
		public RadVScrollBar VScrollBar { get; private set; }
		public bool AllowDragDrop { get; set; }
		/// <summary>
		/// ExpandAnimation is only stored in this stub and no code reads it, so expanding or
		/// collapsing a node is never animated, unlike the library, where Opacity fades the child
		/// nodes in.
		/// </summary>
		public ExpandAnimation ExpandAnimation { get; set; }

		public bool AllowEdit { get { return Tree.LabelEdit; } set { Tree.LabelEdit = value; } }
		public bool FullRowSelect { get { return Tree.FullRowSelect; } set { Tree.FullRowSelect = value; } }
		public bool ShowLines { get { return Tree.ShowLines; } set { Tree.ShowLines = value; } }

		public RadTreeNode SelectedNode
		{
			get { return RadTreeNode.Of(Tree.SelectedNode); }
			set { Tree.SelectedNode = value == null ? null : value.view; }
		}

		public event RadTreeViewCancelEventHandler SelectedNodeChanging;
		public event RadTreeViewEventHandler SelectedNodeChanged;
		public event EventHandler<RadTreeViewMouseEventArgs> NodeMouseUp;
		public event EventHandler<RadTreeViewDragCancelEventArgs> DragOverNode;

		public delegate void RadTreeViewCancelEventHandler(object sender, RadTreeViewCancelEventArgs e);
		public delegate void RadTreeViewEventHandler(object sender, RadTreeViewEventArgs e);

		public override ContextMenu ContextMenu
		{
			get { return base.ContextMenu; }
			set { base.ContextMenu = value; Tree.ContextMenu = value; }
		}

		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; Tree.BackColor = value; }
		}

		public void ExpandAll() { Tree.ExpandAll(); }
		public void CollapseAll() { Tree.CollapseAll(); }
		public void BeginUpdate() { Tree.BeginUpdate(); }
		public void EndUpdate() { Tree.EndUpdate(); }

		public RadTreeNode GetNodeAt(int x, int y)
		{
			return RadTreeNode.Of(Tree.GetNodeAt(x - Tree.Left, y - Tree.Top));
		}

		public RadTreeNode GetNodeAt(Point point) { return GetNodeAt(point.X, point.Y); }

		/// <summary>The node's element, with its content marked as under the point when its text is.</summary>
		internal override RadElement ElementAtPoint(Point point)
		{
			var p = new Point(point.X - Tree.Left, point.Y - Tree.Top);
			TreeNode node = Tree.GetNodeAt(p);
			if (node == null) return TreeViewElement;
			var element = new TreeNodeElement((RadTreeNode)node.Tag) { Bounds = node.Bounds };
			element.ContentElement.Bounds = node.Bounds;
			element.ContentElement.IsMouseOverElement = node.Bounds.Contains(p);
			element.IsMouseOverElement = true;
			return element;
		}

		private void Tree_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (!AllowDragDrop || e.Button != MouseButtons.Left) return;
			dragged = e.Item as TreeNode;
			Tree.AllowDrop = true;
			Tree.DoDragDrop(dragged, DragDropEffects.Move);
			dragged = null;
		}

		private RadTreeNode DropTarget(DragEventArgs e)
		{
			if (dragged == null || !e.Data.GetDataPresent(typeof(TreeNode))) return null;
			TreeNode target = Tree.GetNodeAt(Tree.PointToClient(new Point(e.X, e.Y)));
			if (target == null || target == dragged) return null;
			for (TreeNode n = target; n != null; n = n.Parent)
				if (n == dragged) return null;
			return RadTreeNode.Of(target);
		}

		private void Tree_DragOver(object sender, DragEventArgs e)
		{
			RadTreeNode target = DropTarget(e);
			if (target == null) return;
			var args = new RadTreeViewDragCancelEventArgs(RadTreeNode.Of(dragged), target);
			DragOverNode?.Invoke(this, args);
			e.Effect = args.Cancel || !target.AllowDrop ? DragDropEffects.None : DragDropEffects.Move;
		}

		private void Tree_DragDrop(object sender, DragEventArgs e)
		{
			RadTreeNode target = DropTarget(e);
			if (target == null || !target.AllowDrop) return;
			RadTreeNode node = RadTreeNode.Of(dragged);
			target.Nodes.Add(node);
			target.Expand();
			SelectedNode = node;
		}

		/// <summary>Gives the node and its children their images in the tree's image list.</summary>
		internal void ShowImages(RadTreeNode node)
		{
			if (node.Image != null) ShowImage(node);
			foreach (RadTreeNode child in node.Nodes) ShowImages(child);
		}

		/// <summary>Empties the image list once the tree has no nodes.</summary>
		internal void ResetImages()
		{
			if (images == null) return;
			Tree.ImageList = null;
			images.Dispose();
			images = null;
		}

		internal void ShowImage(RadTreeNode node)
		{
			if (images == null)
			{
				if (node.Image == null) return;
				images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
				images.Images.Add("", new Bitmap(16, 16));
				Tree.ImageList = images;
				Tree.ImageIndex = 0;
				Tree.SelectedImageIndex = 0;
			}
			if (node.Image == null)
			{
				node.view.ImageIndex = node.view.SelectedImageIndex = 0;
				return;
			}
			string key = "i" + node.Image.GetHashCode();
			if (!images.Images.ContainsKey(key)) images.Images.Add(key, node.Image);
			node.view.ImageKey = node.view.SelectedImageKey = key;
		}

		private List<TreeNode> VisibleNodes()
		{
			var list = new List<TreeNode>();
			for (TreeNode n = Tree.Nodes.Count > 0 ? Tree.Nodes[0] : null; n != null; n = n.NextVisibleNode) list.Add(n);
			return list;
		}

		private int TopIndex()
		{
			return Tree.TopNode == null ? 0 : Math.Max(0, VisibleNodes().IndexOf(Tree.TopNode));
		}

		private void SetTopIndex(int index)
		{
			var list = VisibleNodes();
			if (list.Count > 0) Tree.TopNode = list[Math.Max(0, Math.Min(index, list.Count - 1))];
		}
	}
}
