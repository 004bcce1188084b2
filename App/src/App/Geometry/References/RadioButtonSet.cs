/*
 * Bundles one tree row's three radio buttons (ignore, cut, attach) with that row's TreeViewItem. A
 * Checked handler that finds this set in a button's Tag can then reach the sibling buttons and the
 * row itself.
 */
using System.Windows.Controls;

namespace App.Geometry.References
{
	internal sealed class RadioButtonSet
	{
		private System.Windows.Controls.TreeViewItem treeItem;

		private RadioButton ignoreButton;

		private RadioButton cutButton;

		private RadioButton attachButton;

		public TreeViewItem TreeItem()
		{
			return treeItem;
		}

		internal RadioButton AttachButton()
		{
			return attachButton;
		}

		internal RadioButton CutButton()
		{
			return cutButton;
		}

		internal RadioButton IgnoreButton()
		{
			return ignoreButton;
		}

		/// <summary>
		/// Only stores the references; no events are wired and no check states are changed here.
		/// </summary>
		internal RadioButtonSet(System.Windows.Controls.TreeViewItem treeItem, RadioButton ignoreButton, RadioButton cutButton, RadioButton attachButton)
		{
			this.treeItem = treeItem;
			this.ignoreButton = ignoreButton;
			this.cutButton = cutButton;
			this.attachButton = attachButton;
		}
	}
}
