/*
 * Handles edits made on the rows of a layer list box and pushes them to import files. When a row's
 * layer-type combo box or visibility check box changes, the clicked row is first made part of the
 * selection. The new value is then written to every selected item, and the changed items go to
 * each file in the data context's RelatedImportFiles. Layer-type changes use AddLayerColorItems;
 * visibility changes use ApplyLayerColorChanges.
 */
using App.Editing.Elements;
using Import;
using static Import.LayerColorItem;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace ImportWPF
{
    /// <summary>
    /// Interaction logic for LayerControl.xaml
    /// </summary>
    public sealed partial class LayerControl : System.Windows.Controls.UserControl
    {
        public LayerControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Climbs the visual tree from the event source to its ListBoxItem; an unselected row
        /// replaces the whole selection, so editing it changes only that row.
        /// </summary>
        private void SelectItemIfUnselected(object sender)
        {
            // Check to find the wrapping listview item.
            var itemControl = sender as System.Windows.DependencyObject;
            while (itemControl != null && (!(itemControl is System.Windows.Controls.ListBoxItem)))
                itemControl = VisualTreeHelper.GetParent(itemControl);

            if ((itemControl as System.Windows.Controls.ListBoxItem).IsSelected == false)
            {
                // Deselect everything.
                layersListBox.SelectedItems.Clear();
                ((System.Windows.Controls.ListBoxItem)itemControl).IsSelected = true;
            }
        }

        private void ComboBox_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Just in case.
            if (e.AddedItems.Count == 0)
                return;

            var vm = this.DataContext as LayerSettings;
            var changedItems = new List<LayerColorItem>();

            // Must run before SelectedItems is read so that the clicked row is included in the
            // change.
            SelectItemIfUnselected(sender);

            // Only the first added item is used as the new layer type.
            var newValue = (LayerType)e.AddedItems[0];

            foreach (LayerColorItem x in this.layersListBox.SelectedItems)
            {
                x.LayerAssignment = newValue;
                changedItems.Add(x);
            }

            foreach (ImportFile file in vm.RelatedImportFiles)
                file.AddLayerColorItems(changedItems);
        }

        private void VisibilityCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectItemIfUnselected(sender);
            // Checked and unchecked share one path and differ only in the visibility value passed.
            UpdateVisibilities(true);
        }

        private void VisibilityCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectItemIfUnselected(sender);
            UpdateVisibilities(false);
        }

        private void UpdateVisibilities(Boolean bVisible)
        {
            var vm = this.DataContext as LayerSettings;
            var changedItems = new List<LayerColorItem>();

            foreach (LayerColorItem x in this.layersListBox.SelectedItems)
            {
                x.IsVisible = bVisible;
                changedItems.Add(x);
            }

            foreach (ImportFile file in vm.RelatedImportFiles)
                file.ApplyLayerColorChanges(changedItems);
        }
    }
}
