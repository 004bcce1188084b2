/*
 * Holds one quote's reference strings, customer and notes, plus two part lists (Shapes and Parts)
 * and a list of sheet sizes. The strings are plain get/set fields. The three lists are created
 * with the object and exposed get-only, so they are never null and callers add or remove items in
 * place rather than replacing them.
 */
using AtlasManaged;
using System.Collections.Generic;

namespace App.Editing
{
	internal sealed class JobQuote
	{
		private string quoteRef;

		private string extRef;

		private string customer;

		private string notes;

		private List<Part> shapes = new List<Part>();

		private List<Part> parts = new List<Part>();

		private List<SheetSize> sheets = new List<SheetSize>();

		public string QuoteRef
		{
			get
			{
				return this.quoteRef;
			}
			set
			{
				this.quoteRef = value;
			}
		}

		public string ExtRef
		{
			get
			{
				return this.extRef;
			}
			set
			{
				this.extRef = value;
			}
		}

		public string Customer
		{
			get
			{
				return this.customer;
			}
			set
			{
				this.customer = value;
			}
		}

		public string Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				this.notes = value;
			}
		}

		public List<Part> Shapes
		{
			get
			{
				return this.shapes;
			}
		}

		public List<Part> Parts
		{
			get
			{
				return this.parts;
			}
		}

		public List<SheetSize> Sheets
		{
			get
			{
				return this.sheets;
			}
		}
	}
}
