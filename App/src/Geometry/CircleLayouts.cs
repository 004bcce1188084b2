/*
 * Packs equal circles of a given radius into a width by length rectangle and returns their centres
 * in a CircleStrip, with x along the length and y across the width. BuildLayout runs BuildRows on
 * the rectangle as given and with its sides exchanged, then keeps whichever result holds more
 * circles. BuildRows picks either a square grid or staggered rows, where each offset row sits in
 * the gaps of its neighbours. Rectangles narrower than two diameters go to BuildTwoRows, which
 * zigzags single circles between the two long edges.
 */
using System;
using System.Linq;
using AngleDialogs;

namespace Geometry
{
    internal sealed class CircleLayouts
    {
        /// <summary>
        /// Ties keep the unswapped layout; a turned layout wins only with strictly more circles,
        /// and its coordinates are swapped back by passing Y as x and X as y.
        /// </summary>
        public static CircleStrip BuildLayout(double radius, double width, double length)
        {
            CircleStrip normal = CircleLayouts.BuildRows(radius, width, length);
            CircleStrip turned = CircleLayouts.BuildRows(radius, length, width);
            CircleStrip result;
            if (turned.Placements.Count<Resources.PartPlacement>() > normal.Placements.Count<Resources.PartPlacement>())
            {
                CircleStrip swapped = new CircleStrip(radius, width, length);
                foreach (Resources.PartPlacement current in turned.Placements)
                {
                    swapped.AddPlacement(current.Y, current.X);
                }
                result = swapped;
            }
            else
            {
                result = normal;
            }
            return result;
        }

        /// <summary>
        /// Returns an empty strip when a single diameter does not fit along either side.
        /// </summary>
        private static CircleStrip BuildRows(double radius, double width, double length)
        {
            double diameter = radius * 2.0;
            CircleStrip layout = new CircleStrip(radius, width, length);
            CircleStrip result;
            if (width < diameter || length < diameter)
            {
                result = layout;
            }
            else
            {
                if (width < 2.0 * diameter)
                {
                    result = CircleLayouts.BuildTwoRows(radius, width, length);
                }
                else
                {
                    // Grid counts; with radius 10 and width 50, perRow = 2, leaving 10 spare
                    // across the width.
                    int perRow = (int)(width / diameter);
                    int rowCount = (int)(length / diameter);
                    int shortRow = 0;
                    // An offset row, shifted half a step across, keeps perRow circles only if the
                    // spare width is at least a radius; otherwise it holds one fewer.
                    if (width - (double)perRow * diameter < radius)
                    {
                        shortRow = perRow - 1;
                    }
                    else
                    {
                        shortRow = perRow;
                    }
                    int gridCount = perRow * rowCount;
                    double rowPitch = 0.0;
                    double spacing = diameter;
                    // Full offset rows are shifted by a radius, so touching circles in
                    // neighbouring rows sit sqrt(d^2 - r^2) apart along the length, about 17.32
                    // for radius 10.
                    if (shortRow == perRow)
                    {
                        rowPitch = Math.Sqrt(diameter * diameter - radius * radius);
                    }
                    else
                    {
                        // Short offset rows: full rows are spread so their outer circles touch
                        // both edges across perRow - 1 gaps (perRow is at least 2, since width >=
                        // 2 * diameter), and offset rows sit in the half-spacing gaps.
                        spacing = (width - diameter) / (double)(perRow - 1);
                        double halfSpacing = spacing / 2.0;
                        rowPitch = Math.Sqrt(diameter * diameter - halfSpacing * halfSpacing);
                    }
                    // Centres lie between radius and length - radius, so the first row uses one
                    // diameter and each further row one rowPitch; with length 100, radius 10 and
                    // pitch 17.32, extraRows = floor(80 / 17.32) = 4.
                    double usableLength = length - diameter;
                    int extraRows = (int)(usableLength / rowPitch);
                    // Rows after the first alternate short, full, short, so shortRowCount rounds
                    // up; in the example 3 full and 2 short rows give 3 * 2 + 2 * 2 = 10, tying
                    // the 5 by 2 grid.
                    int shortRowCount = (extraRows + 1) / 2;
                    int staggeredCount = (extraRows - shortRowCount + 1) * perRow + shortRowCount * shortRow;
                    int tailedCount = 0;
                    // With short offset rows, the last one or two staggered rows (two when
                    // extraRows is even) can be replaced by as many full rows stacked a whole
                    // diameter apart. This gains exactly one circle, provided the taller tail
                    // still fits in the usable length.
                    if (shortRow < perRow && extraRows > 0)
                    {
                        int tailRows = 0;
                        double staggeredSpan = 0.0;
                        if (extraRows % 2 == 1)
                        {
                            staggeredSpan = (double)(extraRows - 1) * rowPitch;
                            tailRows = 1;
                        }
                        else
                        {
                            staggeredSpan = (double)(extraRows - 2) * rowPitch;
                            tailRows = 2;
                        }
                        if (usableLength - staggeredSpan >= (double)tailRows * diameter)
                        {
                            tailedCount = staggeredCount + 1;
                        }
                    }
                    // Staggering, with or without the tail, is used when it holds at least as many
                    // circles as the grid, so ties such as 10 against 10 go to staggering.
                    if (gridCount <= staggeredCount || gridCount <= tailedCount)
                    {
                        // Across the width, full rows step by diameter, or by the spread spacing
                        // when offset rows are short; offset rows start half a step in.
                        double step = diameter;
                        if (shortRow != perRow)
                        {
                            step = spacing;
                        }
                        double halfStep = step / 2.0;
                        for (int i = 0; i < perRow; i++)
                        {
                            layout.AddPlacement(radius, radius + (double)i * step);
                        }
                        double position = radius + rowPitch;
                        int tailRowCount = 0;
                        // Removes the staggered rows that the tail replaces, so the loop below
                        // stops before them.
                        if (tailedCount > staggeredCount)
                        {
                            if (extraRows % 2 == 1)
                            {
                                extraRows--;
                                tailRowCount = 1;
                            }
                            else
                            {
                                extraRows -= 2;
                                tailRowCount = 2;
                            }
                        }
                        for (int j = 0; j < extraRows; j++)
                        {
                            // Even j follows a full row, so it is an offset row.
                            if (j % 2 == 0)
                            {
                                for (int k = 0; k < shortRow; k++)
                                {
                                    layout.AddPlacement(position, radius + halfStep + (double)k * step);
                                }
                            }
                            else
                            {
                                for (int l = 0; l < perRow; l++)
                                {
                                    layout.AddPlacement(position, radius + (double)l * step);
                                }
                            }
                            position += rowPitch;
                        }
                        // position is one pitch past the last staggered row; this moves it to one
                        // diameter past that row, since rows that are not offset must be a full
                        // diameter apart.
                        position += diameter - rowPitch;
                        for (int m = 0; m < tailRowCount; m++)
                        {
                            for (int n = 0; n < perRow; n++)
                            {
                                // Tail rows step by diameter across the width, not by the spread
                                // spacing.
                                layout.AddPlacement(position, radius + (double)n * diameter);
                            }
                            position += diameter;
                        }
                    }
                    else
                    {
                        // Plain grid: rowCount rows along the length, perRow circles across.
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int column = 0; column < perRow; column++)
                            {
                                layout.AddPlacement(radius + (double)row * diameter, radius + (double)column * diameter);
                            }
                        }
                    }
                    result = layout;
                }
            }
            return result;
        }

        /// <summary>
        /// Used when the width fits one diameter but not two: circles alternate between the near
        /// edge (y = radius) and the far edge (y = width - radius), each near and far pair
        /// touching.
        /// </summary>
        private static CircleStrip BuildTwoRows(double radius, double width, double length)
        {
            double diameter = 2.0 * radius;
            CircleStrip layout = new CircleStrip(radius, width, length);
            layout.AddPlacement(radius, radius);
            double farY = width - radius;
            double offset = farY - radius;
            double maxX = length - radius;
            // offset is the distance between the two edge lines, less than a diameter here, so
            // pitch is the gap along the length that makes alternate circles touch; width 30 with
            // radius 10 gives offset 10 and pitch about 17.32.
            double pitch = Math.Sqrt(diameter * diameter - offset * offset);
            double x = radius + pitch;
            double lastNearX = radius;
            bool onFarSide = true;
            // Centres stop at length - radius so the last circle stays inside.
            while (x <= maxX)
            {
                if (onFarSide)
                {
                    layout.AddPlacement(x, farY);
                }
                else
                {
                    // Near-side circles must be at least a diameter apart; with radius 10 and
                    // width 39 the pitch is about 6.24, so the second near circle would land at
                    // 22.49 and is pushed to 30, and later positions step on from there.
                    if (x < lastNearX + diameter)
                    {
                        x = lastNearX + diameter;
                        if (x > maxX)
                        {
                            // A pushed circle past the end finishes the layout.
                            break;
                        }
                    }
                    layout.AddPlacement(x, radius);
                    lastNearX = x;
                }
                onFarSide = !onFarSide;
                x += pitch;
            }
            return layout;
        }
    }
}
