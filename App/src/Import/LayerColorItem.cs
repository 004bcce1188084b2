/*
 * Describes one layer of an imported drawing by layer name, colour and line type, plus an editable
 * assignment and visibility, with change notifications. Equality, MatchesLayer and CompareTo use
 * only name, colour and line type. That is how LayerSettings finds the stored item an edited clone
 * refers to. Clone makes such copies without carrying subscribers. Items round-trip through an LCI
 * XML element that can carry the assignment but never the visibility.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Geometry;

namespace Import
{
	public sealed class LayerColorItem : INotifyPropertyChanged, IComparable
	{
		private LayerColorItem.LayerType? layerAssignment;

		private PropertyChangedEventHandler propertyChanged;

		private string layerName;

		private Colour color;

		public LayerColorItem.LayerType? LayerAssignment
		{
			get
			{
				return layerAssignment;
			}
			set
			{
				LayerColorItem.LayerType? layerType = layerAssignment;
				LayerColorItem.LayerType? layerType2 = value;
				// Values are equal only when both are null or both hold the same type. Setting Cut
				// on a null assignment gives Cut == Cut from GetValueOrDefault, but only one side
				// has a value, so the change is stored and notified.
				if ((layerType.GetValueOrDefault() == layerType2.GetValueOrDefault()) & (layerType != null == (layerType2 != null)))
				{
					return;
				}
				layerAssignment = value;
				OnPropertyChanged("LayerAssignment");
			}
		}

		/// <summary>
		/// Explicit implementation with the same compare-and-swap loop as ImportFile. Subscribers
		/// cast to INotifyPropertyChanged, as ImportFile.ImportModel does.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = propertyChanged;
				PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				PropertyChangedEventHandler handler = propertyChanged;
				PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, combined, previous);
				}
				while (handler != previous);
			}
		}

		public string LayerName
		{
			get
			{
				return layerName;
			}
			set
			{
				if (layerName == value)
				{
					return;
				}
				layerName = value;
				OnPropertyChanged("LayerName");
			}
		}

		public Colour Color
		{
			get
			{
				return color;
			}
			set
			{
				// Compared by reference, so a distinct Colour with identical channels is still
				// stored and notified. ColorHex and ColorName are computed from color, which is
				// why they are notified too.
				if (ReferenceEquals(color, value))
				{
					return;
				}
				color = value;
				OnPropertyChanged("Color");
				OnPropertyChanged("ColorHex");
				OnPropertyChanged("ColorName");
			}
		}

		public string ColorHex
		{
			get
			{
				return color.ToString();
			}
		}

		public string ColorHexNoAlpha
		{
			get
			{
				return this.color.ToRgbHex();
			}
		}

		public string ColorHexBlackAsWhite
		{
			get
			{
				// Pure white, whatever its alpha, returns "#000000". Every other colour returns
				// the same text as ColorHex.
				if (this.color.Red == 255 && this.color.Green == 255 && this.color.Blue == 255)
				{
					return "#000000";
				}
				return this.color.ToString();
			}
		}
		public string ColorName
		{
			get
			{
				return string.Format("r={0}  g={1}  b={2}", color.Red, color.Green, color.Blue);
			}
		}

		public string LineType
		{
			get
			{
				return lineType;
			}
			set
			{
				if (lineType == value)
				{
					return;
				}
				lineType = value;
				OnPropertyChanged("LineType");
			}
		}

		public bool IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				if (isVisible == value)
				{
					return;
				}
				isVisible = value;
				OnPropertyChanged("IsVisible");
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Raised on the caller's thread, unlike ImportFile's notifications, which are posted
			// through UiContext.
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			LayerColorItem layerColorItem = obj as LayerColorItem;
			// Compares layer name, colour via IsSameColour and line type, and ignores assignment
			// and visibility. An edited clone therefore still equals its source, which
			// LayerSettings relies on for Contains and Remove.
			return layerColorItem != null && (this.layerName == layerColorItem.layerName && this.color.IsSameColour(layerColorItem.color)) && this.lineType == layerColorItem.lineType;
		}

		public bool MatchesLayer(LayerColorItem other)
		{
			// Same test as Equals, but typed. UpdateLayerColorItem uses it to find the stored item
			// for an edited copy.
			return other != null && (this.layerName == other.layerName && this.color.IsSameColour(other.color)) && this.lineType == other.lineType;
		}

		public override int GetHashCode()
		{
			// A single constant for all instances keeps hashing consistent with Equals, whatever
			// IsSameColour treats as equal.
			return 0;
		}

		public LayerColorItem Clone()
		{
			// Builds a new Colour from the four channels, so the copy does not share the colour
			// object. No subscribers are copied, so editing the clone notifies nobody who listens
			// to the original.
			return new LayerColorItem
			{
				color = new Colour(this.color.Alpha, this.color.Red, this.color.Green, this.color.Blue),
				layerName = this.layerName,
				lineType = this.lineType,
				layerAssignment = this.layerAssignment,
				isVisible = this.isVisible
			};
		}
		int IComparable.CompareTo(object obj)
		{
			// A null argument makes this item sort after it. A non-LayerColorItem throws.
			// Otherwise the order is layer name, then colour, then line type.
			if (obj == null)
			{
				return 1;
			}
			LayerColorItem other = obj as LayerColorItem;
			if (other == null)
			{
				throw new ArgumentException("Object is not a LayerColorItem");
			}
			int num = this.layerName.CompareTo(other.layerName);
			if (num != 0)
			{
				return num;
			}
			int num2 = ((IComparable)this.color).CompareTo(other.color);
			if (num2 != 0)
			{
				return num2;
			}
			return this.lineType.CompareTo(other.lineType);
		}

        /// <summary>
        /// Orders by colour, then layer name, then line type. The exact string "CONTINUOUS" goes
        /// before any other line type, so for equal colour and layer it precedes "BORDER", even
        /// though plain string order would put "BORDER" first.
        /// </summary>
        public static int CompareByColorThenLayer(LayerColorItem first, LayerColorItem second)
        {
            int colorResult = ((IComparable)first.color).CompareTo(second.color);
            if (colorResult != 0) return colorResult;
            int num = first.layerName.CompareTo(second.layerName);
            if (num != 0) return num;
            if (first.lineType == second.lineType) return 0;
            if (first.lineType == "CONTINUOUS") return -1;
            if (second.lineType == "CONTINUOUS") return 1;
            return first.lineType.CompareTo(second.lineType);
        }
        /// <summary>
        /// Same line-type tie-break, but layer name is compared before colour.
        /// </summary>
        public static int CompareByLayerThenColor(LayerColorItem first, LayerColorItem second)
        {
            int num = first.layerName.CompareTo(second.layerName);
            if (num != 0) return num;
            int colorResult = ((IComparable)first.color).CompareTo(second.color);
            if (colorResult != 0) return colorResult;
            if (first.lineType == second.lineType) return 0;
            if (first.lineType == "CONTINUOUS") return -1;
            if (second.lineType == "CONTINUOUS") return 1;
            return first.lineType.CompareTo(second.lineType);
        }

        internal void WriteXml(XmlWriter writer, bool includeAssignment = false)
		{
			writer.WriteStartElement("LCI");
			writer.WriteAttributeString("Layer", layerName);
			writer.WriteAttributeString("Color", this.ColorHex);
			writer.WriteAttributeString("Line", this.lineType);
			// A missing assignment is written as an empty Assignment attribute, which ReadXml
			// reads back as no assignment.
			if (includeAssignment)
			{
				if (layerAssignment != null)
				{
					writer.WriteAttributeString("Assignment", layerAssignment.Value.ToString());
				}
				else
				{
					writer.WriteAttributeString("Assignment", "");
				}
			}
			writer.WriteEndElement();
		}

		internal void ReadXml(XmlReader reader, bool includeAssignment = false)
		{
			// Fields are set directly, so reading raises no PropertyChanged, and visibility keeps
			// its default.
			string attribute = reader.GetAttribute("Layer");
			string attribute2 = reader.GetAttribute("Color");
			string attribute3 = reader.GetAttribute("Line");
			this.layerName = attribute;
			this.lineType = attribute3;
			this.color = new Colour(attribute2);
			if (includeAssignment)
			{
				string attribute4 = reader.GetAttribute("Assignment");
				if (attribute4 != "")
				{
					// The stored name is parsed case-insensitively back into a LayerType.
					layerAssignment = new LayerColorItem.LayerType?((LayerColorItem.LayerType)Enum.Parse(typeof(LayerColorItem.LayerType), attribute4, true));
				}
			}
			// Moves past this element, which lets LayerSettings.ReadXml loop over consecutive LCI
			// elements.
			reader.Read();
		}

		/// <summary>
		/// New items start as "Solid" and visible. ReadXml overwrites the line type but never
		/// visibility.
		/// </summary>
		private string lineType = "Solid";

		private bool isVisible = true;

		public LayerColorItem()
		{
		}

        /// <summary>
        /// Cut layer type, attach layer type or ignore layer type.
        /// </summary>
        public enum LayerType
        {
            Cut,
            Attach,
            Ignore
        }
    }
}
