/*
 * Holds one node of a layer tree: typed lists of drawing entities, child layers, and a Parent link
 * used to reach the root. Each geometric operation (translate, plane transform, scale, the two
 * mirror walks) runs over every entity list of the node and then recurses into each child, so one
 * call on the root changes the whole tree. The build and selection methods filter entities against
 * the Cut or Attach entries of a LayerSettings. They gather the matches into new parentless
 * layers, which are wrapped into ImportBlock objects. These gathered layers hold the same entity
 * objects as the source tree and do not copy them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Import;

namespace AngleChoices
{
	public sealed class Layer2
	{
		/// <summary>
		/// Null on a root layer. The constructor only stores this link and does not add the layer
		/// to the parent's Children. A caller has to do both, or AddTag and the recursive walks
		/// will see different trees.
		/// </summary>
		public Layer2 Parent;

		public List<Geometry.Point2> Points = new List<Geometry.Point2>();

		public List<Text> Texts = new List<Text>();

		public List<App.Editing.Elements.Segment> Entities = new List<App.Editing.Elements.Segment>();

		public List<App.Importing.ArcSegment2> Hatches = new List<App.Importing.ArcSegment2>();

		public List<Resources.Arc> Arcs = new List<Resources.Arc>();

		public List<App.Importing.OpenPath> OpenPaths = new List<App.Importing.OpenPath>();

		public List<App.Importing.ClosedLoop> Leaders = new List<App.Importing.ClosedLoop>();

		public List<App.Resources.Shape> Dimensions = new List<App.Resources.Shape>();

		/// <summary>
		/// Every recursive method descends through this list, including Translate, TransformAll,
		/// ScaleAll, ClearOffsets, ClearStretch and the recursive collectors. A layer reachable
		/// from itself would recurse without end.
		/// </summary>
		public List<Layer2> Children = new List<Layer2>();

		/// <summary>
		/// AddTag writes only to the root's list, so tags added through any descendant end up here
		/// on the root.
		/// </summary>
		public List<string> Tags = new List<string>();

		public List<LayerColorItem> ColorItems = new List<LayerColorItem>();

		/// <summary>
		/// Used as the Label of the block that GetLayerSelections builds for this layer.
		/// </summary>
		public string Name = "";

		public Layer2(Layer2 parent = null)
		{
			this.Parent = parent;
		}

		public void Translate(double dx, double dy, double dz)
		{
			// Each list is passed to the shared helper as IEnumerable<DrawingEntity> through
			// covariance, so every stored entity type derives from DrawingEntity. Children are
			// moved only after this layer's own entities.
			Layer2.TranslateEach(dx, dy, dz, this.Points);
			Layer2.TranslateEach(dx, dy, dz, this.Texts);
			Layer2.TranslateEach(dx, dy, dz, this.Entities);
			Layer2.TranslateEach(dx, dy, dz, this.Hatches);
			Layer2.TranslateEach(dx, dy, dz, this.Arcs);
			Layer2.TranslateEach(dx, dy, dz, this.OpenPaths);
			Layer2.TranslateEach(dx, dy, dz, this.Leaders);
			Layer2.TranslateEach(dx, dy, dz, this.Dimensions);
			foreach (Layer2 child in this.Children)
			{
				child.Translate(dx, dy, dz);
			}
		}

		private static void TranslateEach(double dx, double dy, double dz, IEnumerable<App.Editing.Elements.DrawingEntity> entities)
		{
			foreach (App.Editing.Elements.DrawingEntity entity in entities)
			{
				entity.Translate(dx, dy, dz);
			}
		}

		/// <summary>
		/// Builds one PlaneTransform and applies it to every entity here. Each child receives the
		/// raw x, y and angle and builds its own transform.
		/// </summary>
		public void TransformAll(double x, double y, double angle)
		{
			Transforms.PlaneTransform transform = new Transforms.PlaneTransform(x, y, angle);
			Layer2.TransformEach(transform, this.Points);
			Layer2.TransformEach(transform, this.Texts);
			Layer2.TransformEach(transform, this.Entities);
			Layer2.TransformEach(transform, this.Hatches);
			Layer2.TransformEach(transform, this.Arcs);
			Layer2.TransformEach(transform, this.OpenPaths);
			Layer2.TransformEach(transform, this.Leaders);
			Layer2.TransformEach(transform, this.Dimensions);
			foreach (Layer2 child in this.Children)
			{
				child.TransformAll(x, y, angle);
			}
		}

		private static void TransformEach(Transforms.PlaneTransform transform, IEnumerable<App.Editing.Elements.DrawingEntity> entities)
		{
			foreach (App.Editing.Elements.DrawingEntity entity in entities)
			{
				// CollectPoints is the call that applies the transform. The line override runs
				// transform.Apply on both endpoints, and the arc override also turns its start
				// angle.
				entity.CollectPoints(transform);
			}
		}

		public void ScaleAll(double factor)
		{
			Layer2.ScaleEach(factor, this.Points);
			Layer2.ScaleEach(factor, this.Texts);
			Layer2.ScaleEach(factor, this.Entities);
			Layer2.ScaleEach(factor, this.Hatches);
			Layer2.ScaleEach(factor, this.Arcs);
			Layer2.ScaleEach(factor, this.OpenPaths);
			Layer2.ScaleEach(factor, this.Leaders);
			Layer2.ScaleEach(factor, this.Dimensions);
			foreach (Layer2 child in this.Children)
			{
				child.ScaleAll(factor);
			}
		}

		private static void ScaleEach(double factor, IEnumerable<App.Editing.Elements.DrawingEntity> entities)
		{
			foreach (App.Editing.Elements.DrawingEntity entity in entities)
			{
				entity.Scale(factor);
			}
		}

		/// <summary>
		/// Keeps each tag once per tree. The method walks Parent links to the root and adds the tag
		/// there, skipping a tag already present. For example, calling AddTag("x") twice on a
		/// grandchild leaves the root with a single "x".
		/// </summary>
		public void AddTag(string tag)
		{
			Layer2 root = this;
			while (root.Parent != null)
			{
				root = root.Parent;
			}
			if (!root.Tags.Contains(tag))
			{
				root.Tags.Add(tag);
			}
		}

		/// <summary>
		/// Returns a new parentless layer holding every entity that matches a Cut entry in
		/// settings. The entities come from this layer, and also from all descendants when
		/// recursive is true. Nested children are flattened into the one result layer.
		/// </summary>
		internal Layer2 BuildCutLayer(App.Editing.Elements.LayerSettings settings, bool recursive)
		{
			Layer2 layer = new Layer2(null);
			this.CollectCutItems(this, layer, settings, recursive);
			return layer;
		}

		private void CollectCutItems(Layer2 source, Layer2 target, App.Editing.Elements.LayerSettings settings, bool recursive)
		{
			foreach (LayerColorItem layerColorItem in settings.LayerColorItems)
			{
				LayerColorItem.LayerType? layerAssignment = layerColorItem.LayerAssignment;
				// The null test keeps entries without an assignment out. GetValueOrDefault alone
				// turns null into the enum's default value, which may equal Cut.
				if (layerAssignment.GetValueOrDefault() == LayerColorItem.LayerType.Cut && layerAssignment != null)
				{
					// An entity that matches several Cut entries is added once for each of them.
					this.CopyMatchingItems(source, target, layerColorItem);
				}
			}
			if (recursive)
			{
				foreach (Layer2 child in source.Children)
				{
					this.CollectCutItems(child, target, settings, recursive);
				}
			}
		}

		/// <summary>
		/// Same walk as BuildCutLayer, but it gathers the entities that match Attach entries.
		/// </summary>
		internal Layer2 BuildAttachLayer(App.Editing.Elements.LayerSettings settings, bool recursive)
		{
			Layer2 layer = new Layer2(null);
			this.CollectAttachItems(this, layer, settings, recursive);
			return layer;
		}

		private void CollectAttachItems(Layer2 source, Layer2 target, App.Editing.Elements.LayerSettings settings, bool recursive)
		{
			foreach (LayerColorItem layerColorItem in settings.LayerColorItems)
			{
				LayerColorItem.LayerType? layerAssignment = layerColorItem.LayerAssignment;
				// As in CollectCutItems, the null test stops an unassigned entry from matching
				// Attach through the enum's default value.
				if (layerAssignment.GetValueOrDefault() == LayerColorItem.LayerType.Attach && layerAssignment != null)
				{
					this.CopyMatchingItems(source, target, layerColorItem);
				}
			}
			if (recursive)
			{
				foreach (Layer2 child in source.Children)
				{
					this.CollectAttachItems(child, target, settings, recursive);
				}
			}
		}

		/// <summary>
		/// Copies, list by list, the entities whose LayerName, colour and LineType all equal the
		/// colour item's; IsSameColour compares all four ARGB bytes. AddRange stores the same
		/// objects, so a later Translate, Scale or mirror on the target also moves them in the
		/// source tree.
		/// </summary>
		private void CopyMatchingItems(Layer2 source, Layer2 target, LayerColorItem colorItem)
		{
			target.Points.AddRange(from point in source.Points
			where point.LayerName == colorItem.LayerName && point.Color.IsSameColour(colorItem.Color) && point.LineType == colorItem.LineType
			select point);
			target.Texts.AddRange(from text in source.Texts
			where text.LayerName == colorItem.LayerName && text.Color.IsSameColour(colorItem.Color) && text.LineType == colorItem.LineType
			select text);
			target.Entities.AddRange(from entity in source.Entities
			where entity.LayerName == colorItem.LayerName && entity.Color.IsSameColour(colorItem.Color) && entity.LineType == colorItem.LineType
			select entity);
			target.Hatches.AddRange(from hatch in source.Hatches
			where hatch.LayerName == colorItem.LayerName && hatch.Color.IsSameColour(colorItem.Color) && hatch.LineType == colorItem.LineType
			select hatch);
			target.Arcs.AddRange(from arc in source.Arcs
			where arc.LayerName == colorItem.LayerName && arc.Color.IsSameColour(colorItem.Color) && arc.LineType == colorItem.LineType
			select arc);
			target.OpenPaths.AddRange(from openPath in source.OpenPaths
			where openPath.LayerName == colorItem.LayerName && openPath.Color.IsSameColour(colorItem.Color) && openPath.LineType == colorItem.LineType
			select openPath);
			target.Leaders.AddRange(from leader in source.Leaders
			where leader.LayerName == colorItem.LayerName && leader.Color.IsSameColour(colorItem.Color) && leader.LineType == colorItem.LineType
			select leader);
			target.Dimensions.AddRange(from dimension in source.Dimensions
			where dimension.LayerName == colorItem.LayerName && dimension.Color.IsSameColour(colorItem.Color) && dimension.LineType == colorItem.LineType
			select dimension);
		}

		/// <summary>
		/// Returns one enabled block per direct child, labelled with the child's Name. Primary
		/// holds the Cut matches and Secondary the Attach matches, each taken from that child's
		/// whole subtree. Entities held directly by this layer are left out, and a layer with no
		/// children gives an empty list.
		/// </summary>
		internal IEnumerable<CnsPartRotation.ImportBlock> GetLayerSelections(App.Editing.Elements.LayerSettings settings)
		{
			List<CnsPartRotation.ImportBlock> list = new List<CnsPartRotation.ImportBlock>();
			foreach (Layer2 child in this.Children)
			{
				CnsPartRotation.ImportBlock item = new CnsPartRotation.ImportBlock();
				Layer2 cutLayer = new Layer2(null);
				this.CollectCutItems(child, cutLayer, settings, true);
				Layer2 attachLayer = new Layer2(null);
				this.CollectAttachItems(child, attachLayer, settings, true);
				item.Primary = cutLayer;
				item.Secondary = attachLayer;
				item.IsEnabled = true;
				item.Label = child.Name;
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Builds one disabled block from this layer together with all of its descendants.
		/// </summary>
		internal CnsPartRotation.ImportBlock GetCutSelectionRecursive(App.Editing.Elements.LayerSettings settings)
		{
			return new CnsPartRotation.ImportBlock
			{
				Primary = this.BuildCutLayer(settings, true),
				Secondary = this.BuildAttachLayer(settings, true),
				IsEnabled = false
			};
		}

		/// <summary>
		/// Builds one disabled block from this layer's own lists only, ignoring every child.
		/// </summary>
		internal CnsPartRotation.ImportBlock GetCutSelectionDirect(App.Editing.Elements.LayerSettings settings)
		{
			return new CnsPartRotation.ImportBlock
			{
				Primary = this.BuildCutLayer(settings, false),
				Secondary = this.BuildAttachLayer(settings, false),
				IsEnabled = false
			};
		}

		/// <summary>
		/// Calls MirrorX with axis value 0.0 on every entity, here and recursively in all children.
		/// </summary>
		public void ClearOffsets()
		{
			Layer2.MirrorEachX(this.Points);
			Layer2.MirrorEachX(this.Texts);
			Layer2.MirrorEachX(this.Entities);
			Layer2.MirrorEachX(this.Hatches);
			Layer2.MirrorEachX(this.Arcs);
			Layer2.MirrorEachX(this.OpenPaths);
			Layer2.MirrorEachX(this.Leaders);
			Layer2.MirrorEachX(this.Dimensions);
			foreach (Layer2 child in this.Children)
			{
				child.ClearOffsets();
			}
		}

		private static void MirrorEachX(IEnumerable<App.Editing.Elements.DrawingEntity> entities)
		{
			foreach (App.Editing.Elements.DrawingEntity entity in entities)
			{
				entity.MirrorX(0.0);
			}
		}

		/// <summary>
		/// Same walk as ClearOffsets, but it calls MirrorY with axis value 0.0.
		/// </summary>
		public void ClearStretch()
		{
			Layer2.MirrorEachY(this.Points);
			Layer2.MirrorEachY(this.Texts);
			Layer2.MirrorEachY(this.Entities);
			Layer2.MirrorEachY(this.Hatches);
			Layer2.MirrorEachY(this.Arcs);
			Layer2.MirrorEachY(this.OpenPaths);
			Layer2.MirrorEachY(this.Leaders);
			Layer2.MirrorEachY(this.Dimensions);
			foreach (Layer2 child in this.Children)
			{
				child.ClearStretch();
			}
		}

		private static void MirrorEachY(IEnumerable<App.Editing.Elements.DrawingEntity> entities)
		{
			foreach (App.Editing.Elements.DrawingEntity entity in entities)
			{
				entity.MirrorY(0.0);
			}
		}
	}
}
