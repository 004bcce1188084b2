using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The native geometry layer, written as unmanaged structs and static functions in C#.
// Every Managed* wrapper holds a pointer to one of these structs; the memory comes from the
// unmanaged heap and is freed once, by Delete (explicit Dispose) or FinalRelease (finalizer).
namespace atlas
{
	public enum GeometryType
	{
		None = 0,
		Line,
		Arc,
		Circle,
		Rect,
		Polygon,
		Path,
		Group,
		Shape
	}

	/// <summary>Common header: every native geometry starts with it, so the pointer casts work.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Geometry
	{
		public GeometryType Type;
		public int Flags;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Line
	{
		public Geometry Header;
		public double X1, Y1, X2, Y2;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Circle
	{
		public Geometry Header;
		public double Cx, Cy, R;
		public int Clockwise;
	}

	/// <summary>Corner (X, Y); the sides run Width along the unit vector U and Height along V.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Rect
	{
		public Geometry Header;
		public double X, Y, Width, Height, Ux, Uy, Vx, Vy;
	}

	/// <summary>A closed chain of vertices, as produced by Module1.MakePolygon.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct Polygon
	{
		public Geometry Header;
		public int Count;
		public double* Coords;
	}

	[StructLayout(LayoutKind.Sequential, Size = 144)]
	public struct Path
	{
		public Geometry Header;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Group
	{
		public Geometry Header;
		public int ShouldSplit;
	}

	/// <summary>Unmanaged heap with a register of live blocks, so that a block is freed only once.</summary>
	internal static unsafe class Heap
	{
		static readonly HashSet<IntPtr> live = new HashSet<IntPtr>();

		public static void* Alloc(long size)
		{
			IntPtr p = Marshal.AllocHGlobal(new IntPtr(size));
			byte* b = (byte*)p;
			for (long i = 0; i < size; i++)
				b[i] = 0;
			lock (live)
				live.Add(p);
			return (void*)p;
		}

		public static void Free(void* p)
		{
			if (p == null)
				return;
			lock (live)
			{
				if (!live.Remove((IntPtr)p))
					return;
			}
			Marshal.FreeHGlobal((IntPtr)p);
		}

		public static T* New<T>(GeometryType type) where T : unmanaged
		{
			T* p = (T*)Alloc(sizeof(T));
			((Geometry*)p)->Type = type;
			return p;
		}

		/// <summary>A byte copy of a native geometry of the given type (its size follows from the type).</summary>
		public static Geometry* Copy(Geometry* source)
		{
			if (source == null)
				return null;
			int size = SizeOf(source->Type);
			Geometry* p = (Geometry*)Alloc(size);
			Buffer.MemoryCopy(source, p, size, size);
			if (source->Type == GeometryType.Polygon && ((Polygon*)source)->Coords != null)
			{
				Polygon* src = (Polygon*)source;
				Polygon* dst = (Polygon*)p;
				long bytes = src->Count * 2L * sizeof(double);
				dst->Coords = (double*)Alloc(bytes);
				Buffer.MemoryCopy(src->Coords, dst->Coords, bytes, bytes);
			}
			return p;
		}

		public static void Release(Geometry* p)
		{
			if (p == null)
				return;
			lock (live)
			{
				if (!live.Contains((IntPtr)p))
					return;
			}
			if (p->Type == GeometryType.Polygon)
				Free(((Polygon*)p)->Coords);
			Free(p);
		}

		public static int SizeOf(GeometryType type)
		{
			switch (type)
			{
				case GeometryType.Line: return sizeof(Line);
				case GeometryType.Arc: return sizeof(AtlasManaged.NativeArc);
				case GeometryType.Circle: return sizeof(Circle);
				case GeometryType.Rect: return sizeof(Rect);
				case GeometryType.Polygon: return sizeof(Polygon);
				case GeometryType.Path: return sizeof(Path);
				case GeometryType.Group: return sizeof(Group);
				default: return sizeof(Geometry);
			}
		}
	}

	public static unsafe class ApplicationInterface
	{
		/// <summary>Raw zeroed memory; the caller constructs an object in it.</summary>
		public static void* malloc(uint size)
		{
			return Heap.Alloc(size);
		}

		public static Line* _construct(Line* line, double x1, double y1, double x2, double y2)
		{
			line->Header.Type = GeometryType.Line;
			line->X1 = x1;
			line->Y1 = y1;
			line->X2 = x2;
			line->Y2 = y2;
			return line;
		}
	}
}

namespace AtlasManaged
{
	/// <summary>Arc of radius R about (Cx, Cy) from StartAngle to EndAngle (radians);
	/// Convex != 0 runs counterclockwise, otherwise clockwise.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NativeArc
	{
		public atlas.Geometry Header;
		public double Cx, Cy, R, StartAngle, EndAngle;
		public int Convex;
	}

	internal static unsafe class ATLAS_API
	{
		const double TwoPi = 2.0 * Math.PI;

		internal static double Normalise(double angle)
		{
			angle %= TwoPi;
			if (angle < 0)
				angle += TwoPi;
			return angle;
		}

		public static void* new_atlas_Arc_() { return atlas.Heap.New<NativeArc>(atlas.GeometryType.Arc); }
		public static void* new_atlas_Circle_() { return atlas.Heap.New<atlas.Circle>(atlas.GeometryType.Circle); }
		public static void* new_atlas_Line_() { return atlas.Heap.New<atlas.Line>(atlas.GeometryType.Line); }
		public static void delete_atlas_Arc_(NativeArc* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void delete_atlas_Circle_(atlas.Circle* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void delete_atlas_Line_(atlas.Line* p) { atlas.Heap.Release((atlas.Geometry*)p); }

		/// <summary>Counterclockwise arc from startAngle to endAngle.</summary>
		public static NativeArc* atlas_Arc__atlas_Arc(NativeArc* arc, double startAngle, double endAngle, double cx, double cy, double r)
		{
			arc->Header.Type = atlas.GeometryType.Arc;
			arc->Cx = cx;
			arc->Cy = cy;
			arc->R = r;
			arc->StartAngle = Normalise(startAngle);
			arc->EndAngle = Normalise(endAngle);
			arc->Convex = 1;
			return arc;
		}

		/// <summary>Arc from its end points and centre; convex means counterclockwise from start to end.</summary>
		public static NativeArc* atlas_Arc__atlas_Arc(NativeArc* arc, double sx, double sy, double ex, double ey, double cx, double cy, double r, bool convex)
		{
			atlas_Arc__atlas_Arc(arc, Math.Atan2(sy - cy, sx - cx), Math.Atan2(ey - cy, ex - cx), cx, cy, r);
			arc->Convex = convex ? 1 : 0;
			return arc;
		}

		public static atlas.Circle* atlas_Circle__atlas_Circle(atlas.Circle* c)
		{
			c->Header.Type = atlas.GeometryType.Circle;
			return c;
		}

		public static atlas.Circle* atlas_Circle__atlas_Circle(atlas.Circle* c, double cx, double cy, double r)
		{
			c->Header.Type = atlas.GeometryType.Circle;
			c->Cx = cx;
			c->Cy = cy;
			c->R = r;
			return c;
		}

		public static atlas.Line* atlas_Line__atlas_Line(atlas.Line* l, double x1, double y1, double x2, double y2)
		{
			return atlas.ApplicationInterface._construct(l, x1, y1, x2, y2);
		}

		public static void Unmanaged_Arc__Delete(NativeArc* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void Unmanaged_Arc__FinalRelease(NativeArc* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void Unmanaged_Circle__Delete(atlas.Circle* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void Unmanaged_Circle__FinalRelease(atlas.Circle* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void Unmanaged_Line__Delete(atlas.Line* p) { atlas.Heap.Release((atlas.Geometry*)p); }
		public static void Unmanaged_Line__FinalRelease(atlas.Line* p) { atlas.Heap.Release((atlas.Geometry*)p); }

		public static double Unmanaged_Arc__ReadRadius(NativeArc* a) { return a->R; }
		public static double Unmanaged_Arc__ReadStartAngle(NativeArc* a) { return a->StartAngle; }
		public static double Unmanaged_Arc__ReadEndAngle(NativeArc* a) { return a->EndAngle; }
		public static bool Unmanaged_Arc__ReadConvex(NativeArc* a) { return a->Convex != 0; }

		/// <summary>Signed sweep: positive counterclockwise, negative clockwise; equal angles make a full turn.</summary>
		public static double Unmanaged_Arc__ReadOffsetAngle(NativeArc* a)
		{
			double sweep = a->Convex != 0 ? Normalise(a->EndAngle - a->StartAngle) : Normalise(a->StartAngle - a->EndAngle);
			if (sweep == 0.0)
				sweep = TwoPi;
			return a->Convex != 0 ? sweep : -sweep;
		}

		public static double Unmanaged_Circle__ReadRadius(atlas.Circle* c) { return c->R; }
		public static bool Unmanaged_Circle__ReadClockwise(atlas.Circle* c) { return c->Clockwise != 0; }

		public static void Unmanaged_Circle__SetCentre(atlas.Circle* c, double x, double y)
		{
			c->Cx = x;
			c->Cy = y;
		}

		public static void Unmanaged_Circle__SetRadius(atlas.Circle* c, double r)
		{
			c->R = r;
		}

		/// <summary>Direction of the line from start to end, in radians.</summary>
		public static double Line_GetAngle(atlas.Line* l)
		{
			return Math.Atan2(l->Y2 - l->Y1, l->X2 - l->X1);
		}

		/// <summary>Moves the line along its own direction by distance.</summary>
		public static void Line_OffsetLineAlongOwnInfinite(atlas.Line* l, double distance)
		{
			double angle = Line_GetAngle(l);
			double dx = Math.Cos(angle) * distance;
			double dy = Math.Sin(angle) * distance;
			l->X1 += dx;
			l->Y1 += dy;
			l->X2 += dx;
			l->Y2 += dy;
		}
	}

	internal static unsafe class Module1
	{
		public static void* @new(ulong size)
		{
			return atlas.Heap.Alloc((long)size);
		}

		public static void delete(void* p, ulong size)
		{
			atlas.Heap.Free(p);
		}

		public static atlas.Path* ConstructPath(atlas.Path* p)
		{
			p->Header.Type = atlas.GeometryType.Path;
			return p;
		}

		/// <summary>The four corners of the rectangle as a native polygon, in the rectangle's own order.</summary>
		public static atlas.Polygon* MakePolygon(atlas.Rect* r)
		{
			atlas.Polygon* p = atlas.Heap.New<atlas.Polygon>(atlas.GeometryType.Polygon);
			p->Count = 4;
			p->Coords = (double*)atlas.Heap.Alloc(8 * sizeof(double));
			double ax = r->Ux * r->Width, ay = r->Uy * r->Width;
			double bx = r->Vx * r->Height, by = r->Vy * r->Height;
			double* c = p->Coords;
			c[0] = r->X; c[1] = r->Y;
			c[2] = r->X + ax; c[3] = r->Y + ay;
			c[4] = r->X + ax + bx; c[5] = r->Y + ay + by;
			c[6] = r->X + bx; c[7] = r->Y + by;
			return p;
		}

		public static bool getShouldSplit(atlas.Group* g)
		{
			return g != null && g->ShouldSplit != 0;
		}

		public static void setShouldSplit(atlas.Group* g, bool value)
		{
			if (g != null)
				g->ShouldSplit = value ? 1 : 0;
		}
	}
}

// RectangleItem.cs names this namespace in a using directive; nothing is left in it.
namespace Shared
{
}
