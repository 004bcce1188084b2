/*
 * Keeps the catalog of material and thickness pairs, sheet sizes and cutting processes, and moves
 * it to and from XML and CSV. The three lists are static ObservableCollections, so every
 * MaterialsModel instance reads and edits the same data, while each instance holds read-only
 * wrappers and its own changed flag. Sheet sizes and cutting processes point at a
 * MaterialThickness, so LoadXml reads materials before the entries that reference them, and
 * removal deals with dependents before the material itself. Serializing to XML or loading from it
 * clears the changed flag, and the other edits set it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using App.Nesting;
using App.Resources;
using CnsPartRotation;

namespace AtlasManaged {

	public sealed class MaterialsModel {

		/// <summary>
		/// These header names are the keys of the column mapping passed to ImportCsv. Each mapped
		/// value names a CSV header, or serves as the literal field value when no column carries
		/// that header.
		/// </summary>
		public static string MaterialNameHeader = "Material Name";

		public static string MaterialThicknessHeader = "Material Thickness";

		public static string MaterialMinSpacingHeader = "Material Min. Spacing";

		public static string SheetDimensionXHeader = "Sheet Dimension X";

		public static string SheetDimensionYHeader = "Sheet Dimension Y";

		public static string MinRestockDimensionHeader = "Min. Restock Dimension";

		public static string CuttingProcessNameHeader = "Cutting Process Name";

		public static string CuttingProcessMinSpacingHeader = "Cutting Process Min. Spacing";

        /// <summary>
        /// The removal events fire just before the item leaves its collection, so handlers still
        /// find it listed.
        /// </summary>
        public event MaterialRemovedHandler MaterialRemoved;

		public event SheetSizeRemovedHandler SheetSizeRemoved;

		public event CuttingProcessRemovedHandler CuttingProcessRemoved;


		/// <summary>
		/// Each instance wraps the shared static lists, so an edit made through any instance shows
		/// in every wrapper. The static fields are initialized before any constructor runs, which
		/// lets these wrappers refer to them.
		/// </summary>
		private ReadOnlyObservableCollection<MaterialThickness> readOnlyMaterials = new ReadOnlyObservableCollection<MaterialThickness>(materials);


		private ReadOnlyObservableCollection<SheetSize> readOnlySheetSizes = new ReadOnlyObservableCollection<SheetSize>(sheetSizes);


		private ReadOnlyObservableCollection<CuttingProcess> readOnlyCuttingProcesses = new ReadOnlyObservableCollection<CuttingProcess>(cuttingProcesses);


		private static ObservableCollection<MaterialThickness> materials = new ObservableCollection<MaterialThickness>();


		private static ObservableCollection<SheetSize> sheetSizes = new ObservableCollection<SheetSize>();


		private static ObservableCollection<CuttingProcess> cuttingProcesses = new ObservableCollection<CuttingProcess>();


		/// <summary>
		/// Set by the add, get-or-add, rename, remove and ClearAll calls; cleared by ToXml, LoadXml
		/// and ClearChanged.
		/// </summary>
		private bool changed;

		internal MaterialsModel() {

		}

		public ReadOnlyObservableCollection<MaterialThickness> Materials {
			get {
				return readOnlyMaterials;
			}
		}


		public ReadOnlyObservableCollection<SheetSize> SheetSizes {
			get {
				return readOnlySheetSizes;
			}
		}


		public ReadOnlyObservableCollection<CuttingProcess> CuttingProcesses {
			get {
				return readOnlyCuttingProcesses;
			}
		}


		public bool Changed {
			get {
				return changed;
			}
		}

		internal void ClearChanged() {
			changed = false;
		}

		/// <summary>
		/// Material and thickness are matched by exact string comparison, so "2" and "2.0" are
		/// different thicknesses. If steel/2 has size A, not default, then size B, marked default,
		/// B is returned; with no default, A would be returned because it comes first in the list.
		/// </summary>
		public SheetSize FindSheetSize(string material, string thickness) {

			if (SheetSizes.Count() == 0) {
				return null;
			}

			var matchingSizes = SheetSizes.Where((sheetSize) => sheetSize.MaterialThickness.Thickness == thickness && sheetSize.MaterialThickness.Material == material);

			if (matchingSizes.Count() == 0) {
				return null;
			}
			

			var defaultSizes = matchingSizes.Where((sheetSize) => sheetSize.DefaultSize);

			if (defaultSizes.Count() > 0) {
				return defaultSizes.First();
			}

			if (matchingSizes.Count() > 0) {
				return matchingSizes.First();
			}

			return null;
		}

		/// <summary>
		/// Does not add a second entry when the pair is already listed. The constructor takes the
		/// price per weight unit, the min spacing and the density in that order, so a new pair gets
		/// price 0, min spacing 5 and density 0.
		/// </summary>
		public MaterialThickness GetOrAddMaterialThickness(string material, string thickness) {

			var matches = Materials.Where((materialThickness) => materialThickness.Material == material && materialThickness.Thickness == thickness);

			if (matches.Count() > 0) {
				return matches.First();
			}

			changed = true;

			MaterialThickness newMaterialThickness = new MaterialThickness(material, thickness, 0.0, 5.0, 0.0);
			
			MaterialsModel.materials.Add(newMaterialThickness);


			return newMaterialThickness;
		}

		/// <summary>
		/// Precondition: the material and thickness pair must already be in Materials, or First
		/// throws InvalidOperationException; ImportCsv meets this by calling
		/// GetOrAddMaterialThickness first.
		/// </summary>
		public CuttingProcess GetOrAddCuttingProcess(string material, string thickness, string process) {

			var matches = CuttingProcesses.Where((cuttingProcess) => cuttingProcess.MaterialThickness.Material == material && cuttingProcess.MaterialThickness.Thickness == thickness && cuttingProcess.Process == process);

			if (matches.Count() > 0) {
				return matches.First();
			}

			changed = true;

			// A new process starts with no min spacing of its own (null), and its cost, cut time,
			// traverse time and acceleration are all zero.
			CuttingProcess newCuttingProcess = new CuttingProcess(Materials.Where((materialThickness) => materialThickness.Material == material && materialThickness.Thickness == thickness).First(), process, null, 0.0, 0.0, 0.0, 0.0);

			MaterialsModel.cuttingProcesses.Add(newCuttingProcess);

			return newCuttingProcess;
		}

		public MaterialThickness FindMaterialThickness(string material, string thickness) {

			var matches = Materials.Where((materialThickness) => materialThickness.Material == material && materialThickness.Thickness == thickness);

			if (matches.Count() > 0) {
				return matches.First();
			}

			return null;
		}

		/// <summary>
		/// Appends the object as given, with no lookup for an existing match.
		/// </summary>
		public void AddCuttingProcess(CuttingProcess cuttingProcess) {

			changed = true;

			MaterialsModel.cuttingProcesses.Add(cuttingProcess);
		}

		public void AddMaterialThickness(MaterialThickness materialThickness) {

			changed = true;

			MaterialsModel.materials.Add(materialThickness);
		}

		public void AddSheetSize(SheetSize sheetSize) {

			changed = true;

			MaterialsModel.sheetSizes.Add(sheetSize);
		}

		/// <summary>
		/// Writes a fragment into a StringBuilder and then parses it into an XmlDocument. Numbers
		/// use the invariant culture, so 2.5 is written as "2.5" in every locale, which matches the
		/// invariant parsing in LoadXml.
		/// </summary>
		internal XmlDocument ToXml() {

			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

			xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;

			xmlWriterSettings.OmitXmlDeclaration = true;

			StringBuilder stringBuilder = new StringBuilder();

			using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings)) {
				// The order of the children, Materials then SheetSizes then CuttingProcesses, is
				// the fixed order that LoadXml reads them in.
				xmlWriter.WriteStartElement("QuotingModel");

				xmlWriter.WriteAttributeString("Version", "1.0");

				xmlWriter.WriteStartElement("Materials");

				foreach (MaterialThickness materialThickness in MaterialsModel.materials) {
					xmlWriter.WriteStartElement("Material");
					xmlWriter.WriteAttributeString("MaterialName", materialThickness.Material);
					xmlWriter.WriteAttributeString("MinSpacingValue", materialThickness.MinSpacingValue.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("PricePerWeightUnit", materialThickness.PricePerWeightUnit.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("Thickness", materialThickness.Thickness.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("Density", materialThickness.Density.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteEndElement();
				}

                xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("SheetSizes");

				foreach (SheetSize sheetSize in MaterialsModel.sheetSizes) {
					xmlWriter.WriteStartElement("SheetSize");
					xmlWriter.WriteAttributeString("xDim", sheetSize.xDim.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("yDim", sheetSize.yDim.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("Material", sheetSize.MaterialThickness.Material);
					xmlWriter.WriteAttributeString("Thickness", sheetSize.MaterialThickness.Thickness.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("MinRestockDimension", sheetSize.MinRestockDimension.ToString(CultureInfo.InvariantCulture));
					// bool.ToString writes "True" or "False", and both are accepted by
					// Boolean.Parse in LoadXml.
					xmlWriter.WriteAttributeString("DefaultSize", sheetSize.DefaultSize.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteEndElement();
				}

                xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("CuttingProcesses");

				foreach (CuttingProcess cuttingProcess in MaterialsModel.cuttingProcesses) {
					xmlWriter.WriteStartElement("CuttingProcess");
				    xmlWriter.WriteAttributeString("Process", cuttingProcess.Process);
				    xmlWriter.WriteAttributeString("Material", cuttingProcess.MaterialThickness.Material);
				    xmlWriter.WriteAttributeString("Thickness", cuttingProcess.MaterialThickness.Thickness.ToString(CultureInfo.InvariantCulture));
				    
                    // When the process has no min spacing of its own, the attribute is left out,
                    // and LoadXml reads a missing attribute back as null.
                    if (cuttingProcess.MinSpacingValue.HasValue) {
                        xmlWriter.WriteAttributeString("MinSpacingValue", cuttingProcess.MinSpacingValue.Value.ToString(CultureInfo.InvariantCulture));
				    }
                    xmlWriter.WriteAttributeString("Acceleration", cuttingProcess.Acceleration.ToString(CultureInfo.InvariantCulture));
				    xmlWriter.WriteAttributeString("TraverseTimePerUnit", cuttingProcess.TraverseTimePerUnit.ToString(CultureInfo.InvariantCulture));
				    xmlWriter.WriteAttributeString("CutTimePerUnit", cuttingProcess.CutTimePerUnit.ToString(CultureInfo.InvariantCulture));
				    xmlWriter.WriteAttributeString("CostPerUnit", cuttingProcess.CostPerUnit.ToString(CultureInfo.InvariantCulture));
				    xmlWriter.WriteEndElement();
				}

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
			}
			
            // Whitespace is kept so the loaded document stays as written.
            XmlDocument xmlDocument = new XmlDocument() { PreserveWhitespace = true };

            xmlDocument.LoadXml(stringBuilder.ToString());

			// Producing the XML counts as saving, so the model reports no pending changes
			// afterwards.
			changed = false;

			return xmlDocument;
		}

		/// <summary>
		/// The first CSV row holds the headers. In each data row, every field is assigned to each
		/// mapping key whose value equals that column's header. A key with no matching column gets
		/// its mapping value as a literal. For example, with the mapping {Material Name: "Mat",
		/// Material Thickness: "Thk", Material Min. Spacing: "0.5"} and the header row "Mat,Thk",
		/// the row "Steel,2" yields Steel, thickness "2" and min spacing 0.5.
		/// </summary>
		internal void ImportCsv(string path, Dictionary<string, string> columnMapping) {

			using (TextFieldParser textFieldParser = new TextFieldParser(path)) {

				textFieldParser.SetDelimiters(",");


				string[] headers = textFieldParser.ReadFields();

				List<KeyValuePair<string, string>> mappings = columnMapping.ToList();


				Dictionary<int, string> columnHeaders = new Dictionary<int, string>();

				for (int i = 0; i < headers.Count(); i++) {

					columnHeaders.Add(i, headers[i]);
				}
				

				while (!textFieldParser.EndOfData) {

					string[] fields = textFieldParser.ReadFields();

					List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

					for (int j = 0; j < fields.Count(); j++) {

						// Looking up a column index past the header row throws
						// KeyNotFoundException, so data rows must not have more fields than the
						// header row.
						var matchingMappings = mappings.Where((pair) => pair.Value == columnHeaders[j]);

						foreach(var mapping in matchingMappings) {
							values.Add(new KeyValuePair<string, string>(mapping.Key, fields[j]));
						}
					}

					// Every mapping key ends up with at least one value. As a result, the Single
					// lookups below fail only when two columns carry the same mapped header.
					foreach (var key in columnMapping.Keys) {

						if (values.Where((pair) => pair.Key == key).Count() == 0) {

							values.Add(new KeyValuePair<string, string>(key, columnMapping[key]));
						}
					}

					// Single throws if the key is missing from the mapping or has more than one
					// value in this row.
					string materialName = values.Single((pair) => pair.Key == MaterialNameHeader).Value;

					string thickness = values.Single((pair) => pair.Key == MaterialThicknessHeader).Value;

					var materialThickness = GetOrAddMaterialThickness(materialName, thickness);

					// The min spacing is reassigned on every row for the pair, so the last row for
					// that material and thickness sets it.
					materialThickness.MinSpacingValue = double.Parse(values.Single((pair) => pair.Key == MaterialMinSpacingHeader).Value, CultureInfo.InvariantCulture);


					// Take(1) keeps only the first value when two columns map to the same key.
					var xDimEntries = values.Where((pair) => pair.Key == SheetDimensionXHeader).Take(1).ToList();

					var yDimEntries = values.Where((pair) => pair.Key == SheetDimensionYHeader).Take(1).ToList();

					var minRestockEntries = values.Where((pair) => pair.Key == MinRestockDimensionHeader).Take(1).ToList();


					var processNameEntries = values.Where((pair) => pair.Key == CuttingProcessNameHeader).Take(1).ToList();

					var processMinSpacingEntries = values.Where((pair) => pair.Key == CuttingProcessMinSpacingHeader).Take(1).ToList();


					// A sheet size is added only when X, Y and the min restock dimension are all
					// present. Every such row adds a new, non-default sheet, even if an equal one
					// is already listed.
					if (xDimEntries.Count() != 0 && yDimEntries.Count() != 0 && minRestockEntries.Count() != 0) {

						var xDim = double.Parse(xDimEntries[0].Value, CultureInfo.InvariantCulture);
					    var yDim = double.Parse(yDimEntries[0].Value, CultureInfo.InvariantCulture);
						var minRestockDimension = double.Parse(minRestockEntries[0].Value, CultureInfo.InvariantCulture);

						if (processMinSpacingEntries.Count() != 0) {
							double.Parse(processMinSpacingEntries[0].Value, CultureInfo.InvariantCulture);
						}

						AddSheetSize(new SheetSize(xDim, yDim, materialThickness, false, minRestockDimension, -1.0, -1.0, -1.0, -1.0));
					}
					
					// Rows that name a process reuse any existing process for the same material,
					// thickness and name. They overwrite its min spacing only when a value is
					// given.
					if (processNameEntries.Count() != 0) {

						var cuttingProcess = GetOrAddCuttingProcess(materialThickness.Material, materialThickness.Thickness, processNameEntries[0].Value);

						if (processMinSpacingEntries.Count() != 0) {
							cuttingProcess.MinSpacingValue = double.Parse(processMinSpacingEntries[0].Value, CultureInfo.InvariantCulture);
						}
					}
				}
			}
		}
		

		/// <summary>
		/// Expects the reader to sit before the QuotingModel root, with Materials, SheetSizes and
		/// CuttingProcesses as consecutive children in the layout ToXml writes. The existing lists
		/// are emptied first, without any removal events.
		/// </summary>
		internal void LoadXml(XmlReader reader) {

			ClearAll();

			reader.Read();

			reader.GetAttribute("Version");

			// Moves onto the Materials element; an empty <Materials/> has no children, so its loop
			// is skipped.
			reader.Read();

			if (!reader.IsEmptyElement) {

				reader.Read();

				// Each entry is an empty element, so Read moves straight to the next sibling or to
				// the closing tag. The closing tag ends the loop, and the following Read then
				// lands on the next section.
				while (reader.MoveToContent() == XmlNodeType.Element) {

					string materialName = reader.GetAttribute("MaterialName");

					var minSpacingValue = double.Parse(reader.GetAttribute("MinSpacingValue"), CultureInfo.InvariantCulture);

					var pricePerWeightUnit = double.Parse(reader.GetAttribute("PricePerWeightUnit"), CultureInfo.InvariantCulture);

					string thickness = reader.GetAttribute("Thickness");

					var density = double.Parse(reader.GetAttribute("Density"), CultureInfo.InvariantCulture);

					
					MaterialsModel.materials.Add(new MaterialThickness(materialName, thickness, pricePerWeightUnit, minSpacingValue, density));
					
					reader.Read();
				}
			}

			reader.Read();

			if (!reader.IsEmptyElement) {

				reader.Read();

				while (reader.MoveToContent() == XmlNodeType.Element) {

					var xDim = double.Parse(reader.GetAttribute("xDim"), CultureInfo.InvariantCulture);

					var yDim = double.Parse(reader.GetAttribute("yDim"), CultureInfo.InvariantCulture);

					string sheetMaterial = reader.GetAttribute("Material");

					string sheetThickness = reader.GetAttribute("Thickness");

					var minRestockDimension = double.Parse(reader.GetAttribute("MinRestockDimension"), CultureInfo.InvariantCulture);

					bool defaultSize = Boolean.Parse(reader.GetAttribute("DefaultSize"));
					
					// Materials were loaded earlier in this method, so the material and thickness
					// pair is looked up in the list read above. FindMaterialThickness returns null
					// when no listed material has that name and thickness.
					MaterialsModel.sheetSizes.Add(new SheetSize(xDim, yDim, FindMaterialThickness(sheetMaterial, sheetThickness), defaultSize, minRestockDimension, -1.0, -1.0, -1.0, -1.0));

					reader.Read();
				}
			}

			reader.Read();

			if (!reader.IsEmptyElement) {

				reader.Read();

				while (reader.MoveToContent() == XmlNodeType.Element) {

					string process = reader.GetAttribute("Process");

					string processMaterial = reader.GetAttribute("Material");

					string processThickness = reader.GetAttribute("Thickness");

					double? minSpacingValue = null;

					// A missing or empty attribute leaves the process without a min spacing of its
					// own.
					if (!string.IsNullOrEmpty(reader.GetAttribute("MinSpacingValue"))) {
						minSpacingValue = double.Parse(reader.GetAttribute("MinSpacingValue"), CultureInfo.InvariantCulture);
					}

					var acceleration = double.Parse(reader.GetAttribute("Acceleration"), CultureInfo.InvariantCulture);

					var traverseTimePerUnit = double.Parse(reader.GetAttribute("TraverseTimePerUnit"), CultureInfo.InvariantCulture);

					var cutTimePerUnit = double.Parse(reader.GetAttribute("CutTimePerUnit"), CultureInfo.InvariantCulture);

					var costPerUnit = double.Parse(reader.GetAttribute("CostPerUnit"), CultureInfo.InvariantCulture);

					
					MaterialsModel.cuttingProcesses.Add(new CuttingProcess(FindMaterialThickness(processMaterial, processThickness), process, minSpacingValue, costPerUnit, cutTimePerUnit, traverseTimePerUnit, acceleration));

					reader.Read();
				}
			}

			// A freshly loaded model counts as unchanged, even though ClearAll set the flag.
			changed = false;
		}

		/// <summary>
		/// Empties the dependent lists before the materials they reference. No removal events are
		/// raised.
		/// </summary>
		public void ClearAll() {

			MaterialsModel.cuttingProcesses.Clear();

			MaterialsModel.sheetSizes.Clear();

			MaterialsModel.materials.Clear();

			changed = true;
		}

		/// <summary>
		/// The original material, processes and sheets are left in place. Copies under the new name
		/// are added for the material and for every process and sheet that matches the old name and
		/// thickness.
		/// </summary>
		public void RenameMaterialThickness(MaterialThickness materialThickness, string newMaterial) {

			var matchingProcesses = cuttingProcesses.Where((cuttingProcess) => cuttingProcess.MaterialThickness.Material == materialThickness.Material && cuttingProcess.MaterialThickness.Thickness == materialThickness.Thickness);

			var matchingSheets = sheetSizes.Where((sheetSize) => sheetSize.MaterialThickness.Material == materialThickness.Material && sheetSize.MaterialThickness.Thickness == materialThickness.Thickness);

			MaterialThickness renamedMaterialThickness = materialThickness.CloneWithMaterial(newMaterial);

			MaterialsModel.materials.Add(renamedMaterialThickness);

			// The matching queries are lazy, so Count and ElementAt re-run them on each pass. The
			// copies carry newMaterial, so they stay outside the match as long as newMaterial
			// differs from the old name.
			for (int i = 0; i < matchingProcesses.Count(); i++) {
				MaterialsModel.cuttingProcesses.Add(matchingProcesses.ElementAt(i).WithMaterialThickness(renamedMaterialThickness));
			}

			for (int j = 0; j < matchingSheets.Count(); j++) {
				MaterialsModel.sheetSizes.Add(matchingSheets.ElementAt(j).WithMaterialThickness(renamedMaterialThickness));
			}

			changed = true;
		}

		/// <summary>
		/// Removes, in order, the processes and then the sheets for this material and thickness,
		/// and finally the material itself. Each event fires before its item is removed.
		/// </summary>
		public void RemoveMaterialThickness(MaterialThickness materialThickness) {

			// ToList takes a snapshot, so removing items from the collection does not change what
			// the loop walks.
			var removedProcesses = cuttingProcesses.Where((cuttingProcess) => cuttingProcess.MaterialThickness.Material == materialThickness.Material && cuttingProcess.MaterialThickness.Thickness == materialThickness.Thickness).ToList();

			for (int i = 0; i < removedProcesses.Count(); i++) {

				if (CuttingProcessRemoved != null) {
					CuttingProcessRemoved(removedProcesses.ElementAt(i));
				}

				MaterialsModel.cuttingProcesses.Remove(removedProcesses.ElementAt(i));
			}

			var removedSheets = sheetSizes.Where((sheetSize) => sheetSize.MaterialThickness.Material == materialThickness.Material && sheetSize.MaterialThickness.Thickness == materialThickness.Thickness).ToList();

			for (int j = 0; j < removedSheets.Count(); j++) {

				if (SheetSizeRemoved != null) {
					SheetSizeRemoved(removedSheets.ElementAt(j));
				}
				
				MaterialsModel.sheetSizes.Remove(removedSheets.ElementAt(j));
			}

			if (MaterialRemoved != null) {
				MaterialRemoved(materialThickness);
			}
			
			MaterialsModel.materials.Remove(materialThickness);

			changed = true;
		}

		/// <summary>
		/// Each item is reported to handlers before it is removed. An item that is not in the list
		/// is still reported, and Remove then just returns false.
		/// </summary>
		public void RemoveCuttingProcesses(List<CuttingProcess> processes) {

			for (int i = 0; i < processes.Count(); i++) {

				if (CuttingProcessRemoved != null) {
					CuttingProcessRemoved(processes.ElementAt(i));
				}

				MaterialsModel.cuttingProcesses.Remove(processes.ElementAt(i));
			}

			changed = true;
		}

		/// <summary>
		/// Same order as RemoveCuttingProcesses: the event fires first and the removal follows, for
		/// each sheet size in the order given.
		/// </summary>
		public void RemoveSheetSizes(List<SheetSize> sizes) {

			for (int i = 0; i < sizes.Count(); i++) {

				if (SheetSizeRemoved != null) {
					SheetSizeRemoved(sizes.ElementAt(i));
				}

				MaterialsModel.sheetSizes.Remove(sizes.ElementAt(i));
			}

			changed = true;
		}
	}
}
