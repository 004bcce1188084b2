/*
 * Holds one placement record: a part ID, a rotation angle, an X/Y position, a mirrored flag, a
 * quantity and a filler flag, all set by the constructor and changeable through properties with no
 * validation.
 */
using System.Runtime.InteropServices;
using MercuryManaged;



namespace MercuryManaged
{
	public class Placement
	{
		private int pID;

		private double myAngle;

		private double myX;

		private double myY;

		private bool myMirrored;

		/// <summary>
		/// Stored as given; zero or negative quantities are not rejected.
		/// </summary>
		private int myQuantity;

		private bool myIsFiller;

		/// <summary>
		/// The U1 marshalling attributes make the boolean values cross native boundaries as single
		/// bytes.
		/// </summary>
		public Placement(int partID, double angle, double x, double y, [MarshalAs(UnmanagedType.U1)] bool bMirrored, int quantity, [MarshalAs(UnmanagedType.U1)] bool bIsFiller)
		{
			pID = partID;
			myAngle = angle;
			myX = x;
			myY = y;
			myMirrored = bMirrored;
			myQuantity = quantity;
			myIsFiller = bIsFiller;
		}

		public int PartID
		{
			get
			{
				return pID;
			}
			set
			{
				pID = value;
			}
		}

		public double Angle
		{
			get
			{
				return myAngle;
			}
			set
			{
				myAngle = value;
			}
		}

		public double X
		{
			get
			{
				return myX;
			}
			set
			{
				myX = value;
			}
		}

		public double Y
		{
			get
			{
				return myY;
			}
			set
			{
				myY = value;
			}
		}

		public bool Mirrored
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return myMirrored;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				myMirrored = value;
			}
		}

		public int Quantity
		{
			get
			{
				return myQuantity;
			}
			set
			{
				myQuantity = value;
			}
		}

		public bool IsFiller
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return myIsFiller;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				myIsFiller = value;
			}
		}
	}
}
