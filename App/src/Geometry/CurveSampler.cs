/*
 * Samples a B-spline curve, or a NURBS curve when rational is true, into a list of points.
 * SampleCurve picks parameters at knots whose repeat count reaches the degree and fills the gaps
 * between them with evenly spaced values. EvaluatePoint turns each parameter into a point by
 * blending control points with the recursive Cox–de Boor basis from BasisFunction.
 * SampleCurveByLength samples once with 250 segments to estimate arc length, then samples again
 * with a segment count scaled to that length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Transforms;

namespace Geometry
{
	internal sealed class CurveSampler
	{
		/// <summary>
		/// Recursion depth equals degree, so knots needs at least index + degree + 2 entries. A
		/// denominator within 0.0001 of zero marks repeated knots, and that term adds 0 instead of
		/// dividing.
		/// </summary>
		private double BasisFunction(int index, int degree, double t, List<double> knots)
		{
			double result;
			if (degree > 0)
			{
				double leftNumerator = (t - knots[index]) * this.BasisFunction(index, degree - 1, t, knots);
				double leftDenominator = knots[index + degree] - knots[index];
				double rightNumerator = (knots[index + degree + 1] - t) * this.BasisFunction(index + 1, degree - 1, t, knots);
				double rightDenominator = knots[index + degree + 1] - knots[index + 1];
				double left;
                
                if (Math.Abs(leftDenominator) > 0.0001)
				{
					left = leftNumerator / leftDenominator;
				}
				else
				{
					left = 0.0;
				}
				double right;
				if (Math.Abs(rightDenominator) > 0.0001)
				{
					right = rightNumerator / rightDenominator;
				}
				else
				{
					right = 0.0;
				}
				result = left + right;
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
		/// Returns the sum of basis × weight × control point divided by the sum of basis × weight,
		/// with every weight 1 when rational is false. Returns null when that sum is exactly 0.
		/// When rational is true, weights needs one entry per control point.
		/// </summary>
		private Vector2D EvaluatePoint(double t, int degree, List<Vector2D> controlPoints, bool rational, List<double> weights, List<double> knots)
		{
			Vector2D point = new Vector2D();
			double totalWeight = 0.0;
			for (int i = 0; i < controlPoints.Count; i++)
			{
				double basis = this.BasisFunction(i, degree, t, knots);
				double weight = 1.0;
				if (rational)
				{
					weight = weights[i];
				}
				Vector2D contribution = controlPoints[i].Scale(basis * weight);
				// Scale returns a new vector, while Add changes point in place to build up the
				// sum.
				point.Add(contribution);
				totalWeight += basis * weight;
			}
			Vector2D result;
			if (totalWeight == 0.0)
			{
				result = null;
			}
			else
			{
				result = point.Scale(1.0 / totalWeight);
			}
			return result;
		}

		public List<Vector2D> SampleCurve(List<Vector2D> controlPoints, List<double> knots, bool rational, List<double> weights, int degree, int segments)
		{
			List<Vector2D> list = new List<Vector2D>();
			double end = 1.0;
			double start = 0.0;
			if (knots.Count > 0)
			{
				start = knots[0];
				end = knots[knots.Count - 1];
			}
			double step = (end - start) / (double)segments;
			// Keeps a filler value from landing within 5% of a step before the next chosen knot.
			double tolerance = step * 0.05;
			List<double> parameters = new List<double>();
			for (int i = 0; i < knots.Count; i++)
			{
				double knot = knots[i];
				int multiplicity = 1;
				// Collapses a run of equal knots into one entry and counts its length. i ends on
				// the last duplicate, so the outer loop moves past the run.
				while (i + 1 < knots.Count && knots[i + 1] == knot)
				{
					multiplicity++;
					i++;
				}
				// Only knots whose run length reaches degree become parameters. If none qualify,
				// no points are returned.
				if (multiplicity >= degree)
				{
					if (parameters.Count != 0)
					{
						double last = parameters[parameters.Count - 1];
						// Example: last = 0, knot = 1, step = 0.1, tolerance = 0.005 gives (0.995
						// / 0.1) → 9, which adds 0.1 to 0.9 and then 1 itself.
						int count = (int)((knot - last - tolerance) / step);
						for (int j = 1; j <= count; j++)
						{
							parameters.Add(last + step * (double)j);
						}
					}
					parameters.Add(knot);
				}
			}
			foreach (double parameter in parameters)
			{
				Vector2D point = this.EvaluatePoint(parameter, degree, controlPoints, rational, weights, knots);
				if (point != null)
				{
					// Points whose parameter equals a knot exactly are flagged IsSample.
					if (knots.Contains(parameter))
					{
						point.IsSample = true;
					}
					list.Add(point);
				}
			}
			return list;
		}

		public List<Vector2D> SampleCurveByLength(List<Vector2D> controlPoints, List<double> knots, bool rational, List<double> weights, int degree, double pointsPerUnit)
		{
			List<Vector2D> list = this.SampleCurve(controlPoints, knots, rational, weights, degree, 250);
			double length = 0.0;
			for (int i = 0; i < list.Count - 1; i++)
			{
				length += list[i].DistanceTo(list[i + 1]);
			}
			// Example: length 10, pointsPerUnit 2 and 8 control points give max(21, 12) = 21
			// segments.
			int segments = Math.Max((int)(length * pointsPerUnit) + 1, (int)((double)controlPoints.Count * 1.5));
			return this.SampleCurve(controlPoints, knots, rational, weights, degree, segments);
		}
	}
}
