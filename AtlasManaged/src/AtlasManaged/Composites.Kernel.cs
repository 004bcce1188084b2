/*
 * Composite geometries (polygon, path, group and shape) each keep a list of member geometries and
 * pass transforms, XML reading and over-under cuts on to them. A polygon can be built from a
 * native polygon as closing lines, reordered into a head-to-tail chain by Verify, and closed by
 * offsetting its segment loop out and back with Loops.Offset. Groups and shapes gather their
 * members' loops and areas; a shape treats its largest member as the outline and the rest as
 * holes. Each ReadXml reads the base fields first, then appends members, then calls EnsureHeader
 * with its own type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace AtlasManaged
{
	public partial class ManagedPolygon
	{
		/// <summary>A polygon of lines through the vertices of a native polygon, which becomes its header.</summary>
		public unsafe ManagedPolygon(atlas.Polygon* polygon)
		{
			this.members = new List<ManagedGeometry>();
			this.Filled = true;
			for (int i = 0; i < polygon->Count; i++)
			{
				// Wraps to vertex 0 after the last one, so the closing edge is included; with
				// Count 3, i = 2 gives j = 0.
				int j = (i + 1) % polygon->Count;
				// Coords holds interleaved x, y pairs, so vertex i sits at 2i and 2i + 1.
				this.members.Add(new ManagedLine(polygon->Coords[2 * i], polygon->Coords[2 * i + 1], polygon->Coords[2 * j], polygon->Coords[2 * j + 1]));
			}
			// Keeps the native polygon itself as the header pointer, cast to the base native type.
			this.m_pMember = (atlas.Geometry*)polygon;
		}

		protected ManagedPolygon(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
			// Serialization constructors of the filled composites (polygon, group, shape) set
			// Filled again; the path's does not.
			this.Filled = true;
		}

		internal override atlas.GeometryType HeaderType { get { return atlas.GeometryType.Polygon; } }

		public void AddMember(ManagedLine line)
		{
			// Unlike the path's AddMember, the polygon's calls EnsureHeader before each addition.
			this.EnsureHeader(atlas.GeometryType.Polygon);
			this.members.Add(line);
		}

		public void AddMember(ManagedArc arc)
		{
			this.EnsureHeader(atlas.GeometryType.Polygon);
			this.members.Add(arc);
		}

		public void AddMember(ManagedGeometry geometry)
		{
			this.EnsureHeader(atlas.GeometryType.Polygon);
			this.members.Add(geometry);
		}

		/// <summary>
		/// Puts the members head to tail: after each member comes the one that starts where it
		/// ends (a member that meets it with its end is reversed). Returns true when every member
		/// found its place and the chain closes, within tolerance.
		/// </summary>
		public bool Verify()
		{
			// Empty input gives false; a single member skips the chaining loop and passes only if
			// its own start meets its end.
			const double tol = 1e-6;
			if (this.members.Count == 0)
				return false;
			bool chained = true;
			// Position i takes the first member at i or later that starts (or else ends) where
			// member i - 1 ends. Example: A (0,0→1,0), C (1,1→0,0), B (1,1→1,0): B matches A's end
			// with its end, moves to 1 and reverses to (1,0→1,1); C then starts at (1,1); C ends
			// at A's start, so the result is true.
			for (int i = 1; i < this.members.Count; i++)
			{
				ManagedGeometry prev = this.members[i - 1];
				double ex = prev.GetEndPointX(), ey = prev.GetEndPointY();
				int found = -1;
				bool reverse = false;
				// For each candidate, a start match is tested before an end match, and the search
				// stops at the first hit.
				for (int k = i; k < this.members.Count && found < 0; k++)
				{
					ManagedGeometry cand = this.members[k];
					if (Math.Abs(cand.GetStartPointX() - ex) <= tol && Math.Abs(cand.GetStartPointY() - ey) <= tol)
						found = k;
					else if (Math.Abs(cand.GetEndPointX() - ex) <= tol && Math.Abs(cand.GetEndPointY() - ey) <= tol)
					{
						found = k;
						reverse = true;
					}
				}
				if (found < 0)
				{
					// A gap does not stop the pass: later positions are still chained against
					// whatever member sits at i - 1, but the result is false.
					chained = false;
					continue;
				}
				ManagedGeometry next = this.members[found];
				// Moving the match to position i keeps positions below i fixed as the chain grows.
				this.members.RemoveAt(found);
				this.members.Insert(i, next);
				if (reverse)
					next.Reverse();
			}
			ManagedGeometry first = this.members[0], last = this.members[this.members.Count - 1];
			return chained && Math.Abs(first.GetStartPointX() - last.GetEndPointX()) <= tol && Math.Abs(first.GetStartPointY() - last.GetEndPointY()) <= tol;
		}

		internal override void AddLoops(List<List<Seg>> loops)
		{
			// An empty loop from Segments is not added, so callers never see an empty loop.
			List<Seg> loop = this.Segments();
			if (loop.Count > 0)
				loops.Add(loop);
		}

		internal override void TransformNative(Xform t, double angleDelta)
		{
			TransformMembers(this.members, t, angleDelta);
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			if (this.members == null)
				this.members = new List<ManagedGeometry>();
			// Reading order follows the reader's position: base fields first, then the member
			// list, then the header type.
			base.ReadXml(reader, readingCulture);
			ReadMembersXml(reader, readingCulture, this.members);
			this.EnsureHeader(atlas.GeometryType.Polygon);
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		/// <summary>
		/// Over-under cut (a closing): the outline grows by amount and shrinks back, which fills
		/// notches and gaps narrower than twice the amount; a negative amount shrinks first (an opening).
		/// </summary>
		public override void ApplyOverUnderCuts(double amount)
		{
			// A zero amount or an empty loop leaves the members untouched.
			List<Seg> loop = this.Segments();
			if (loop.Count == 0 || amount == 0)
				return;
			// Offset makes the loop counterclockwise first. With amount 0.6, a slot 1 wide closes
			// on the way out (1 < 1.2) and stays closed when shrunk back.
			List<Seg> result = Loops.Offset(Loops.Offset(loop, amount), -amount);
			// Offset returns an empty loop when nothing is left (an opening larger than the part);
			// the old members are then kept. Otherwise they are replaced by new objects.
			if (result.Count > 0)
				this.members = ManagedGeometricAlgorithms.MembersFromSegments(result, this);
		}
	}

	public partial class ManagedPath
	{
		protected ManagedPath(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
		}

		internal override atlas.GeometryType HeaderType { get { return atlas.GeometryType.Path; } }

		public void AddMember(ManagedLine line)
		{
			// No EnsureHeader here and no check that the line starts where the path ends.
			this.members.Add(line);
		}

		public void AddMember(ManagedArc arc)
		{
			this.members.Add(arc);
		}

		/// <summary>Appends the other path's pieces.</summary>
		public void AddMember(ManagedPath path)
		{
			// Adds the other path's member objects themselves, so later in-place changes such as
			// Reverse reach both paths.
			this.members.AddRange(path.members);
		}

		public override void Reverse()
		{
			// Both steps are needed: each piece turns round and the order flips, so a→b→c becomes
			// c'→b'→a'.
			foreach (ManagedGeometry g in this.members)
				g.Reverse();
			this.members.Reverse();
		}

		internal override void TransformNative(Xform t, double angleDelta)
		{
			TransformMembers(this.members, t, angleDelta);
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			if (this.members == null)
				this.members = new List<ManagedGeometry>();
			base.ReadXml(reader, readingCulture);
			ReadMembersXml(reader, readingCulture, this.members);
			this.EnsureHeader(atlas.GeometryType.Path);
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		/// <summary>An open path encloses nothing to dilate or erode.</summary>
		public override void ApplyOverUnderCuts(double amount)
		{
		}
	}

	public partial class ManagedGroup
	{
		protected ManagedGroup(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
			this.Filled = true;
		}

		internal override atlas.GeometryType HeaderType { get { return atlas.GeometryType.Group; } }

		public void AddMember(ManagedGeometry geometry)
		{
			this.EnsureHeader(atlas.GeometryType.Group);
			this.members.Add(geometry);
		}

		internal override void AddLoops(List<List<Seg>> loops)
		{
			foreach (ManagedGeometry g in this.members)
				g.AddLoops(loops);
		}

		/// <summary>The members' areas added up.</summary>
		public override double Area
		{
			get
			{
				// An empty group has area 0.
				double area = 0;
				foreach (ManagedGeometry g in this.members)
					area += g.Area;
				return area;
			}
		}

		internal override void TransformNative(Xform t, double angleDelta)
		{
			TransformMembers(this.members, t, angleDelta);
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			if (this.members == null)
				this.members = new List<ManagedGeometry>();
			base.ReadXml(reader, readingCulture);
			ReadMembersXml(reader, readingCulture, this.members);
			this.EnsureHeader(atlas.GeometryType.Group);
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		public override void ApplyOverUnderCuts(double amount)
		{
			foreach (ManagedGeometry g in this.members)
				g.ApplyOverUnderCuts(amount);
		}
	}

	public partial class ManagedShape
	{
		protected ManagedShape(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
			this.Filled = true;
		}

		internal override atlas.GeometryType HeaderType { get { return atlas.GeometryType.Shape; } }

		public void AddMember(ManagedGeometry geometry)
		{
			this.EnsureHeader(atlas.GeometryType.Shape);
			this.members.Add(geometry);
		}

		internal override void AddLoops(List<List<Seg>> loops)
		{
			foreach (ManagedGeometry g in this.members)
				g.AddLoops(loops);
		}

		/// <summary>The largest member is the outline, the others are holes in it.</summary>
		public override double Area
		{
			get
			{
				// Example: members of area 100, 20 and 5 give 100 - (125 - 100) = 75; an empty
				// shape gives 0.
				double largest = 0, total = 0;
				foreach (ManagedGeometry g in this.members)
				{
					double a = g.Area;
					largest = Math.Max(largest, a);
					total += a;
				}
				return largest - (total - largest);
			}
		}

		internal override void TransformNative(Xform t, double angleDelta)
		{
			TransformMembers(this.members, t, angleDelta);
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			if (this.members == null)
				this.members = new List<ManagedGeometry>();
			base.ReadXml(reader, readingCulture);
			ReadMembersXml(reader, readingCulture, this.members);
			this.EnsureHeader(atlas.GeometryType.Shape);
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		/// <summary>The outline grows and shrinks back; holes, the other way round.</summary>
		public override void ApplyOverUnderCuts(double amount)
		{
			// Starting below zero picks a member even when all areas are zero; on equal areas the
			// first one wins.
			double largest = -1;
			ManagedGeometry outline = null;
			foreach (ManagedGeometry g in this.members)
			{
				if (g.Area > largest)
				{
					largest = g.Area;
					outline = g;
				}
			}
			// Holes get the opposite sign: opening a hole closes the material around it. Each
			// member is offset on its own, without regard to the others.
			foreach (ManagedGeometry g in this.members)
				g.ApplyOverUnderCuts(g == outline ? amount : -amount);
		}
	}
}
