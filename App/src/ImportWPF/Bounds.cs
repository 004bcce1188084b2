/*
 * Holds a rectangle as minimum and maximum X and Y, and notifies subscribers whenever SetBounds
 * replaces it by passing them a snapshot of the values it had before. Handlers are added through a
 * lock-free compare-and-swap loop, while the four values are written without synchronisation.
 */
using System;
using System.Threading;

namespace ImportWPF
{
	public sealed class Bounds
	{
		private Bounds.BoundsChangedHandler _changedHandler;

		private double _minX;

		private double _minY;

		private double _maxX;

		private double _maxY;

		public void AddChangedHandler(Bounds.BoundsChangedHandler handler)
		{
			Bounds.BoundsChangedHandler current = this._changedHandler;
			// Retries until no other thread has replaced the delegate between the read and the
			// swap, so handlers added at the same time are not lost.
			Bounds.BoundsChangedHandler expected;
			do
			{
				expected = current;
				Bounds.BoundsChangedHandler combined = (Bounds.BoundsChangedHandler)Delegate.Combine(expected, handler);
				current = Interlocked.CompareExchange<Bounds.BoundsChangedHandler>(ref this._changedHandler, combined, expected);
			}
			while (current != expected);
		}

		private Bounds()
		{
		}

		public Bounds(double minX, double minY, double maxX, double maxY)
		{
			this.SetBounds(minX, minY, maxX, maxY);
		}

		public void SetBounds(double minX, double minY, double maxX, double maxY)
		{
			// The snapshot is taken before the fields are overwritten, so handlers receive the old
			// extents while the instance already holds the new ones.
			Bounds copy = new Bounds();
			copy._minX = this._minX;
			copy._minY = this._minY;
			copy._maxX = this._maxX;
			copy._maxY = this._maxY;
			this._minX = minX;
			this._minY = minY;
			this._maxX = maxX;
			this._maxY = maxY;
			if (this._changedHandler != null)
			{
				this._changedHandler(copy);
			}
		}

		public delegate void BoundsChangedHandler(Bounds previousBounds);
	}
}
