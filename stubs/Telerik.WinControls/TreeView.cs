// Stand-in for Telerik WinControls (Telerik.WinControls.UI): the tree view over TreeView, with typed nodes and its
// events (NodeFormatting is raised for every node when it joins the tree and after its text is edited), and the
// base classes of the text-box editors for tree nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	/// <summary>The child nodes of a tree or a node, typed as RadTreeNode.</summary>
	public class RadTreeNodeCollection : IEnumerable<RadTreeNode>
	{
		private readonly TreeNodeCollection nodes;
		private readonly Func<RadTreeView> tree;

		internal RadTreeNodeCollection(TreeNodeCollection nodes, Func<RadTreeView> tree)
		{
			this.nodes = nodes;
			this.tree = tree;
		}

		public RadTreeNode Add(string text)
		{
			RadTreeNode node = new RadTreeNode(text);
			this.Add(node);
			return node;
		}

		public void Add(RadTreeNode node)
		{
			this.nodes.Add(node);
			this.OnAdded(node);
		}

		public void AddRange(IEnumerable<RadTreeNode> nodes)
		{
			foreach (RadTreeNode node in nodes)
			{
				this.Add(node);
			}
		}

		public void Remove(RadTreeNode node)
		{
			this.nodes.Remove(node);
		}

		public void Clear()
		{
			this.nodes.Clear();
		}

		public IEnumerator<RadTreeNode> GetEnumerator()
		{
			foreach (TreeNode node in this.nodes)
			{
				yield return (RadTreeNode)node;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private void OnAdded(RadTreeNode node)
		{
			if (node.ExpandRequested)
			{
				node.Expand();
			}
			RadTreeView view = this.tree();
			if (view != null)
			{
				view.FormatNodes(node);
			}
		}
	}

	public class RadTreeNode : TreeNode
	{
		private readonly RadTreeNodeCollection nodes;
		private bool expanded;

		public RadTreeNode()
		{
			this.nodes = new RadTreeNodeCollection(base.Nodes, () => this.TreeView as RadTreeView);
		}

		public RadTreeNode(string text) : this()
		{
			this.Text = text;
		}

		public new RadTreeNodeCollection Nodes
		{
			get { return this.nodes; }
		}

		public new RadTreeNode Parent
		{
			get { return base.Parent as RadTreeNode; }
		}

		/// <summary>Expands or collapses the node; set before the node joins a tree, it applies when it joins.</summary>
		public bool Expanded
		{
			get { return this.TreeView != null ? this.IsExpanded : this.expanded; }
			set
			{
				this.expanded = value;
				if (value)
				{
					this.Expand();
				}
				else
				{
					this.Collapse();
				}
			}
		}

		internal bool ExpandRequested
		{
			get { return this.expanded; }
		}

		/// <summary>The node's value is its text.</summary>
		public object Value
		{
			get { return this.Text; }
			set { this.Text = value == null ? "" : value.ToString(); }
		}
	}

	public class TreeNodeCheckedEventArgs : EventArgs
	{
		public TreeNodeCheckedEventArgs(RadTreeNode node)
		{
			this.Node = node;
		}

		public RadTreeNode Node { get; private set; }
	}

	public class TreeNodeFormattingEventArgs : EventArgs
	{
		public TreeNodeFormattingEventArgs(RadTreeNode node)
		{
			this.Node = node;
		}

		public RadTreeNode Node { get; private set; }
	}

	public class RadTreeViewEventArgs : EventArgs
	{
		public RadTreeViewEventArgs(RadTreeNode node)
		{
			this.Node = node;
		}

		public RadTreeNode Node { get; private set; }
	}

	public class TreeNodeEditorRequiredEventArgs : EventArgs
	{
		public TreeNodeEditorRequiredEventArgs(RadTreeNode node)
		{
			this.Node = node;
		}

		public RadTreeNode Node { get; private set; }
	}

	/// <summary>The editor of a node's text: the value it starts with.</summary>
	public class TreeNodeTextEditor
	{
		public object Value { get; set; }
	}

	public class TreeNodeEditorInitializedEventArgs : EventArgs
	{
		public TreeNodeEditorInitializedEventArgs(RadTreeNode node, TreeNodeTextEditor editor)
		{
			this.Node = node;
			this.Editor = editor;
		}

		public RadTreeNode Node { get; private set; }

		public TreeNodeTextEditor Editor { get; private set; }
	}

	public class TreeNodeEditedEventArgs : EventArgs
	{
		public TreeNodeEditedEventArgs(RadTreeNode node, bool canceled)
		{
			this.Node = node;
			this.Canceled = canceled;
		}

		public RadTreeNode Node { get; private set; }

		public bool Canceled { get; private set; }
	}

	/// <summary>
	/// The tree view, a TreeView of RadTreeNodes. Editing a node's text uses the TreeView's label edit: the editor
	/// events are raised as it starts, and Edited and NodeFormatting when it ends.
	/// </summary>
	public class RadTreeView : TreeView, ISupportInitialize
	{
		private readonly RadTreeNodeCollection nodes;

		public RadTreeView()
		{
			this.nodes = new RadTreeNodeCollection(base.Nodes, () => this);
		}

		public event EventHandler<TreeNodeCheckedEventArgs> NodeCheckedChanged;

		public event EventHandler<TreeNodeFormattingEventArgs> NodeFormatting;

		public new event EventHandler<RadTreeViewEventArgs> NodeMouseDoubleClick;

		public event EventHandler<TreeNodeEditorRequiredEventArgs> EditorRequired;

		public event EventHandler<TreeNodeEditorInitializedEventArgs> EditorInitialized;

		public event EventHandler<TreeNodeEditedEventArgs> Edited;

		public new RadTreeNodeCollection Nodes
		{
			get { return this.nodes; }
		}

		public new RadTreeNode SelectedNode
		{
			get { return base.SelectedNode as RadTreeNode; }
			set { base.SelectedNode = value; }
		}

		public bool AllowEdit
		{
			get { return this.LabelEdit; }
			set { this.LabelEdit = value; }
		}

		public bool AllowDragDrop
		{
			get { return this.AllowDrop; }
			set { this.AllowDrop = value; }
		}

		public int SpacingBetweenNodes { get; set; }

		public string ThemeName { get; set; }

		public void BeginEdit()
		{
			if (this.SelectedNode != null && this.LabelEdit)
			{
				this.SelectedNode.BeginEdit();
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>Raises NodeFormatting for the node and every node below it.</summary>
		internal void FormatNodes(RadTreeNode node)
		{
			EventHandler<TreeNodeFormattingEventArgs> handler = this.NodeFormatting;
			if (handler != null)
			{
				handler(this, new TreeNodeFormattingEventArgs(node));
			}
			foreach (RadTreeNode child in node.Nodes)
			{
				this.FormatNodes(child);
			}
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			EventHandler<TreeNodeCheckedEventArgs> handler = this.NodeCheckedChanged;
			if (handler != null && e.Node is RadTreeNode)
			{
				handler(this, new TreeNodeCheckedEventArgs((RadTreeNode)e.Node));
			}
		}

		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseDoubleClick(e);
			EventHandler<RadTreeViewEventArgs> handler = this.NodeMouseDoubleClick;
			if (handler != null && e.Node is RadTreeNode)
			{
				handler(this, new RadTreeViewEventArgs((RadTreeNode)e.Node));
			}
		}

		/// <summary>The editor's starting value, when the handlers change it, becomes the text being edited.</summary>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);
			RadTreeNode node = e.Node as RadTreeNode;
			if (e.CancelEdit || node == null)
			{
				return;
			}
			if (this.EditorRequired != null)
			{
				this.EditorRequired(this, new TreeNodeEditorRequiredEventArgs(node));
			}
			TreeNodeTextEditor editor = new TreeNodeTextEditor();
			editor.Value = node.Text;
			if (this.EditorInitialized != null)
			{
				this.EditorInitialized(this, new TreeNodeEditorInitializedEventArgs(node, editor));
			}
			string text = editor.Value == null ? "" : editor.Value.ToString();
			if (text != node.Text)
			{
				node.Text = text;
			}
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			RadTreeNode node = e.Node as RadTreeNode;
			if (node == null)
			{
				return;
			}
			bool canceled = e.CancelEdit || e.Label == null;
			if (!canceled)
			{
				// The new text is applied here, so that the handlers below see it.
				node.Text = e.Label;
				e.CancelEdit = true;
			}
			if (this.Edited != null)
			{
				this.Edited(this, new TreeNodeEditedEventArgs(node, canceled));
			}
			this.FormatNodes(node);
		}
	}

	/// <summary>The element of a tree node that an editor edits.</summary>
	public class TreeNodeElement : RadElement
	{
		public TreeNodeElement(RadTreeNode data)
		{
			this.Data = data;
		}

		public RadTreeNode Data { get; private set; }
	}

	/// <summary>The element of a text box editor: a text box item, laid out by BuildLayout.</summary>
	public class BaseTextBoxEditorElement : RadItem
	{
		private readonly RadTextBoxItem textBoxItem = new RadTextBoxItem();

		public BaseTextBoxEditorElement()
		{
			this.Children.Add(this.textBoxItem);
		}

		public RadTextBoxItem TextBoxItem
		{
			get { return this.textBoxItem; }
		}

		internal void EnsureLayout()
		{
			this.BuildLayout();
		}

		protected virtual void BuildLayout()
		{
		}

		protected virtual void OnLoaded()
		{
		}
	}

	/// <summary>
	/// The base of text box editors: it makes its element once, lays it out, and keeps the element it edits. The
	/// value it edits is the element's text box text.
	/// </summary>
	public class BaseTextBoxEditor
	{
		private RadElement editorElement;

		public RadElement EditorElement
		{
			get
			{
				if (this.editorElement == null)
				{
					this.editorElement = this.CreateEditorElement();
					BaseTextBoxEditorElement textBoxElement = this.editorElement as BaseTextBoxEditorElement;
					if (textBoxElement != null)
					{
						textBoxElement.EnsureLayout();
					}
				}
				return this.editorElement;
			}
		}

		public RadElement OwnerElement { get; set; }

		public bool IsInEditMode { get; private set; }

		public object Value
		{
			get
			{
				BaseTextBoxEditorElement element = this.EditorElement as BaseTextBoxEditorElement;
				return element != null ? element.TextBoxItem.Text : null;
			}
			set
			{
				BaseTextBoxEditorElement element = this.EditorElement as BaseTextBoxEditorElement;
				if (element != null)
				{
					element.TextBoxItem.Text = value == null ? "" : value.ToString();
				}
			}
		}

		public virtual void BeginEdit()
		{
			this.IsInEditMode = true;
		}

		public virtual bool EndEdit()
		{
			this.IsInEditMode = false;
			return true;
		}

		public virtual bool CommitEdit()
		{
			TreeNodeElement owner = this.OwnerElement as TreeNodeElement;
			if (owner != null)
			{
				owner.Data.Value = this.Value;
			}
			return this.EndEdit();
		}

		public virtual void LoadEditorValues()
		{
			this.BeginEdit();
			TreeNodeElement owner = this.OwnerElement as TreeNodeElement;
			if (owner != null)
			{
				this.Value = owner.Data.Text;
			}
		}

		protected virtual RadElement CreateEditorElement()
		{
			return new BaseTextBoxEditorElement();
		}
	}
}
