/*
 * Builds a list of (degrees, label) pairs for the angle options turned on in
 * Settings.AngleSettings. The pairs are added in a fixed order rather than sorted: 0, 180, 90 and
 * 45 come first, followed by either the Any entry or the finer steps 30, 15, 10, 5 and 1. If no
 * flags are set, the list is empty.
 */
using System;
using System.Collections.Generic;
using ColourScheme;

namespace AngleChoices
{
	internal static class AngleChoices2
	{
		public static List<Tuple<double, string>> GetAngleChoices(bool includeAny = false)
		{
			List<Tuple<double, string>> list = new List<Tuple<double, string>>();
			if (Settings.AngleSettings.Zero && !list.Contains(Tuple.Create<double, string>(0.0, "0")))
			{
				list.Add(Tuple.Create<double, string>(0.0, "0"));
			}
			if (Settings.AngleSettings.OneEighty && !list.Contains(Tuple.Create<double, string>(180.0, "180")))
			{
				list.Add(Tuple.Create<double, string>(180.0, "180"));
			}
			if (Settings.AngleSettings.Ninety && !list.Contains(Tuple.Create<double, string>(90.0, "90")))
			{
				list.Add(Tuple.Create<double, string>(90.0, "90"));
			}
			if (Settings.AngleSettings.FortyFive && !list.Contains(Tuple.Create<double, string>(45.0, "45")))
			{
				list.Add(Tuple.Create<double, string>(45.0, "45"));
			}
			// With includeAny the method returns here, so Any and the finer steps never appear
			// together, and Any is encoded as -1.0. For example, with Zero, Ninety, Five and Any
			// set, the result is (0, 90, Any) when includeAny is true and (0, 90, 5) when it is
			// false.
			if (includeAny)
			{
				if (Settings.AngleSettings.Any && !list.Contains(Tuple.Create<double, string>(-1.0, "Any")))
				{
					list.Add(Tuple.Create<double, string>(-1.0, "Any"));
				}
				return list;
			}
			if (Settings.AngleSettings.Thirty && !list.Contains(Tuple.Create<double, string>(30.0, "30")))
			{
				list.Add(Tuple.Create<double, string>(30.0, "30"));
			}
			if (Settings.AngleSettings.Fifteen && !list.Contains(Tuple.Create<double, string>(15.0, "15")))
			{
				list.Add(Tuple.Create<double, string>(15.0, "15"));
			}
			if (Settings.AngleSettings.Ten && !list.Contains(Tuple.Create<double, string>(10.0, "10")))
			{
				list.Add(Tuple.Create<double, string>(10.0, "10"));
			}
			if (Settings.AngleSettings.Five && !list.Contains(Tuple.Create<double, string>(5.0, "5")))
			{
				list.Add(Tuple.Create<double, string>(5.0, "5"));
			}
			if (Settings.AngleSettings.One && !list.Contains(Tuple.Create<double, string>(1.0, "1")))
			{
				list.Add(Tuple.Create<double, string>(1.0, "1"));
			}
			return list;
		}
	}
}
