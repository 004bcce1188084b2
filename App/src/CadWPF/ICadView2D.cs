/*
 * Extends the view contract with a way to attach a 2D view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace CadWPF
{
    public interface ICadView2D : App.Editing.Elements.IViewControl
    {
        void SetViewModel(CadViewModel2D viewModel);
    }
}
