/*
 * Converts a spline curve into lines and arcs. SampleCurve evaluates the curve at each distinct
 * knot and at even steps between knots, and it marks the samples that fall on knots.
 * SampleCurveAdaptive chooses the step count from an estimated length. FitArcs merges consecutive
 * samples into the longest line or three-point arc within tolerance, and it ends a piece at every
 * marked sample.
 */
using System;
using System.Collections.Generic;
using Geometry;
using PartEditing;
using App.Importing;
using AngleChoices;
using App.Resources;
using App.Editing.Elements;

namespace App.Nesting
{
	internal sealed class CurveFitter
	{
		/// <summary>
		/// Cox–de Boor recursion: each degree blends two lower-degree bases by where t lies in
		/// their knot spans, and a zero-length span contributes 0. Degree 0 is 1 on [knots[index],
		/// knots[index+1]], with both ends included. The knot list needs at least index + degree +
		/// 2 entries.
		/// </summary>
		private double BasisFunction(int index, int degree, double t, List<double> knots)
		{
			double result;
			if (degree > 0)
			{
				double left = (t - knots[index]) * this.BasisFunction(index, degree - 1, t, knots);
				double leftSpan = knots[index + degree] - knots[index];
				double right = (knots[index + degree + 1] - t) * this.BasisFunction(index + 1, degree - 1, t, knots);
				double rightSpan = knots[index + degree + 1] - knots[index + 1];
				double leftTerm;
				if (Math.Abs(leftSpan) > 0.0)
				{
					leftTerm = left / leftSpan;
				}
				else
				{
					leftTerm = 0.0;
				}
				double rightTerm;
				if (Math.Abs(rightSpan) > 0.0)
				{
					rightTerm = right / rightSpan;
				}
				else
				{
					rightTerm = 0.0;
				}
				result = leftTerm + rightTerm;
			}
			else if (knots[index] <= t && t <= knots[index + 1])
			{
				result = 1.0;
			}
			else
			{
				result = 0.0;
			}
			return result;
		}

		/// <summary>
		/// Takes a weighted average of the control points by basis value, multiplied by
		/// curve.Angles[i] when IsReversed is set. curve.Weights serves as the knot list and
		/// curve.Ordinal as the degree, so it needs ControlPoints.Count + Ordinal + 1 knots.
		/// </summary>
		private Vertex2 EvaluatePoint(double t, ArcSegment2 curve)
		{
			Vertex2 point = new Vertex2();
			double weightSum = 0.0;
			for (int i = 0; i < curve.ControlPoints.Count; i++)
			{
				double basis = this.BasisFunction(i, curve.Ordinal, t, curve.Weights);
				double weight = 1.0;
				if (curve.IsReversed)
				{
					weight = curve.Angles[i];
				}
				Vertex2 other = curve.ControlPoints[i].Scaled(basis * weight);
				point.Add(other);
				weightSum += basis * weight;
			}
			// When no basis is nonzero at t, the unscaled sum is returned so there is no division
			// by zero.
			if (weightSum == 0.0)
			{
				return point;
			}
			return point.Scaled(1.0 / weightSum);
		}

		/// <summary>
		/// Samples run from the first knot to the last. From each knot the parameter steps by (end
		/// − start) / segments and stops 5% of a step short of the next knot. Example: knots
		/// 0,0,0,1,1,1 with 4 segments give step 0.25, margin 0.0125 and parameters 0, 0.25, 0.5,
		/// 0.75, 1. With no knots the list is empty.
		/// </summary>
		internal List<Vertex2> SampleCurve(ArcSegment2 curve, int segments)
		{
			List<Vertex2> list = new List<Vertex2>();
			double end = 1.0;
			double start = 0.0;
			if (curve.Weights.Count > 0)
			{
				start = curve.Weights[0];
				end = curve.Weights[curve.Weights.Count - 1];
			}
			double step = (end - start) / (double)segments;
			double margin = step * 0.05;
			List<double> parameters = new List<double>();
			for (int i = 0; i < curve.Weights.Count; i++)
			{
				double item = curve.Weights[i];
				// A repeated knot value is sampled only once.
				if (i == 0 || item != parameters[parameters.Count - 1])
				{
					parameters.Add(item);
				}
				if (i < curve.Weights.Count - 1)
				{
					double limit = curve.Weights[i + 1] - margin;
					for (item += step; item < limit; item += step)
					{
						parameters.Add(item);
					}
				}
			}
			foreach (double parameter in parameters)
			{
				Vertex2 point = this.EvaluatePoint(parameter, curve);
				if (point != null)
				{
					if (curve.Weights.Contains(parameter))
					{
						point.isMarked = true;
					}
					list.Add(point);
				}
			}
			return list;
		}

		/// <summary>
		/// Estimates the length from a 250-segment polyline and returns it through length. It then
		/// resamples with length × density + 1 segments, at least 20. For example, 12.3 × 2 gives
		/// 25, and 3 × 2 gives 7, which is raised to 20.
		/// </summary>
		internal List<Vertex2> SampleCurveAdaptive(ArcSegment2 curve, double density, out double length)
		{
			List<Vertex2> list = this.SampleCurve(curve, 250);
			length = 0.0;
			for (int i = 0; i < list.Count - 1; i++)
			{
				length += list[i].Distance2D(list[i + 1]);
			}
			int segments = (int)(length * density) + 1;
			segments = Math.Max(segments, 20);
			return this.SampleCurve(curve, segments);
		}

		/// <summary>
		/// Grows a window [start, end] while a line through its ends, or else an arc through its
		/// first point, some interior point and its last point, stays within tolerance of every
		/// interior point. Once a line fails, only arcs are tried until the piece is emitted.
		/// </summary>
		internal static List<Segment> FitArcs(List<Vertex2> points, double tolerance)
		{
			List<Segment> list = new List<Segment>();
			int start = 0;
			int end = 1;
			int count = points.Count;
			Segment segment = null;
			bool lineFits = true;
			bool arcFits = true;
			while (start != count - 1)
			{
				List<Vertex2> span = new List<Vertex2>();
				for (int i = start; i <= end; i++)
				{
					span.Add(points[i]);
				}
				int last = span.Count - 1;
				bool isBreak = span[last].isMarked;
				if (lineFits)
				{
					LineSegment2 line = new LineSegment2(span[0].X, span[0].Y, span[0].Z, span[last].X, span[last].Y, span[last].Z);
					for (int j = 1; j < last; j++)
					{
						if (line.DistanceTo(span[j], false) > tolerance)
						{
							lineFits = false;
							break;
						}
					}
					if (lineFits)
					{
						segment = line;
					}
				}
				if (!lineFits && span.Count > 2)
				{
					int k;
					ArcPrimitive arc = null;
					for (k = 1; k < last; k++)
					{
						arcFits = true;
						arc = new ArcPrimitive(span[0].X, span[0].Y, span[k].X, span[k].Y, span[last].X, span[last].Y);
						for (int l = 1; l < last; l++)
						{
							if (arc.DistanceTo(span[l], false) > tolerance)
							{
								arcFits = false;
								break;
							}
						}
						if (arcFits)
						{
							break;
						}
					}
					if (arcFits)
					{
						segment = arc;
					}
				}
				else
				{
					arcFits = false;
				}
				// Neither shape fits, so the last fitting segment is emitted. It ends at point end
				// − 1, and the next piece starts there. Because end is kept, the next window has
				// two points and always fits a line.
				if (!lineFits && !arcFits)
				{
					list.Add(segment);
					start = end - 1;
					lineFits = true;
					arcFits = true;
					segment = null;
				}
				else if (isBreak)
				{
					list.Add(segment);
					start = end;
					end = start + 1;
					lineFits = true;
					arcFits = true;
					segment = null;
				}
				else
				{
					end++;
					// Past the last point, the pending segment is emitted and fitting stops.
					if (end == points.Count)
					{
						list.Add(segment);
						break;
					}
				}
			}
			return list;
		}
	}
}
