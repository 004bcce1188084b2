/*
 * Extends a Janus GridEX so that one cell edit applies to every selected row. selectedPositions
 * remembers the row positions of the multi-row selection, and changes of the current cell refresh
 * it. Starting an edit, opening a drop-down and cancelling an edit put SelectedItems back from it,
 * so the edit works on the remembered rows. OnCellUpdated then passes the edited value to
 * UserEditRow once for each selected row and raises AppliedChanges. suppressSelectionChanged
 * swallows selection-changed notifications while SelectedItems is rebuilt, and one notification is
 * sent afterwards.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using App.Geometry.References;
using Janus.Windows.GridEX;

namespace App.Grid
{
	internal sealed class ExtendedGridEX : GridEX
	{
		private ArrayList selectedPositions;

		/// <summary>
		/// OnCancelingCellEdit sets this and a new edit clears it. While it is true, OnCellUpdated
		/// does not pass the value to the rows.
		/// </summary>
		private bool editCanceled;

		private bool isEditing;

		private bool suppressSelectionChanged;

		public event ChangesAppliedHandler AppliedChanges;

		public event UserEditRowHandler UserEditRow;

		protected override void OnCurrentCellChanging(CurrentCellChangingEventArgs e)
		{
			if (e.Row != null)
			{
				var flag = false;
				foreach (var value in selectedPositions)
				{
					if (e.Row.Position == (int)value)
					{
						flag = true;
						break;
					}
				}

				// The remembered set is refreshed only when the row being moved to is already in
				// it or is selected. Moving to an unselected row keeps the old positions.
				if (flag || e.Row.Selected)
				{
					selectedPositions.Clear();
					for (var i = 0; i < SelectedItems.Count; i++)
					{
						selectedPositions.Add(SelectedItems[i].Position);
					}
				}
			}

			base.OnCurrentCellChanging(e);
		}

		protected override void OnEditingCell(EditingCellEventArgs e)
		{
			isEditing = true;
			suppressSelectionChanged = true;
			if (selectedPositions.Count > 0)
			{
				var row = GetRow();
				var flag = false;
				foreach (var value in selectedPositions)
				{
					if (row.Position == (int)value)
					{
						flag = true;
						break;
					}
				}

				// Editing a remembered row selects all the remembered rows again. Editing any
				// other row narrows the set to that row alone: with a set of {2,5}, editing row 7
				// leaves {7}.
				if (flag)
				{
					SelectedItems.Clear();
					for (var i = 0; i < selectedPositions.Count; i++)
					{
						SelectedItems.Add((int) selectedPositions[i]);
					}
				}
				else
				{
					selectedPositions.Clear();
					selectedPositions.Add(row.Position);
				}
			}

			editCanceled = false;
			suppressSelectionChanged = false;
			base.OnEditingCell(e);
			OnSelectionChanged(null);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Control && (e.KeyCode == Keys.A))
			{
				suppressSelectionChanged = true;
				SelectedItems.Clear();
				selectedPositions.Clear();
				foreach (GridEXRow row in GetRows())
				{
					SelectedItems.Add(row.Position);
					selectedPositions.Add(row.Position);
				}

				suppressSelectionChanged = false;
				OnSelectionChanged(null);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				suppressSelectionChanged = true;
				SelectedItems.Clear();
				selectedPositions.Clear();
				suppressSelectionChanged = false;
				OnSelectionChanged(null);
			}

			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A hit in the rows area whose row position comes back as -3 selects every row, in the
			// same way as Ctrl+A.
			if ((HitTest(e.X, e.Y) == GridArea.Rows) && (RowPositionFromPoint(e.X, e.Y) == -3))
			{
				suppressSelectionChanged = true;
				SelectedItems.Clear();
				selectedPositions.Clear();
				foreach (GridEXRow row in GetRows())
				{
					SelectedItems.Add(row.Position);
					selectedPositions.Add(row.Position);
				}

				suppressSelectionChanged = false;
			}

			base.OnMouseDown(e);
			OnSelectionChanged(null);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			if (suppressSelectionChanged)
			{
				return;
			}

			base.OnSelectionChanged(e);
		}

		protected override void OnCellEditCanceled(ColumnActionEventArgs e)
		{
			if (selectedPositions.Count > 0)
			{
				SelectedItems.Clear();
				for (var i = 0; i < selectedPositions.Count; i++)
				{
					SelectedItems.Add((int) selectedPositions[i]);
				}
			}

			base.OnCellEditCanceled(e);
		}

		protected override void OnCancelingCellEdit(ColumnActionCancelEventArgs e)
		{
			editCanceled = true;
			isEditing = false;
			base.OnCancelingCellEdit(e);
		}

		protected override void OnCellUpdated(ColumnActionEventArgs e)
		{
			if ((UserEditRow != null) && (SelectedItems.Count > 0) && !editCanceled)
			{
				GridEXColumn column = e.Column;
				var obj = GetValue(e.Column);
				// A null or empty value is sent to each selected row as the integer 0.
				if ((obj == null) || (obj.ToString() == ""))
				{
					obj = 0;
				}

				foreach (GridEXSelectedItem item in SelectedItems)
				{
					var gridExRow = item.GetRow();
					UserEditRow(e.Column.Key, obj, ref gridExRow, column);
				}

				isEditing = false;
				if (AppliedChanges != null)
				{
					AppliedChanges();
				}
			}

			base.OnCellUpdated(e);
		}

		protected override void OnDropDown(ColumnActionEventArgs e)
		{
			if (selectedPositions.Count > 0)
			{
				// Selection-changed is suppressed while the remembered rows are selected again
				// before the drop-down opens.
				suppressSelectionChanged = true;
				SelectedItems.Clear();
				for (var i = 0; i < selectedPositions.Count; i++)
				{
					SelectedItems.Add((int) selectedPositions[i]);
				}

				suppressSelectionChanged = false;
			}

			base.OnDropDown(e);
		}

		protected override void OnUpdatingCell(UpdatingCellEventArgs e)
		{
			var obj = GetValue(e.Column);
			if ((obj == null) || (obj.ToString() == ""))
			{
				return;
			}

			base.OnUpdatingCell(e);
		}

		public ExtendedGridEX()
		{
			selectedPositions = new ArrayList();
		}

		public delegate void ChangesAppliedHandler();
	}
}
