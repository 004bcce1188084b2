// Stand-in for the CAD host's documents (SolidEdge.Framework/Part/Assembly.Interop): part, sheet-metal and assembly
// documents over the stand-in's own file format (described in Application.cs), and the DXF text reading they share.
using System;
using System.Collections.Generic;
using System.IO;
using Asm = SolidEdge.Assembly.Interop;
using Fw = SolidEdge.Framework.Interop;
using Pt = SolidEdge.Part.Interop;

namespace SolidEdge.StandIn
{
	public abstract class Document : Fw.SolidEdgeDocument
	{
		protected Document(string fullName, string name, Dictionary<string, string> properties)
		{
			this.FullName = fullName;
			this.Name = name;
			this.Properties = properties;
		}

		internal Documents Owner { get; set; }

		internal Dictionary<string, string> Properties { get; private set; }

		public abstract Fw.DocumentTypeConstants Type { get; }

		public string FullName { get; private set; }

		public string Name { get; set; }

		/// <summary>
		/// Only the Template field is kept here. It reads and writes the document's own property
		/// dictionary, so a write shows in later reads. The host's summary information also carries
		/// title, author and further fields.
		/// </summary>
		public object SummaryInfo
		{
			get { return new SummaryInfo(this.Properties); }
		}

		// The stand-in never changes a document, so there is nothing to save on closing.
		public void Close(object saveChanges, object fileName, object routeWorkbook)
		{
			if (this.Owner != null)
			{
				this.Owner.Remove(this);
				this.Owner = null;
			}
		}

		internal static Document Load(string fileName)
		{
			string fullName = Path.GetFullPath(fileName);
			// Only the three extensions below are accepted, chosen by name alone. Any other file
			// throws here, a draft (.dft) included, while the host opens its draft documents as
			// well.
			switch (Path.GetExtension(fullName).ToLowerInvariant())
			{
				case ".par":
					return new ModelDocument(Fw.DocumentTypeConstants.igPartDocument, fullName, Path.GetFileName(fullName), Dxf.Read(fullName));
				case ".psm":
					return new ModelDocument(Fw.DocumentTypeConstants.igSheetMetalDocument, fullName, Path.GetFileName(fullName), Dxf.Read(fullName));
				case ".asm":
					return new AssemblyDocument(fullName);
			}
			throw new NotSupportedException("Not a document of this host: " + fileName);
		}
	}

	public class SummaryInfo : SolidEdge.Framework.Interop.SummaryInfo
	{
		private readonly Dictionary<string, string> properties;

		internal SummaryInfo(Dictionary<string, string> properties)
		{
			this.properties = properties;
		}

		public string Template
		{
			get
			{
				string template;
				return this.properties.TryGetValue("Template", out template) ? template : "";
			}
			set { this.properties["Template"] = value; }
		}
	}

	public class ModelDocument : Document, Pt.PartDocument, Pt.SheetMetalDocument
	{
		private readonly Fw.DocumentTypeConstants type;

		internal ModelDocument(Fw.DocumentTypeConstants type, string fullName, string name, List<KeyValuePair<string, string>> dxf)
			: base(fullName, name, Dxf.Properties(dxf))
		{
			this.type = type;
			this.DxfPairs = dxf;
			this.Entities = Dxf.Entities(dxf);
			// Every document starts in ordered mode here. The host reports the mode the document
			// was saved in, which can be synchronous.
			this.ModelingMode = Pt.ModelingModeConstants.seModelingModeOrdered;
		}

		// A DXF opened in the host becomes a new sheet-metal document made from the given template.
		internal static ModelDocument FromDxf(string fileName, string template, string name)
		{
			string fullName = Path.GetFullPath(fileName);
			ModelDocument document = new ModelDocument(Fw.DocumentTypeConstants.igSheetMetalDocument, fullName, name, Dxf.Read(fullName));
			document.Properties["Template"] = template;
			return document;
		}

		internal List<KeyValuePair<string, string>> DxfPairs { get; private set; }

		internal List<List<KeyValuePair<string, string>>> Entities { get; private set; }

		internal bool HasFlatPattern
		{
			get { return this.Entities.Count > 0; }
		}

		public override Fw.DocumentTypeConstants Type
		{
			get { return this.type; }
		}

		public Pt.ModelingModeConstants ModelingMode { get; set; }

		public Pt.Models Models
		{
			get { return new Models(this); }
		}

		public Pt.FlatPatternModels FlatPatternModels
		{
			get { return new FlatPatternModels(this); }
		}
	}

	public class AssemblyDocument : Document, Asm.AssemblyDocument
	{
		private readonly Occurrences occurrences;

		internal AssemblyDocument(string fullName)
			: base(fullName, Path.GetFileName(fullName), new Dictionary<string, string>())
		{
			List<Occurrence> list = new List<Occurrence>();
			foreach (string line in File.ReadAllLines(fullName))
			{
				string component = line.Trim();
				if (component.Length > 0 && !component.StartsWith(";"))
				{
					string path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fullName), component));
					list.Add(new Occurrence(path, Path.GetFileName(path) + ":" + (list.FindAll(o => o.OccurrenceFileName == path).Count + 1)));
				}
			}
			this.occurrences = new Occurrences(list);
		}

		public override Fw.DocumentTypeConstants Type
		{
			get { return Fw.DocumentTypeConstants.igAssemblyDocument; }
		}

		public Asm.Occurrences Occurrences
		{
			get { return this.occurrences; }
		}

		internal List<Occurrence> List
		{
			get { return this.occurrences.List; }
		}
	}

	public class Occurrences : Asm.Occurrences
	{
		internal Occurrences(List<Occurrence> list)
		{
			this.List = list;
		}

		internal List<Occurrence> List { get; private set; }

		public int Count
		{
			get { return this.List.Count; }
		}

		public object Item(object index)
		{
			return this.List[Convert.ToInt32(index) - 1];
		}
	}

	// A component placed in an assembly; its document is loaded the first time it is asked for.
	public class Occurrence : Asm.Occurrence
	{
		private Document document;

		internal Occurrence(string fileName, string id)
		{
			this.OccurrenceFileName = fileName;
			this.OccurrenceID = id;
		}

		public string OccurrenceFileName { get; private set; }

		public string OccurrenceID { get; private set; }

		public bool Subassembly
		{
			get { return string.Equals(Path.GetExtension(this.OccurrenceFileName), ".asm", StringComparison.OrdinalIgnoreCase); }
		}

		// An occurrence can be activated (loaded) only while its file is there.
		public bool Activate
		{
			// This is read-only here and true whenever the file exists. In the host, this flag can
			// also be set to load or unload the occurrence.
			get { return File.Exists(this.OccurrenceFileName); }
		}

		public object OccurrenceDocument
		{
			get
			{
				if (this.document == null)
				{
					this.document = Document.Load(this.OccurrenceFileName);
				}
				return this.document;
			}
		}

		public Asm.SubOccurrences SubOccurrences
		{
			get
			{
				if (!this.Subassembly)
				{
					return null;
				}
				return new SubOccurrences(((AssemblyDocument)this.OccurrenceDocument).List.ConvertAll(o => new SubOccurrence(o)));
			}
		}
	}

	public class SubOccurrence : Asm.SubOccurrence
	{
		private readonly Occurrence occurrence;

		internal SubOccurrence(Occurrence occurrence)
		{
			this.occurrence = occurrence;
		}

		public bool Subassembly
		{
			get { return this.occurrence.Subassembly; }
		}

		public string SubOccurrenceFileName
		{
			get { return this.occurrence.OccurrenceFileName; }
		}

		public Asm.SubOccurrences SubOccurrences
		{
			get { return this.occurrence.SubOccurrences; }
		}

		public Asm.Occurrence ThisAsOccurrence
		{
			get { return this.occurrence; }
		}
	}

	public class SubOccurrences : Asm.SubOccurrences
	{
		private readonly List<SubOccurrence> list;

		internal SubOccurrences(List<SubOccurrence> list)
		{
			this.list = list;
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public Asm.SubOccurrence Item(object index)
		{
			return this.list[Convert.ToInt32(index) - 1];
		}
	}

	// DXF text as (group code, value) pairs; the stand-in's document properties are its 999 comments "Name=Value".
	internal static class Dxf
	{
		internal static List<KeyValuePair<string, string>> Read(string fileName)
		{
			string[] lines = File.ReadAllLines(fileName);
			List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
			for (int i = 0; i + 1 < lines.Length; i += 2)
			{
				pairs.Add(new KeyValuePair<string, string>(lines[i].Trim(), lines[i + 1]));
			}
			return pairs;
		}

		internal static Dictionary<string, string> Properties(List<KeyValuePair<string, string>> pairs)
		{
			Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (KeyValuePair<string, string> pair in pairs)
			{
				int equals = pair.Value.IndexOf('=');
				if (pair.Key == "999" && equals > 0)
				{
					properties[pair.Value.Substring(0, equals).Trim()] = pair.Value.Substring(equals + 1).Trim();
				}
			}
			return properties;
		}

		// The entities of the ENTITIES section, each as its pairs from its "0" pair on.
		internal static List<List<KeyValuePair<string, string>>> Entities(List<KeyValuePair<string, string>> pairs)
		{
			List<List<KeyValuePair<string, string>>> entities = new List<List<KeyValuePair<string, string>>>();
			bool inEntities = false;
			for (int i = 0; i < pairs.Count; i++)
			{
				string value = pairs[i].Value.Trim();
				if (pairs[i].Key == "0" && value == "ENDSEC")
				{
					inEntities = false;
				}
				else if (pairs[i].Key == "2" && value == "ENTITIES" && i > 0 && pairs[i - 1].Value.Trim() == "SECTION")
				{
					inEntities = true;
				}
				else if (inEntities && pairs[i].Key == "0")
				{
					entities.Add(new List<KeyValuePair<string, string>> { pairs[i] });
				}
				else if (inEntities && entities.Count > 0 && pairs[i].Key != "999")
				{
					entities[entities.Count - 1].Add(pairs[i]);
				}
			}
			return entities;
		}
	}
}
