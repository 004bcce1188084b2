/*
 * Mutable record pairing a managed geometry with its size values, a visibility flag and three
 * lists of export options; it has no behavior of its own.
 */
namespace AngleDialogs;

using AtlasManaged;
using App.Editing;
using System.Collections.Generic;

internal sealed class GeometryNode
{
	internal int Depth;

	internal int Width;

	internal int Height;

	/// <summary>
	/// Starts empty rather than null, as do the next two lists.
	/// </summary>
	internal List<ExportOptions> Edges = new List<ExportOptions>();

	internal List<ExportOptions> Faces = new List<ExportOptions>();

	internal List<ExportOptions> Anchors = new List<ExportOptions>();

	internal ManagedGeometry Geometry;

	internal bool IsVisible;
}
