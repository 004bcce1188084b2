// Stand-in for the CAD host's property-set server (SolidEdge.PropAuto.Interop): reads a document's properties, the
// DXF comments "Name=Value" of the stand-in's format, into four property sets of fixed layout, without the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prop = SolidEdge.PropAuto.Interop;

namespace SolidEdge.StandIn
{
	public class PropertySets : Prop.PropertySets, Prop.IJPropertySets
	{
		// Each set's name, then its properties in index order (0-based).
		private static readonly string[][] Layout =
		{
			new[] { "SummaryInformation", "Subject", "Author", "Title" },
			new[] { "ProjectInformation", "Project", "Revision", "DocumentNumber" },
			new[] { "MechanicalModeling", "Density", "Mass", "Volume", "Material" },
			new[] { "Custom", "Gauge", "BendRadius", "ReliefDepth", "KFactor", "Thickness" },
		};

		/// <summary>
		/// Only the four sets of Layout are held. The host's file also has further sets, such as
		/// DocumentSummaryInformation.
		/// </summary>
		private List<Properties> sets = new List<Properties>();

		public void Open(string FileName, object OpenReadOnly)
		{
			if (!File.Exists(FileName))
			{
				throw new FileNotFoundException("Cannot open " + FileName, FileName);
			}
			Dictionary<string, string> values = Dxf.Properties(Dxf.Read(FileName));
			this.sets = new List<Properties>();
			foreach (string[] set in Layout)
			{
				this.sets.Add(new Properties(set, values));
			}
		}

		public int Count
		{
			get { return this.sets.Count; }
		}

		public object this[object Index]
		{
			get { return (Index is string name) ? this.sets.Find(s => s.Name == name) : this.sets[Convert.ToInt32(Index)]; }
		}

		public void Close()
		{
			this.sets = new List<Properties>();
		}

		public IEnumerator GetEnumerator()
		{
			return this.sets.GetEnumerator();
		}
	}

	public class Properties : Prop.Properties
	{
		private readonly List<string> names;
		private readonly List<Property> list = new List<Property>();

		internal Properties(string[] layout, Dictionary<string, string> values)
		{
			this.Name = layout[0];
			this.names = new List<string>(layout);
			this.names.RemoveAt(0);
			foreach (string name in this.names)
			{
				string value;
				// A property the file lacks still appears here with an empty value. The host's
				// Custom set holds only the properties the file defines.
				this.list.Add(new Property(values.TryGetValue(name, out value) ? value : ""));
			}
		}

		public string Name { get; private set; }

		public int Count
		{
			get { return this.list.Count; }
		}

		public object this[object index]
		{
			get { return this.list[(index is string name) ? this.names.IndexOf(name) : Convert.ToInt32(index)]; }
		}
	}

	public class Property : Prop.Property
	{
		internal Property(object value)
		{
			this.Value = value;
		}

		public object Value { get; private set; }
	}
}
