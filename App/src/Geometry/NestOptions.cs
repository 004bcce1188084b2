/*
 * Carries the options for a nesting run: whether to nest as separate parts, seconds per nest,
 * whether to keep DXFs together, a scrap assignment scheme, a non-rect penalty value and a list of
 * nestings. The scalar options are plain get/set fields. Nestings is created with the object and
 * exposed get-only, so callers fill it in place.
 */
using AtlasManaged;
using System.Collections.Generic;

namespace Geometry
{
	internal sealed class NestOptions
	{
		private bool nestAsSeperateParts;

		/// <summary>
		/// Held as a double, while NestingRunner's constructor takes whole seconds as an int, so
		/// any value handed on from here must be converted.
		/// </summary>
		private double secondsPerNest;

		private bool keepDxfsTogether;

		private ScrapAssignmentScheme scrapAssignmentScheme;

		private double nonRectPenaltyControlVariable;

		private List<AtlasManaged.Nesting> nestings = new List<AtlasManaged.Nesting>();

		public bool NestAsSeperateParts
		{
			get
			{
				return this.nestAsSeperateParts;
			}
			set
			{
				this.nestAsSeperateParts = value;
			}
		}

		public double SecondsPerNest
		{
			get
			{
				return this.secondsPerNest;
			}
			set
			{
				this.secondsPerNest = value;
			}
		}

		public bool KeepDxfsTogether
		{
			get
			{
				return this.keepDxfsTogether;
			}
			set
			{
				this.keepDxfsTogether = value;
			}
		}

		public ScrapAssignmentScheme ScrapAssignmentScheme
		{
			get
			{
				return this.scrapAssignmentScheme;
			}
			set
			{
				this.scrapAssignmentScheme = value;
			}
		}

		public double NonRectPenaltyControlVariable
		{
			get
			{
				return this.nonRectPenaltyControlVariable;
			}
			set
			{
				this.nonRectPenaltyControlVariable = value;
			}
		}

		public List<AtlasManaged.Nesting> Nestings
		{
			get
			{
				return this.nestings;
			}
		}
	}
}
