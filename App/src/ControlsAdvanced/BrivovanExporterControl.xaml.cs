using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using AtlasManaged;
using Nini.Config;
using Geometry;
using App.Geometry.Proximity;
using UnitsHelper;

namespace ControlsAdvanced
{
    public sealed class BrivovanExporterControl : Window, IComponentConnector
    {
        public BrivovanExporterControl(Result result)
        {
            InitializeComponent();

            cadControl1.Scene = new CadScene();

            _result = result;

            // Create our combined nest info
            for (int i = 0; i < _result.Layouts.Count; i++)
            {
                LayeredSheet sheet = _result.Layouts[i];
                NestInfo ni = new NestInfo();
                ni.Nest = sheet.Duplicate();
                ni.Nest.Translate(-ni.Nest.Sheet.MinX, -ni.Nest.Sheet.MinY);
                ni.NestID = "Nest " + (i + 1).ToString();
                ni.NestQuantity = "x" + sheet.NestQuantity.ToString();
                ni.SheetSize = "(" + UnitsHelper.UnitSystem.MMValToUnitValStr(sheet.Sheet.Width) + " x " + UnitsHelper.UnitSystem.MMValToUnitValStr(sheet.Sheet.Height) + ")";

                _nestInfo.Add(ni);

                this.GetLayers(ni.Nest);
            }
        }

        private void GetLayers(LayeredSheet nest)
        {
            List<ManagedGeometry> allGeometry = new List<ManagedGeometry>();

            foreach (LayeredGeometry lg in nest.Parts)
            {
                allGeometry.AddRange(lg.GetSubGeometries());
            }

            foreach (ManagedGeometry geom in allGeometry)
            {
                BrivovanLayerColorItem item = new BrivovanLayerColorItem();
                item.LayerName = geom.DxfLayerName;
                item.Color = new Colour(geom.LineColour.A, geom.LineColour.R, geom.LineColour.G, geom.LineColour.B);
                item.LineType = "";

                if (!_layerMappings.Contains(item))
                {
                    _layerMappings.Add(item);
                    _allSubGeometry.Add(item, new List<ManagedGeometry>());
                }

                _allSubGeometry[item].Add(geom);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            brivovanLayerMappingControl1.layersListBox.ItemsSource = _layerMappings;

            brivovanLayerMappingControl1.OnLayerMappingChanged += brivovanLayerMappingControl1_OnLayerMappingChanged;

            listBoxNests.ItemsSource = _nestInfo;
            listBoxNests.SelectedIndex = 0;

            LoadAssignments();

            checkBoxIncludeSheetOutline.IsChecked = Settings.DXFExportOptions.OutputSheet;

            radioButtonExportMM.IsChecked = Settings.DXFExportOptions.MetricUnits;
        }

        private void brivovanLayerMappingControl1_OnLayerMappingChanged(List<BrivovanLayerColorItem> items)
        {
            foreach (BrivovanLayerColorItem item in items)
            {
                int i;
                BrivovanLayerColorItem layer;

                // Find our match
                for (i = 0; i < _layerMappings.Count; i++)
                {
                    layer = _layerMappings[i];

                    if (item.Equals(layer) == true)
                        break;
                }

                if (i >= _layerMappings.Count)
                    continue;

                layer = _layerMappings[i];
                layer.LayerAssignment = item.LayerAssignment;
            }

            Redraw();
        }

        private void Redraw()
        {
            NestInfo ni = listBoxNests.SelectedItem as NestInfo;
            UpdateGeomLayers();

            CadScene scene = new CadScene();

            foreach (LayeredGeometry geom in ni.Nest.Parts)
            {
                geom.NestGeometry.Filled = false;
                scene.AddLayeredGeometry(geom, true);
            }

            this.cadControl1.UpdateScene(scene);
        }

        private void UpdateGeomLayers()
        {
            foreach (BrivovanLayerColorItem item in _layerMappings)
            {
                if (item.LayerAssignment == null)
                    continue;

                foreach (ManagedGeometry geom in _allSubGeometry[item])
                {
                    geom.DxfLayerName = item.LayerAssignment.LayerName;
                    geom.LineColour = Color.FromArgb(item.LayerAssignment.Color.Alpha, item.LayerAssignment.Color.Red, item.LayerAssignment.Color.Green, item.LayerAssignment.Color.Blue);
                }
            }
        }

        private void listBoxNests_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Redraw();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            bool bMM = true;

            SaveAssignments();

            NestInfo ni = listBoxNests.SelectedItem as NestInfo;

            bMM = radioButtonExportMM.IsChecked == true;

            if (ni != null)
            {
                Result result = new Result();
                LayeredSheet sheet = ni.Nest.Duplicate();

                if (bMM == false)
                {
                    // Inches
                    sheet.Scale(1 / 25.4);
                }

                result.Layouts.Add(sheet);

                string file = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\BRIVOVAN_Exported_SW_AUTOPATH.dxf";

                Settings.DXFExportOptions.OutputSheet = checkBoxIncludeSheetOutline.IsChecked == true;
                Settings.DXFExportOptions.MetricUnits = bMM;

                DxfExporter.ExportToFiles(file, result, result, "dxf", null,
                                    Settings.DXFExportOptions.OutputSheet, "sheet", "", false,
                                    !Settings.DXFExportOptions.MetricUnits, false, false, 0, false, "Dxf15", false);

                this.launchLayoutExe(file);
            }
        }

        private void SaveAssignments()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Fabrikam Tools\Nestfab\";

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            string path = folder + @"BrivovanMappings.xml";

            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            writerSettings.OmitXmlDeclaration = true;

            try
            {
                using (XmlWriter writer = XmlWriter.Create(path, writerSettings))
                {
                    writer.WriteStartElement("BrivovanMapping");
                    writer.WriteAttributeString("Version", "1.0");

                    foreach (BrivovanLayerColorItem item in _layerMappings)
                    {
                        item.WriteXml(writer);
                    }

                    writer.WriteEndElement();
                }
            }
            catch
            {
            }
        }

        private void LoadAssignments()
        {
            List<BrivovanLayerColorItem> layerAssignments = new List<BrivovanLayerColorItem>();

            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Fabrikam Tools\Nestfab\BrivovanMappings.xml";
            if (!File.Exists(path))
                return;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            readerSettings.IgnoreWhitespace = true;

            using (XmlReader reader = XmlReader.Create(path, readerSettings))
            {
                reader.Read();

                // Extract the attributes
                string s = reader.GetAttribute("Version");

                if (s != null)
                {
                    // Check what version it is
                    if (s == "1.0")
                    {
                        reader.Read();

                        while (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            BrivovanLayerColorItem item = new BrivovanLayerColorItem();

                            item.ReadXml(reader, false);
                            layerAssignments.Add(item);
                        }
                    }
                }
            }

            foreach (BrivovanLayerColorItem assignment in layerAssignments)
            {
                foreach (BrivovanLayerColorItem layerMapping in this._layerMappings)
                {
                    if (assignment.Equals(layerMapping) == true)
                    {
                        layerMapping.LayerAssignment = assignment.LayerAssignment;
                    }
                }
            }
        }

        private void launchLayoutExe(string fileName)
        {
            AdjustBRIVOVANIni();

            string startPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

            startPath += @"\BRIVOVAN Corporation\BRIVOVAN_Layout_and_Make\";

            if (!Directory.Exists(startPath))
                return;

            string path = startPath + @"Layout.exe";

            if (!File.Exists(fileName))
                return;

            try
            {
                Process.Start(path, fileName);
            }
            catch (Exception)
            {
            }

            return;
        }

        private void AdjustBRIVOVANIni()
        {
            string startPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            startPath = startPath.Replace("Desktop", @"BRIVOVAN_Corporation\AllUserData\");

            List<string> fileNames = new List<string>();
            fileNames.Add("Preferences.INI");
            fileNames.Add("Preferences_B.INI");
            fileNames.Add("Preferences_C.INI");
            fileNames.Add("Preferences_D.INI");
            fileNames.Add("Preferences_E.INI");
            fileNames.Add("Preferences_F.INI");
            fileNames.Add("Preferences_G.INI");

            foreach (string fileName in fileNames)
            {
                string path = startPath + fileName;

                if (File.Exists(path))
                {
                    try
                    {
                        bool changed = false;
                        IConfigSource source = null;

                        source = new IniConfigSource(path);

                        IConfig config = source.Configs["AUTOPATH"];

                        if (config == null)
                        {
                            config = source.AddConfig("AUTOPATH");
                            config.Set("SolidWorksMacroQuality", "13");
                            changed = true;
                        }
                        else
                        {
                            string s = config.Get("SolidWorksMacroQuality");

                            if (string.IsNullOrEmpty(s) || s != "13")
                            {
                                config.Set("SolidWorksMacroQuality", "13");
                                changed = true;
                            }
                        }

                        if (changed == true)
                        {
                            try
                            {
                                File.Copy(path, path + ".bak", false);
                            }
                            catch
                            {
                            }
                            source.Save();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #region INTERNAL CONTROL VARIABLES
        internal CADControl cadControl1;

        internal ListBox listBoxNests;

        internal BrivovanLayerMappingsControl brivovanLayerMappingControl1;

        internal RadioButton radioButtonExportMM;

        internal RadioButton radioButtonExportInches;

        internal CheckBox checkBoxIncludeSheetOutline;

        #endregion
        private bool _contentLoaded;
        private Result _result;
        private ObservableCollection<BrivovanLayerColorItem> _layerMappings = new ObservableCollection<BrivovanLayerColorItem>();
        private ObservableCollection<NestInfo> _nestInfo = new ObservableCollection<NestInfo>();
        private Dictionary<BrivovanLayerColorItem, List<ManagedGeometry>> _allSubGeometry = new Dictionary<BrivovanLayerColorItem, List<ManagedGeometry>>();

        #region INITIALIZE COMPONENT
        /// <summary>
        ///     InitializeComponent
        /// </summary>
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;

            var resourceLocater = new Uri("/se2dnest;component/omaxexportercontrol.xaml", UriKind.Relative);

#pragma warning disable 1634, 1691

            Application.LoadComponent(this, resourceLocater);

#pragma warning restore 1634, 1691
        }
        #endregion
        
        #region CONNECT
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((BrivovanExporterControl) (target)).Loaded += UserControl_Loaded;
                    break;
                case 2:
                    cadControl1 = (CADControl) (target);
                    break;
                case 3:
                    listBoxNests = (ListBox) (target);
                    listBoxNests.SelectionChanged += listBoxNests_SelectionChanged;
                    break;
                case 4:
                    brivovanLayerMappingControl1 = (BrivovanLayerMappingsControl) (target);
                    break;
                case 5:
                    radioButtonExportMM = (RadioButton) (target);
                    break;
                case 6:
                    radioButtonExportInches = (RadioButton) (target);
                    break;
                case 7:
                    checkBoxIncludeSheetOutline = (CheckBox) (target);
                    break;
                case 8:
                    ((Button) (target)).Click += Button_Click;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }
        #endregion

        #region LEGACY COMPONENT CONNECTION CREATED BY PresentationBuildTasks
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
        #endregion
    }
}
