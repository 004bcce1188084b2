/*
 * Turns loose drawing geometry into closed shapes and open outlines. Rectangles, circles, polygons
 * and existing shapes pass straight through, while other pieces are linked by BuildConnections
 * wherever their endpoints lie closer than the tolerance and then walked greedily into chains. A
 * chain that returns to its first piece becomes a polygon through BuildPolygon, one that does not
 * becomes a path through BuildPath, and a piece with no neighbours is kept as it is. Polygons then
 * take a shared layer or colour from their members, and closed results are grouped so that pieces
 * lying inside another become holes of a ManagedShape. Reversing and endpoint snapping act on the
 * clones made at the start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AtlasManaged;
using App.PartExport;
using App.Editing;
using AngleDialogs;

namespace PartEditing
{
	internal sealed class GeometryJoiner
	{
		/// <summary>
		/// Appends to closedShapes and openShapes without clearing them. Pieces whose perimeter is
		/// below 1E-07 go to neither list.
		/// </summary>
		public static void JoinGeometries(List<ManagedGeometry> geometries, double tolerance, List<ManagedGeometry> closedShapes, List<ManagedGeometry> openShapes)
		{
			List<ManagedGeometry> segments = new List<ManagedGeometry>();
			List<ManagedGeometry> shapes = new List<ManagedGeometry>();
			int count = geometries.Count;
			for (int i = 0; i < count; i++)
			{
				if (!(geometries[i].PerimeterLength < 1E-07))
				{
					ManagedGeometry managedGeometry = geometries[i].Clone();
					ManagedRectangle managedRectangle = managedGeometry as ManagedRectangle;
					// Already-closed kinds skip chaining and go straight to grouping; every other
					// kind becomes a chain segment.
					if (managedRectangle != null)
					{
						shapes.Add(managedGeometry);
					}
					else
					{
						ManagedCircle managedCircle = managedGeometry as ManagedCircle;
						if (managedCircle != null)
						{
							shapes.Add(managedGeometry);
						}
						else
						{
							ManagedPolygon managedPolygon = managedGeometry as ManagedPolygon;
							if (managedPolygon != null)
							{
								shapes.Add(managedGeometry);
							}
							else
							{
								ManagedShape managedShape = managedGeometry as ManagedShape;
								if (managedShape != null)
								{
									shapes.Add(managedGeometry);
								}
								else
								{
									segments.Add(managedGeometry);
								}
							}
						}
					}
				}
			}
			List<GeometryNode> nodes = new List<GeometryNode>();
			// With includeTouching false, no IsOption6 links or Anchors are made, so only
			// endpoint-to-endpoint joins exist; node indexes match positions in segments.
			GeometryJoiner.BuildConnections(segments, nodes, tolerance, false);
			List<GeometryChain> chains = new List<GeometryChain>();
			count = nodes.Count;
			// Each unvisited node seeds one chain, and IsVisible marks nodes already taken, so no
			// piece ends up in two chains.
			for (int j = 0; j < count; j++)
			{
				GeometryNode node = nodes[j];
				if (!node.IsVisible)
				{
					node.IsVisible = true;
					// Depth counts links at a node's start and Width links at its end; when both
					// are zero the piece touches nothing and is output unchanged.
					if (node.Depth == 0 && node.Width == 0)
					{
						openShapes.Add(node.Geometry);
					}
					else
					{
						GeometryChain chain = new GeometryChain();
						// Level is the head node's index and Priority the tail's; IsLocked true
						// means the head's free end is its start, and IsActive true means the
						// tail's free end is its end. A new chain keeps the seed in its stored
						// direction, so both start true.
						chain.Level = j;
						chain.Priority = j;
						chain.IsLocked = true;
						chain.IsActive = true;
						chain.Layers.Add(node);
						// IsDirty records that the chain has closed into a loop.
						chain.IsDirty = false;
						int linkCount;
						// Walks forward from the chain's current tail. IsActive says which end of
						// the last node is free: Faces holds links from its end, Edges from its
						// start.
						while ((linkCount = chain.IsActive ? chain.Layers.Last<GeometryNode>().Faces.Count : chain.Layers.Last<GeometryNode>().Edges.Count) != 0)
						{
							// The start value means no candidate yet; any usable link with a
							// smaller squared gap replaces it.
							double bestDistance = 1E+13;
							ExportOptions bestLink = null;
							for (int k = 0; k < linkCount; k++)
							{
								ExportOptions link;
								if (chain.IsActive)
								{
									link = chain.Layers.Last<GeometryNode>().Faces[k];
								}
								else
								{
									link = chain.Layers.Last<GeometryNode>().Edges[k];
								}
								// A link back into the head's free end closes the loop and wins at
								// once, even over a nearer candidate: with the head free at its
								// start, a link into the head's start (IsOption4) ends the walk.
								if (link.SecondIndex == chain.Level && ((chain.IsLocked && link.IsOption4) || (!chain.IsLocked && link.IsOption5)))
								{
									bestLink = link;
									break;
								}
								// Otherwise the nearest link to an unvisited node is kept,
								// comparing squared gaps; touching links (IsOption6) never extend
								// a chain, and visited nodes, the head included, cannot be picked
								// here.
								if (!nodes[link.SecondIndex].IsVisible && !link.IsOption6 && link.Tolerance < bestDistance)
								{
									bestDistance = link.Tolerance;
									bestLink = link;
								}
							}
							if (bestLink == null)
							{
								break;
							}
							// Segments[i-1] holds the link that joined Layers[i-1] and Layers[i];
							// a closing link is one extra entry at the end.
							chain.Segments.Add(bestLink);
							if (bestLink.SecondIndex == chain.Level)
							{
								chain.IsDirty = true;
								break;
							}
							GeometryNode nextNode = nodes[bestLink.SecondIndex];
							nextNode.IsVisible = true;
							chain.Layers.Add(nextNode);
							// Joining to the neighbour's start (IsOption4) leaves its end free, so
							// the walk continues from Faces. Joining to its end continues from
							// Edges.
							if (bestLink.IsOption4)
							{
								chain.IsActive = true;
							}
							else if (bestLink.IsOption5)
							{
								chain.IsActive = false;
							}
							// The new tail's index, which the backward walk's closing test uses.
							chain.Priority = bestLink.SecondIndex;
						}
						// A loop needs no backward walk; an open chain now grows from its head in
						// the same greedy way.
						if (!chain.IsDirty)
						{
							// While IsLocked is true the head's free end is its start, so links
							// come from Edges; otherwise they come from Faces.
							while ((linkCount = chain.IsLocked ? chain.Layers.First<GeometryNode>().Edges.Count : chain.Layers.First<GeometryNode>().Faces.Count) != 0)
							{
								double bestDistance = 1E+13;
								ExportOptions bestLink = null;
								for (int l = 0; l < linkCount; l++)
								{
									ExportOptions link;
									if (chain.IsLocked)
									{
										link = chain.Layers.First<GeometryNode>().Edges[l];
									}
									else
									{
										link = chain.Layers.First<GeometryNode>().Faces[l];
									}
									// Mirrors the forward closing test: the link must reach the
									// tail's free end, which is its end (IsOption5) when IsActive
									// and its start (IsOption4) otherwise.
									if (link.SecondIndex == chain.Priority && ((chain.IsActive && link.IsOption5) || (!chain.IsActive && link.IsOption4)))
									{
										bestLink = link;
										break;
									}
									if (!nodes[link.SecondIndex].IsVisible && !link.IsOption6 && link.Tolerance < bestDistance)
									{
										bestDistance = link.Tolerance;
										bestLink = link;
									}
								}
								if (bestLink == null)
								{
									break;
								}
								// Links are inserted at the front so Segments[i-1] keeps joining
								// Layers[i-1] to Layers[i].
								chain.Segments.Insert(0, bestLink);
								// The loop can still close here after the forward walk stopped,
								// and the chain is then built as a polygon.
								if (bestLink.SecondIndex == chain.Priority)
								{
									chain.IsDirty = true;
									break;
								}
								GeometryNode previousNode = nodes[bestLink.SecondIndex];
								previousNode.IsVisible = true;
								chain.Layers.Insert(0, previousNode);
								// Reached at the neighbour's start, the neighbour's end now faces
								// the chain, so its start becomes the new free head end (IsLocked
								// false).
								if (bestLink.IsOption4)
								{
									chain.IsLocked = false;
								}
								else if (bestLink.IsOption5)
								{
									chain.IsLocked = true;
								}
								// The new head's index, from which BuildPolygon and BuildPath
								// start.
								chain.Level = bestLink.SecondIndex;
							}
						}
						chains.Add(chain);
					}
				}
			}
			count = chains.Count;
			for (int m = 0; m < count; m++)
			{
				GeometryChain chain = chains[m];
				if (!chain.IsDirty)
				{
					// A one-piece chain had links only to pieces already used, so the piece is
					// output as it is.
					if (chain.Layers.Count == 1)
					{
						openShapes.Add(chain.Layers[0].Geometry);
					}
					else if (chain.Layers.Count > 0)
					{
						ManagedGeometry path = GeometryJoiner.BuildPath(chain);
						openShapes.Add(path);
					}
				}
				else
				{
					// Loops join the closed shapes before grouping, so they can hold holes or
					// become holes.
					ManagedGeometry polygon = GeometryJoiner.BuildPolygon(chain);
					shapes.Add(polygon);
				}
			}
			// Attributes are set before grouping wraps polygons inside ManagedShape objects, which
			// ApplyCommonPolygonAttributes does not look into.
			GeometryJoiner.ApplyCommonPolygonAttributes(shapes);
			GeometryJoiner.GroupContainedGeometries(shapes);
			count = shapes.Count;
			for (int n = 0; n < count; n++)
			{
				closedShapes.Add(shapes[n]);
			}
		}

		/// <summary>
		/// For each ManagedPolygon, whether from the input or built here, copies the first member's
		/// layer name and colour onto the polygon when every member shares that value; a mixed
		/// value leaves the polygon's own setting unchanged.
		/// </summary>
		private static void ApplyCommonPolygonAttributes(List<ManagedGeometry> shapes)
		{
			foreach (ManagedGeometry managedGeometry in shapes)
			{
				ManagedPolygon managedPolygon = managedGeometry as ManagedPolygon;
				if (managedPolygon != null)
				{
					string dxfLayerName = managedPolygon.Members[0].DxfLayerName;
					Color lineColour = managedPolygon.Members[0].LineColour;
					bool sameLayer = true;
					bool sameColour = true;
					foreach (ManagedGeometry member in managedPolygon.Members)
					{
						if (member.DxfLayerName != dxfLayerName)
						{
							sameLayer = false;
						}
						if (member.LineColour != lineColour)
						{
							sameColour = false;
						}
					}
					if (sameLayer)
					{
						managedPolygon.DxfLayerName = dxfLayerName;
					}
					if (sameColour)
					{
						managedPolygon.LineColour = lineColour;
					}
				}
			}
		}

		/// <summary>
		/// Checks every ordered pair, so the cost grows with the square of the count, and judges
		/// containment only by whether the inner piece's StartPoint lies inside the outer one.
		/// Absorbed entries are set to null during the scan so indexes stay stable, and are removed
		/// at the end.
		/// </summary>
		private static void GroupContainedGeometries(List<ManagedGeometry> shapes)
		{
			int count = shapes.Count;
			for (int i = 0; i < count; i++)
			{
				ManagedGeometry outer = shapes[i];
				if (outer != null)
				{
					for (int j = 0; j < count; j++)
					{
						if (i != j)
						{
							ManagedGeometry inner = shapes[j];
							// Existing ManagedShape objects are never absorbed as inner pieces,
							// and null entries have already been absorbed.
							if (!(inner == null) && !(inner is ManagedShape) && outer.PointInside(inner.StartPoint))
							{
								ManagedCircle managedCircle = outer as ManagedCircle;
								ManagedRectangle managedRectangle = outer as ManagedRectangle;
								ManagedPolygon managedPolygon = outer as ManagedPolygon;
								// A plain closed outline becomes the first member of a new
								// ManagedShape, with the inner piece as the second, and outer is
								// rebound so later matches for this i take the branch below: a
								// rectangle holding circles c1 and c2 ends as one shape
								// [rectangle, c1, c2].
								if (managedCircle != null || managedRectangle != null || managedPolygon != null)
								{
									ManagedShape managedShape = new ManagedShape();
									managedShape.LineColour = outer.LineColour;
									managedShape.AddMember(outer);
									managedShape.AddMember(inner);
									outer = managedShape;
									shapes[i] = managedShape;
									shapes[j] = null;
								}
								else
								{
									ManagedShape existingShape = outer as ManagedShape;
									if (existingShape != null)
									{
										// Members from index 1 on are holes; a piece inside a hole
										// is not added and stays a separate entry.
										bool insideHole = false;
										int memberCount = existingShape.Members.Count;
										int k = 1;
										while (k < memberCount)
										{
											if (existingShape.Members[k].PointInside(inner.StartPoint))
											{
												insideHole = true;
												break;
											}
											k++;
										}
										if (!insideHole)
										{
											existingShape.AddMember(inner);
											shapes[j] = null;
										}
									}
								}
							}
						}
					}
				}
			}
			// l and count step back after each removal so the element shifted into slot l is still
			// checked.
			for (int l = 0; l < count; l++)
			{
				if (shapes[l] == null)
				{
					shapes.RemoveAt(l);
					l--;
					count--;
				}
			}
		}

		/// <summary>
		/// Makes one node per geometry at the same index, then tests every ordered pair (j, k), so
		/// a join is recorded on both pieces. Links from j's start go to Edges and raise Depth, and
		/// links from its end go to Faces and raise Width. IsOption1/IsOption2 mark j's start or
		/// end, IsOption4/IsOption5 mark k's start or end, and IsOption6 marks a touch on k's body.
		/// </summary>
		private static void BuildConnections(List<ManagedGeometry> geometries, List<GeometryNode> nodes, double tolerance, bool includeTouching)
		{
			// Squared distances are compared: tolerance 0.01 gives 0.0001, and ends 0.005 apart
			// (0.000025) link. The test is strict, so a gap equal to the tolerance does not link,
			// and with tolerance 0 nothing links.
			double toleranceSqr = tolerance * tolerance;
			int count = geometries.Count;
			for (int i = 0; i < count; i++)
			{
				GeometryNode node = new GeometryNode
				{
					Depth = 0,
					Width = 0,
					Height = 0,
					IsVisible = false,
					Geometry = geometries[i]
				};
				nodes.Add(node);
			}
			for (int j = 0; j < count; j++)
			{
				ManagedGeometry first = geometries[j];
				for (int k = 0; k < count; k++)
				{
					if (j != k)
					{
						ManagedGeometry second = geometries[k];
						bool startToStart = false;
						bool startToEnd = false;
						bool endToStart = false;
						bool endToEnd = false;
						double distance = first.StartPoint.DistToPointSqr(second.StartPoint);
						// One end can link to both ends of the same neighbour when both lie within
						// tolerance, as with a very short piece.
						if (distance < toleranceSqr)
						{
							startToStart = true;
							nodes[j].Edges.Add(new ExportOptions
							{
								FirstIndex = j,
								SecondIndex = k,
								Tolerance = distance,
								IsOption1 = true,
								IsOption4 = true
							});
							nodes[j].Depth++;
						}
						distance = first.StartPoint.DistToPointSqr(second.EndPoint);
						if (distance < toleranceSqr)
						{
							startToEnd = true;
							nodes[j].Edges.Add(new ExportOptions
							{
								FirstIndex = j,
								SecondIndex = k,
								Tolerance = distance,
								IsOption1 = true,
								IsOption5 = true
							});
							nodes[j].Depth++;
						}
						// The touch test runs only when j's start met neither end of k and uses
						// the squared distance from that start to anywhere on k; k receives the
						// mirrored link, with its flags swapped, in Anchors, counted by Height.
						if (includeTouching && !startToStart && !startToEnd)
						{
							distance = second.PointDistToGeometry(first.StartPoint);
							distance *= distance;
							if (distance < toleranceSqr)
							{
								ExportOptions link = new ExportOptions
								{
									FirstIndex = j,
									SecondIndex = k,
									Tolerance = distance,
									IsOption1 = true,
									IsOption6 = true
								};
								nodes[j].Edges.Add(link);
								nodes[j].Depth++;
								ExportOptions reverseLink = new ExportOptions
								{
									FirstIndex = link.SecondIndex,
									SecondIndex = link.FirstIndex,
									Tolerance = link.Tolerance,
									IsOption1 = link.IsOption4,
									IsOption2 = link.IsOption5,
									IsOption3 = link.IsOption6,
									IsOption4 = link.IsOption1,
									IsOption5 = link.IsOption2,
									IsOption6 = link.IsOption3
								};
								nodes[k].Anchors.Add(reverseLink);
								nodes[k].Height++;
							}
						}
						distance = first.EndPoint.DistToPointSqr(second.StartPoint);
						if (distance < toleranceSqr)
						{
							endToStart = true;
							nodes[j].Faces.Add(new ExportOptions
							{
								FirstIndex = j,
								SecondIndex = k,
								Tolerance = distance,
								IsOption2 = true,
								IsOption4 = true
							});
							nodes[j].Width++;
						}
						distance = first.EndPoint.DistToPointSqr(second.EndPoint);
						if (distance < toleranceSqr)
						{
							endToEnd = true;
							nodes[j].Faces.Add(new ExportOptions
							{
								FirstIndex = j,
								SecondIndex = k,
								Tolerance = distance,
								IsOption2 = true,
								IsOption5 = true
							});
							nodes[j].Width++;
						}
						// Same touch test for j's end, again mirrored into k's Anchors.
						if (includeTouching && !endToStart && !endToEnd)
						{
							distance = second.PointDistToGeometry(first.EndPoint);
							distance *= distance;
							if (distance < toleranceSqr)
							{
								ExportOptions link = new ExportOptions
								{
									FirstIndex = j,
									SecondIndex = k,
									Tolerance = 0.0,
									IsOption2 = true,
									IsOption6 = true
								};
								nodes[j].Faces.Add(link);
								nodes[j].Width++;
								ExportOptions reverseLink = new ExportOptions
								{
									FirstIndex = link.SecondIndex,
									SecondIndex = link.FirstIndex,
									Tolerance = link.Tolerance,
									IsOption1 = link.IsOption4,
									IsOption2 = link.IsOption5,
									IsOption3 = link.IsOption6,
									IsOption4 = link.IsOption1,
									IsOption5 = link.IsOption2,
									IsOption6 = link.IsOption3
								};
								nodes[k].Anchors.Add(reverseLink);
								nodes[k].Height++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the closed chain from its head, turning each piece so its start meets the previous
		/// piece's end. current holds the index of the piece last added and shows which side of
		/// each stored link that piece is on.
		/// </summary>
		private static ManagedGeometry BuildPolygon(GeometryChain chain)
		{
			ManagedPolygon managedPolygon = new ManagedPolygon();
			int count = chain.Layers.Count;
			int current = chain.Level;
			// The head keeps its stored direction: in a loop its free end is its start, so its end
			// leads on to Layers[1].
			ManagedGeometry previous = chain.Layers[0].Geometry;
			if (previous is ManagedLine)
			{
				managedPolygon.AddMember(previous as ManagedLine);
			}
			else if (previous is ManagedArc)
			{
				managedPolygon.AddMember(previous as ManagedArc);
			}
			managedPolygon.LineColour = previous.LineColour;
			for (int i = 1; i < count; i++)
			{
				ManagedGeometry next = chain.Layers[i].Geometry;
				// When the link is stored from the previous piece's side, IsOption5 means it met
				// this piece's end, so the piece is reversed; a link stored from this piece's
				// side, as the backward walk makes, shows the same case with IsOption2.
				if (chain.Segments[i - 1].FirstIndex == current)
				{
					if (chain.Segments[i - 1].IsOption5)
					{
						next.Reverse();
					}
					current = chain.Segments[i - 1].SecondIndex;
				}
				else
				{
					if (chain.Segments[i - 1].IsOption2)
					{
						next.Reverse();
					}
					current = chain.Segments[i - 1].FirstIndex;
				}
				// Snapping the start onto the previous end closes the gap of up to the tolerance
				// between the two pieces.
				if (next is ManagedLine)
				{
					((ManagedLine)next).SetStart(previous.EndPoint);
					managedPolygon.AddMember(next as ManagedLine);
				}
				else if (next is ManagedArc)
				{
					((ManagedArc)next).SetStart(previous.EndPoint);
					managedPolygon.AddMember(next as ManagedArc);
				}
				previous = next;
			}
			// Closes the loop exactly by moving the last piece's end onto the first piece's start.
			if (managedPolygon.Members.Last<ManagedGeometry>() is ManagedLine)
			{
				((ManagedLine)managedPolygon.Members.Last<ManagedGeometry>()).SetEnd(managedPolygon.Members.First<ManagedGeometry>().StartPoint);
			}
			else if (managedPolygon.Members.Last<ManagedGeometry>() is ManagedArc)
			{
				((ManagedArc)managedPolygon.Members.Last<ManagedGeometry>()).SetEnd(managedPolygon.Members.First<ManagedGeometry>().StartPoint);
			}
			managedPolygon.Verify();
			return managedPolygon;
		}

		/// <summary>
		/// Like BuildPolygon, but for an open chain. When the head's free end is its start (IsLocked
		/// false), members are linked end-to-start in the reverse direction and flipped afterwards.
		/// </summary>
		private static ManagedGeometry BuildPath(GeometryChain chain)
		{
			ManagedPath managedPath = new ManagedPath();
			int count = chain.Layers.Count;
			int current = chain.Level;
			ManagedGeometry previous = chain.Layers[0].Geometry;
			if (previous is ManagedLine)
			{
				managedPath.AddMember(previous as ManagedLine);
			}
			else if (previous is ManagedArc)
			{
				managedPath.AddMember(previous as ManagedArc);
			}
			// Unlike BuildPolygon, the two outer ends of the path are left where they are.
			for (int i = 1; i < count; i++)
			{
				ManagedGeometry next = chain.Layers[i].Geometry;
				// The head's free end is its start, so pieces are chained end to start from the
				// head, as in BuildPolygon.
				if (chain.IsLocked)
				{
					if (chain.Segments[i - 1].FirstIndex == current)
					{
						if (chain.Segments[i - 1].IsOption5)
						{
							next.Reverse();
						}
						current = chain.Segments[i - 1].SecondIndex;
					}
					else
					{
						if (chain.Segments[i - 1].IsOption2)
						{
							next.Reverse();
						}
						current = chain.Segments[i - 1].FirstIndex;
					}
					if (next is ManagedLine)
					{
						((ManagedLine)next).SetStart(previous.EndPoint);
						managedPath.AddMember(next as ManagedLine);
					}
					else if (next is ManagedArc)
					{
						((ManagedArc)next).SetStart(previous.EndPoint);
						managedPath.AddMember(next as ManagedArc);
					}
				}
				else
				{
					// A piece is reversed when it was joined at its start (IsOption4 from the
					// previous side, IsOption1 from its own), and its end is then snapped onto the
					// previous piece's start.
					if (chain.Segments[i - 1].FirstIndex == current)
					{
						if (chain.Segments[i - 1].IsOption4)
						{
							next.Reverse();
						}
						current = chain.Segments[i - 1].SecondIndex;
					}
					else
					{
						if (chain.Segments[i - 1].IsOption1)
						{
							next.Reverse();
						}
						current = chain.Segments[i - 1].FirstIndex;
					}
					if (next is ManagedLine)
					{
						((ManagedLine)next).SetEnd(previous.StartPoint);
						managedPath.AddMember(next as ManagedLine);
					}
					else if (next is ManagedArc)
					{
						((ManagedArc)next).SetEnd(previous.StartPoint);
						managedPath.AddMember(next as ManagedArc);
					}
				}
				previous = next;
			}
			if (!chain.IsLocked)
			{
				// Flipping every member keeps the joins intact: if head A's start was joined to
				// B's end, then after the flip A ends at its old start, which is where B now
				// begins.
				for (int j = 0; j < managedPath.Members.Count; j++)
				{
					managedPath.Members[j].Reverse();
				}
			}
			// Paths never reach ApplyCommonPolygonAttributes, so the same shared layer and colour
			// rule is applied here.
			string dxfLayerName = managedPath.Members[0].DxfLayerName;
			Color lineColour = managedPath.Members[0].LineColour;
			bool sameLayer = true;
			bool sameColour = true;
			foreach (ManagedGeometry member in managedPath.Members)
			{
				if (member.DxfLayerName != dxfLayerName)
				{
					sameLayer = false;
				}
				if (member.LineColour != lineColour)
				{
					sameColour = false;
				}
			}
			if (sameLayer)
			{
				managedPath.DxfLayerName = dxfLayerName;
			}
			if (sameColour)
			{
				managedPath.LineColour = lineColour;
			}
			return managedPath;
		}
	}

}
