/*
 * Holds one static counter: Next increments then returns it (1 after Reset), and RaiseTo never
 * lowers it.
 */
using System;
using System.Linq;

namespace App.PartExport
{
	internal sealed class SequenceCounter
	{
		private static int counter;

		private SequenceCounter()
		{
		}

		public static int Next()
		{
			counter++;
			return counter;
		}

		public static void RaiseTo(int value)
		{
			counter = Math.Max(value, counter);
		}

		public static void Reset()
		{
			counter = 0;
		}
	}
}
