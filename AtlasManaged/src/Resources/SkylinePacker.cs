/*
 * Tracks a skyline over a strip of fixed width as a left-to-right list of segments, each with its
 * own top height. FindLowestSegment yields the segment and index that PlaceRectangle and
 * RaiseSegment take. PlaceRectangle stacks an item on that segment. RaiseSegment lifts a segment
 * to its lower neighbour. Both then merge the touched segment with neighbours of equal height.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Resources
{
    public sealed class SkylinePacker
    {
        private List<App.CadControls.PlacementSpace> segments = new List<App.CadControls.PlacementSpace>();

        public SkylinePacker(double width)
        {
            App.CadControls.PlacementSpace item = new App.CadControls.PlacementSpace { Width = width, X = 0.0, Height = 0.0 };
            segments.Add(item);
        }

        /// <summary>
        /// Only a strictly lower segment replaces the current pick, so ties go to the leftmost;
        /// index is left unchanged if no segment is found.
        /// </summary>
        public App.CadControls.PlacementSpace FindLowestSegment(ref int index)
        {
            App.CadControls.PlacementSpace rectangle = null;
            for (int j = 0; j < segments.Count; j++)
            {
                App.CadControls.PlacementSpace temp = segments[j];
                if (rectangle == null || rectangle.Height > temp.Height)
                {
                    rectangle = temp;
                    index = j;
                }
            }
            return rectangle;
        }

        /// <summary>
        /// Without rotation, the item's _height is the horizontal span and _width the rise;
        /// rotation swaps them. An item wider than the segment changes nothing, an exact fit just
        /// raises the segment, and a narrower item splits the unused width off to the right.
        /// Example: segment X 0, width 10, height 0 with span 4 and rise 3 becomes X 0, width 4,
        /// height 3, followed by X 4, width 6, height 0.
        /// </summary>
        public void PlaceRectangle(AtlasManaged.RectangleItem rectangleItem, App.CadControls.PlacementSpace segment, int index)
        {
            double span = 0.0;
            double rise = 0.0;
            if (!rectangleItem._bIsRotated)
            {
                span = rectangleItem._height;
                rise = rectangleItem._width;
            }
            else
            {
                span = rectangleItem._width;
                rise = rectangleItem._height;
            }
            int previous = -1;
            int next = -1;
            if (index != 0)
            {
                previous = index - 1;
            }
            if (index != segments.Count - 1)
            {
                next = index + 1;
            }
            if (span > segment.Width)
                return;
            if (span == segment.Width)
            {
                segment.Height += rise;
            }
            else
            {
                App.CadControls.PlacementSpace rectangle = new App.CadControls.PlacementSpace { Height = segment.Height, X = segment.X + span, Width = segment.Width - span };
                segments.Insert(index + 1, rectangle);
                segment.Height += rise;
                segment.Width = span;
            }
            MergeSegments(previous, index, next);
        }

        /// <summary>
        /// Raises the segment to the lower of its neighbours so it merges with at least that one.
        /// Example: heights [5, 2, 3] raising index 1 give [5, 3]. A lone segment has nothing to
        /// reach and returns false.
        /// </summary>
        public bool RaiseSegment(int index)
        {
            App.CadControls.PlacementSpace rectangle = segments[index];
            int previous = -1;
            int next = -1;
            double newHeight = 1E+14;

            if (index != 0)
                previous = index - 1;
            
            if (index != segments.Count - 1)
                next = index + 1;
             
            if (previous > -1)
                newHeight = segments[previous].Height;
            if (next > -1)
            {
                double nextHeight = segments[next].Height;
                newHeight = Math.Min(newHeight, nextHeight);
            }

            if (next == -1 && previous == -1)
            {
                return false;
            }
            rectangle.Height = newHeight;
            MergeSegments(previous, index, next);
            return true;
        }

        /// <summary>
        /// The next segment is merged first because removing it leaves the current and previous
        /// indexes valid, whereas removing the current one first would shift next.
        /// </summary>
        private void MergeSegments(int previous, int current, int next)
        {
            if (current < 0)
                return;
            App.CadControls.PlacementSpace currentSegment = segments[current];
            if (next > -1)
            {
                App.CadControls.PlacementSpace nextSegment = segments[next];
                if (currentSegment.Height == nextSegment.Height)
                {
                    currentSegment.Width += nextSegment.Width;
                    segments.RemoveAt(next);
                }
            }
            if (previous > -1)
            {
                App.CadControls.PlacementSpace previousSegment = segments[previous];
                if (currentSegment.Height == previousSegment.Height)
                {
                    previousSegment.Width += currentSegment.Width;
                    segments.RemoveAt(current);
                }
            }
        }

        public int GetSegmentCount()
        {
            return segments.Count;
        }
    }
}
