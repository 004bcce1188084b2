/*
 * Mutable record grouping geometry nodes as layers with export option segments, plus a level, a
 * priority and state flags.
 */
namespace App.PartExport;

using App.Editing;
using AngleDialogs;
using System.Collections.Generic;

internal sealed class GeometryChain
{
	internal int Level;

	internal bool IsLocked;

	internal int Priority;

	internal bool IsActive;

	internal bool IsDirty;

	/// <summary>
	/// Starts empty rather than null, as does Segments.
	/// </summary>
	internal List<GeometryNode> Layers = new List<GeometryNode>();

	internal List<ExportOptions> Segments = new List<ExportOptions>();
}
