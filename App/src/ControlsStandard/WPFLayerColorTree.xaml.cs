/*
 * WPF tree that lets the user choose, per color or per layer, whether imported items are ignored,
 * cut or attached. Populate clears the tree, keeps the FileImportStatus list and adds one row per
 * dictionary key. Each row header is a grid holding a label and three radio buttons whose initial
 * checks reflect that key's state list. Each button's Tag is the shared RadioButtonSet, and each
 * row's Tag is a TreeNodeInfo. radioButton_Checked uses both to push the chosen state (Excluded,
 * Default or Selected) to every FileImportStatus.
 */
using App.Editing;
using App.Geometry.References;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ControlsStandard
{
	public sealed partial class WPFLayerColorTree : UserControl
	{
		/// <summary>
		/// Each Populate call replaces this reference with the caller's list, and UpdateItems
		/// writes the user's choices into every entry of it.
		/// </summary>
		private List<FileImportStatus> _fileImportStatusList = new List<FileImportStatus>();

		public WPFLayerColorTree()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Color overload: adds one top-level row per key in dictionary enumeration order. An empty
		/// dictionary leaves the tree empty.
		/// </summary>
		internal void Populate(Dictionary<Color, List<FileImportStatus.ItemState>> combinedColorAssignmentList, List<FileImportStatus> fileImportStatusList)
		{
			ClearControl();
			_fileImportStatusList = fileImportStatusList;
			foreach (Color color in combinedColorAssignmentList.Keys)
			{
				treeView1.Items.Add(MakeColorParentNode(color, combinedColorAssignmentList[color]));
			}
		}

		/// <summary>
		/// Layer overload: works the same way as the color overload, but with one row per layer
		/// name.
		/// </summary>
		internal void Populate(Dictionary<string, List<FileImportStatus.ItemState>> combinedLayerAssignmentList, List<FileImportStatus> fileImportStatusList)
		{
			ClearControl();
			_fileImportStatusList = fileImportStatusList;
			foreach (string str in combinedLayerAssignmentList.Keys)
			{
				treeView1.Items.Add(MakeLayerParentNode(str, combinedLayerAssignmentList[str]));
			}
		}

		internal void ClearControl()
		{
			treeView1.Items.Clear();
		}

		/// <summary>
		/// Column 0 is an auto-width column in shared-size group "Label" that holds a bordered
		/// 13x13 swatch and an RGB label. Column 1 is a fixed 19-pixel spacer, and columns 2 to 4
		/// receive the ignore, cut and attach buttons.
		/// </summary>
		private TreeViewItem MakeColorParentNode(Color color, List<FileImportStatus.ItemState> layerAssignment)
		{
			TreeViewItem treeViewItem = new TreeViewItem();
			Grid grid = new Grid();
			ColumnDefinition columnDefinition = new ColumnDefinition();
			// The shared-size group lets this auto column line up with the label columns of other
			// rows, wherever an ancestor enables shared sizing.
			columnDefinition.SharedSizeGroup = "Label";
			columnDefinition.Width = new GridLength(0.0, GridUnitType.Auto);
			ColumnDefinition columnDefinition2 = new ColumnDefinition();
			columnDefinition2.Width = new GridLength(19.0, GridUnitType.Pixel);
			grid.ColumnDefinitions.Add(columnDefinition);
			grid.ColumnDefinitions.Add(columnDefinition2);
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			StackPanel stackPanel = new StackPanel();
			stackPanel.Orientation = Orientation.Horizontal;
			Rectangle rectangle = new Rectangle();
			rectangle.Width = 13.0;
			rectangle.Height = 13.0;
			rectangle.Fill = new SolidColorBrush(color);
			Border border = new Border();
			border.Width = 13.0;
			border.Height = 13.0;
			border.BorderThickness = new Thickness(1.0);
			border.BorderBrush = System.Windows.Media.Brushes.Black;
			border.Child = rectangle;
			stackPanel.Children.Add(border);
			Label label = new Label();
			// A color of R 255, G 128, B 0 shows as (255,128,0); the alpha channel is not shown.
			label.Content = string.Format("({0},{1},{2})", (int)color.R, (int)color.G, (int)color.B);
			stackPanel.Children.Add(label);
			grid.Children.Add(stackPanel);
			MakeRadioButtons(out RadioButton radioButtonIgnore, out RadioButton radioButtonCut, out RadioButton radioButtonAttach, treeViewItem, layerAssignment, bChild: false);
			grid.Children.Add(radioButtonIgnore);
			grid.Children.Add(radioButtonCut);
			grid.Children.Add(radioButtonAttach);
			treeViewItem.Header = grid;
			// The color constructor marks the info as not a layer, so UpdateItems routes this row
			// to SetColorState.
			TreeNodeInfo nodeInfo = new TreeNodeInfo(color);
			treeViewItem.Tag = nodeInfo;
			return treeViewItem;
		}

		/// <summary>
		/// Same as the color parent row but without the 19-pixel spacer, so bChild true places the
		/// buttons in columns 1 to 3.
		/// </summary>
		private TreeViewItem MakeColorChildNode(Color color, List<FileImportStatus.ItemState> layerAssignment)
		{
			TreeViewItem treeViewItem = new TreeViewItem();
			Grid grid = new Grid();
			ColumnDefinition columnDefinition = new ColumnDefinition();
			columnDefinition.SharedSizeGroup = "Label";
			columnDefinition.Width = new GridLength(0.0, GridUnitType.Auto);
			grid.ColumnDefinitions.Add(columnDefinition);
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			StackPanel stackPanel = new StackPanel();
			stackPanel.Orientation = Orientation.Horizontal;
			Rectangle rectangle = new Rectangle();
			rectangle.Width = 13.0;
			rectangle.Height = 13.0;
			rectangle.Fill = new SolidColorBrush(color);
			Border border = new Border();
			border.Width = 13.0;
			border.Height = 13.0;
			border.BorderThickness = new Thickness(1.0);
			border.BorderBrush = System.Windows.Media.Brushes.Black;
			border.Child = rectangle;
			stackPanel.Children.Add(border);
			Label label = new Label();
			label.Content = string.Format("({0},{1},{2})", (int)color.R, (int)color.G, (int)color.B);
			stackPanel.Children.Add(label);
			grid.Children.Add(stackPanel);
			MakeRadioButtons(out RadioButton radioButtonIgnore, out RadioButton radioButtonCut, out RadioButton radioButtonAttach, treeViewItem, layerAssignment, bChild: true);
			grid.Children.Add(radioButtonIgnore);
			grid.Children.Add(radioButtonCut);
			grid.Children.Add(radioButtonAttach);
			treeViewItem.Header = grid;
			TreeNodeInfo nodeInfo = new TreeNodeInfo(color);
			treeViewItem.Tag = nodeInfo;
			return treeViewItem;
		}

		/// <summary>
		/// Laid out like the color parent row, but column 0 holds only a label with the layer name.
		/// </summary>
		private TreeViewItem MakeLayerParentNode(string layerName, List<FileImportStatus.ItemState> layerAssignment)
		{
			TreeViewItem treeViewItem = new TreeViewItem();
			Grid grid = new Grid();
			ColumnDefinition columnDefinition = new ColumnDefinition();
			columnDefinition.SharedSizeGroup = "Label";
			columnDefinition.Width = new GridLength(0.0, GridUnitType.Auto);
			ColumnDefinition columnDefinition2 = new ColumnDefinition();
			columnDefinition2.Width = new GridLength(19.0, GridUnitType.Pixel);
			grid.ColumnDefinitions.Add(columnDefinition);
			grid.ColumnDefinitions.Add(columnDefinition2);
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			Label label = new Label();
			label.Content = layerName;
			grid.Children.Add(label);
			MakeRadioButtons(out RadioButton radioButtonIgnore, out RadioButton radioButtonCut, out RadioButton radioButtonAttach, treeViewItem, layerAssignment, bChild: false);
			grid.Children.Add(radioButtonIgnore);
			grid.Children.Add(radioButtonCut);
			grid.Children.Add(radioButtonAttach);
			treeViewItem.Header = grid;
			// The name constructor leaves IsLayer true, so UpdateItems routes this row to
			// SetItemState by name.
			TreeNodeInfo nodeInfo = new TreeNodeInfo(layerName);
			treeViewItem.Tag = nodeInfo;
			return treeViewItem;
		}

		/// <summary>
		/// Layer row without the spacer column; its buttons go into columns 1 to 3.
		/// </summary>
		private TreeViewItem MakeLayerChildNode(string layerName, List<FileImportStatus.ItemState> layerAssignment)
		{
			TreeViewItem treeViewItem = new TreeViewItem();
			Grid grid = new Grid();
			ColumnDefinition columnDefinition = new ColumnDefinition();
			columnDefinition.SharedSizeGroup = "Label";
			columnDefinition.Width = new GridLength(0.0, GridUnitType.Auto);
			grid.ColumnDefinitions.Add(columnDefinition);
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			Label label = new Label();
			label.Content = layerName;
			grid.Children.Add(label);
			MakeRadioButtons(out RadioButton radioButtonIgnore, out RadioButton radioButtonCut, out RadioButton radioButtonAttach, treeViewItem, layerAssignment, bChild: true);
			grid.Children.Add(radioButtonIgnore);
			grid.Children.Add(radioButtonCut);
			grid.Children.Add(radioButtonAttach);
			treeViewItem.Header = grid;
			TreeNodeInfo nodeInfo = new TreeNodeInfo(layerName);
			treeViewItem.Tag = nodeInfo;
			return treeViewItem;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			ClearControl();
		}

		/// <summary>
		/// Creates the three buttons and links them through one RadioButtonSet stored in each
		/// button's Tag. It then sets their initial check state from layerAssignment and places
		/// them in grid columns according to bChild.
		/// </summary>
		private void MakeRadioButtons(out RadioButton buttonIgnore, out RadioButton buttonCut, out RadioButton buttonAttach, TreeViewItem treeViewItem, List<FileImportStatus.ItemState> layerAssignment, bool bChild)
		{
			buttonIgnore = MakeRadioButton();
			buttonCut = MakeRadioButton();
			buttonAttach = MakeRadioButton();
			RadioButtonSet buttonSet = new RadioButtonSet(treeViewItem, buttonIgnore, buttonCut, buttonAttach);
			buttonIgnore.Tag = buttonSet;
			buttonCut.Tag = buttonSet;
			buttonAttach.Tag = buttonSet;
			// A single state checks the matching button: Excluded checks ignore, Default checks
			// cut and Selected checks attach. Any other value leaves all three unchecked.
			if (layerAssignment.Count == 1)
			{
				FileImportStatus.ItemState state = layerAssignment[0];
				if (state == FileImportStatus.ItemState.Excluded)
				{
					buttonIgnore.IsChecked = true;
				}
				else if (state == FileImportStatus.ItemState.Default)
				{
					buttonCut.IsChecked = true;
				}
				else if (state == FileImportStatus.ItemState.Selected)
				{
					buttonAttach.IsChecked = true;
				}
			}
			else
			{
				// With zero or several states, every state present sets its button to null, which
				// is WPF's indeterminate state. For example, [Excluded, Selected] makes ignore and
				// attach indeterminate and leaves cut unchecked, and an empty list leaves all
				// three unchecked.
				foreach (FileImportStatus.ItemState item in layerAssignment)
				{
					if (item == FileImportStatus.ItemState.Excluded)
					{
						buttonIgnore.IsChecked = null;
					}
					else if (item == FileImportStatus.ItemState.Default)
					{
						buttonCut.IsChecked = null;
					}
					else if (item == FileImportStatus.ItemState.Selected)
					{
						buttonAttach.IsChecked = null;
					}
				}
			}
			// Handlers are attached after the initial IsChecked values are set, so building a row
			// does not trigger UpdateItems.
			buttonIgnore.Checked += radioButton_Checked;
			buttonCut.Checked += radioButton_Checked;
			buttonAttach.Checked += radioButton_Checked;
			if (bChild)
			{
				Grid.SetColumn(buttonIgnore, 1);
				Grid.SetColumn(buttonCut, 2);
				Grid.SetColumn(buttonAttach, 3);
			}
			else
			{
				Grid.SetColumn(buttonIgnore, 2);
				Grid.SetColumn(buttonCut, 3);
				Grid.SetColumn(buttonAttach, 4);
			}
		}

		private RadioButton MakeRadioButton()
		{
			// No GroupName is set, so WPF groups these buttons by their shared parent grid, which
			// makes them exclusive within one row.
			return new RadioButton
			{
				VerticalAlignment = VerticalAlignment.Center,
				Padding = new Thickness(2.0),
				IsChecked = false
			};
		}

		/// <summary>
		/// Runs when any button in a row becomes checked. The checked button pushes its state to
		/// the import statuses, and each other button in the set is forced to false. Forcing them
		/// to false also clears any indeterminate values left from a mixed starting state.
		/// </summary>
		private void radioButton_Checked(object sender, RoutedEventArgs e)
		{
			bool checkedValue = true;
			RadioButtonSet buttonSet = (sender as RadioButton).Tag as RadioButtonSet;
			TreeNodeInfo nodeInfo = buttonSet.TreeItem().Tag as TreeNodeInfo;
			// A bool? equals true only when it is true, so a null (indeterminate) button falls to
			// the else branch and is set to false.
			if (buttonSet.IgnoreButton().IsChecked == checkedValue)
			{
				UpdateItems(nodeInfo, FileImportStatus.ItemState.Excluded);
			}
			else
			{
				buttonSet.IgnoreButton().IsChecked = false;
			}
			if (buttonSet.CutButton().IsChecked == checkedValue)
			{
				UpdateItems(nodeInfo, FileImportStatus.ItemState.Default);
			}
			else
			{
				buttonSet.CutButton().IsChecked = false;
			}
			if (buttonSet.AttachButton().IsChecked == checkedValue)
			{
				UpdateItems(nodeInfo, FileImportStatus.ItemState.Selected);
			}
			else
			{
				buttonSet.AttachButton().IsChecked = false;
			}
		}

		/// <summary>
		/// A layer row sets the state by name on every FileImportStatus, while a color row sets it
		/// by color. An empty list makes this method do nothing.
		/// </summary>
		private void UpdateItems(TreeNodeInfo itemInfo, FileImportStatus.ItemState layerType)
		{
			if (itemInfo.IsLayer())
			{
				string strLayerName = itemInfo.Name();
				foreach (FileImportStatus fileImportStatus in _fileImportStatusList)
				{
					fileImportStatus.SetItemState(strLayerName, layerType);
				}
			}
			else
			{
				System.Windows.Media.Color colour = itemInfo.Color();
				foreach (FileImportStatus fileImportStatus in _fileImportStatusList)
				{
					fileImportStatus.SetColorState(colour, layerType);
				}
			}
		}
	}
}
