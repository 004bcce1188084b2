using System;
using System.Collections.Generic;
using System.Linq;
using CnsPartRotation;
using Resources;

namespace AtlasManaged
{
	/// <summary>
	/// One nesting of a quote: the parts of one material and thickness (or one part on its own),
	/// the sheets and cutting processes of that material, and the job that nests them.
	/// </summary>
	public sealed class Nesting
	{
		public string Name { get; set; }

		public string Material { get; set; }

		public string Thickness { get; set; }

		public double PartSpacing { get; set; }

		public List<Part> PartsToNest { get; } = new List<Part>();

		public List<SheetSize> SheetSizesToNestOnto { get; } = new List<SheetSize>();

		public SheetSize BestSheetSize { get; set; }

		public CuttingProcess CuttingProcess { get; set; }

		public OffcutPreference OffcutPreference { get; set; }

		public INestingJob Nest { get; set; }

		public bool NestComplete { get; set; }

		public string NestEfficiency { get; set; } = "";

		public int PartsNested { get; set; }

		public double SheetsUsed { get; set; }

		public string TotalSheetArea { get; set; } = "";

		public TimeSpan CutTime { get; set; }

		/// <summary>
		/// The sheet sizes of the materials model with this nesting's material and thickness.
		/// </summary>
		public IEnumerable<SheetSize> AvailableSheets
		{
			get
			{
				return from sheet in MaterialsStore.MaterialsModel.SheetSizes
				where sheet.MaterialThickness != null && sheet.MaterialThickness.Material == this.Material && sheet.MaterialThickness.Thickness == this.Thickness
				select sheet;
			}
		}

		public IEnumerable<CuttingProcess> AvailableProcesses
		{
			get
			{
				return from process in MaterialsStore.MaterialsModel.CuttingProcesses
				where process.MaterialThickness.Material == this.Material && process.MaterialThickness.Thickness == this.Thickness
				orderby process.Process
				select process;
			}
		}

		/// <summary>
		/// Groups the parts into nestings, one per material and thickness, or one per part when
		/// byMaterial is false. A nesting of the existing list with the same name is reused with its
		/// settings; its parts and sheets are refilled.
		/// </summary>
		public static List<Nesting> BuildNestings(List<Nesting> existing, List<Part> parts, List<SheetSize> sheets, Func<Nesting, INestingJob> createJob, bool byMaterial)
		{
			List<Nesting> nestings = new List<Nesting>();
			foreach (Part part in parts)
			{
				string material = part.MaterialThickness != null ? part.MaterialThickness.Material : "";
				string thickness = part.MaterialThickness != null ? part.MaterialThickness.Thickness : "";
				string name = byMaterial ? (material + " " + thickness).Trim() : part.Name;
				Nesting nesting = nestings.FirstOrDefault((Nesting n) => n.Name == name);
				if (nesting == null)
				{
					nesting = existing.FirstOrDefault((Nesting n) => n.Name == name);
					if (nesting == null)
					{
						nesting = new Nesting();
						nesting.Name = name;
						nesting.PartSpacing = part.MaterialThickness != null ? part.MaterialThickness.MinSpacingValue : 0.0;
						nesting.CuttingProcess = part.CuttingProcess;
					}
					nesting.Material = material;
					nesting.Thickness = thickness;
					nesting.PartsToNest.Clear();
					nesting.SheetSizesToNestOnto.Clear();
					nesting.SheetSizesToNestOnto.AddRange(sheets.Where((SheetSize s) => s.MaterialThickness == null || (s.MaterialThickness.Material == material && s.MaterialThickness.Thickness == thickness)));
					if (nesting.Nest == null && createJob != null)
					{
						nesting.Nest = createJob(nesting);
					}
					nestings.Add(nesting);
				}
				nesting.PartsToNest.Add(part);
			}
			return nestings;
		}
	}
}
