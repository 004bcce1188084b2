/*
 * Declares a scene-ready callback with a view-reset flag, a two-state visibility enum and a
 * refreshable view contract.
 */
using System.Windows;
using System.Windows.Controls;
using CadWPF;
using AtlasManaged;

namespace App.Editing.Elements
{
    internal delegate void SceneReadyHandler(AtlasManaged.CadScene selectedScene, bool bForceViewReset);

    public enum PartViewState
    {
        /// <summary>
        /// Zero, so a default PartViewState is Hidden.
        /// </summary>
        Hidden = 0,
        Visible = 1
    }

    public interface IViewControl
    {
        UIElement GetView();
        void Refresh();
    }

}
