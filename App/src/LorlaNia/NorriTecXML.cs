/*
 * Reads a nesting job from XML into a NestProblem and writes nesting results back out as XML that
 * refers to the input's sheet and cluster names. LoadProblem, called directly or through the file
 * constructor, finds the NorriTecData element and picks a reader from its ID attribute. That
 * reader fills the job settings fields, the problem's Sheets and Parts, and the sheetReferences
 * and partReferences maps keyed by newly assigned GeomIDs. WriteResult later uses those maps to
 * turn nested geometry back into named Placement and Unplaced entries, measured from each sheet's
 * reference point. Contours are built from Line and Arc elements and closed up by
 * ExtractClosedShapes when repair is requested. The static arcDirection set during loading changes
 * the sign of every arc sweep read afterwards, in all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using App.PartExport;
using App.Geometry.References;
using Resources;
using System.Globalization;
using AtlasManaged;
using ColourScheme;
namespace LorlaNia
{
    public sealed class NorriTecXML
    {

		/// <summary>
		/// These settings keep their defaults unless the settings element of the loaded XML
		/// supplies the matching attribute; the reader that sets arcDirection to -1 forces
		/// offerDxfSave, startNesting and saveXmlOnExit to true instead.
		/// </summary>
		private bool offerDxfSave = true;

		private bool startNesting = false;

		private bool suppressImportErrors = false;

		private bool saveXmlOnExit = false;

		public const string DefaultVendor = "No_Vendor";

		private string sourceXml = null;

		/// <summary>
		/// Starts equal to DefaultVendor and is replaced only when the NorriTecData ID attribute is
		/// non-empty; it is written as the Vendor attribute of every result document.
		/// </summary>
		private string vendorId = "No_Vendor";

		/// <summary>
		/// Filled only by the vendor reader that stores the SecurityKey and Name attributes, under
		/// the keys V_SecurityKey and VName.
		/// </summary>
		private Dictionary<string, string> vendorSettings = new Dictionary<string, string>();

		private NestProblem problem = null;

		private bool saveAllResults = false;

		private bool expandNests = true;

		private bool indentResultsXml = false;

		/// <summary>
		/// Static, so the value set by the latest LoadProblem call applies to ReadArc in every
		/// instance; it multiplies each arc Offset, 1 keeping its sign and -1 reversing it.
		/// </summary>
		private static int arcDirection = 1;

		/// <summary>
		/// Stays -1 when the NestingTimeMaxSeconds attribute is absent.
		/// </summary>
		private int nestingTimeMaxSeconds = -1;

		private int returnCode = 0;

		private double nestingEfficiencyToReach = 0.0;

		/// <summary>
		/// globalTilt and globalRotation hold radians as read from Tilt and Rotation; ReadCluster
		/// uses them as defaults for a cluster without its own Tilt or Angle, and the Degrees
		/// properties convert them.
		/// </summary>
		private double globalTilt = 0.0;

		private double globalRotation = 0.0;

		private double nestingDirection = 0.0;

		/// <summary>
		/// For each loaded part and sheet GeomID, the negated reference point of its geometry,
		/// recorded by LoadProblem after the angle is reset to 0.
		/// </summary>
		private Dictionary<int, Point> referenceOffsets = new Dictionary<int, Point>();

		public enum NestingModeChoice
		{
			Normal,
			SinglePartFillSheet,
			SinglePartFillSheetWith180
		}

		public enum NestRepeatChoice
		{
			Repeat0,
			Repeat1,
			Repeat2,
			Repeat3
		}

		/// <summary>
		/// Both maps key a GeomID assigned while reading to the input name and X, Y; WriteResult
		/// looks sheet names up here and writes placements and unplaced entries only for GeomIDs
		/// found in partReferences.
		/// </summary>
		private Dictionary<int, GeometryReference> sheetReferences = new Dictionary<int, GeometryReference>();

		private Dictionary<int, GeometryReference> partReferences = new Dictionary<int, GeometryReference>();

		/// <summary>
		/// WriteResult falls back to this name for sheets with no reference; nothing in this class
		/// assigns it after initialization, so such sheets get an empty Name.
		/// </summary>
		private string defaultSheetName = "";

		private NestingModeChoice nestingMode = NestingModeChoice.Normal;

		private NestRepeatChoice nestRepeats = NestRepeatChoice.Repeat0;

		private bool disableMirrorOption = false;

		/// <summary>
		/// Inner XML of the Metadata element, written back unescaped through WriteRaw in every
		/// result document.
		/// </summary>
		private string metadataXml = null;

		private string units = null;

		private bool exitAfterBuy = false;

		/// <summary>
		/// spacing, minSpacing and sheetEdgeSpacing come from InitialSpacing, MinSpacing and
		/// EdgeSpacing; when EdgeSpacing is absent sheetEdgeSpacing copies spacing.
		/// </summary>
		private double spacing = 0.0;

		private double minSpacing = 0.0;

		private double sheetEdgeSpacing = 0.0;

		/// <summary>
		/// 0 until SaveResult or SaveResults writes a file, or BuildResultXml runs with
		/// setReturnCode true; after that it is 1.
		/// </summary>
		public int ReturnCode
		{
			get
			{
				return this.returnCode;
			}
		}

		public string VendorID
		{
			get
			{
				return this.vendorId;
			}
		}

		public NestProblem Problem
		{
			get
			{
				return this.problem;
			}
		}

		public double Spacing
		{
			get
			{
				return this.spacing;
			}
		}

		/// <summary>
		/// Reports the smaller of the two values, so a MinSpacing above InitialSpacing is capped:
		/// spacing 2 with MinSpacing 3 gives 2.
		/// </summary>
		public double MinSpacingAllowed
		{
			get
			{
				return Math.Min(this.minSpacing, this.spacing);
			}
		}

		public double SheetEdgeSpacing
		{
			get
			{
				return this.sheetEdgeSpacing;
			}
		}

		public string Units
		{
			get
			{
				return this.units;
			}
		}

		public bool DisableMirrorOption
		{
			get
			{
				return this.disableMirrorOption;
			}
		}

		public bool ExitAfterBuy
		{
			get
			{
				return this.exitAfterBuy;
			}
		}

		/// <summary>
		/// Returns the dictionary itself, so changes made by callers affect later WriteResult
		/// output.
		/// </summary>
		public Dictionary<int, GeometryReference> ExtSheetRefs
		{
			get
			{
				return this.sheetReferences;
			}
		}

		public Dictionary<int, GeometryReference> ExtPartRefs
		{
			get
			{
				return this.partReferences;
			}
		}

		public bool OfferDXFSave
		{
			get
			{
				return this.offerDxfSave;
			}
		}

		public bool StartNesting
		{
			get
			{
				return this.startNesting;
			}
		}

		public bool SuppressImportErrors
		{
			get
			{
				return this.suppressImportErrors;
			}
		}

		public bool SaveXMLOnExit
		{
			get
			{
				return this.saveXmlOnExit;
			}
		}

		public double NestingEfficiencyToReach
		{
			get
			{
				return this.nestingEfficiencyToReach;
			}
		}

		public int NestingTimeMaxSeconds
		{
			get
			{
				return this.nestingTimeMaxSeconds;
			}
		}

		/// <summary>
		/// Converts radians to whole degrees as 360 × r / 2π, rounded, so 0.7854 gives 45.
		/// </summary>
		public double GlobalRotationDegrees
		{
			get
			{
				return Math.Round(360.0 * (this.globalRotation / 6.2831853071795862));
			}
		}

		public double GlobalTiltDegrees
		{
			get
			{
				return Math.Round(360.0 * (this.globalTilt / 6.2831853071795862));
			}
		}

		public double NestingDirection
		{
			get
			{
				return this.nestingDirection;
			}
		}

		public bool SaveAllResults
		{
			get
			{
				return this.saveAllResults;
			}
		}

		public NestingModeChoice NestingMode
		{
			get
			{
				return this.nestingMode;
			}
		}

		public NestRepeatChoice NestRepeatsPreference
		{
			get
			{
				return this.nestRepeats;
			}
		}

		/// <summary>
		/// Loads immediately, so an unreadable file or a malformed job surfaces as an exception
		/// from the constructor.
		/// </summary>
		public NorriTecXML(string filePath)
		{
			this.LoadFromFile(filePath);
		}

		/// <summary>
		/// Problem and metadataXml stay null until LoadProblem is called.
		/// </summary>
		public NorriTecXML()
		{
		}

		/// <summary>
		/// Builds the same document SaveResult writes, but into a string; disposing the writer at
		/// the end of the using block flushes it into the StringBuilder, which is why the string is
		/// taken after the block.
		/// </summary>
		public string BuildResultXml(Result result, bool setReturnCode = false)
		{
			StringBuilder stringBuilder = new StringBuilder();
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			if (this.indentResultsXml)
			{
				xmlWriterSettings.Indent = true;
			}
			using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
			{
				// Root NorriTecResult carries Version and Vendor, then an empty ImportedJob
				// element and the stored metadata, then one NestResult.
				xmlWriter.WriteStartElement("NorriTecResult");
				xmlWriter.WriteAttributeString("Version", "1.0");
				xmlWriter.WriteAttributeString("Vendor", this.vendorId);
				xmlWriter.WriteElementString("ImportedJob", "");
				xmlWriter.WriteStartElement("Metadata");
				xmlWriter.WriteRaw(this.metadataXml);
				xmlWriter.WriteEndElement();
				this.WriteResult(xmlWriter, result);
				xmlWriter.WriteEndElement();
				if (setReturnCode)
				{
					this.returnCode = 1;
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes every result into one document and, unlike SaveResult, ignores indentResultsXml;
		/// a null or empty path writes nothing, returns false and leaves returnCode unchanged.
		/// </summary>
		public bool SaveResults(string filePath, Result[] results)
		{
			string path = filePath;
			if (!string.IsNullOrEmpty(path))
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(path))
				{
					xmlWriter.WriteStartElement("NorriTecResult");
					xmlWriter.WriteAttributeString("Version", "1.0");
					xmlWriter.WriteAttributeString("Vendor", this.vendorId);
					xmlWriter.WriteElementString("ImportedJob", "");
					xmlWriter.WriteStartElement("Metadata");
					xmlWriter.WriteRaw(this.metadataXml);
					xmlWriter.WriteEndElement();
					// Reverse loop: results[Length - 1] becomes the first NestResult in the file,
					// and an empty array gives a document with only the header elements.
					for (int i = results.Length - 1; i > -1; i--)
					{
						this.WriteResult(xmlWriter, results[i]);
					}
					xmlWriter.WriteEndElement();
					this.returnCode = 1;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false for a null or empty path; otherwise writes the document and sets
		/// returnCode to 1.
		/// </summary>
		public bool SaveResult(string filePath, Result result)
		{
			string path = filePath;
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			if (this.indentResultsXml)
			{
				xmlWriterSettings.Indent = true;
			}
			if (!string.IsNullOrEmpty(path))
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(path, xmlWriterSettings))
				{
					xmlWriter.WriteStartElement("NorriTecResult");
					xmlWriter.WriteAttributeString("Version", "1.0");
					xmlWriter.WriteAttributeString("Vendor", this.vendorId);
					xmlWriter.WriteElementString("ImportedJob", "");
					xmlWriter.WriteStartElement("Metadata");
					xmlWriter.WriteRaw(this.metadataXml);
					xmlWriter.WriteEndElement();
					this.WriteResult(xmlWriter, result);
					xmlWriter.WriteEndElement();
					this.returnCode = 1;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes one NestResult element holding counts, utilisation and rank, then a Sheet element
		/// per layout with its Placements, then UnplacedParts.
		/// </summary>
		public void WriteResult(XmlWriter xmlWriter, Result result)
		{
			xmlWriter.WriteStartElement("NestResult");
			Result output = result;
			// When expandNests is set, which is the default, counts and sheets come from
			// result.Clone() after ExpandLayoutsToSingleSheets; Rank below is still read from
			// result.
			if (this.expandNests)
			{
				output = result.Clone();
				Result.ExpandLayoutsToSingleSheets(output);
			}
			xmlWriter.WriteAttributeString("SheetsNested", output.Layouts.Count.ToString(CultureInfo.InvariantCulture.NumberFormat));
			xmlWriter.WriteAttributeString("PartsNested", output.TotalPlacedCount.ToString(CultureInfo.InvariantCulture.NumberFormat));
			xmlWriter.WriteAttributeString("PartsUnplaced", output.TotalUnplacedCount.ToString(CultureInfo.InvariantCulture.NumberFormat));
			// One decimal with invariant culture, so 83.456 is written as "83.5".
			xmlWriter.WriteAttributeString("Util", output.StraightLineUtilisation.ToString("f1", CultureInfo.InvariantCulture.NumberFormat));
			xmlWriter.WriteAttributeString("Rank", result.Rank.ToString());
			xmlWriter.WriteStartElement("NestedSheets");
			foreach (LayeredSheet sheet in output.Layouts)
			{
				string sheetName = "";
				xmlWriter.WriteStartElement("Sheet");
				// The sheet name comes from sheetReferences by GeomID; otherwise a non-empty
				// defaultSheetName is used and the sheet's ExtRefPoint is moved to its minimum
				// corner, so placements are measured from that corner.
				if (this.sheetReferences.ContainsKey(sheet.Sheet.GeomID))
				{
					sheetName = this.sheetReferences[sheet.Sheet.GeomID].Name;
				}
				else if (!string.IsNullOrEmpty(this.defaultSheetName))
				{
					sheet.ExtRefPoint = new AtlasManaged.Point(sheet.Sheet.MinX, sheet.Sheet.MinY);
					sheetName = this.defaultSheetName;
				}
				xmlWriter.WriteAttributeString("Name", sheetName);
				xmlWriter.WriteAttributeString("Quantity", sheet.NestQuantity.ToString(CultureInfo.InvariantCulture));
				// Looping over partReferences keys first groups Placements by part reference order
				// rather than by position on the sheet, and parts whose GeomID has no reference
				// are not written.
				foreach (int geomId in this.partReferences.Keys)
				{
					foreach (LayeredGeometry part in sheet.Parts)
					{
						if (part.NestGeometry.GeomID == geomId)
						{
							xmlWriter.WriteStartElement("Placement");
							xmlWriter.WriteAttributeString("Name", this.partReferences[geomId].Name);
							// Coordinates are relative to the sheet reference point: a part at
							// (110, 55) on a sheet at (10, 5) is written as X=100, Y=50.
							double x = part.ExtRefPoint.X - sheet.ExtRefPoint.X;
							double y = part.ExtRefPoint.Y - sheet.ExtRefPoint.Y;
							xmlWriter.WriteAttributeString("X", x.ToString(CultureInfo.InvariantCulture.NumberFormat));
							xmlWriter.WriteAttributeString("Y", y.ToString(CultureInfo.InvariantCulture.NumberFormat));
							xmlWriter.WriteAttributeString("Angle", part.NestGeometry.Angle.ToString(CultureInfo.InvariantCulture.NumberFormat));
							xmlWriter.WriteAttributeString("Mirrored", part.IsMirrored.ToString());
							xmlWriter.WriteEndElement();
						}
					}
				}
				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();
			xmlWriter.WriteStartElement("UnplacedParts");
			// The break means each part reference writes at most one Unplaced entry, from the
			// first unplaced item with that GeomID.
			foreach (int geomId in this.partReferences.Keys)
			{
				foreach (LayeredGeometry unplaced in output.UnplacedParts)
				{
					if (unplaced.NestGeometry.GeomID == geomId)
					{
						xmlWriter.WriteStartElement("Unplaced");
						xmlWriter.WriteAttributeString("Name", this.partReferences[geomId].Name);
						xmlWriter.WriteAttributeString("Quantity", unplaced.NestGeometry.Quantity.ToString(CultureInfo.InvariantCulture.NumberFormat));
						xmlWriter.WriteEndElement();
						break;
					}
				}
			}
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Parses the job XML, picks a reader from the ID attribute, stores the problem, then
		/// records reference offsets and renders previews. Whitespace and comments are skipped by
		/// the reader settings, which the readers' positional Read calls depend on.
		/// </summary>
		public void LoadProblem(string xml)
		{
			XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
			xmlReaderSettings.IgnoreWhitespace = true;
			xmlReaderSettings.IgnoreComments = true;
			NestProblem loadedProblem = new NestProblem();
			this.sourceXml = xml;
			using (StringReader stringReader = new StringReader(xml))
			{
				using (XmlReader xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
				{
					// Advances until a node name starts with NorriTecData; if none exists Read
					// returns false, no ID is found, nothing is read and Problem ends up an empty
					// NestProblem.
					while (!xmlReader.Name.StartsWith("NorriTecData"))
					{
						if (!xmlReader.Read())
						{
							break;
						}
					}
					string vendor = xmlReader.GetAttribute("ID");
					// Reset on each load so an earlier document's -1 does not carry over; only the
					// branch below sets -1, before its reader parses any arc.
					NorriTecXML.arcDirection = 1;
					if (!string.IsNullOrEmpty(vendor))
					{
						// Two vendor IDs get their own readers; any other non-empty ID uses
						// ReadJobData and still becomes vendorId.
						if (!(vendor == "SheetCam01"))
						{
							if (!(vendor == "CadCamTech01"))
							{
								this.vendorId = vendor;
								this.ReadJobData(ref loadedProblem, xmlReader, true);
							}
							else
							{
								this.vendorId = vendor;
								this.ReadCadCamTechData(ref loadedProblem, xmlReader, true);
							}
						}
						else
						{
							this.vendorId = vendor;
							NorriTecXML.arcDirection = -1;
							this.ReadSheetCamData(ref loadedProblem, xmlReader, true);
						}
					}
				}
			}
			this.problem = loadedProblem;
			// Dictionary.Add requires every part and sheet GeomID to be new to referenceOffsets,
			// or it throws.
			foreach (ImportedGeometryInfo part in this.problem.Parts)
			{
				part.LayeredGeometry.NestGeometry.Angle = 0.0;
				double offsetX = 0.0 - part.LayeredGeometry.NestGeometry.GetReferencePoint().X;
				double offsetY = 0.0 - part.LayeredGeometry.NestGeometry.GetReferencePoint().Y;
				this.referenceOffsets.Add(part.LayeredGeometry.NestGeometry.GeomID, new AtlasManaged.Point(offsetX, offsetY));
			}
			foreach (ImportedGeometryInfo sheet in this.problem.Sheets)
			{
				sheet.LayeredSheet.Sheet.Angle = 0.0;
				double offsetX = 0.0 - sheet.LayeredSheet.Sheet.GetReferencePoint().X;
				double offsetY = 0.0 - sheet.LayeredSheet.Sheet.GetReferencePoint().Y;
				this.referenceOffsets.Add(sheet.LayeredSheet.Sheet.GeomID, new AtlasManaged.Point(offsetX, offsetY));
			}
			this.problem.RenderPreviews(23);
		}

		/// <summary>
		/// Reads the whole file as text and hands it to LoadProblem.
		/// </summary>
		private void LoadFromFile(string filePath)
		{
			string content = "";
			using (TextReader textReader = new StreamReader(filePath))
			{
				content = textReader.ReadToEnd();
			}
			this.LoadProblem(content);
		}

		/// <summary>
		/// Accepts only Version 1.0, and a missing Version counts as 1.0; any other version returns
		/// before reading, leaving the problem empty.
		/// </summary>
		private void ReadJobData(ref NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			string version = reader.GetAttribute("Version");
			if (string.IsNullOrEmpty(version))
			{
				version = "1.0";
			}
			if (!(version == "1.0"))
			{
				return;
			}
			// Moves from NorriTecData to the next node, whose attributes hold the job settings;
			// all are captured here because later Read calls move the reader off this element.
			reader.Read();
			string unitsText = reader.GetAttribute("Units");
			string initialSpacingText = reader.GetAttribute("InitialSpacing");
			string minSpacingText = reader.GetAttribute("MinSpacing");
			string edgeSpacingText = reader.GetAttribute("EdgeSpacing");
			string disableMirrorText = reader.GetAttribute("DisableMirrorOption");
			string exitAfterBuyText = reader.GetAttribute("ExitAfterBuy");
			// bool.Parse accepts only true or false text in any case, so any other value throws
			// and stops the load.
			if (reader.GetAttribute("OfferDXFSave") != null)
			{
				this.offerDxfSave = bool.Parse(reader.GetAttribute("OfferDXFSave"));
			}
			if (reader.GetAttribute("StartNesting") != null)
			{
				this.startNesting = bool.Parse(reader.GetAttribute("StartNesting"));
			}
			if (reader.GetAttribute("SuppressImportErrors") != null)
			{
				this.suppressImportErrors = bool.Parse(reader.GetAttribute("SuppressImportErrors"));
			}
			if (reader.GetAttribute("SaveXMLOnExit") != null)
			{
				this.saveXmlOnExit = bool.Parse(reader.GetAttribute("SaveXMLOnExit"));
			}
			if (reader.GetAttribute("NestingEfficiencyToReach") != null)
			{
				this.nestingEfficiencyToReach = double.Parse(reader.GetAttribute("NestingEfficiencyToReach"), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
			}
			if (reader.GetAttribute("NestingTimeMaxSeconds") != null)
			{
				this.nestingTimeMaxSeconds = int.Parse(reader.GetAttribute("NestingTimeMaxSeconds"));
			}
			string tiltText = reader.GetAttribute("Tilt");
			if (tiltText != null)
			{
				// TryParse writes 0 to the field when the text is not a number, so an unparseable
				// Tilt, Rotation or NestingDirection clears the value rather than keeping the
				// earlier one.
				double.TryParse(tiltText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.globalTilt);
			}
			string rotationText = reader.GetAttribute("Rotation");
			if (rotationText != null)
			{
				double.TryParse(rotationText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.globalRotation);
			}
			string directionText = reader.GetAttribute("NestingDirection");
			if (directionText != null)
			{
				double.TryParse(directionText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.nestingDirection);
			}
			if (reader.GetAttribute("SaveAllResults") != null)
			{
				this.saveAllResults = bool.Parse(reader.GetAttribute("SaveAllResults"));
			}
			string expandNestsText = reader.GetAttribute("ExpandNests");
			if (expandNestsText != null)
			{
				this.expandNests = bool.Parse(expandNestsText);
			}
			string indentText = reader.GetAttribute("IndentResultsXML");
			if (indentText != null)
			{
				this.indentResultsXml = bool.Parse(indentText);
			}
			string nestingModeText = reader.GetAttribute("NestingMode");
			// Enum.TryParse writes the default member when the text is missing or unknown, so
			// nestingMode falls back to Normal and nestRepeats to Repeat0.
			Enum.TryParse<NestingModeChoice>(nestingModeText, out this.nestingMode);
			string nestRepeatsText = reader.GetAttribute("NestRepeats");
			Enum.TryParse<NestRepeatChoice>(nestRepeatsText, out this.nestRepeats);
			
			// ReadInnerXml returns the Metadata contents and moves the reader past that element;
			// one more Read then advances before ReadSheets starts at the current node.
			reader.Read();
			if (reader.Name == "Metadata")
			{
				this.metadataXml = reader.ReadInnerXml();
			}
			reader.Read();
			this.spacing = 1.0;
			double.TryParse(initialSpacingText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.spacing);
			this.units = unitsText;
			this.minSpacing = 1.0;
			double.TryParse(minSpacingText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.minSpacing);
			// EdgeSpacing defaults to the spacing value when absent; when present but unparseable,
			// TryParse sets it to 0.
			this.sheetEdgeSpacing = this.spacing;
			if (edgeSpacingText != null)
			{
				double.TryParse(edgeSpacingText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.sheetEdgeSpacing);
			}
			this.disableMirrorOption = false;
			bool.TryParse(disableMirrorText, out this.disableMirrorOption);
			this.exitAfterBuy = false;
			bool.TryParse(exitAfterBuyText, out this.exitAfterBuy);
			// Sheets must be read before clusters because both consume the same forward-only
			// reader from the position left above.
			this.ReadSheets(nestProblem, reader, repairGeometry);
			this.ReadClusters(nestProblem, reader, repairGeometry);
		}

		/// <summary>
		/// Skips two nodes after the sheets, then hands each element in turn to ReadCluster, which
		/// ignores elements not named Cluster.
		/// </summary>
		public void ReadClusters(NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			reader.Read();
			reader.Read();
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				this.ReadCluster(nestProblem, reader, repairGeometry);
				reader.Read();
			}
		}

		/// <summary>
		/// Builds one nestable part from a Cluster element. Each Part's External and Internal
		/// contours form a shape, Line and Arc directly under Part become markings, and the whole
		/// set is grouped. Returns 1 when a part was added, else 0.
		/// </summary>
		public int ReadCluster(NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			List<ManagedGeometry> clusterGeometry = new List<ManagedGeometry>();
			int result = 0;
			if (reader.Name == "Cluster")
			{
				string name = reader.GetAttribute("Name");
				string xText = reader.GetAttribute("X");
				string yText = reader.GetAttribute("Y");
				string angleText = reader.GetAttribute("Angle");
				string angleSetting = reader.GetAttribute("AngleSetting");
				string canMirrorText = reader.GetAttribute("CanMirror");
				string quantityText = reader.GetAttribute("Quantity");
				string tiltText = reader.GetAttribute("Tilt");
				string priorityText = reader.GetAttribute("Priority");
				// Angle and Tilt fall back to globalRotation and globalTilt; both are radians and
				// are converted to rounded degrees further down.
				double angle = this.globalRotation;
				double tilt = this.globalTilt;
				if (angleText != null)
				{
					double.TryParse(angleText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out angle);
				}
				if (tiltText != null)
				{
					double.TryParse(tiltText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tilt);
				}
				
				reader.Read();
				List<ManagedGeometry> parts = new List<ManagedGeometry>();
				List<ManagedGeometry> markings = new List<ManagedGeometry>();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					if (reader.Name == "Part")
					{
						reader.GetAttribute("Name");
						reader.Read();
						List<ManagedGeometry> contours = new List<ManagedGeometry>();
						// A null External contour marks the whole Part invalid, while a null
						// Internal one is just left out.
						bool externalValid = true;
						while (reader.MoveToContent() == XmlNodeType.Element)
						{
							if (reader.Name == "External")
							{
								reader.Read();
								ManagedGeometry external = this.ReadContour(reader, name + "(External)", repairGeometry);
								if (external != null)
								{
									contours.Add(external);
								}
								else
								{
									externalValid = false;
								}
							}
							else if (reader.Name == "Internal")
							{
								reader.Read();
								ManagedGeometry internalContour = this.ReadContour(reader, name + "(Internal)", repairGeometry);
								if (internalContour != null)
								{
									contours.Add(internalContour);
								}
							}
							else if (reader.Name == "Line")
							{
								ManagedLine managedLine = NorriTecXML.ReadLine(reader);
								managedLine.LineColour = ColourScheme.ColourScheme.GSPartOutline;
								markings.Add(managedLine);
							}
							else if (reader.Name == "Arc")
							{
								ManagedArc managedArc = NorriTecXML.ReadArc(reader);
								managedArc.LineColour = ColourScheme.ColourScheme.GSPartOutline;
								markings.Add(managedArc);
							}
							reader.Read();
						}
						// A single contour is used directly; several are combined as members of a
						// ManagedShape.
						if (externalValid && contours.Count > 0)
						{
							if (contours.Count == 1)
							{
								parts.Add(contours[0]);
							}
							else
							{
								ManagedShape managedShape = new ManagedShape();
								foreach (ManagedGeometry contour in contours)
								{
									managedShape.AddMember(contour);
								}
								parts.Add(managedShape);
							}
						}
					}
					reader.Read();
				}
				// Markings are kept only when at least one valid part exists, so a cluster holding
				// only markings adds nothing and returns 0.
				if (parts.Count > 0)
				{
					parts.AddRange(markings);
					if (parts.Count == 1)
					{
						clusterGeometry.Add(parts[0]);
					}
					else
					{
						ManagedGroup group = ManagedGeometricAlgorithms.CreateManagedGroup(parts);
						clusterGeometry.Add(group);
					}
					ImportedGeometryInfo importedGeometryInfo = new ImportedGeometryInfo();
					// clusterGeometry holds only the item added above, so its last element is this
					// cluster's geometry.
					importedGeometryInfo.LayeredGeometry = new LayeredGeometry(clusterGeometry[clusterGeometry.Count - 1]);
					importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
					// Quantity and CanMirror are required: int.Parse and bool.Parse throw when the
					// attribute is missing.
					importedGeometryInfo.LayeredGeometry.NestGeometry.Quantity = int.Parse(quantityText, CultureInfo.InvariantCulture.NumberFormat);
					importedGeometryInfo.LayeredGeometry.NestGeometry.Mirror = bool.Parse(canMirrorText);
					// Radians to rounded degrees: an Angle of 1.5707963 gives AvailableAngles 90.
					importedGeometryInfo.LayeredGeometry.NestGeometry.AvailableAngles = Math.Round(360.0 * (angle / 6.2831853071795862));
					importedGeometryInfo.LayeredGeometry.NestGeometry.TiltAngle = Math.Round(360.0 * (tilt / 6.2831853071795862));
					if (priorityText != null)
					{
						importedGeometryInfo.LayeredGeometry.NestGeometry.Priority = int.Parse(priorityText, CultureInfo.InvariantCulture.NumberFormat);
					}
					importedGeometryInfo.Name = (importedGeometryInfo.LayeredGeometry.NestGeometry.Name = name);
					double x = double.Parse(xText, CultureInfo.InvariantCulture.NumberFormat);
					double y = double.Parse(yText, CultureInfo.InvariantCulture.NumberFormat);
					importedGeometryInfo.LayeredGeometry.ExtRefPoint = new AtlasManaged.Point(x, y);
					if (angleSetting == "Absolute")
					{
						importedGeometryInfo.LayeredGeometry.NestGeometry.FixedAngle = true;
					}
					// The reference keeps the input name and X, Y so WriteResult can name
					// placements found under the new GeomID.
					GeometryReference reference = new GeometryReference(name, importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID, x, y);
					this.partReferences.Add(importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID, reference);
					
					nestProblem.Parts.Add(importedGeometryInfo);
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Reads consecutive elements as sheets until a non-element node is reached; returns the
		/// value from the last ReadSheet call only.
		/// </summary>
		public int ReadSheets(NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			int result = 0;
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				result = this.ReadSheet(nestProblem, reader, repairGeometry);
				reader.Read();
			}
			return result;
		}

		/// <summary>
		/// Builds one sheet from a Sheet element's External and Internal contours; Line and Arc
		/// elements directly under Sheet are stepped over. Priority is applied only when non-empty,
		/// and sheets are marked unfilled and flagged with _bSheet.
		/// </summary>
		public int ReadSheet(NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			int result = 0;
			List<ManagedGeometry> sheetGeometry = new List<ManagedGeometry>();
			if (reader.Name == "Sheet")
			{
				string name = reader.GetAttribute("Name");
				string quantityText = reader.GetAttribute("Quantity");
				string xText = reader.GetAttribute("X");
				string yText = reader.GetAttribute("Y");
				string priorityText = reader.GetAttribute("Priority");
				reader.Read();
				List<ManagedGeometry> contours = new List<ManagedGeometry>();
				bool externalValid = true;
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					if (reader.Name == "External")
					{
						reader.Read();
						ManagedGeometry external = this.ReadContour(reader, name + "(External)", repairGeometry);
						if (external != null)
						{
							contours.Add(external);
						}
						else
						{
							externalValid = false;
						}
					}
					else if (reader.Name == "Internal")
					{
						reader.Read();
						ManagedGeometry internalContour = this.ReadContour(reader, name + "(Internal)", repairGeometry);
						if (internalContour != null)
						{
							contours.Add(internalContour);
						}
					}
					reader.Read();
				}
				if (externalValid && contours.Count > 0)
				{
					if (contours.Count == 1)
					{
						sheetGeometry.Add(contours[0]);
					}
					else
					{
						ManagedShape managedShape = new ManagedShape();
						foreach (ManagedGeometry contour in contours)
						{
							managedShape.AddMember(contour);
						}
						sheetGeometry.Add(managedShape);
					}
					ImportedGeometryInfo importedGeometryInfo = new ImportedGeometryInfo();
					importedGeometryInfo.LayeredSheet = new LayeredSheet(sheetGeometry[sheetGeometry.Count - 1]);
					importedGeometryInfo.LayeredSheet.Sheet.GeomID = SequenceCounter.Next();
					// Quantity, X and Y must be present and numeric, or parsing throws.
					importedGeometryInfo.LayeredSheet.Sheet.Quantity = int.Parse(quantityText, CultureInfo.InvariantCulture.NumberFormat);
					if (!string.IsNullOrEmpty(priorityText))
					{
						importedGeometryInfo.LayeredSheet.Sheet.Priority = int.Parse(priorityText, CultureInfo.InvariantCulture.NumberFormat);
					}
					importedGeometryInfo._bSheet = true;
					importedGeometryInfo.Name = (importedGeometryInfo.LayeredSheet.Sheet.Name = name);
					importedGeometryInfo.LayeredSheet.Sheet.Filled = false;
					double x = double.Parse(xText, CultureInfo.InvariantCulture.NumberFormat);
					double y = double.Parse(yText, CultureInfo.InvariantCulture.NumberFormat);
					importedGeometryInfo.LayeredSheet.ExtRefPoint = new AtlasManaged.Point(x, y);
					GeometryReference reference = new GeometryReference(name, importedGeometryInfo.LayeredSheet.Sheet.GeomID, x, y);
					this.sheetReferences.Add(importedGeometryInfo.LayeredSheet.Sheet.GeomID, reference);
					
					nestProblem.Sheets.Add(importedGeometryInfo);
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Stores the SecurityKey and Name attributes of NorriTecData in vendorSettings, then reads
		/// everything else through ReadJobData, which repeats the version check.
		/// </summary>
		private void ReadCadCamTechData(ref NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			string version = reader.GetAttribute("Version");
			if (string.IsNullOrEmpty(version))
			{
				version = "1.0";
			}
			if (!(version == "1.0"))
			{
				return;
			}
			string securityKey = reader.GetAttribute("SecurityKey");
			if (!string.IsNullOrEmpty(securityKey))
			{
				this.vendorSettings.Add("V_SecurityKey", securityKey);
			}
			string vendorName = reader.GetAttribute("Name");
			if (!string.IsNullOrEmpty(vendorName))
			{
				this.vendorSettings.Add("VName", vendorName);
			}
			this.ReadJobData(ref nestProblem, reader, repairGeometry);
		}

		/// <summary>
		/// Reads the same spacing, units, mirror and exit settings as ReadJobData but none of its
		/// other settings attributes, then forces startNesting, saveXmlOnExit and offerDxfSave to
		/// true. Sheets and clusters are parsed inline: sheets take no Priority, clusters take no
		/// Tilt or Priority, and Angle is required rather than falling back to globalRotation.
		/// </summary>
		private void ReadSheetCamData(ref NestProblem nestProblem, XmlReader reader, bool repairGeometry)
		{
			string version = reader.GetAttribute("Version");
			if (string.IsNullOrEmpty(version))
			{
				version = "1.0";
			}
			if (!(version == "1.0"))
			{
				return;
			}
			reader.Read();
			string unitsText = reader.GetAttribute("Units");
			string initialSpacingText = reader.GetAttribute("InitialSpacing");
			string minSpacingText = reader.GetAttribute("MinSpacing");
			string edgeSpacingText = reader.GetAttribute("EdgeSpacing");
			string disableMirrorText = reader.GetAttribute("DisableMirrorOption");
			string exitAfterBuyText = reader.GetAttribute("ExitAfterBuy");
			reader.Read();
			if (reader.Name == "Metadata")
			{
				this.metadataXml = reader.ReadInnerXml();
			}
			reader.Read();
			this.spacing = 1.0;
			double.TryParse(initialSpacingText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.spacing);
			this.units = unitsText;
			this.minSpacing = 1.0;
			double.TryParse(minSpacingText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.minSpacing);
			this.sheetEdgeSpacing = this.spacing;
			if (edgeSpacingText != null)
			{
				double.TryParse(edgeSpacingText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out this.sheetEdgeSpacing);
			}
			this.disableMirrorOption = false;
			bool.TryParse(disableMirrorText, out this.disableMirrorOption);
			this.exitAfterBuy = false;
			bool.TryParse(exitAfterBuyText, out this.exitAfterBuy);
			this.startNesting = true;
			this.saveXmlOnExit = true;
			this.offerDxfSave = true;
			List<ManagedGeometry> sheetGeometry = new List<ManagedGeometry>();
			int sheetCount = 0;
			// Same sheet parsing as ReadSheet, without Priority.
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				
				if (reader.Name == "Sheet")
				{
					string sheetName = reader.GetAttribute("Name");
					string sheetQuantityText = reader.GetAttribute("Quantity");
					string sheetXText = reader.GetAttribute("X");
					string sheetYText = reader.GetAttribute("Y");
					reader.Read();
					List<ManagedGeometry> sheetContours = new List<ManagedGeometry>();
					bool sheetExternalValid = true;
					while (reader.MoveToContent() == XmlNodeType.Element)
					{
						if (reader.Name == "External")
						{
							reader.Read();
							ManagedGeometry external = this.ReadContour(reader, sheetName + "(External)", repairGeometry);
							if (external != null)
							{
								sheetContours.Add(external);
							}
							else
							{
								sheetExternalValid = false;
							}
						}
						else if (reader.Name == "Internal")
						{
							reader.Read();
							ManagedGeometry internalContour = this.ReadContour(reader, sheetName + "(Internal)", repairGeometry);
							if (internalContour != null)
							{
								sheetContours.Add(internalContour);
							}
						}
						reader.Read();
					}
					if (sheetExternalValid && sheetContours.Count > 0)
					{
						if (sheetContours.Count == 1)
						{
							sheetGeometry.Add(sheetContours[0]);
						}
						else
						{
							ManagedShape managedShape = new ManagedShape();
							foreach (ManagedGeometry contour in sheetContours)
							{
								managedShape.AddMember(contour);
							}
							sheetGeometry.Add(managedShape);
						}

						ImportedGeometryInfo importedGeometryInfo = new ImportedGeometryInfo();
						importedGeometryInfo.LayeredSheet = new LayeredSheet(sheetGeometry[sheetGeometry.Count - 1]);
						importedGeometryInfo.LayeredSheet.Sheet.GeomID = SequenceCounter.Next();
						importedGeometryInfo.LayeredSheet.Sheet.Quantity = int.Parse(sheetQuantityText, CultureInfo.InvariantCulture.NumberFormat);
						importedGeometryInfo._bSheet = true;
						importedGeometryInfo.Name = (importedGeometryInfo.LayeredSheet.Sheet.Name = sheetName);
						importedGeometryInfo.LayeredSheet.Sheet.Filled = false;
						double x = double.Parse(sheetXText, CultureInfo.InvariantCulture.NumberFormat);
						double y = double.Parse(sheetYText, CultureInfo.InvariantCulture.NumberFormat);
						importedGeometryInfo.LayeredSheet.ExtRefPoint = new AtlasManaged.Point(x, y);
						GeometryReference sheetReference = new GeometryReference(sheetName, importedGeometryInfo.LayeredSheet.Sheet.GeomID, x, y);
						this.sheetReferences.Add(importedGeometryInfo.LayeredSheet.Sheet.GeomID, sheetReference);
						nestProblem.Sheets.Add(importedGeometryInfo);
						sheetCount++;
					}
				}
				reader.Read();
			}
			// Two nodes are skipped between the sheets and the first cluster, as in ReadClusters.
			reader.Read();
			reader.Read();
			List<ManagedGeometry> clusterGeometry = new List<ManagedGeometry>();
			int clusterCount = 0;
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				
				if (reader.Name == "Cluster")
				{
					string clusterName = reader.GetAttribute("Name");
					string clusterXText = reader.GetAttribute("X");
					string clusterYText = reader.GetAttribute("Y");
					string angleText = reader.GetAttribute("Angle");
					string angleSetting = reader.GetAttribute("AngleSetting");
					string canMirrorText = reader.GetAttribute("CanMirror");
					string clusterQuantityText = reader.GetAttribute("Quantity");
					reader.Read();
					List<ManagedGeometry> parts = new List<ManagedGeometry>();
					List<ManagedGeometry> markings = new List<ManagedGeometry>();
					while (reader.MoveToContent() == XmlNodeType.Element)
					{
						if (reader.Name == "Part")
						{
							string partName = reader.GetAttribute("Name");
							reader.Read();
							List<ManagedGeometry> partContours = new List<ManagedGeometry>();
							bool partExternalValid = true;
							while (reader.MoveToContent() == XmlNodeType.Element)
							{
								if (reader.Name == "External")
								{
									reader.Read();
									// Contours are labelled with the cluster name, not the Part's
									// Name, in import error messages.
									ManagedGeometry partExternal = this.ReadContour(reader, clusterName + "(External)", repairGeometry);
									if (partExternal != null)
									{
										partContours.Add(partExternal);
									}
									else
									{
										partExternalValid = false;
									}
								}
								else if (reader.Name == "Internal")
								{
									reader.Read();
									ManagedGeometry partInternal = this.ReadContour(reader, clusterName + "(Internal)", repairGeometry);
									if (partInternal != null)
									{
										partContours.Add(partInternal);
									}
								}                              
								else if (reader.Name == "Line")
								{
									ManagedLine managedLine = NorriTecXML.ReadLine(reader);
									managedLine.LineColour = ColourScheme.ColourScheme.GSPartOutline;
									markings.Add(managedLine);
								}
								else if (reader.Name == "Arc")
								{
									ManagedArc managedArc = NorriTecXML.ReadArc(reader);
									managedArc.LineColour = ColourScheme.ColourScheme.GSPartOutline;
									markings.Add(managedArc);
								}
								reader.Read();
							}
							if (partExternalValid && partContours.Count > 0)
							{
								if (partContours.Count == 1)
								{
									parts.Add(partContours[0]);
								}
								else
								{
									ManagedShape partShape = new ManagedShape();
									foreach (ManagedGeometry partContour in partContours)
									{
										partShape.AddMember(partContour);
									}
									parts.Add(partShape);
								}
							}
						}
						reader.Read();
					}
					if (parts.Count > 0)
					{
						parts.AddRange(markings);
						if (parts.Count == 1)
						{
							clusterGeometry.Add(parts[0]);
						}
						else
						{
							ManagedGroup group = ManagedGeometricAlgorithms.CreateManagedGroup(parts);
							clusterGeometry.Add(group);
						}
						ImportedGeometryInfo clusterInfo = new ImportedGeometryInfo();
						clusterInfo.LayeredGeometry = new LayeredGeometry(clusterGeometry[clusterGeometry.Count - 1]);
						clusterInfo.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
						clusterInfo.LayeredGeometry.NestGeometry.Quantity = int.Parse(clusterQuantityText, CultureInfo.InvariantCulture.NumberFormat);
						clusterInfo.LayeredGeometry.NestGeometry.Mirror = bool.Parse(canMirrorText);
						// Angle is required here, since double.Parse throws on a missing value;
						// 3.14159 radians gives 180.
						clusterInfo.LayeredGeometry.NestGeometry.AvailableAngles = Math.Round(360.0 * (double.Parse(angleText, CultureInfo.InvariantCulture.NumberFormat) / 6.2831853071795862));
						clusterInfo.Name = (clusterInfo.LayeredGeometry.NestGeometry.Name = clusterName);
						double clusterX = double.Parse(clusterXText, CultureInfo.InvariantCulture.NumberFormat);
						double clusterY = double.Parse(clusterYText, CultureInfo.InvariantCulture.NumberFormat);
						clusterInfo.LayeredGeometry.ExtRefPoint = new AtlasManaged.Point(clusterX, clusterY);
						if (angleSetting == "Absolute")
						{
							clusterInfo.LayeredGeometry.NestGeometry.FixedAngle = true;
						}
						GeometryReference clusterReference = new GeometryReference(clusterName, clusterInfo.LayeredGeometry.NestGeometry.GeomID, clusterX, clusterY);
						this.partReferences.Add(clusterInfo.LayeredGeometry.NestGeometry.GeomID, clusterReference);
						nestProblem.Parts.Add(clusterInfo);
						clusterCount++;
					}
				}
				reader.Read();
			}
		}

		/// <summary>
		/// Collects Line and Arc elements from the reader's position until a non-element node;
		/// other element names are stepped over.
		/// </summary>
		private ManagedGeometry ReadContour(XmlReader reader, string name, bool repairGeometry)
		{
			List<ManagedGeometry> segments = new List<ManagedGeometry>();
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				if (reader.Name == "Line")
				{
					ManagedLine managedLine = NorriTecXML.ReadLine(reader);
					segments.Add(managedLine);
				}
				else if (reader.Name == "Arc")
				{
					ManagedArc managedArc = NorriTecXML.ReadArc(reader);
					segments.Add(managedArc);
				}
				reader.Read();
			}
			// Every read started by LoadProblem passes true; false arises only when ReadSheet,
			// ReadSheets, ReadCluster or ReadClusters is called directly, and then the raw
			// segments are grouped as read.
			if (!repairGeometry)
			{
				return ManagedGeometricAlgorithms.CreateManagedGroup(segments);
			}
			// No segments returns null here; callers treat a null External as
			// invalid and drop the whole part or sheet, while a null Internal is just skipped.
			if (segments.Count > 0)
			{
				// Segments are set unfilled and put on a "geom" layer of a new scene, which
				// ExtractClosedShapes reads back through its visible layer geometry.
				CadScene cadScene = new CadScene();
				foreach (ManagedGeometry segment in segments)
				{
					segment.Filled = false;
					cadScene.AddToLayer("geom", segment, true);
				}
				List<LayeredGeometry> shapes = this.ExtractClosedShapes(cadScene);
				for (int i = shapes.Count - 1; i > -1; i--)
				{
					// Results with an area under 0.0001 are dropped so they do not count toward
					// the single-shape check below.
					if (shapes[i].NestGeometry.Area < 0.0001)
					{
						shapes.RemoveAt(i);
					}
				}
				// Exactly one closed shape is required. Zero or several shows an error unless
				// SuppressImportErrors is set, and the unrepaired segment group is returned
				// instead of null, so the caller still keeps the contour.
				if (shapes.Count != 1)
				{
					if (!this.SuppressImportErrors)
					{
						System.Windows.Forms.MessageBox.Show("Part Import Error - Name:" + name);
					}
					return ManagedGeometricAlgorithms.CreateManagedGroup(segments);
				}
				return shapes[0].NestGeometry;
			}
			return null;
		}

		/// <summary>
		/// Clears the scene's non-layered geometry, takes the visible layer geometry without text,
		/// and runs PartitionAndFixGeometry at rising tolerances, keeping the best split; the
		/// chosen closed pieces are filled, coloured white, added to the scene and returned.
		/// </summary>
		private List<LayeredGeometry> ExtractClosedShapes(CadScene scene)
		{
			scene.NonLayeredGeometry.Clear();
			List<LayeredGeometry> shapes = new List<LayeredGeometry>();
			List<ManagedGeometry> geometry = scene.GetVisibleLayerGeometry();
			// The index steps back after RemoveAt so the element that moved into slot i is checked
			// too.
			for (int i = 0; i < geometry.Count; i++)
			{
				if (geometry[i] is ManagedText)
				{
					geometry.RemoveAt(i);
					i--;
				}
			}
			double tolerance = 0.0;
			double bestArea = 0.0;
			int fewestLeftovers = 100000000;
			List<ManagedGeometry> bestClosed = new List<ManagedGeometry>();

			// Tolerance starts at 0 and rises in steps of a third of 0.1, up to 0.1.
			for (double maxTolerance = 0.1; tolerance <= maxTolerance; tolerance += maxTolerance / 3.0)
			{
				List<ManagedGeometry> closed = new List<ManagedGeometry>();
				List<ManagedGeometry> leftovers = new List<ManagedGeometry>();
				GeometryUtilities.PartitionAndFixGeometry(geometry, ref closed, ref leftovers, tolerance);
				double area = 0.0;
				foreach (ManagedGeometry item in closed)
				{
					area += item.Area;
				}
				// Fewer leftovers always wins, and zero leftovers stops the search; with equal
				// leftovers, more closed area wins. Example: tolerance 0 gives 2 leftovers and
				// area 40, the next step 2 leftovers and area 55, the next 0 leftovers, so that
				// last pass is kept and the loop ends.
				if (leftovers.Count < fewestLeftovers)
				{
					bestArea = area;
					fewestLeftovers = leftovers.Count;
					bestClosed.Clear();
					bestClosed.AddRange(closed);
					if (leftovers.Count == 0)
					{
						break;
					}
				}
				else if (leftovers.Count <= fewestLeftovers && area > bestArea)
				{
					bestArea = area;
					fewestLeftovers = leftovers.Count;
					bestClosed.Clear();
					bestClosed.AddRange(closed);
				}
			}
			foreach (ManagedGeometry shape in bestClosed)
			{
				// Results whose GetACDName is Line, Arc or Spline are not turned into shapes.
				if (!(shape.GetACDName() == "Line") && !(shape.GetACDName() == "Arc") && !(shape.GetACDName() == "Spline"))
				{
					shape.Filled = true;
					shape.LineColour = System.Drawing.Color.White;
					scene.AddShape(shape);
					shapes.Add(new LayeredGeometry(shape));
				}
			}
			return shapes;
		}

		/// <summary>
		/// Builds an arc from start point X1, Y1, centre CX, CY and Offset, the sweep in radians,
		/// whose sign arcDirection can flip; the radius is the start-to-centre distance and the end
		/// point is derived from it.
		/// </summary>
		private static ManagedArc ReadArc(XmlReader reader)
		{
			string startXText = reader.GetAttribute("X1");
			string startYText = reader.GetAttribute("Y1");
			string centreXText = reader.GetAttribute("CX");
			string centreYText = reader.GetAttribute("CY");
			string offsetText = reader.GetAttribute("Offset");
			double startX = double.Parse(startXText, CultureInfo.InvariantCulture.NumberFormat);
			double startY = double.Parse(startYText, CultureInfo.InvariantCulture.NumberFormat);
			double centreX = double.Parse(centreXText, CultureInfo.InvariantCulture.NumberFormat);
			double centreY = double.Parse(centreYText, CultureInfo.InvariantCulture.NumberFormat);
			double sweep = (double)NorriTecXML.arcDirection * double.Parse(offsetText, CultureInfo.InvariantCulture.NumberFormat);
			double dx = startX - centreX;
			double dy = startY - centreY;
			double radius = Math.Sqrt(dx * dx + dy * dy);
			double startAngle = Math.Atan2(dy, dx);
			// Atan2 returns values in (-π, π]; adding 2π moves the start angle into [0, 2π).
			if (startAngle < 0.0)
			{
				startAngle += 6.2831853071795862;
			}
			// A zero sweep becomes 1e-11, so the end point stays at the start and the direction
			// flag is true.
			if (sweep == 0.0)
			{
				sweep = 1E-11;
			}
			// Example: start (10, 0), centre (0, 0), Offset 1.5708 gives radius 10, start angle 0,
			// an end near (0, 10) and a true flag; with arcDirection -1 the end is near (0, -10)
			// and the flag is false. Only angles above 2π are wrapped, and Cos and Sin handle a
			// negative end angle unchanged.
			double endAngle = startAngle + sweep;
			if (endAngle > 6.2831853071795862)
			{
				endAngle -= 6.2831853071795862;
			}
			double endX = centreX + radius * Math.Cos(endAngle);
			double endY = centreY + radius * Math.Sin(endAngle);
			return new ManagedArc(startX, startY, endX, endY, centreX, centreY, radius, sweep > 0.0);
		}

		/// <summary>
		/// All four of X1, Y1, X2 and Y2 are required; double.Parse throws on a missing or
		/// non-numeric value.
		/// </summary>
		private static ManagedLine ReadLine(XmlReader reader)
		{
			string startXText = reader.GetAttribute("X1");
			string startYText = reader.GetAttribute("Y1");
			string endXText = reader.GetAttribute("X2");
			string endYText = reader.GetAttribute("Y2");
			double x = double.Parse(startXText, CultureInfo.InvariantCulture.NumberFormat);
			double y = double.Parse(startYText, CultureInfo.InvariantCulture.NumberFormat);
			double x2 = double.Parse(endXText, CultureInfo.InvariantCulture.NumberFormat);
			double y2 = double.Parse(endYText, CultureInfo.InvariantCulture.NumberFormat);
			return new ManagedLine(x, y, x2, y2);
		}
    }
}
