/*
 * A mutable record for a rectangle to be placed: its size, angle, geometry id, whether it may
 * rotate and whether it is rotated, current and original quantity, source geometry, and location.
 * The copy constructor copies every field. FlipOrientation turns the rectangle by a quarter by
 * swapping its sides, but only when rotation is allowed.
 */
using Shared;
using UnitsHelper;
using ColourScheme;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace AtlasManaged
{
    public class RectangleItem
    {
        public double _width;
        public double _height;
        public double _angle;
        public int _geomID;
        public bool _bCanRotate;
        public bool _bIsRotated;
        public int _quantity;
        public int _origQuantity;
        public ManagedGeometry _origMG;
        public double _locationX;
        public double _locationY;

        public RectangleItem(RectangleItem other)
        {
            _width              = other._width;
            _height             = other._height;
            _angle              = other._angle;
            _geomID             = other._geomID;
            _bCanRotate         = other._bCanRotate;
            _bIsRotated         = other._bIsRotated;
            _quantity           = other._quantity;
            _origQuantity       = other._origQuantity;
            // The source geometry reference is shared with the other item, not cloned.
            _origMG             = other._origMG;
            _locationX          = other._locationX;
            _locationY          = other._locationY;
        }

        public RectangleItem()
            
        {}

        public void FlipOrientation()
        {
            // For example, a rotatable 10 by 4 item becomes 4 by 10 with _bIsRotated true, and a
            // second call restores it. A non-rotatable item does not change.
            if (_bCanRotate)
            {
                double temp = _width;
                _width = _height;
                _height = temp;
                _bIsRotated = _bIsRotated == false ? true : false;
            }
        }
    }
}
