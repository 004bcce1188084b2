/*
 * Writes a job quote, its nest parameters and its multi-nesting options into one QuoteFab XML
 * element, signs it with an enveloped RSA XML signature, and reads such documents back only after
 * the signature checks out against an embedded public key. Saving runs CreateSignedQuoteXml, then
 * WriteNestResult and WriteMultiNesting (which calls WriteNestResult again for each nesting), then
 * SignXml. Loading runs LoadSignedQuoteXml, then VerifyXml, then ReadQuote, which picks one of
 * four readers by the root Version attribute; only the 1.3 reader goes on to ReadMultiNesting. The
 * readers move strictly forward with Read calls that must line up with the exact element order the
 * writer emits, so any change to that order on one side needs the same change on the other.
 * Loading also changes shared state: it calls SequenceCounter.RaiseTo for each geometry ID read,
 * and it may add materials, cutting processes and sheet sizes to MaterialsStore.MaterialsModel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using App.Editing;
using App.Grid;
using App.PartExport;
using AtlasManaged;
using CadLayerSelection;
using CnsPartRotation;
using Geometry;
using Resources;
using UnitsHelper;

namespace App.Resources
{
	using Nesting = AtlasManaged.Nesting;

	/// <summary>
	/// Every member is static. The only state kept between calls is the two key strings at the
	/// bottom of the class.
	/// </summary>
	internal sealed class QuoteFabXmlSerializer
	{
		/// <summary>
		/// Writes the whole quote as text into a StringBuilder, parses that text into an
		/// XmlDocument, and appends a signature to it. Saving has a side effect on the inputs:
		/// WriteNestResult trims the Results list of parameters.Problem and of each nesting's
		/// problem down to its last entry.
		/// </summary>
		public static XmlDocument CreateSignedQuoteXml(JobQuote quote, NestParameters parameters, NestOptions options)
		{
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			// Fragment conformance together with no XML declaration makes the text start directly
			// at the QuoteFab element. ReadQuote relies on this, because its first Read is
			// expected to land on that root element.
			xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;
			xmlWriterSettings.OmitXmlDeclaration = true;
			StringBuilder stringBuilder = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
			{
				xmlWriter.WriteStartElement("QuoteFab");
				// ReadQuote compares this string exactly, so "1.3" routes the file to
				// ReadVersion13. Any other text makes loading return the empty defaults without an
				// error.
				xmlWriter.WriteAttributeString("Version", "1.3");
				xmlWriter.WriteStartElement("Information");
				xmlWriter.WriteAttributeString("QuoteRef", quote.QuoteRef);
				xmlWriter.WriteAttributeString("ExtRef", quote.ExtRef);
				xmlWriter.WriteAttributeString("Customer", quote.Customer);
				xmlWriter.WriteAttributeString("Material", parameters.Material);
				xmlWriter.WriteAttributeString("Thickness", parameters.Thickness.ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteStartElement("Notes");
				// The notes are written as element text rather than as an attribute. The 1.2 and
				// 1.3 readers fetch them with ReadString after stepping into the Notes element.
				xmlWriter.WriteString(quote.Notes);
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("JobSettings");
				xmlWriter.WriteAttributeString("Rotation", parameters.Rotation.ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteAttributeString("Mirror", parameters.Mirror.ToString(CultureInfo.InvariantCulture));
				// Spacing, restock and sheet sizes are held in the current unit and written in
				// millimetres, which every reader converts back from.
				xmlWriter.WriteAttributeString("PartSpacing", UnitSystem.UnitValToMMVal(parameters.PartSpacing).ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteAttributeString("MinRestockDim", UnitSystem.UnitValToMMVal(parameters.MinRestockDim).ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteAttributeString("OffcutPreference", parameters.OffcutPreference.ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("Sheets");
				xmlWriter.WriteStartElement("Sheet");
				// Width is taken from SheetYDim and Length from SheetXDim. Every reader maps them
				// back the same way, Width to SheetYDim and Length to SheetXDim, so the axes
				// survive the round trip.
				xmlWriter.WriteAttributeString("Width", UnitSystem.UnitValToMMVal(parameters.SheetYDim).ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteAttributeString("Length", UnitSystem.UnitValToMMVal(parameters.SheetXDim).ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("Parts");
				// Each Part element gets its attributes first and then one geometry child.
				// ReadVersion13 reads all the attributes before it steps into the child and hands
				// it to ImportedGeometryInfo.ReadXml.
				foreach (Part part in quote.Parts)
				{
					xmlWriter.WriteStartElement("Part");
					// The AngleSetting is stored as its numeric value. For example, a setting
					// whose value is 90 is written as "90". ReadVersion13 parses it as a double
					// and casts it back through int to AngleSetting.
					xmlWriter.WriteAttributeString("Angle", ((int)part.Angle).ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("Mirror", part.Mirror.ToString(CultureInfo.InvariantCulture));
					if (part.MaterialThickness != null)
					{
						xmlWriter.WriteAttributeString("Material", part.MaterialThickness.Material);
						xmlWriter.WriteAttributeString("Thickness", part.MaterialThickness.Thickness.ToString(CultureInfo.InvariantCulture));
					}
					if (part.CuttingProcess != null)
					{
						xmlWriter.WriteAttributeString("CuttingProcess", part.CuttingProcess.Process);
					}
					else
					{
						// An empty CuttingProcess is how the file says "no process". On load, an
						// empty name skips the GetOrAddCuttingProcess call, so the part keeps
						// whatever process its constructor gave it.
						xmlWriter.WriteAttributeString("CuttingProcess", "");
					}
					// The cutting time is stored as total seconds, so a time of 1 minute 30
					// seconds is written as "90". The reader rebuilds it with
					// TimeSpan.FromSeconds, and a missing attribute reads as zero.
					xmlWriter.WriteAttributeString("CuttingTime", part.CuttingTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
					part.ImportedGeometry.WriteXml(xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("Shapes");
				// Shapes are Part objects as well. Their element adds Scale, DxfFilePath and
				// ResponsibleForInnersScrap, and the 1.3 reader reads all three from the same
				// element.
				foreach (Part shape in quote.Shapes)
				{
					xmlWriter.WriteStartElement("Shape");
					xmlWriter.WriteAttributeString("Scale", shape.Scale.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("Angle", ((int)shape.Angle).ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("Mirror", shape.Mirror.ToString(CultureInfo.InvariantCulture));
					if (shape.MaterialThickness != null)
					{
						xmlWriter.WriteAttributeString("Material", shape.MaterialThickness.Material);
						xmlWriter.WriteAttributeString("Thickness", shape.MaterialThickness.Thickness.ToString(CultureInfo.InvariantCulture));
					}
					if (shape.CuttingProcess != null)
					{
						xmlWriter.WriteAttributeString("CuttingProcess", shape.CuttingProcess.Process);
					}
					else
					{
						xmlWriter.WriteAttributeString("CuttingProcess", "");
					}
					xmlWriter.WriteAttributeString("CuttingTime", shape.CuttingTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteAttributeString("DxfFilePath", shape.DxfFilePath);
					xmlWriter.WriteAttributeString("ResponsibleForInnersScrap", shape.ResponsibleForInnersScrap.ToString(CultureInfo.InvariantCulture));
					shape.ImportedGeometry.WriteXml(xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
				// This is the single-nest result for the main parameters. It sits after Shapes and
				// before the multi-nesting block, which is exactly where ReadVersion13 expects to
				// find it.
				QuoteFabXmlSerializer.WriteNestResult(parameters.Problem, xmlWriter);
				// The multi-nesting block is the last child the writer adds. SignXml later appends
				// the Signature element after it, and the readers never read that far.
				QuoteFabXmlSerializer.WriteMultiNesting(options, xmlWriter);
				xmlWriter.WriteEndElement();
			}
			XmlDocument xmlDocument = new XmlDocument
			{
				PreserveWhitespace = true
			};
			// Parsing the text again gives SignedXml a DOM to work on. The signature is computed
			// over this loaded document, not over the StringBuilder text.
			xmlDocument.LoadXml(stringBuilder.ToString());
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			// The private key XML is kept in the static field only long enough to import it, and
			// the field is set back to empty on the next line.
			QuoteFabXmlSerializer.privateKeyXml = "<RSAKeyValue>YOUR_RSA_PRIVATE_KEY_XML</RSAKeyValue>";
			rsa.FromXmlString(QuoteFabXmlSerializer.privateKeyXml);
			QuoteFabXmlSerializer.privateKeyXml = string.Empty;
			QuoteFabXmlSerializer.SignXml(xmlDocument, rsa);
			// Clear releases the resources held by the provider once the signature has been
			// appended to the document.
			rsa.Clear();
			return xmlDocument;
		}

		/// <summary>
		/// Writes the options and then one QuoteFab_Nesting element per entry in options.Nestings,
		/// each with its own QuoteFab_NestResult child. The reader looks up attributes by name, so
		/// their order inside an element does not matter, but the order of child elements does.
		/// </summary>
		private static void WriteMultiNesting(NestOptions options, XmlWriter writer)
		{
			writer.WriteStartElement("QuoteFab_MultiNesting");
			writer.WriteAttributeString("Version", "1.0");
			writer.WriteAttributeString("NestAsSeperateParts", options.NestAsSeperateParts.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("SecondsPerNest", options.SecondsPerNest.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("KeepDxfsTogether", options.KeepDxfsTogether.ToString(CultureInfo.InvariantCulture));
			// The enum is written by name, not by number. ReadMultiNesting parses it back with
			// Enum.Parse, which throws if the name no longer exists in ScrapAssignmentScheme.
			writer.WriteAttributeString("ScrapAssignmentScheme", options.ScrapAssignmentScheme.ToString());
			writer.WriteAttributeString("NonRectPenaltyControlVariable", options.NonRectPenaltyControlVariable.ToString(CultureInfo.InvariantCulture));
			using (List<Nesting>.Enumerator enumerator = options.Nestings.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Nesting nesting = enumerator.Current;
					writer.WriteStartElement("QuoteFab_Nesting");
					writer.WriteAttributeString("Version", "1.0");
					writer.WriteAttributeString("Name", nesting.Name);
					if (nesting.BestSheetSize != null)
					{
						// The sheet size is written as "<xDim>x<yDim>", for example "2500x1250".
						// On load, all whitespace is stripped from this text and from each
						// available sheet's Description before comparing, so a description of
						// "2500 x 1250" would match.
						writer.WriteAttributeString("SheetSize", nesting.BestSheetSize.xDim.ToString(CultureInfo.InvariantCulture) + "x" + nesting.BestSheetSize.yDim.ToString(CultureInfo.InvariantCulture));
					}
					else
					{
						writer.WriteAttributeString("SheetSize", "");
					}
					// Unlike the JobSettings values, the spacing is written here without
					// converting to millimetres. ReadMultiNesting assigns it back just as it was
					// written.
					writer.WriteAttributeString("MinSpacing", nesting.PartSpacing.ToString(CultureInfo.InvariantCulture));
					// MinRestockDimension comes from the best sheet if there is one, otherwise
					// from the first candidate sheet. When neither exists the attribute is left
					// out, and the loader leaves the sheet sizes' values as they are.
					if (nesting.BestSheetSize != null)
					{
						writer.WriteAttributeString("MinRestockDimension", nesting.BestSheetSize.MinRestockDimension.ToString(CultureInfo.InvariantCulture));
					}
					else if (nesting.SheetSizesToNestOnto.Count > 0)
					{
						writer.WriteAttributeString("MinRestockDimension", nesting.SheetSizesToNestOnto[0].MinRestockDimension.ToString(CultureInfo.InvariantCulture));
					}
					writer.WriteAttributeString("NestingComplete", nesting.NestComplete.ToString(CultureInfo.InvariantCulture));
					// NestEfficiency and TotalSheetArea are already strings. They are written and
					// read back as plain text, with no parsing on either side.
					writer.WriteAttributeString("NestEfficiency", nesting.NestEfficiency);
					writer.WriteAttributeString("PartsNested", nesting.PartsNested.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("SheetsUsed", nesting.SheetsUsed.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("TotalSheetArea", nesting.TotalSheetArea);
					if (nesting.CuttingProcess != null)
					{
						writer.WriteAttributeString("CuttingProcess", nesting.CuttingProcess.Process);
					}
					else
					{
						writer.WriteAttributeString("CuttingProcess", "");
					}
					writer.WriteAttributeString("CuttingTime", nesting.CutTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("OffcutPreference", nesting.OffcutPreference.ToString(CultureInfo.InvariantCulture));
					// The nest problem is written from nesting.Nest. On load, the matching Nest
					// may be null, in which case the problem is read and thrown away.
					QuoteFabXmlSerializer.WriteNestResult(nesting.Nest.NestProblem, writer);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Changes the problem it is given: only the newest result is kept. With four results,
		/// RemoveRange(0, 3) leaves just the last one, and with zero or one result nothing is
		/// removed. The problem is then written inside a versioned QuoteFab_NestResult wrapper.
		/// </summary>
		private static void WriteNestResult(NestProblem problem, XmlWriter writer)
		{
			if (problem.Results.Count > 1)
			{
				problem.Results.RemoveRange(0, problem.Results.Count - 1);
			}
			writer.WriteStartElement("QuoteFab_NestResult");
			writer.WriteAttributeString("Version", "1.0");
			problem.WriteProblem(writer, true);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Creates an enveloped signature that covers the whole document and adds it as the last
		/// child of the root element.
		/// </summary>
		private static void SignXml(XmlDocument document, RSA key)
		{
			if (document == null)
			{
				throw new ArgumentException("xmlDoc");
			}
			if (key == null)
			{
				throw new ArgumentException("Key");
			}
			SignedXml signedXml = new SignedXml(document)
			{
				SigningKey = key
			};
			Reference reference = new Reference();
			// An empty Uri makes the reference cover the entire document that contains the
			// signature.
			reference.Uri = "";
			// The enveloped transform leaves the Signature element itself out of the digest. That
			// is what lets the signature sit inside the very element it signs.
			XmlDsigEnvelopedSignatureTransform transform = new XmlDsigEnvelopedSignatureTransform();
			reference.AddTransform(transform);
			signedXml.AddReference(reference);
			signedXml.ComputeSignature();
			XmlElement xml = signedXml.GetXml();
			// ImportNode with a deep copy brings the generated Signature element and all its
			// children into this document before it is appended.
			document.DocumentElement.AppendChild(document.ImportNode(xml, true));
		}

		/// <summary>
		/// Checks the signature before reading anything. A signature that does not match throws
		/// ApplicationException. A document with no Signature element, or with more than one,
		/// throws CryptographicException from VerifyXml instead. The three out objects are always
		/// created fresh, so nothing from earlier loads carries over.
		/// </summary>
		public static void LoadSignedQuoteXml(XmlDocument document, Func<Nesting, INestingJob> createJob, out JobQuote quote, out NestParameters parameters, out NestOptions options)
		{
			quote = new JobQuote();
			parameters = new NestParameters();
			options = new NestOptions();
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			// Loading depends only on PublicKeyXml. The private key is never needed to read a
			// file.
			rsa.FromXmlString(QuoteFabXmlSerializer.PublicKeyXml);
			bool signatureValid = QuoteFabXmlSerializer.VerifyXml(document, rsa);
			rsa.Clear();
			if (!signatureValid)
			{
				throw new ApplicationException("The file could not be loaded, invalidate file signature");
			}
			// The verified document is serialized back to text and read with a forward-only
			// reader. Setting XmlResolver to null stops the reader from fetching any external
			// entities or DTDs.
			using (XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(document.OuterXml)) { XmlResolver = null })
			{
				QuoteFabXmlSerializer.ReadQuote(xmlTextReader, quote, parameters, options, createJob);
			}
		}

		/// <summary>
		/// The first Read lands on the root element. Its Version attribute picks the reader to use.
		/// An unknown or missing version returns at once, leaving the quote, parameters and options
		/// empty. Only version 1.3 uses createJob.
		/// </summary>
		private static void ReadQuote(XmlTextReader reader, JobQuote quote, NestParameters parameters, NestOptions options, Func<Nesting, INestingJob> createJob)
		{
			reader.Read();
			string version = reader.GetAttribute("Version");
			if (!(version == "1.0"))
			{
				if (!(version == "1.1"))
				{
					if (!(version == "1.2"))
					{
						if (!(version == "1.3"))
						{
							return;
						}
						QuoteFabXmlSerializer.ReadVersion13(reader, quote, parameters, options, createJob);
						return;
					}
					else
					{
						QuoteFabXmlSerializer.ReadVersion12(reader, quote, parameters, options);
					}
				}
				else
				{
					QuoteFabXmlSerializer.ReadVersion11(reader, quote, parameters, options);
				}
				return;
			}
			QuoteFabXmlSerializer.ReadVersion10(reader, quote, parameters, options);
		}

		/// <summary>
		/// The 1.0 layout has no Information element, so the first Read here moves straight from
		/// the root to JobSettings. This version also has no per-part settings: one Rotation and
		/// one Mirror from JobSettings are applied to every part and shape.
		/// </summary>
		private static void ReadVersion10(XmlReader reader, JobQuote quote, NestParameters parameters, NestOptions options)
		{
			reader.Read();
			string rotationText = reader.GetAttribute("Rotation");
			double rotation = 90.0;
			// When Rotation or Mirror is missing or does not parse, parameters.Rotation or
			// parameters.Mirror keeps its existing value.
			if (double.TryParse(rotationText, out rotation))
			{
				parameters.Rotation = rotation;
			}
			string mirrorText = reader.GetAttribute("Mirror");
			bool mirror = false;
			if (bool.TryParse(mirrorText, out mirror))
			{
				parameters.Mirror = mirror;
			}
			string spacingText = reader.GetAttribute("PartSpacing");
			double partSpacing = 3.0;
			double.TryParse(spacingText, out partSpacing);
			parameters.PartSpacing = UnitSystem.MMValToUnitVal(partSpacing);
			string restockText = reader.GetAttribute("MinRestockDim");
			double minRestockDim = 2000.0;
			double.TryParse(restockText, out minRestockDim);
			parameters.MinRestockDim = UnitSystem.MMValToUnitVal(minRestockDim);
			reader.Read();
			// A self-closing Sheets element has no children and no end tag, so the code must not
			// step inside it. After the loop, the Read that follows moves past the end tag, or
			// past the empty element, onto Parts.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				// Each Sheet element overwrites SheetXDim and SheetYDim. If there are several
				// sheets, the last one wins; the writer only ever emits one.
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					string widthText = reader.GetAttribute("Width");
					double width = 1000.0;
					double.TryParse(widthText, out width);
					parameters.SheetYDim = UnitSystem.MMValToUnitVal(width);
					string lengthText = reader.GetAttribute("Length");
					double length = 1000.0;
					double.TryParse(lengthText, out length);
					parameters.SheetXDim = UnitSystem.MMValToUnitVal(length);
					reader.Read();
				}
			}
			reader.Read();
			List<ImportedGeometryInfo> partInfos = new List<ImportedGeometryInfo>();
			List<ImportedGeometryInfo> shapeInfos = new List<ImportedGeometryInfo>();
			// In this version, part geometry sits directly inside Parts with no wrapper element.
			// ImportedGeometryInfo.ReadXml is called with the reader on each child and moves the
			// reader forward itself.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
					partInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(partInfo.LayeredGeometry.NestGeometry.GeomID);
					partInfos.Add(partInfo);
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					ImportedGeometryInfo shapeInfo = new ImportedGeometryInfo();
					shapeInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(shapeInfo.LayeredGeometry.NestGeometry.GeomID);
					shapeInfos.Add(shapeInfo);
				}
			}
			// Parts and shapes are built only after both lists have been read. Each one uses the
			// geometry's Name and Quantity and an empty material and thickness. The third
			// constructor argument is false for parts and true for shapes.
			using (List<ImportedGeometryInfo>.Enumerator enumerator = partInfos.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ImportedGeometryInfo partInfo = enumerator.Current;
					Part part = new Part(partInfo, partInfo.Name, false, partInfo.LayeredGeometry.NestGeometry.Quantity, "", "", "", "");
					part.Mirror = mirror;
					// The file-wide rotation is truncated to an int and cast to AngleSetting. For
					// example, a rotation of 90.0 becomes the AngleSetting whose value is 90.
					part.Angle = (AngleSetting)((int)rotation);
					quote.Parts.Add(part);
				}
			}
			using (List<ImportedGeometryInfo>.Enumerator enumerator = shapeInfos.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ImportedGeometryInfo shapeInfo = enumerator.Current;
					Part shape = new Part(shapeInfo, shapeInfo.Name, true, shapeInfo.LayeredGeometry.NestGeometry.Quantity, "", "", "", "");
					shape.Mirror = mirror;
					shape.Angle = (AngleSetting)((int)rotation);
					quote.Shapes.Add(shape);
				}
			}
			reader.Read();
			parameters.Problem = QuoteFabXmlSerializer.ReadNestProblem(reader);
		}

		private static NestProblem ReadNestProblem(XmlReader reader)
		{
			NestProblem nestProblem = new NestProblem();
			((System.Xml.Serialization.IXmlSerializable)nestProblem).ReadXml(reader);
			return nestProblem;
		}

		/// <summary>
		/// Same layout as 1.0, with two differences: numbers are parsed with the invariant culture
		/// and may contain thousands separators, and each shape has a wrapper element carrying a
		/// Scale attribute.
		/// </summary>
		private static void ReadVersion11(XmlReader reader, JobQuote quote, NestParameters parameters, NestOptions options)
		{
			reader.Read();
			string rotationText = reader.GetAttribute("Rotation");
			double rotation = 90.0;
			if (double.TryParse(rotationText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out rotation))
			{
				parameters.Rotation = rotation;
			}
			string mirrorText = reader.GetAttribute("Mirror");
			bool mirror = false;
			if (bool.TryParse(mirrorText, out mirror))
			{
				parameters.Mirror = mirror;
			}
			string spacingText = reader.GetAttribute("PartSpacing");
			double partSpacing = 3.0;
			double.TryParse(spacingText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out partSpacing);
			parameters.PartSpacing = UnitSystem.MMValToUnitVal(partSpacing);
			string restockText = reader.GetAttribute("MinRestockDim");
			double minRestockDim = 2000.0;
			double.TryParse(restockText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minRestockDim);
			parameters.MinRestockDim = UnitSystem.MMValToUnitVal(minRestockDim);
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					string widthText = reader.GetAttribute("Width");
					double width = 1000.0;
					double.TryParse(widthText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out width);
					parameters.SheetYDim = UnitSystem.MMValToUnitVal(width);
					string lengthText = reader.GetAttribute("Length");
					double length = 1000.0;
					double.TryParse(lengthText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out length);
					parameters.SheetXDim = UnitSystem.MMValToUnitVal(length);
					reader.Read();
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				// Parts are built as soon as each one is read. They still have no wrapper, so
				// ReadXml starts directly on the geometry element.
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
					partInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(partInfo.LayeredGeometry.NestGeometry.GeomID);
					Part part = new Part(partInfo, partInfo.Name, false, partInfo.LayeredGeometry.NestGeometry.Quantity, "", "", "", "");
					part.Mirror = mirror;
					part.Angle = (AngleSetting)((int)rotation);
					quote.Parts.Add(part);
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					// Scale must be present and must parse, because double.Parse throws otherwise.
					// The Read after it steps from the wrapper element onto the geometry inside
					// it.
					double scale = double.Parse(reader.GetAttribute("Scale"), CultureInfo.InvariantCulture);
					reader.Read();
					ImportedGeometryInfo shapeInfo = new ImportedGeometryInfo();
					shapeInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(shapeInfo.LayeredGeometry.NestGeometry.GeomID);
					Part shape = new Part(shapeInfo, shapeInfo.Name, true, shapeInfo.LayeredGeometry.NestGeometry.Quantity, "", "", "", "");
					// The scale is applied with SetScaleSilently right after the shape is
					// constructed, before its mirror and angle are set.
					shape.SetScaleSilently(scale);
					shape.Mirror = mirror;
					shape.Angle = (AngleSetting)((int)rotation);
					quote.Shapes.Add(shape);
				}
			}
			reader.Read();
			parameters.Problem = QuoteFabXmlSerializer.ReadNestProblem(reader);
		}

		/// <summary>
		/// Adds the Information element in front of JobSettings. Its Material and Thickness apply
		/// to every part and shape. Parts still have no wrapper element, while shapes have one.
		/// </summary>
		private static void ReadVersion12(XmlReader reader, JobQuote quote, NestParameters parameters, NestOptions options)
		{
			reader.Read();
			string quoteRef = reader.GetAttribute("QuoteRef");
			string extRef = reader.GetAttribute("ExtRef");
			string customer = reader.GetAttribute("Customer");
			string material = reader.GetAttribute("Material");
			string thickness = reader.GetAttribute("Thickness");
			// Steps into Notes and reads its text with ReadString. The Read after that moves the
			// reader on so the next Read reaches JobSettings.
			reader.Read();
			string notes = reader.ReadString();
			reader.Read();
			quote.QuoteRef = quoteRef;
			quote.ExtRef = extRef;
			quote.Customer = customer;
			parameters.Material = material;
			parameters.Thickness = thickness;
			quote.Notes = notes;
			reader.Read();
			string rotationText = reader.GetAttribute("Rotation");
			double rotation = 90.0;
			if (double.TryParse(rotationText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out rotation))
			{
				parameters.Rotation = rotation;
			}
			string mirrorText = reader.GetAttribute("Mirror");
			bool mirror = false;
			if (bool.TryParse(mirrorText, out mirror))
			{
				parameters.Mirror = mirror;
			}
			string spacingText = reader.GetAttribute("PartSpacing");
			double partSpacing = 3.0;
			double.TryParse(spacingText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out partSpacing);
			parameters.PartSpacing = UnitSystem.MMValToUnitVal(partSpacing);
			string restockText = reader.GetAttribute("MinRestockDim");
			double minRestockDim = 2000.0;
			double.TryParse(restockText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minRestockDim);
			parameters.MinRestockDim = UnitSystem.MMValToUnitVal(minRestockDim);
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					string widthText = reader.GetAttribute("Width");
					double width = 1000.0;
					double.TryParse(widthText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out width);
					parameters.SheetYDim = UnitSystem.MMValToUnitVal(width);
					string lengthText = reader.GetAttribute("Length");
					double length = 1000.0;
					double.TryParse(lengthText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out length);
					parameters.SheetXDim = UnitSystem.MMValToUnitVal(length);
					reader.Read();
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
					partInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(partInfo.LayeredGeometry.NestGeometry.GeomID);
					// The file-wide material and thickness from Information are passed to every
					// part.
					Part part = new Part(partInfo, partInfo.Name, false, partInfo.LayeredGeometry.NestGeometry.Quantity, material, thickness, "", "");
					part.Mirror = mirror;
					part.Angle = (AngleSetting)((int)rotation);
					quote.Parts.Add(part);
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					double scale = double.Parse(reader.GetAttribute("Scale"), CultureInfo.InvariantCulture);
					reader.Read();
					ImportedGeometryInfo shapeInfo = new ImportedGeometryInfo();
					shapeInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(shapeInfo.LayeredGeometry.NestGeometry.GeomID);
					Part shape = new Part(shapeInfo, shapeInfo.Name, true, shapeInfo.LayeredGeometry.NestGeometry.Quantity, material, thickness, "", "");
					shape.SetScaleSilently(scale);
					shape.Mirror = mirror;
					shape.Angle = (AngleSetting)((int)rotation);
					quote.Shapes.Add(shape);
					// This extra Read moves past the end tag of the Shape wrapper. Without it,
					// MoveToContent would stop on that end tag and the loop would end early.
					reader.Read();
				}
			}
			reader.Read();
			parameters.Problem = QuoteFabXmlSerializer.ReadNestProblem(reader);
		}

		/// <summary>
		/// The current format. Angle, Mirror, material, thickness, cutting process and cutting time
		/// are read per part and per shape, and the multi-nesting block follows the main nest
		/// problem.
		/// </summary>
		private static void ReadVersion13(XmlReader reader, JobQuote quote, NestParameters parameters, NestOptions options, Func<Nesting, INestingJob> createJob)
		{
			reader.Read();
			string quoteRef = reader.GetAttribute("QuoteRef");
			string extRef = reader.GetAttribute("ExtRef");
			string customer = reader.GetAttribute("Customer");
			string material = reader.GetAttribute("Material");
			string thickness = reader.GetAttribute("Thickness");
			reader.Read();
			string notes = reader.ReadString();
			reader.Read();
			quote.QuoteRef = quoteRef;
			quote.ExtRef = extRef;
			quote.Customer = customer;
			parameters.Material = material;
			parameters.Thickness = thickness;
			quote.Notes = notes;
			reader.Read();
			string rotationText = reader.GetAttribute("Rotation");
			double rotation = 90.0;
			if (double.TryParse(rotationText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out rotation))
			{
				parameters.Rotation = rotation;
			}
			string mirrorText = reader.GetAttribute("Mirror");
			bool mirror = false;
			if (bool.TryParse(mirrorText, out mirror))
			{
				parameters.Mirror = mirror;
			}
			string spacingText = reader.GetAttribute("PartSpacing");
			double partSpacing = 3.0;
			double.TryParse(spacingText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out partSpacing);
			parameters.PartSpacing = UnitSystem.MMValToUnitVal(partSpacing);
			string restockText = reader.GetAttribute("MinRestockDim");
			double minRestockDim = 2000.0;
			double.TryParse(restockText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minRestockDim);
			parameters.MinRestockDim = UnitSystem.MMValToUnitVal(minRestockDim);
			// A missing or empty OffcutPreference gives StraightLine. Otherwise the name is parsed
			// with Enum.TryParse.
			string offcutText = reader.GetAttribute("OffcutPreference");
			OffcutPreference offcutPreference = OffcutPreference.StraightLine;
			if (!string.IsNullOrEmpty(offcutText))
			{
				Enum.TryParse<OffcutPreference>(offcutText, out offcutPreference);
			}
			parameters.OffcutPreference = offcutPreference;
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					string widthText = reader.GetAttribute("Width");
					double width = 1000.0;
					double.TryParse(widthText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out width);
					parameters.SheetYDim = UnitSystem.MMValToUnitVal(width);
					string lengthText = reader.GetAttribute("Length");
					double length = 1000.0;
					double.TryParse(lengthText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out length);
					parameters.SheetXDim = UnitSystem.MMValToUnitVal(length);
					reader.Read();
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					// Angle and Mirror are required on every Part element: double.Parse and
					// bool.Parse throw when the attribute is missing. A missing Material becomes
					// "" and a missing CuttingTime means zero seconds.
					double partAngle = double.Parse(reader.GetAttribute("Angle"), CultureInfo.InvariantCulture);
					bool partMirror = bool.Parse(reader.GetAttribute("Mirror"));
					string partMaterial = reader.GetAttribute("Material");
					if (partMaterial == null)
					{
						partMaterial = "";
					}
					string partThickness = reader.GetAttribute("Thickness");
					string processName = reader.GetAttribute("CuttingProcess");
					if (processName == null)
					{
						processName = "";
					}
					string cuttingTimeText = reader.GetAttribute("CuttingTime");
					double cuttingSeconds = 0.0;
					if (cuttingTimeText != null)
					{
						cuttingSeconds = double.Parse(cuttingTimeText, CultureInfo.InvariantCulture);
					}
					// Steps from the Part element into its geometry child. All of the part's
					// attributes must be read before this point, because GetAttribute only works
					// while the reader is on the element.
					reader.Read();
					ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
					partInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(partInfo.LayeredGeometry.NestGeometry.GeomID);
					Part part = new Part(partInfo, partInfo.Name, false, partInfo.LayeredGeometry.NestGeometry.Quantity, partMaterial, partThickness, "", "");
					part.Angle = (AngleSetting)((int)partAngle);
					part.Mirror = partMirror;
					// Registers the material and thickness pair in the shared materials model. The
					// process lookup that follows uses the material and thickness that the built
					// part reports.
					MaterialsStore.MaterialsModel.GetOrAddMaterialThickness(partMaterial, partThickness);
					if (processName != "")
					{
						part.CuttingProcess = MaterialsStore.MaterialsModel.GetOrAddCuttingProcess(part.MaterialThickness.Material, part.MaterialThickness.Thickness, processName);
					}
					part.CuttingTime = TimeSpan.FromSeconds(cuttingSeconds);
					quote.Parts.Add(part);
					// Moves past the end tag of the Part element so that MoveToContent lands on
					// the next Part or on the closing Parts tag.
					reader.Read();
				}
			}
			reader.Read();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					double scale = double.Parse(reader.GetAttribute("Scale"), CultureInfo.InvariantCulture);
					double shapeAngle = double.Parse(reader.GetAttribute("Angle"), CultureInfo.InvariantCulture);
					bool shapeMirror = bool.Parse(reader.GetAttribute("Mirror"));
					string shapeMaterial = reader.GetAttribute("Material");
					if (shapeMaterial == null)
					{
						shapeMaterial = "";
					}
					string shapeThickness = reader.GetAttribute("Thickness");
					string shapeProcessName = reader.GetAttribute("CuttingProcess");
					if (shapeProcessName == null)
					{
						shapeProcessName = "";
					}
					string shapeCuttingTimeText = reader.GetAttribute("CuttingTime");
					double shapeCuttingSeconds = 0.0;
					if (shapeCuttingTimeText != null)
					{
						shapeCuttingSeconds = double.Parse(shapeCuttingTimeText, CultureInfo.InvariantCulture);
					}
					// ResponsibleForInnersScrap is true when the attribute is missing. DxfFilePath
					// is passed on as read, which is null when the attribute is absent.
					bool responsibleForInnersScrap = true;
					string responsibleText = reader.GetAttribute("ResponsibleForInnersScrap");
					if (responsibleText != null)
					{
						responsibleForInnersScrap = bool.Parse(responsibleText);
					}
					string dxfFilePath = reader.GetAttribute("DxfFilePath");
					reader.Read();
					ImportedGeometryInfo shapeInfo = new ImportedGeometryInfo();
					shapeInfo.ReadXml(reader);
					SequenceCounter.RaiseTo(shapeInfo.LayeredGeometry.NestGeometry.GeomID);
					Part shape = new Part(shapeInfo, shapeInfo.Name, true, shapeInfo.LayeredGeometry.NestGeometry.Quantity, shapeMaterial, shapeThickness, dxfFilePath, "");
					shape.SetScaleSilently(scale);
					shape.Angle = (AngleSetting)((int)shapeAngle);
					shape.Mirror = shapeMirror;
					shape.ResponsibleForInnersScrap = responsibleForInnersScrap;
					MaterialsStore.MaterialsModel.GetOrAddMaterialThickness(shapeMaterial, shapeThickness);
					if (shapeProcessName != "")
					{
						shape.CuttingProcess = MaterialsStore.MaterialsModel.GetOrAddCuttingProcess(shape.MaterialThickness.Material, shape.MaterialThickness.Thickness, shapeProcessName);
					}
					shape.CuttingTime = TimeSpan.FromSeconds(shapeCuttingSeconds);
					quote.Shapes.Add(shape);
					reader.Read();
				}
			}
			reader.Read();
			// The main nest problem must be read before the multi-nesting block, because that is
			// the order CreateSignedQuoteXml writes them in.
			parameters.Problem = QuoteFabXmlSerializer.ReadNestProblem(reader);
			QuoteFabXmlSerializer.ReadMultiNesting(reader, options, quote, createJob);
		}

		/// <summary>
		/// Rebuilds the nestings from the loaded shapes and sheets, then copies each saved
		/// QuoteFab_Nesting onto the built nesting with the same name and adds it to
		/// options.Nestings. Nestings that are built but not found in the file are not added.
		/// </summary>
		private static void ReadMultiNesting(XmlReader reader, NestOptions options, JobQuote quote, Func<Nesting, INestingJob> createJob)
		{
			reader.Read();
			string nestSeparateText = reader.GetAttribute("NestAsSeperateParts");
			string secondsText = reader.GetAttribute("SecondsPerNest");
			reader.GetAttribute("Version");
			string keepTogetherText = reader.GetAttribute("KeepDxfsTogether");
			string schemeText = reader.GetAttribute("ScrapAssignmentScheme");
			string penaltyText = reader.GetAttribute("NonRectPenaltyControlVariable");
			// ScrapAssignmentScheme, NonRectPenaltyControlVariable and KeepDxfsTogether are
			// optional and default to AreaProportion, 1.0 and false. NestAsSeperateParts and
			// SecondsPerNest are required and throw if they are missing or malformed.
			if (string.IsNullOrEmpty(schemeText))
			{
				options.ScrapAssignmentScheme = ScrapAssignmentScheme.AreaProportion;
			}
			else
			{
				options.ScrapAssignmentScheme = (ScrapAssignmentScheme)Enum.Parse(typeof(ScrapAssignmentScheme), schemeText);
			}
			if (string.IsNullOrEmpty(penaltyText))
			{
				options.NonRectPenaltyControlVariable = 1.0;
			}
			else
			{
				options.NonRectPenaltyControlVariable = double.Parse(penaltyText, CultureInfo.InvariantCulture);
			}
			if (string.IsNullOrEmpty(keepTogetherText))
			{
				options.KeepDxfsTogether = false;
			}
			else
			{
				options.KeepDxfsTogether = bool.Parse(keepTogetherText);
			}
			options.NestAsSeperateParts = bool.Parse(nestSeparateText);
			options.SecondsPerNest = double.Parse(secondsText, CultureInfo.InvariantCulture);
			// The last argument is the inverse of NestAsSeperateParts. The saved nestings are only
			// matched against what BuildNestings returns here, so the shapes and sheets must
			// already be loaded before this call.
			List<Nesting> nestings = Nesting.BuildNestings(new List<Nesting>(), quote.Shapes, quote.Sheets, createJob, !options.NestAsSeperateParts);
			// A self-closing container holds no nestings; otherwise Read steps onto the first.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element)
				{
					// First throws InvalidOperationException if none of the rebuilt nestings has
					// the saved Name.
					Nesting nesting = nestings.First((Nesting candidate) => candidate.Name == reader.GetAttribute("Name"));
					string sheetSizeText = reader.GetAttribute("SheetSize");
					nesting.PartSpacing = double.Parse(reader.GetAttribute("MinSpacing"), CultureInfo.InvariantCulture);
					// An empty SheetSize skips the match, so the nesting keeps the BestSheetSize
					// it was built with. When no available sheet matches, a new SheetSize is only
					// added to the model from the saved text, with PartSpacing passed for all four
					// spacing arguments.
					if (sheetSizeText != "")
					{
						IEnumerable<SheetSize> matchingSheets = from candidateSheet in nesting.AvailableSheets
						where Regex.Replace(candidateSheet.Description, "\\s", "") == Regex.Replace(sheetSizeText, "\\s", "")
						select candidateSheet;
						if (matchingSheets.Count<SheetSize>() > 0)
						{
							nesting.BestSheetSize = matchingSheets.First<SheetSize>();
						}
						else
						{
							MaterialsStore.MaterialsModel.AddSheetSize(new SheetSize(sheetSizeText, nesting.Material, nesting.Thickness, nesting.PartSpacing, nesting.PartSpacing, nesting.PartSpacing, nesting.PartSpacing));
						}
					}
					string processName = reader.GetAttribute("CuttingProcess");
					// A process name that matches none of the nesting's available processes leaves
					// CuttingProcess as it was.
					if (processName != "")
					{
						IEnumerable<CuttingProcess> matchingProcesses = from candidateProcess in nesting.AvailableProcesses
						where candidateProcess.Process == processName
						select candidateProcess;
						if (matchingProcesses.Count<CuttingProcess>() > 0)
						{
							nesting.CuttingProcess = matchingProcesses.First<CuttingProcess>();
						}
					}
					// Applies this nesting's MinRestockDimension to every sheet size in the model.
					// With several nestings, the last one read decides the value. A nesting saved
					// with no sheet has none, and the sheet sizes keep theirs.
					string restockDimensionText = reader.GetAttribute("MinRestockDimension");
					if (restockDimensionText != null)
					{
						foreach (SheetSize availableSheet in MaterialsStore.MaterialsModel.SheetSizes)
						{
							availableSheet.MinRestockDimension = double.Parse(restockDimensionText, CultureInfo.InvariantCulture);
						}
					}
					// NestingComplete, PartsNested and SheetsUsed are required and are parsed
					// without defaults. SheetsUsed is parsed as a double, and PartsNested is
					// parsed as an int.
					nesting.NestComplete = bool.Parse(reader.GetAttribute("NestingComplete"));
					nesting.NestEfficiency = reader.GetAttribute("NestEfficiency");
					nesting.PartsNested = int.Parse(reader.GetAttribute("PartsNested"), CultureInfo.InvariantCulture);
					nesting.SheetsUsed = double.Parse(reader.GetAttribute("SheetsUsed"), CultureInfo.InvariantCulture);
					nesting.TotalSheetArea = reader.GetAttribute("TotalSheetArea");
					string cuttingTimeText = reader.GetAttribute("CuttingTime");
					double cuttingSeconds = 0.0;
					if (cuttingTimeText != null)
					{
						cuttingSeconds = double.Parse(cuttingTimeText, CultureInfo.InvariantCulture);
					}
					nesting.CutTime = TimeSpan.FromSeconds(cuttingSeconds);
					string offcutText = reader.GetAttribute("OffcutPreference");
					OffcutPreference offcutPreference = OffcutPreference.StraightLine;
					if (!string.IsNullOrEmpty(offcutText))
					{
						Enum.TryParse<OffcutPreference>(offcutText, out offcutPreference);
					}
					nesting.OffcutPreference = offcutPreference;
					// Steps onto the QuoteFab_NestResult element. When the nesting has no Nest,
					// the problem is still parsed so that the reader position stays in line with
					// the file.
					reader.Read();
					if (nesting.Nest != null)
					{
						nesting.Nest.NestProblem = QuoteFabXmlSerializer.ReadNestProblem(reader);
					}
					else
					{
						QuoteFabXmlSerializer.ReadNestProblem(reader);
					}
					options.Nestings.Add(nesting);
					// These two Reads move past the rest of the current QuoteFab_Nesting, so that
					// MoveToContent finds the next nesting or the container's end tag.
					reader.Read();
					reader.Read();
				}
			}
			// Moves the reader past the end of the multi-nesting container. This is the last step
			// of loading a 1.3 file.
			reader.Read();
		}

		/// <summary>
		/// Finds the Signature element by tag name anywhere in the document. Zero or several
		/// matches throw CryptographicException. Otherwise it returns the result of checking the
		/// signature against the given key, so a wrong key or a changed document gives false rather
		/// than an exception.
		/// </summary>
		private static bool VerifyXml(XmlDocument document, RSA key)
		{
			if (document == null)
			{
				throw new ArgumentException("Doc");
			}
			if (key == null)
			{
				throw new ArgumentException("Key");
			}
			SignedXml signedXml = new SignedXml(document);
			XmlNodeList signatureNodes = document.GetElementsByTagName("Signature");
			if (signatureNodes.Count <= 0)
			{
				throw new CryptographicException("Verification failed: No Signature was found in the document.");
			}
			if (signatureNodes.Count >= 2)
			{
				throw new CryptographicException("Verification failed: More that one signature was found for the document.");
			}
			signedXml.LoadXml((XmlElement)signatureNodes[0]);
			return signedXml.CheckSignature(key);
		}

		/// <summary>
		/// An RSA public key in the XML format that FromXmlString accepts. A file loads only if its
		/// signature checks out against this key.
		/// </summary>
		private static string PublicKeyXml = "<RSAKeyValue><Modulus>2pusO2i8r2nQxEdHPir3Ofe2kQYfAJePL4vSsubY3w62vjp5d0EZD3EJnb6vo/Ig4P9XJ1XI5UES7oYGNqd8uTuSmLQ6bR/AnnDF/vN2JdmLJrHZQryGcKYOgSJq1VpW/sKjHgJypsd60esY2zfbqO9QGuvQ/JVRFGq5ZiXkJVTVzpU8AJNT2arAseNXKbyzLM4LC8EbVmCx3JBPbQqsb2NFlkmdvWkXu+LVTvAMk2Jq0UF1dv94COHJ93GZ8dvG/7rvjPUp7/Fgt/4uAIEUfhSw0zobUePTsfDoG9/MJRYYZqCWcBce8UOn/L0hUPUAjSSGDvOYCMUhhzdjteadJw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		/// <summary>
		/// Empty at all times except for the short span inside CreateSignedQuoteXml when the
		/// signing key is being imported.
		/// </summary>
		private static string privateKeyXml = string.Empty;
	}
}
