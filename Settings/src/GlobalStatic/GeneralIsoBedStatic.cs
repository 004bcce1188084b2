/*
 * Declares an empty exception type and a small mutable value type holding two float dimensions and
 * a conveyor flag.
 */
using System;

using GlobalDefinitions;
using UnitsHelper;

namespace GlobalStatic
{
	public class MachineNotFoundException : Exception { }

	public struct bed
	{

		public float _width;
		public float _length;
		public bool _conveyor;

		public bed(float width,float length, bool conveyor)
		{
			_width = width;
			_length = length;
			_conveyor = conveyor;
		}
	}
}
