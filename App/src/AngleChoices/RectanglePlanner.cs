/*
 * Works out how many copies of a rectangular part fit in a rectangular area. It compares a plain
 * upright grid with mixed layouts in which some parts are turned so their length and width swap,
 * and returns the best placements in a RectangleStrip. Placement x runs across areaWidth and y
 * along areaLength. Two sweeps move a split line, first along the length and then across the
 * width; each candidate puts upright parts on one side, rotated parts on the other, and fills the
 * leftover corner. The strip best and the counter bestFillCount are shared by both sweeps, so the
 * second sweep has to beat what the first kept.
 */
using System;
using System.Linq;
using DxfConversion;
using App.CadControls;

namespace AngleChoices
{
    internal sealed class RectanglePlanner
    {
        /// <summary>
        /// Returns an empty strip when the part fits in neither orientation; otherwise the strip
        /// holds at least the upright grid. Example: a 30 by 20 part in a 100 by 50 area gives a 3
        /// by 2 grid of 6, while rotated layouts reach 8: 5 rotated parts plus 3 upright fill
        /// parts, or, in the second sweep, 3 upright and 5 rotated with no fill.
        /// </summary>
        public static RectangleStrip PackBestStrips(double partLength, double partWidth, double areaLength, double areaWidth, bool allowRotation)
        {
            // best is the only strip built; each improving candidate clears and refills it, so its
            // placement count is the score later candidates must beat.
            RectangleStrip best = new RectangleStrip(partLength, partWidth, areaLength, areaWidth);
            // Corner-fill size of the layout held in best; the starting grid has no fill, hence 0.
            // It settles ties between candidates with equal totals.
            int bestFillCount = 0;
            RectangleStrip result;
            // Exits early only when one part side is longer than both area sides; other misfits
            // fall through and give zero counts below.
            if ((areaLength < partLength && areaWidth < partLength) || (areaLength < partWidth && areaWidth < partWidth))
            {
                result = best;
            }
            else
            {
                // Truncating casts give whole parts per side, e.g. 100 / 30 = 3.33 becomes 3.
                int alongCount = (int)(areaLength / partLength);
                int acrossCount = (int)(areaWidth / partWidth);
                int rotatedAlongCount = 0;
                int rotatedAcrossCount = 0;
                // A square part is the same when turned, so mixed layouts could add nothing and
                // are skipped.
                if (partLength == partWidth)
                {
                    allowRotation = false;
                }
                if (allowRotation)
                {
                    // Rotated parts span partWidth along the length and partLength across the
                    // width.
                    rotatedAlongCount = (int)(areaLength / partWidth);
                    rotatedAcrossCount = (int)(areaWidth / partLength);
                }
                // Baseline upright grid, acrossCount rows by alongCount columns; it stays the
                // answer unless a mixed layout scores better.
                for (int row = 0; row < acrossCount; row++)
                {
                    for (int column = 0; column < alongCount; column++)
                    {
                        best.AddPlacement((double)row * partWidth, (double)column * partLength, false);
                    }
                }
                if (!allowRotation)
                {
                    result = best;
                }
                else
                {
                    // First sweep: upright parts fill y from 0 to split * partLength and rotated
                    // parts the rest of the length; split counts down from alongCount to 0.
                    for (int split = alongCount; split > -1; split--)
                    {
                        double splitOffset = (double)split * partLength;
                        double remainingLength = areaLength - splitOffset;
                        int rotatedColumns = (int)(remainingLength / partWidth);
                        // A split that leaves no room for even one rotated column adds nothing
                        // rotated and is skipped.
                        if (rotatedColumns != 0)
                        {
                            // Upright block plus rotated block, before the corner fill.
                            int total = split * acrossCount + rotatedColumns * rotatedAcrossCount;
                            int fillCount = 0;
                            double fillX = 0.0;
                            double fillY = 0.0;
                            bool fillUpright = true;
                            int fillColumns = 0;
                            int fillRows = 0;
                            // Part longer than wide: the strip beside the rotated block, from x =
                            // rotatedSpan to areaWidth, over the rotated stretch of length, takes
                            // upright parts. In the 30 by 20 example at split 0, rotatedSpan is 30
                            // and leftover width 20, giving 3 columns of 1 upright part.
                            if (partLength > partWidth)
                            {
                                double rotatedSpan = partLength * (double)rotatedAcrossCount;
                                double leftoverWidth = areaWidth - rotatedSpan;
                                fillColumns = (int)(remainingLength / partLength);
                                fillRows = (int)(leftoverWidth / partWidth);
                                fillX = rotatedSpan;
                                fillY = splitOffset;
                                fillUpright = true;
                                fillCount = fillColumns * fillRows;
                            }
                            else
                            {
                                // Part wider than long (equal sides never get here): the strip
                                // beside the upright block, from x = uprightSpan, over y 0 to
                                // splitOffset, takes rotated parts.
                                double uprightSpan = partWidth * (double)acrossCount;
                                double leftoverWidth = areaWidth - uprightSpan;
                                fillColumns = (int)(splitOffset / partWidth);
                                fillRows = (int)(leftoverWidth / partLength);
                                fillX = uprightSpan;
                                fillY = 0.0;
                                fillUpright = false;
                                fillCount = fillColumns * fillRows;
                            }
                            total += fillCount;
                            bool isBetter = false;
                            // Only a strictly larger total wins outright; the count is read from
                            // best each time, so every earlier winner raises the bar.
                            if (total > best.Placements.Count<RectPlacement>())
                            {
                                isBetter = true;
                            }
                            else if (total == best.Placements.Count<RectPlacement>())
                            {
                                // On equal totals a smaller corner fill wins; in the example the
                                // second sweep's split 1 ties the first sweep's 8 with fill 0
                                // against 3 and replaces it.
                                if (fillCount < bestFillCount)
                                {
                                    isBetter = true;
                                }
                                // An equal fill replaces the held layout only at an end split, 0
                                // or the full count.
                                if (fillCount == bestFillCount && (split == 0 || split == alongCount))
                                {
                                    isBetter = true;
                                }
                            }
                            if (isBetter)
                            {
                                // Rebuild from scratch in the order upright block, rotated block,
                                // corner fill, using the counts just scored, so the number of
                                // placements equals total.
                                best.Placements.Clear();
                                bestFillCount = fillCount;
                                for (int row = 0; row < acrossCount; row++)
                                {
                                    for (int column = 0; column < split; column++)
                                    {
                                        best.AddPlacement((double)row * partWidth, (double)column * partLength, false);
                                    }
                                }
                                for (int row = 0; row < rotatedAcrossCount; row++)
                                {
                                    for (int column = 0; column < rotatedColumns; column++)
                                    {
                                        // Rotated parts step by partLength across the width and by
                                        // partWidth along the length, starting at the split line.
                                        best.AddPlacement((double)row * partLength, splitOffset + (double)column * partWidth, true);
                                    }
                                }
                                // The fill's orientation comes from fillUpright, set in the branch
                                // that computed its counts.
                                if (fillCount > 0)
                                {
                                    if (fillUpright)
                                    {
                                        for (int row = 0; row < fillRows; row++)
                                        {
                                            for (int column = 0; column < fillColumns; column++)
                                            {
                                                best.AddPlacement(fillX + (double)row * partWidth, fillY + (double)column * partLength, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int row = 0; row < fillRows; row++)
                                        {
                                            for (int column = 0; column < fillColumns; column++)
                                            {
                                                best.AddPlacement(fillX + (double)row * partLength, fillY + (double)column * partWidth, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Second sweep: the split line now lies across the width at x = split *
                    // partWidth; upright rows take x below it and rotated rows the remaining
                    // width, each holding rotatedAlongCount parts.
                    for (int split = acrossCount; split > -1; split--)
                    {
                        double splitOffset = (double)split * partWidth;
                        double remainingWidth = areaWidth - splitOffset;
                        int rotatedRows = (int)(remainingWidth / partLength);
                        if (rotatedRows != 0)
                        {
                            int total = alongCount * split + rotatedAlongCount * rotatedRows;
                            int fillCount = 0;
                            double fillX = 0.0;
                            double fillY = 0.0;
                            bool fillUpright = true;
                            int fillColumns = 0;
                            int fillRows = 0;
                            // Part longer than wide: the upright block ends at y = alongCount *
                            // partLength, and the space past it, as wide as the upright rows
                            // (splitOffset), takes rotated parts from x = 0.
                            if (partLength > partWidth)
                            {
                                double uprightSpan = partLength * (double)alongCount;
                                double leftoverLength = areaLength - uprightSpan;
                                double fillWidth = splitOffset;
                                fillColumns = (int)(leftoverLength / partWidth);
                                fillRows = (int)(fillWidth / partLength);
                                fillX = 0.0;
                                fillY = uprightSpan;
                                fillUpright = false;
                                fillCount = fillColumns * fillRows;
                            }
                            else
                            {
                                // Otherwise the rotated block ends at y = rotatedSpan, and the
                                // space past it, as wide as the rotated rows, takes upright parts
                                // from x = splitOffset.
                                double rotatedSpan = partWidth * (double)rotatedAlongCount;
                                double leftoverLength = areaLength - rotatedSpan;
                                double fillWidth = remainingWidth;
                                fillColumns = (int)(leftoverLength / partLength);
                                fillRows = (int)(fillWidth / partWidth);
                                fillX = splitOffset;
                                fillY = rotatedSpan;
                                fillUpright = true;
                                fillCount = fillColumns * fillRows;
                            }
                            total += fillCount;
                            bool isBetter = false;
                            // Same scoring as the first sweep, measured against whatever best now
                            // holds from either sweep.
                            if (total > best.Placements.Count<RectPlacement>())
                            {
                                isBetter = true;
                            }
                            else if (total == best.Placements.Count<RectPlacement>())
                            {
                                if (fillCount < bestFillCount)
                                {
                                    isBetter = true;
                                }
                                if (fillCount == bestFillCount && (split == 0 || split == acrossCount))
                                {
                                    isBetter = true;
                                }
                            }
                            if (isBetter)
                            {
                                // Rebuild: split upright rows, then rotated rows from x =
                                // splitOffset, then the fill.
                                best.Placements.Clear();
                                bestFillCount = fillCount;
                                for (int row = 0; row < split; row++)
                                {
                                    for (int column = 0; column < alongCount; column++)
                                    {
                                        best.AddPlacement((double)row * partWidth, (double)column * partLength, false);
                                    }
                                }
                                for (int row = 0; row < rotatedRows; row++)
                                {
                                    for (int column = 0; column < rotatedAlongCount; column++)
                                    {
                                        best.AddPlacement(splitOffset + (double)row * partLength, (double)column * partWidth, true);
                                    }
                                }
                                if (fillCount > 0)
                                {
                                    if (fillUpright)
                                    {
                                        for (int row = 0; row < fillRows; row++)
                                        {
                                            for (int column = 0; column < fillColumns; column++)
                                            {
                                                best.AddPlacement(fillX + (double)row * partWidth, fillY + (double)column * partLength, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int row = 0; row < fillRows; row++)
                                        {
                                            for (int column = 0; column < fillColumns; column++)
                                            {
                                                best.AddPlacement(fillX + (double)row * partLength, fillY + (double)column * partWidth, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // best may still be the baseline grid if no split improved on it.
                    result = best;
                }
            }
            return result;
        }
    }
}
