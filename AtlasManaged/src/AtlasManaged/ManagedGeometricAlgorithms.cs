/*
 * Static helpers that build composite geometry from lists of ManagedGeometry wrappers. A group
 * takes every element in order, while a polygon or path takes only the elements whose GetACDName
 * is "Line" or "Arc". The polygon or path receives the first element's line colour or DXF layer
 * name only when every element in the list shares it. A list overload feeds each element to the
 * single-geometry X-bounding overload, and a private helper wraps a native geometry pointer and
 * appends it to a list.
 */
using System.Collections.Generic;
using System.Drawing;
using ColourScheme;

namespace AtlasManaged
{
    public abstract partial class ManagedGeometricAlgorithms
    {
        /// <summary>
        /// Each input element goes through the single-geometry overload in list order. All calls
        /// share one output list, so results from every element pile up in boundedGeom, after
        /// anything already in it.
        /// </summary>
        public static void GetXBoundedGeom(List<ManagedGeometry> inputList, double xLeft, double xRight, List<ManagedGeometry> boundedGeom)
        {
            for (int i = 0; i < inputList.Count; i++)
                GetXBoundedGeom(inputList[i], xLeft, xRight, boundedGeom);
        }

        

        public static ManagedGroup CreateManagedGroup(List<ManagedGeometry> elements)
        {
            ManagedGroup subGrp = new ManagedGroup();
            int sCount = elements.Count;
            // Members are added in list order, so the group keeps the caller's ordering. An empty
            // list gives an empty group, not null.
            for (int order = 0; order < sCount; order++)
            {
                subGrp.AddMember(elements[order]);
            }
            return subGrp;
        }

        /// <summary>
        /// Given a list of lines and arcs, create a polygon.
        /// If all elements share the same line colour or layer,
        /// the finished polygon gets that line colour or layer.
        /// </summary>
        public static ManagedPolygon CreateManagedPolygon(List<ManagedGeometry> linesAndArcs)
        {
            int count = linesAndArcs.Count;
            // An empty list returns null instead of an empty polygon, so callers must check the
            // result before using it.
            if (count == 0)
                return null;
            ManagedPolygon mp = new ManagedPolygon();
            // The first element is the reference for colour and layer. The loop starts at index 0
            // and compares it with itself, which is harmless.
            Color origLineColour = linesAndArcs[0].LineColour;
            bool equalLineColours = true;
            string origLayerName = linesAndArcs[0].DxfLayerName;
            bool equalLayerNames = true;
            for (int i = 0; i < count; i++)
            {
                // The &= keeps the flag false once any element differs. The comparison covers
                // every element, even those skipped below because they are neither Line nor Arc.
                equalLineColours &= (linesAndArcs[i].LineColour == origLineColour);
                equalLayerNames &= (linesAndArcs[i].DxfLayerName == origLayerName);

                // Elements of any other kind are not added, but they still affect the colour and
                // layer flags. For example, a red Line, a red Arc and a blue Point give a polygon
                // with no colour copied, although the Point is not in it.
                if (linesAndArcs[i].GetACDName() == "Line")
                    mp.AddMember((ManagedLine)linesAndArcs[i]);
                else if (linesAndArcs[i].GetACDName() == "Arc")
                    mp.AddMember((ManagedArc)linesAndArcs[i]);
            }
            // Verify runs once, after all members are added and before colour and layer are set.
            mp.Verify();

            // When colours differ, LineColour keeps whatever a new ManagedPolygon starts with.
            if (equalLineColours)
                mp.LineColour = origLineColour;

            if (equalLayerNames)
                mp.DxfLayerName = origLayerName;

            return mp;
        }


        /// <summary>
        /// Given a list of lines and arcs, create a managed path.
        /// If all elements share the same line colour or layer,
        /// the finished path gets that line colour or layer.
        /// </summary>
        public static ManagedPath CreateManagedPath(List<ManagedGeometry> linesAndArcs)
        {
            // The steps match CreateManagedPolygon, including null on an empty list and skipping
            // non-Line/Arc elements, but no Verify call is made on the path.
            int count = linesAndArcs.Count;
            if (count == 0)
                return null;
            ManagedPath mp = new ManagedPath();
            Color origLineColour = linesAndArcs[0].LineColour;
            bool equalLineColours = true;
            string origLayerName = linesAndArcs[0].DxfLayerName;
            bool equalLayerNames = true;
            for (int i = 0; i < count; i++)
            {
                equalLineColours &= (linesAndArcs[i].LineColour == origLineColour);
                equalLayerNames &= (linesAndArcs[i].DxfLayerName == origLayerName);

                if (linesAndArcs[i].GetACDName() == "Line")
                    mp.AddMember((ManagedLine)linesAndArcs[i]);
                else if (linesAndArcs[i].GetACDName() == "Arc")
                    mp.AddMember((ManagedArc)linesAndArcs[i]);
            }

            if (equalLineColours)
                mp.LineColour = origLineColour;

            if (equalLayerNames)
                mp.DxfLayerName = origLayerName;

            return mp;
        }

		/// <summary>
		/// Wraps a native geometry pointer through CreateManagedWrapper and appends the wrapper to
		/// the end of the list.
		/// </summary>
		private static unsafe void AddToList(List<ManagedGeometry> list, atlas.Geometry* pGeom)
		{
			list.Add(ManagedGeometricAlgorithms.CreateManagedWrapper(pGeom));
		}
    }
}
