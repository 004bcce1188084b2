/*
 * Lets a user assign layer entries, each a layer name, colour and line type, to named quality
 * settings, and saves and restores those entries as XML. A static list of settings is rebuilt by
 * each control constructor and shared by the items, the converter and the XML reader. The
 * converter turns that list into descriptions for data binding and maps a chosen description back
 * to its setting. When a combo box choice changes, the setting is applied to every selected list
 * item, and the affected items are passed to OnLayerMappingChanged subscribers. Items raise
 * property-change notifications so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;
using Geometry;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;
using System.Xml;

namespace ControlsAdvanced
{
    // Contains name and color preference for each conversion type.
    public sealed class BrivovanQualitySetting
    {
        // Constructor
        public BrivovanQualitySetting(string description, string layerName, Colour color)
        {
            Description = description;
            LayerName = layerName;
            Color = color;
        }

        public string Description { get; set; }
        public string LayerName { get; set; }
        public Colour Color { get; set; }

        // Overrides default ToString function.
        public override string ToString()
        {
            return Description;
        }
    }

    internal sealed class BrivovanLayerColorItem : INotifyPropertyChanged, IComparable
    {
        BrivovanQualitySetting mappings;

        // Layer mapping (for Brivovan conversion)
        public BrivovanQualitySetting LayerAssignment
        {
            get { return mappings; }
            set
            {
                // An assignment whose Description matches the current one is ignored: the old
                // instance is kept and no notification fires. Setting null always replaces the
                // value and notifies.
                if (mappings != null && value != null && mappings.Description == value.Description) return;

                mappings = value;
                OnPropertyChanged("LayerAssignment");
            }
        }

        PropertyChangedEventHandler propertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        string _layerName;
        public string LayerName
        {
            get { return _layerName; }
            set
            {
                if (_layerName == value) return;

                _layerName = value;
                OnPropertyChanged("LayerName");
            }
        }

        Colour _color;
        public Colour Color
        {
            get { return _color; }
            set
            {
                if (_color == value) return;

                // ColorHex and ColorName are computed from _color, so they are announced together
                // with Color.
                _color = value;
                OnPropertyChanged("Color");
                OnPropertyChanged("ColorHex");
                OnPropertyChanged("ColorName");
            }
        }

        public string ColorHex
        {
            get { return _color.ToString2(); }
        }

        public string ColorHexBlackAsWhite
        {
            get
            {
                // Pure white (255,255,255) is reported as "#000000" whatever its alpha; every
                // other colour goes through ToString2.
                if (_color.Red == 255 && _color.Green == 255 && _color.Blue == 255)
                {
                    return "#000000";
                }
                return _color.ToString2();
            }
        }

        public string ColorName
        {
            get { return string.Format("r={0}  g={1}  b={2}", _color.Red, _color.Green, _color.Blue); }
        }

        string _lineType = "Solid";

        public string LineType
        {
            get { return _lineType; }
            set
            {
                if (_lineType == value) return;

                _lineType = value;
                OnPropertyChanged("LineType");
            }
        }

        bool _isVisible = true;

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (_isVisible == value) return;

                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            BrivovanLayerColorItem item = obj as BrivovanLayerColorItem;
            if ((object)item == null)
                return false;
            // Identity is layer name, colour (via IsSameColour) and line type; visibility and
            // assignment do not take part.
            return _layerName == item._layerName && _color.IsSameColour(item._color) && this._lineType == item._lineType;
        }

        public bool Equals(BrivovanLayerColorItem brivovanLayerColorItem)
        {
            if (brivovanLayerColorItem == null)
                return false;
            return _layerName == brivovanLayerColorItem._layerName && _color.IsSameColour(brivovanLayerColorItem._color) && this._lineType == brivovanLayerColorItem._lineType;
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals whatever IsSameColour counts as the
            // same colour, at the cost of putting every item in one hash bucket.
            return 0;
        }

        public BrivovanLayerColorItem Clone()
        {
            return new BrivovanLayerColorItem
            {
                _color = new Colour(this._color.Alpha, this._color.Red, this._color.Green, this._color.Blue),
                _layerName = this._layerName,
                _lineType = this._lineType,
                mappings = this.mappings,
                _isVisible = _isVisible
            };

        }

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            // Null sorts before any item. The order is layer name, then colour, then line type.
            if (obj == null) return 1;
            BrivovanLayerColorItem layerItem = obj as BrivovanLayerColorItem;
            if (layerItem != null)
            {
                int result;
                result = this._layerName.CompareTo(layerItem._layerName);
                if (result != 0)
                {
                    return result;
                }
                result = ((IComparable)this._color).CompareTo(layerItem._color);
                if (result != 0)
                {
                    return result;
                }
            }
            else
            {
                // Comparing with any other type is rejected rather than ordered.
                throw new ArgumentException("Object is not a LayerColorItem");
            }
            return this._lineType.CompareTo(layerItem._lineType);
        }

        #endregion

        /// <summary>
        /// Can be passed straight to List.Sort as a Comparison. After colour and layer name,
        /// "CONTINUOUS" is placed before any other line type. For example, "BORDER" against
        /// "CONTINUOUS" returns 1, although ordinal order would put BORDER first.
        /// </summary>
        public static int CompareByColorThenLayer(BrivovanLayerColorItem x, BrivovanLayerColorItem y)
        {
            int result;
            result = ((IComparable)x._color).CompareTo(y._color);
            if (result != 0)
            {
                return result;
            }
            result = x._layerName.CompareTo(y._layerName);
            if (result != 0)
            {
                return result;
            }
            if (x._lineType == y._lineType)
            {
                return 0;
            }
            if (x._lineType == "CONTINUOUS")
            {
                return -1;
            }
            if (y._lineType == "CONTINUOUS")
            {
                return 1;
            }
            return x._lineType.CompareTo(y._lineType);
        }

        /// <summary>
        /// Same tie-breaking as CompareByColorThenLayer, but the layer name is compared before the
        /// colour.
        /// </summary>
        public static int CompareByLayerThenColor(BrivovanLayerColorItem x, BrivovanLayerColorItem y)
        {
            int result;
            result = x._layerName.CompareTo(y._layerName);
            if (result != 0)
            {
                return result;
            }
            result = ((IComparable)x._color).CompareTo(y._color);
            if (result != 0)
            {
                return result;
            }
            if (x._lineType == y._lineType)
            {
                return 0;
            }
            if (x._lineType == "CONTINUOUS")
            {
                return -1;
            }
            if (y._lineType == "CONTINUOUS")
            {
                return 1;
            }
            return x._lineType.CompareTo(y._lineType);
        }

        // Serializable methods
        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("LCI");

            writer.WriteAttributeString("Layer", _layerName);
            writer.WriteAttributeString("Color", ColorHex);
            writer.WriteAttributeString("Line", this._lineType);
            // The assignment is stored by its LayerName, not its Description. A missing assignment
            // and "Ignore", whose LayerName is empty, both write an empty attribute.
            string mSetting = string.Empty;
            if(mappings != null)
                mSetting = mappings.LayerName;
            writer.WriteAttributeString("Assignment", mSetting);

            writer.WriteEndElement();
        }

        internal void ReadXml(XmlReader reader, bool setIsSelected = false)
        {
            // Reads the attributes written by WriteXml. IsVisible is not stored, so it keeps the
            // item's current value.
            string layerName = reader.GetAttribute("Layer");
            string color = reader.GetAttribute("Color");
            string lineType = reader.GetAttribute("Line");

            _layerName = layerName;
            _lineType = lineType;
            _color = new Colour(color);

            string mSetting = reader.GetAttribute("Assignment");
            // An empty Assignment skips the lookup, so an item saved with "Ignore" keeps whatever
            // mappings it already had (null on a new item). A missing attribute gives null, which
            // matches no setting.
            if(mSetting != string.Empty)
            {
                // Resolved against the current shared list; the first setting whose LayerName
                // matches wins.
                foreach(var q in BrivovanLayerMappingsControl._quality)
                {
                    if(mSetting == q.LayerName)
                    {
                        mappings = q;
                        break;
                    }
                }
            }

            // Moves the reader past the current LCI element before the caller reads the next one.
            reader.Read();
        }
    }

    /// <summary>
    /// Interaction logic for BrivovanLayerMappingsControl.xaml
    /// </summary>
    public sealed partial class BrivovanLayerMappingsControl
    {
        /// <summary>
        /// Static, so every control instance, every item and the converter see the same list. The
        /// constructor refills it.
        /// </summary>
        internal static List<BrivovanQualitySetting> _quality = new List<BrivovanQualitySetting>();

        internal event LayerMappingChanged OnLayerMappingChanged;

        /// <summary>
        /// Receives the items that were just given a new assignment.
        /// </summary>
        internal delegate void LayerMappingChanged(List<BrivovanLayerColorItem> items);
 
        // Constructor
        public BrivovanLayerMappingsControl()
        {
            this.InitializeComponent();

            // Clearing first keeps repeated construction from duplicating entries. Items that
            // already hold settings from an earlier fill keep those older instances.
            _quality.Clear();

            // "Ignore" is first and has an empty LayerName, which ties in with how WriteXml and
            // ReadXml treat empty assignments.
            _quality.Add(new BrivovanQualitySetting("Ignore", "", new Colour(0, 0, 0, 0)));

            _quality.Add(new BrivovanQualitySetting("1 (Cut)", "1", new Colour("#FFFF0000")));
            _quality.Add(new BrivovanQualitySetting("2 (Cut)", "2", new Colour("#FFEF0073")));
            _quality.Add(new BrivovanQualitySetting("3 (Cut)", "3", new Colour("#FFFF00FF")));
            _quality.Add(new BrivovanQualitySetting("4 (Cut)", "4", new Colour("#FFAD00FF")));
            _quality.Add(new BrivovanQualitySetting("5 (Cut)", "5", new Colour("#FF0052FF")));
            _quality.Add(new BrivovanQualitySetting("H20 Only (Cut)", "8", new Colour("#FF00FFFF")));
            _quality.Add(new BrivovanQualitySetting("Min Tpr. (Cut)", "11", new Colour("#FF52ADFF")));
            _quality.Add(new BrivovanQualitySetting("Etch", "6", new Colour("#FF8C8C8C")));
            _quality.Add(new BrivovanQualitySetting("Scribe", "7", new Colour("#FFCECECE")));

            _quality.Add(new BrivovanQualitySetting("1 (Slit)", "21", new Colour("#FFFF0000")));
            _quality.Add(new BrivovanQualitySetting("2 (Slit)", "22", new Colour("#FFEF0073")));
            _quality.Add(new BrivovanQualitySetting("3 (Slit)", "23", new Colour("#FFFF00FF")));
            _quality.Add(new BrivovanQualitySetting("4 (Slit)", "24", new Colour("#FFAD00FF")));
            _quality.Add(new BrivovanQualitySetting("5 (Slit)", "25", new Colour("#FF0052FF")));
            _quality.Add(new BrivovanQualitySetting("H20 Only (Slit)", "28", new Colour("#FF00FFFF")));
            _quality.Add(new BrivovanQualitySetting("Min Tpr. (Slit)", "31", new Colour("#FF52ADFF")));
        }

        // This allows people to right-click on non-selected layers
        // without having to left-click on an item first.
        void SelectItemIfUnselected(object sender)
        {
            // Walks up the visual tree from the clicked element to its containing ListBoxItem. The
            // sender must sit inside one.
            DependencyObject element = sender as DependencyObject;
            for (; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is ListBoxItem) break;
            }
            // An unselected row replaces the whole selection, so the change below applies to that
            // row alone.
            if ((element as ListBoxItem).IsSelected == false)
            {
                this.layersListBox.SelectedItems.Clear();
                (element as ListBoxItem).IsSelected = true;
            }
        }

        void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // A change that only removes the selection carries no new value, so nothing is
            // applied.
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            SelectItemIfUnselected(sender);

            List<BrivovanLayerColorItem> changedItems = new List<BrivovanLayerColorItem>();

            // Apply mappings to items in listbox.
            EnumValuesConverter con = new EnumValuesConverter();
            // The combo box item is a description string. ConvertBack returns the first setting
            // with that Description, or null when none matches.
            var qualityLevel = con.ConvertBack(e.AddedItems[0], null, null, null) as BrivovanQualitySetting;
            // Every selected item is updated and reported, including items whose setting was
            // already this one (their setter returns early).
            foreach (BrivovanLayerColorItem layer in layersListBox.SelectedItems)
            {
                layer.LayerAssignment = qualityLevel;
                changedItems.Add(layer);
            }

            if (OnLayerMappingChanged != null)
            {
                OnLayerMappingChanged(changedItems);
            }
        }
    }

    internal static class EnumValueCache
    {
        /// <summary>
        /// Caches per enum type so reflection runs only on the first request for that type.
        /// </summary>
        static readonly IDictionary<Type, object[]> _map = new Dictionary<Type, object[]>();

        public static object[] GetEnumValues(Type type)
        {
            if (!type.IsEnum)
                throw new ArgumentException("Type '" + type.Name + "' is not an enum");

            object[] values;
            if (!_map.TryGetValue(type, out values))
            {
                // Enum members are public static literal fields, so filtering on IsLiteral keeps
                // only the member values.
                values = type
                    .GetFields()
                    .Where(fieldInfo => fieldInfo.IsLiteral)
                    .Select(fieldInfo => fieldInfo.GetValue(null))
                    .ToArray();
                _map[type] = values;
            }

            return values;
        }
    }

    public sealed class EnumValuesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value is ignored. A new list of descriptions is built in _quality order on
            // each call.
            var struc = BrivovanLayerMappingsControl._quality.Select(o => o.Description).ToList();
            return struc as object;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value becomes null and matches nothing, so null is returned.
            string enumType = value as string;

            foreach (var o in BrivovanLayerMappingsControl._quality)
            {
                if (o.Description == enumType)
                {
                    return o as object;
                }
            }
            return null;
        }
    }
}
