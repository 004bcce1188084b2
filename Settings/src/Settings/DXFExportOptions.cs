/*
 * Holds export options in the "DXFExportOptions" section of PersistSettings.Persister, as
 * booleans, layer, colour and version strings, and one number. Most properties both read and
 * write. LegacyTextOnly, OutputDimsInFileName, RotatePartLabels, OutputOffcut and
 * AppendQuantityToFileName have getters only, so this code reads them but offers no way to store
 * them.
 */
namespace Settings
{
    public static class DXFExportOptions
    {
        public static bool ShowPreview
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "ShowPreview", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "ShowPreview", value); }
        }
        public static string PartsLayer
        {
            // The layer name is a plain string, and this class does not check that it is a valid
            // layer name.
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "PartsLayer", "--Nested Parts--"); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "PartsLayer", value); }
        }
        public static string NestOrientation
        {
            // NestOrientation is text that includes a degree sign, not a number, so any comparison
            // against it has to use the exact string.
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "NestOrientation", "0°"); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "NestOrientation", value); }
        }
        /// <summary>
        /// These keys start with "Export" while the properties start with "Output". Changing a key
        /// would leave previously stored values unread.
        /// </summary>
        public static bool OutputAsBlocks
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "ExportAsBlocks", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "ExportAsBlocks", value); }
        }
        public static bool OutputNestsAsBlocks
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "ExportNestsAsBlocks", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "ExportNestsAsBlocks", value); }
        }
        public static bool RemoveCommonEdges
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "RemoveCommonEdges", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "RemoveCommonEdges", value); }
        }
        public static string CompatibilityPolylines
        {
            // This is matched as a display string. The default is "基本直线/圆弧" (basic lines and arcs).
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "CompatibilityPolylines", "基本直线/圆弧"); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "CompatibilityPolylines", value); }
        }
        public static bool AddPartLabels
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "AddPartLabels", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "AddPartLabels", value); }
        }
        /// <summary>
        /// OutputSheet and SheetLayer are stored separately, and the layer name defaults to "sheet"
        /// whether or not the flag is on.
        /// </summary>
        public static bool OutputSheet
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "OutputSheet", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "OutputSheet", value); }
        }
        public static bool AddNestStats
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "AddNestStats", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "AddNestStats", value); }
        }
        public static string SheetLayer
        {
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "SheetLayer", "sheet"); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "SheetLayer", value); }
        }
        public static bool MultiFile
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "MultiFile", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "MultiFile", value); }
        }
        /// <summary>
        /// Outer and inner loop direction are independent flags, and both are passed false as their
        /// default.
        /// </summary>
        public static bool OuterLoopClockwise
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "OuterLoopClockwise", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "OuterLoopClockwise", value); }
        }
        public static bool InnerLoopClockwise
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "InnerLoopClockwise", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "InnerLoopClockwise", value); }
        }

        public static bool MetricUnits
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "MetricUnits", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "MetricUnits", value); }
        }
        /// <summary>
        /// OutputPartsLayer is a flag kept apart from PartsLayer, which holds the layer's name;
        /// storing one does not change the other.
        /// </summary>
        public static bool OutputPartsLayer
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "OutputPartsLayer", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("DXFExportOptions", "OutputPartsLayer", value); }
        }

        /// <summary>
        /// The version is kept as text and is not parsed into an enum here, so any stored value
        /// passes through unchanged.
        /// </summary>
        public static string DxfVersion
        {
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "DxfVersion", "Dxf15"); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "DxfVersion", value); }
        }
        public static bool LegacyTextOnly
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "LegacyTextOnly", false); }
        }

        public static bool OutputDimsInFileName
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "OutputDimsInFileName", true); }
        }

        public static double UserDefinedPartLabelHeight
        {
            // The default passed is -1, and callers receive the stored number as it is.
            get { return PersistSettings.Persister.GetSettingDouble("DXFExportOptions", "UserDefinedPartLabelHeight", -1); }
            set { PersistSettings.Persister.StoreSettingDouble("DXFExportOptions", "UserDefinedPartLabelHeight", value); }
        }
        /// <summary>
        /// This colour is a comma-separated number string like those in Colours, with no parsing
        /// here.
        /// </summary>
        public static string UserDefinedPartLabelColour
        {
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "UserDefinedPartLabelColour", "255,255,0"); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "UserDefinedPartLabelColour", value); }
        }
        /// <summary>
        /// Unlike the other colour strings, this one passes null to the persister as its default.
        /// Its key, "PartLineColourOnPDFExport", is shorter than the property name.
        /// </summary>
        public static string PartLineColourOnPDFSVGExportWout
        {
            get { return PersistSettings.Persister.GetSettingString("DXFExportOptions", "PartLineColourOnPDFExport", null); }
            set { PersistSettings.Persister.StoreSettingString("DXFExportOptions", "PartLineColourOnPDFExport", value); }
        }

        public static bool RotatePartLabels
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "RotatePartLabels", true); }
        }
        public static bool OutputOffcut
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "OutputOffcut", false); }
        }
        public static bool AppendQuantityToFileName
        {
            get { return PersistSettings.Persister.GetSettingBoolean("DXFExportOptions", "AppendQuantityToFileName", true); }
        }
    }
}
