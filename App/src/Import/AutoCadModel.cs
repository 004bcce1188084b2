using System.Collections.Generic;
using Resources;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Math;

namespace Import
{
	/// <summary>
	/// The drawing as read from a DXF or DWG file, with its entities grouped by layer, colour and
	/// line type so that each group can be shown or hidden.
	/// </summary>
	public sealed class AutoCadModel : IThirdPartyModel
	{
		public DxfModel DxfModel;

		public Dictionary<LayerColorItem, List<DxfEntity>> EntitiesByLayerColor = new Dictionary<LayerColorItem, List<DxfEntity>>();

		/// <summary>
		/// Starts a new grouping for the drawing now in DxfModel.
		/// </summary>
		public void Initialize()
		{
			this.EntitiesByLayerColor.Clear();
		}

		/// <summary>
		/// The extents of the drawing, which the WPF view fits into its window.
		/// </summary>
		public Bounds3D GetBounds()
		{
			BoundsCalculator calculator = new BoundsCalculator();
			calculator.GetBounds(this.DxfModel);
			return calculator.Bounds;
		}

		/// <summary>
		/// Shows or hides the entities of each group as its item's IsVisible says.
		/// </summary>
		public void ApplyLayerColors(List<LayerColorItem> layerColors)
		{
			foreach (LayerColorItem layerColor in layerColors)
			{
				foreach (KeyValuePair<LayerColorItem, List<DxfEntity>> group in this.EntitiesByLayerColor)
				{
					if (group.Key.MatchesLayer(layerColor))
					{
						foreach (DxfEntity entity in group.Value)
						{
							entity.Visible = layerColor.IsVisible;
						}
					}
				}
			}
		}
	}
}
