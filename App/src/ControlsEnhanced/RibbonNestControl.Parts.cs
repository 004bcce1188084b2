/*
 * Loads parts and sheets into the nesting form's shape and sheet browsers from CSV files, builds
 * stepped and frame-shaped parts from dimensions, and forwards ribbon button clicks to those
 * browsers. ImportPartsFromCsv reads the whole file, splits it into rows of cells and picks one of
 * three layouts from the first row: a keyed layout whose header starts with "type", a narrow
 * layout of at most four columns handed to CSVRectangleImportForm, or a positional layout of file
 * paths. File paths are resolved against the CSV's folder and imported through
 * shapeBrowser1.ImportParts, and only then does ApplyPartSettings apply each row's settings by
 * GUID. The static allowStart flag is shared with TryReadValues and decides whether row errors are
 * still shown. ImportSheetsFromCsv handles only the narrow layout and feeds sheetBrowser1.
 */
using AtlasManaged;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using UnitsHelper;
using CadLayerSelection;
using Nesting.SheetAllocation;
using App.PartExport;
using App.Editing;
using App.Geometry.References;
using DxfConversion;

namespace ControlsEnhanced
{
	public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
	{
		/// <summary>
		/// The whole file is read before any parsing, so a locked or missing file is reported
		/// through MessageBoxForm and the method returns without touching either browser. After
		/// that, any parse or conversion failure ends in the final catch, which shows the expected
		/// column format. This includes an empty file or one of only blank lines, where rows stays
		/// empty and rows[0] throws.
		/// </summary>
		private void ImportPartsFromCsv(string filePath)
		{
			// Folder of the CSV; in both file-based layouts, paths without a root are joined to
			// this folder, not to the working directory.
			string directoryName = Path.GetDirectoryName(filePath);
			List<List<string>> rows = new List<List<string>>();
			string content = "";
			try
			{
				using (TextReader reader = new StreamReader(File.OpenRead(filePath)))
				{
					content = reader.ReadToEnd();
				}
			}
			catch
			{
				MessageBoxForm messageBoxForm = new MessageBoxForm("Error Opening File", Environment.NewLine + Environment.NewLine + "There was an error opening the file.  Please check that the file is not already open or in use by another application and try again.", "", "", "OK");
				messageBoxForm.StartPosition = FormStartPosition.CenterParent;
				messageBoxForm.ShowDialog();
				return;
			}
			try
			{
				// Rows end with CR LF or a bare LF. Blank lines are dropped, so the row numbers
				// shown in messages count only non-empty lines.
				string[] lines = content.Split(new string[]
				{
				"\r\n", "\n"
				}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string line in lines)
				{
					// Cells are split on the current culture's list separator, and the numbers
					// below are also parsed with the current culture. Cells are kept as written,
					// untrimmed and with their quotes; only the type cell has its double quotes
					// removed.
					string[] cells = line.Split(new string[]
					{
					Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator
					}, StringSplitOptions.None);
					rows.Add(new List<string>());
					foreach (string cell in cells)
					{
						rows[rows.Count - 1].Add(cell);
					}
				}
				// A first cell of "type" in any letter case selects the keyed layout; otherwise
				// the column count of the first row chooses between the narrow rectangle layout
				// and the positional file layout.
				if (rows[0].Count > 0 && rows[0][0].ToLowerInvariant() == "type")
				{
					// Reset on every keyed import so error prompts show again. Pressing Cancel on
					// any row prompt clears it; after that, later bad rows are skipped without a
					// message while the import still completes.
					RibbonNestControl.allowStart = true;
					// Read once here and used for every row whose rotation is still NaN.
					double defaultAngle = Settings.AngleSettings.Default;
					List<string> headers = new List<string>();
					// This check rejects only headers that repeat after trimming with the same
					// letter case, and it ignores blank headers. Headers that differ only in case
					// pass it but map to the same lowercased key below, where the later column's
					// value replaces the earlier one.
					foreach (string header in rows[0])
					{
						string trimmed = header.Trim();
						if (!(trimmed == ""))
						{
							if (headers.Contains(trimmed))
							{
								MessageBox.Show(string.Format("Column \"{0}\"", header), "CSV Error: Duplicate Column Header Found", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return;
							}
							headers.Add(trimmed);
						}
					}
					List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
					for (int rowIndex = 1; rowIndex < rows.Count; rowIndex++)
					{
						List<string> row = rows[rowIndex];
						Dictionary<string, string> record = new Dictionary<string, string>();
						record.Add("Row", (rowIndex + 1).ToString(CultureInfo.InvariantCulture));
						int blankCount = 0;
						int column = 0;
						// Columns are keyed by their trimmed lowercase header. Blank headers and
						// cells beyond the header's width get blank1, blank2 and so on in the
						// order they are met. A row shorter than the header simply lacks the
						// remaining keys, so the defaults below apply to them.
						while (column < row.Count)
						{
							string columnKey = "";
							if (rows[0].Count > column)
							{
								string headerName = rows[0][column].Trim().ToLowerInvariant();
								if (headerName == "")
								{
									columnKey = string.Format("blank{0}", ++blankCount);
								}
								else
								{
									columnKey = headerName;
								}
							}
							else
							{
								columnKey = string.Format("blank{0}", ++blankCount);
							}
							if (!record.ContainsKey(columnKey))
							{
								record.Add(columnKey, row[column]);
							}
							else
							{
								record[columnKey] = row[column];
							}
							column++;
						}
						records.Add(record);
					}
					List<RibbonNestControl.ExportRecord> fileRecords = new List<RibbonNestControl.ExportRecord>();
					Dictionary<Guid, string> filePaths = new Dictionary<Guid, string>();
					List<ImportedGeometryInfo> parts = new List<ImportedGeometryInfo>();
					List<ImportedGeometryInfo> sheets = new List<ImportedGeometryInfo>();
					using (List<Dictionary<string, string>>.Enumerator enumerator = records.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Dictionary<string, string> entry = enumerator.Current;
							string type = "";
							if (entry.ContainsKey("type"))
							{
								type = entry["type"].ToLowerInvariant();
								type = type.Replace("\"", "");
							}
							string name = "";
							if (entry.ContainsKey("name"))
							{
								name = entry["name"];
							}
							// These defaults apply only when a column is missing: quantity 1,
							// rotation NaN (meaning defaultAngle), tilt 0, no mirror, priority 2,
							// no filler and not a sheet. When a column is present but its text
							// does not parse, TryParse stores 0 instead. So a bad quantity becomes
							// 0, and a bad rotation becomes 0 rather than the default angle.
							int quantity = 1;
							if (entry.ContainsKey("quantity"))
							{
								int.TryParse(entry["quantity"], out quantity);
							}
							double rotation = double.NaN;
							if (entry.ContainsKey("rotation"))
							{
								double.TryParse(entry["rotation"], out rotation);
							}
							double tilt = 0.0;
							if (entry.ContainsKey("tilt"))
							{
								double.TryParse(entry["tilt"], out tilt);
							}
							int canMirror = 0;
							if (entry.ContainsKey("canmirror"))
							{
								int.TryParse(entry["canmirror"], out canMirror);
							}
							int priority = 2;
							if (entry.ContainsKey("priority"))
							{
								int.TryParse(entry["priority"], out priority);
							}
							int fillerQuantity = 0;
							if (entry.ContainsKey("fillerquantity"))
							{
								int.TryParse(entry["fillerquantity"], out fillerQuantity);
							}
							int isSheet = 0;
							if (entry.ContainsKey("issheet"))
							{
								int.TryParse(entry["issheet"], out isSheet);
							}
							// Without a value1 column the row is skipped whatever its type,
							// including the file type, which takes its path from value1.
							if (!entry.ContainsKey("value1"))
							{
								if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value1\" data missing for row {0}. Skipping row - part WILL NOT be imported", entry["Row"]), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
								{
									RibbonNestControl.allowStart = false;
								}
							}
							else
							{
								ManagedGeometry geometry = null;
								if (type != null)
								{
									// The four type strings compared below select, in order, a
									// rectangle from value1 by value2, a circle from value1, a
									// ring of two circles, and a file reference. Any other type
									// leaves geometry null, so the row is dropped without a
									// message.
									if (!(type == "矩形"))
									{
										double value1;
										double value2;
										if (!(type == "圆形"))
										{
											if (!(type == "环形"))
											{
												if (type == "文件")
												{
													// File rows create no geometry here. The new GUID
													// keys the path in filePaths and also identifies
													// this record, so its settings can be applied after
													// the shape browser imports the file.
													Guid fileId = Guid.NewGuid();
													filePaths.Add(fileId, entry["value1"]);
													// ExportRecord only carries the values here: Index
													// holds quantity, Width rotation, Height tilt,
													// IsEnabled mirror, Quantity priority, Rotation
													// filler quantity and IsSelected the sheet flag. The
													// ApplyPartSettings call below reads them back in
													// that argument order, and a missing rotation is
													// passed on as NaN.
													fileRecords.Add(new RibbonNestControl.ExportRecord
													{
														Id = fileId,
														Label = name,
														Index = quantity,
														Width = rotation,
														Height = tilt,
														IsEnabled = (canMirror == 1),
														Quantity = priority,
														Rotation = fillerQuantity,
														IsSelected = (isSheet > 0)
													});
												}
											}
											else
											{
												// A ring needs two positive values. On failure
												// TryReadValues shows its own prompt and returns
												// false, and continue moves on to the next record.
												if (!RibbonNestControl.TryReadValues(entry, "环形", false, out value1, out value2))
												{
													continue;
												}
												// Both sizes are converted to millimetres for the
												// geometry, while the check and the default name
												// below use the values as typed.
												double outerSizeMM = UnitSystem.UnitValToMMVal(value1);
												double innerSizeMM = UnitSystem.UnitValToMMVal(value2);
												// value1 must exceed value2 strictly, so a row with
												// 50 and 50 is skipped as well as one with 30 and
												// 50.
												if (value1 <= value2)
												{
													if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value1\" must be greater than \"Value2\".  See row {0} (ring). Skipping row - part WILL NOT be imported", entry["Row"]), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
													{
														RibbonNestControl.allowStart = false;
													}
													continue;
												}
												// Both circles are centred on the origin and placed
												// on layer "0". The ManagedShape holds the outer
												// circle and then the inner one, and each of the
												// three objects takes its own sequence number.
												ManagedCircle outerCircle = new ManagedCircle(0.0, 0.0, outerSizeMM);
												outerCircle.GeomID = SequenceCounter.Next();
												outerCircle.DxfLayerName = "0";
												ManagedCircle innerCircle = new ManagedCircle(0.0, 0.0, innerSizeMM);
												innerCircle.GeomID = SequenceCounter.Next();
												innerCircle.DxfLayerName = "0";
												ManagedShape ring = new ManagedShape();
												ring.AddMember(outerCircle);
												ring.AddMember(innerCircle);
												ring.GeomID = SequenceCounter.Next();
												geometry = ring;
												if (string.IsNullOrEmpty(name))
												{
													// The default name shows the typed values, e.g.
													// value1 80 and value2 30 give a name ending
													// "(80,30)".
													name = string.Format("环形 ({0},{1})", value1, value2);
												}
											}
										}
										else
										{
											if (!RibbonNestControl.TryReadValues(entry, "圆形", true, out value1, out value2))
											{
												continue;
											}
											// A circle reads only value1; any value2 column is
											// ignored because singleValue is true.
											double sizeMM = UnitSystem.UnitValToMMVal(value1);
											geometry = new ManagedCircle(0.0, 0.0, sizeMM);
											geometry.GeomID = SequenceCounter.Next();
											if (string.IsNullOrEmpty(name))
											{
												name = string.Format("圆形 ({0})", value1);
											}
										}
									}
									else
									{
										double width;
										double height;
										if (!RibbonNestControl.TryReadValues(entry, "矩形", false, out width, out height))
										{
											continue;
										}
										double widthMM = UnitSystem.UnitValToMMVal(width);
										double heightMM = UnitSystem.UnitValToMMVal(height);
										// The rectangle becomes a polygon clone whose edges are
										// put on layer "0". The polygon then takes the rectangle's
										// GeomID, so this row uses one sequence number.
										ManagedRectangle rectangle = new ManagedRectangle(widthMM, heightMM, SequenceCounter.Next());
										ManagedPolygon polygon = rectangle.GetPolygonClone();
										foreach (ManagedGeometry member in polygon.Members)
										{
											member.DxfLayerName = "0";
										}
										geometry = polygon;
										geometry.GeomID = rectangle.GeomID;
										if (string.IsNullOrEmpty(name))
										{
											// Example: width 100 and height 50 give a name ending
											// "(100 x 50)".
											name = string.Format("矩形 ({0} x {1})", width, height);
										}
									}
								}
								// Every generated shape is finished the same way from here: it is
								// named, moved so its bounding box starts at the origin, coloured
								// with the part scheme and given the row's nesting settings.
								if (geometry != null)
								{
									geometry.DxfLayerName = "0";
									ImportedGeometryInfo info = new ImportedGeometryInfo();
									info._bSheet = false;
									info.LayeredGeometry = new LayeredGeometry(geometry);
									info.Name = name;
									info.LayeredGeometry.NestGeometry.Name = info.Name;
									info.LayeredGeometry.Translate(-info.LayeredGeometry.NestGeometry.MinX, -info.LayeredGeometry.NestGeometry.MinY);
									info.LayeredGeometry.NestGeometry.LineColour = ColourScheme.ColourScheme.GSPartOutline;
									info.LayeredGeometry.NestGeometry.Colour = ColourScheme.ColourScheme.GSPart;
									info.LayeredGeometry.NestGeometry.Quantity = quantity;
									info.LayeredGeometry.NestGeometry.FillerQuantity = fillerQuantity;
									// A NaN rotation, which is what an absent column leaves, falls
									// back to the default angle read from Settings above.
									if (!double.IsNaN(rotation))
									{
										info.LayeredGeometry.NestGeometry.AvailableAngles = rotation;
									}
									else
									{
										info.LayeredGeometry.NestGeometry.AvailableAngles = defaultAngle;
									}
									// Mirroring is on only for exactly 1, so 2 or -1 leave it off,
									// while the sheet flag accepts any positive number.
									info.LayeredGeometry.NestGeometry.Mirror = (canMirror == 1);
									info.LayeredGeometry.NestGeometry.TiltAngle = tilt;
									info.LayeredGeometry.NestGeometry.Priority = priority;
									PreviewHelper.RenderGeometryPreview(info.LayeredGeometry.NestGeometry, 23);
									if (info.LayeredGeometry.NestGeometry.GeomID == -100000)
									{
										info.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
									}
									// A sheet row keeps its part settings but is wrapped in a
									// LayeredSheet built from Clone() of the nest geometry. It
									// then goes to the sheet list instead of the part list.
									if (isSheet > 0)
									{
										info._bSheet = true;
										if (info.LayeredSheet == null)
										{
											info.LayeredSheet = new LayeredSheet(info.LayeredGeometry.NestGeometry.Clone());
										}
										sheets.Add(info);
									}
									else
									{
										parts.Add(info);
									}
								}
							}
						}
					}
					// File references are gathered over all rows, so every path is imported in a
					// single ImportParts call.
					if (filePaths.Count > 0)
					{
						foreach (Guid id in Enumerable.ToList<Guid>(filePaths.Keys))
						{
							string path = filePaths[id];
							// A path with no root, such as parts\bracket.dxf, is joined to the
							// CSV's folder; absolute paths are left unchanged.
							if (string.IsNullOrEmpty(Path.GetPathRoot(path)))
							{
								filePaths[id] = Path.Combine(directoryName, path);
							}
						}
						this.shapeBrowser1.ImportParts(filePaths, this.automationOptions.AutomaticImport, this.GetSolidEdgeConverters());
						// Each record is applied through the GUID that keyed its path in
						// filePaths, after ImportParts has run.
						foreach (RibbonNestControl.ExportRecord fileRecord in fileRecords)
						{
							this.shapeBrowser1.ApplyPartSettings(fileRecord.Id, fileRecord.Label, fileRecord.Index, fileRecord.Width, fileRecord.IsEnabled, fileRecord.Quantity, fileRecord.Height, fileRecord.Rotation, fileRecord.IsSelected);
						}
					}
					// The part and sheet lists are passed on even when empty. The grid mode change
					// below runs only if at least one file or part was queued, so a CSV holding
					// only sheets does not trigger it.
					this.shapeBrowser1.AddParts(parts, false);
					this.sheetBrowser1.AddSheetsWithQuantities(sheets);
					if (filePaths.Count + parts.Count > 0)
					{
						this.ApplyPartsGridMode(false);
					}
				}
				else if (rows[0].Count <= 4)
				{
					// The narrow layout passes the raw rows to the dialog, which builds the
					// geometry. Nothing is added if the dialog is not confirmed with OK.
					CSVRectangleImportForm rectangleImportForm = new CSVRectangleImportForm(rows);
					rectangleImportForm.StartPosition = FormStartPosition.CenterParent;
					if (rectangleImportForm.ShowDialog() == DialogResult.OK)
					{
						List<ImportedGeometryInfo> imported = rectangleImportForm.GetImportedGeometry(true);
						this.shapeBrowser1.AddParts(imported, true);
					}
				}
				else
				{
					// In the positional layout, the columns are name and file path, then four
					// values. These fill the ApplyPartSettings slots that the keyed layout uses
					// for quantity, rotation, mirror and priority, while tilt, filler quantity and
					// the sheet flag are fixed at 0, 0 and false.
					List<RibbonNestControl.CachedRecord> partRecords = new List<RibbonNestControl.CachedRecord>();
					Dictionary<Guid, string> partFiles = new Dictionary<Guid, string>();
					using (List<List<string>>.Enumerator enumerator = rows.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							List<string> row = enumerator.Current;
							// A row whose first cell is exactly "Part Name" is taken as a header
							// and skipped wherever it appears.
							if (!(row[0] == "Part Name"))
							{
								// A relative path is tested against the CSV folder, as it is
								// resolved below. Answering No stops the import before anything
								// is added.
								if (!File.Exists(Path.Combine(directoryName, row[1])))
								{
									if (MessageBox.Show(string.Format("Warning: Cannot find file '{0}' continue import?", row[1]), "Cannot find file", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
									{
										return;
									}
								}
								else
								{
									// int.Parse and double.Parse throw on bad text, and a row with
									// fewer than six cells throws an index error. Either one ends
									// the import in the catch below before ImportParts runs, so no
									// row from this file is added.
									RibbonNestControl.CachedRecord partRecord = default(RibbonNestControl.CachedRecord);
									partRecord.Title = row[0];
									partRecord.Description = row[1];
									partRecord.Key = Guid.NewGuid();
									partFiles.Add(partRecord.Key, partRecord.Description);
									partRecord.Priority2 = int.Parse(row[2]);
									partRecord.Scale2 = double.Parse(row[3]);
									// Only the exact text "1" sets the flag; "yes" or " 1" leave
									// it off because cells are not trimmed.
									if (row[4] == "1")
									{
										partRecord.IsVisible = true;
									}
									else
									{
										partRecord.IsVisible = false;
									}
									partRecord.Level = int.Parse(row[5]);
									partRecords.Add(partRecord);
								}
							}
						}
					}
					foreach (Guid key in Enumerable.ToList<Guid>(partFiles.Keys))
					{
						string path = partFiles[key];
						if (string.IsNullOrEmpty(Path.GetPathRoot(path)))
						{
							partFiles[key] = Path.Combine(directoryName, path);
						}
					}
					this.shapeBrowser1.ImportParts(partFiles, this.automationOptions.AutomaticImport, this.GetSolidEdgeConverters());
					foreach (RibbonNestControl.CachedRecord partRecord in partRecords)
					{
						this.shapeBrowser1.ApplyPartSettings(partRecord.Key, partRecord.Title, partRecord.Priority2, partRecord.Scale2, partRecord.IsVisible, partRecord.Level, 0.0, 0, false);
					}
					if (partFiles.Count > 0)
					{
						this.ApplyPartsGridMode(false);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Error: {0}\r\nProblem reading CSV files. Please ensure file is in format - Part Name, File Path, Quantity, Rotation, Allow Mirror(0=no,1=yes), Priority(0 to 6 - high to low)", ex.Message), "CSV Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Parses value1 and, unless singleValue is set, value2, returning false at the first
		/// failure. Each failure shows an OK/Cancel prompt only while allowStart is true, and
		/// Cancel clears the flag for the rest of the import. Text that does not parse leaves 0,
		/// which the greater-than-zero check then reports, e.g. "abc" gives the "must be greater
		/// than 0" message. The caller must make sure value1 exists, since it is indexed directly.
		/// </summary>
		private static bool TryReadValues(Dictionary<string, string> record, string shapeName, bool singleValue, out double value1, out double value2)
		{
			value1 = double.NaN;
			value2 = double.NaN;
			double.TryParse(record["value1"], out value1);
			if (double.IsNaN(value1))
			{
				if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value1\" was not a number for row {0} ({1}). Skipping row - part WILL NOT be imported", record["Row"], shapeName), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
				{
					RibbonNestControl.allowStart = false;
				}
				return false;
			}
			if (value1 <= 0.0)
			{
				if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value1\" must be greater than 0. See row {0} ({1}). Skipping row - part WILL NOT be imported", record["Row"], shapeName), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
				{
					RibbonNestControl.allowStart = false;
				}
				return false;
			}
			if (singleValue)
			{
				return true;
			}
			// A missing value2 column gives its own message, separate from the one for value2 text
			// that is not a valid size.
			if (!record.ContainsKey("value2"))
			{
				if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value2\" column required for row {0} ({1}). Skipping row - part WILL NOT be imported", record["Row"], shapeName), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
				{
					RibbonNestControl.allowStart = false;
				}
				return false;
			}
			double.TryParse(record["value2"], out value2);
			if (!record.ContainsKey("value2"))
			{
				if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value2\" data missing for row {0} ({1}). Skipping row - part WILL NOT be imported", record["Row"], shapeName), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
				{
					RibbonNestControl.allowStart = false;
				}
				return false;
			}
			if (double.IsNaN(value2))
			{
				if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value2\" was not a number for row {0} ({1}). Skipping row - part WILL NOT be imported", record["Row"], shapeName), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
				{
					RibbonNestControl.allowStart = false;
				}
				return false;
			}
			if (value2 <= 0.0)
			{
				if (RibbonNestControl.allowStart && MessageBox.Show(string.Format("\"Value2\" must be greater than 0. See row {0} ({1}). Skipping row - part WILL NOT be imported", record["Row"], shapeName), "CSV Data Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
				{
					RibbonNestControl.allowStart = false;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// The dialog result is not checked; whatever CollectImportedGeometry returns after the
		/// dialog closes is added as parts.
		/// </summary>
		private void radButtonElementAddBasicShapes_Click(object sender, EventArgs e)
		{
			CSVAndDirectEntry csvandDirectEntry = new CSVAndDirectEntry();
			csvandDirectEntry.ShowDialog();
			this.shapeBrowser1.AddParts(csvandDirectEntry.CollectImportedGeometry(), true);
		}

		/// <summary>
		/// Builds a six-edge stepped outline from an outer size and an inner size widened by
		/// clearance, then scales it and moves it to the origin. Example with width 10, height 8,
		/// inner size 6 by 4 and clearance 0.375: both offsets are 1.625, firstExtent is 6.375 and
		/// secondExtent is 8.375. The corners therefore run (0,0), (6.375,0), (6.375,3.25),
		/// (8.375,3.25), (8.375,6.5) and (0,6.5) before scaling.
		/// </summary>
		private ImportedGeometryInfo CreateSteppedPart(double width, double height, double innerWidth, double innerHeight, double clearance = 0.375)
		{
			double firstOffset = (width - innerWidth) / 2.0 - clearance;
			double secondOffset = (height - innerHeight) / 2.0 - clearance;
			double firstExtent = height - (height - innerHeight) / 2.0 + clearance;
			double secondExtent = width - (width - innerWidth) / 2.0 + clearance;
			// These swaps keep each extent no smaller than its offset. For example, width 20,
			// height 4, inner size 2 by 2 gives firstOffset 8.625 and firstExtent 3.375, so the
			// two are swapped.
			if (firstExtent < firstOffset)
			{
				double swap = firstExtent;
				firstExtent = firstOffset;
				firstOffset = swap;
			}
			if (secondExtent < secondOffset)
			{
				double swap2 = secondExtent;
				secondExtent = secondOffset;
				secondOffset = swap2;
			}
			ManagedPolygon polygon = new ManagedPolygon();
			polygon.AddMember(new ManagedLine(0.0, 0.0, firstExtent, 0.0));
			polygon.AddMember(new ManagedLine(firstExtent, 0.0, firstExtent, firstOffset * 2.0));
			polygon.AddMember(new ManagedLine(firstExtent, firstOffset * 2.0, secondExtent, firstOffset * 2.0));
			polygon.AddMember(new ManagedLine(secondExtent, firstOffset * 2.0, secondExtent, firstOffset * 2.0 + secondOffset * 2.0));
			polygon.AddMember(new ManagedLine(secondExtent, firstOffset * 2.0 + secondOffset * 2.0, 0.0, firstOffset * 2.0 + secondOffset * 2.0));
			polygon.AddMember(new ManagedLine(0.0, firstOffset * 2.0 + secondOffset * 2.0, 0.0, 0.0));
			// Scaling comes after the outline is built, so width, height and clearance are all in
			// the pre-scale unit; e.g. 1.625 becomes 41.275.
			polygon.Scale(25.4);
			polygon.GeomID = SequenceCounter.Next();
			ImportedGeometryInfo info = new ImportedGeometryInfo();
			info._bSheet = false;
			info.LayeredGeometry = new LayeredGeometry(polygon);
			// The part is named after its sequence number, e.g. GeomID 42 gives the name "42".
			info.Name = polygon.GeomID.ToString();
			info.LayeredGeometry.NestGeometry.Name = info.Name;
			info.LayeredGeometry.Translate(-info.LayeredGeometry.NestGeometry.MinX, -info.LayeredGeometry.NestGeometry.MinY);
			// This part gets a white outline, whereas CSV-built parts use the scheme's outline
			// colour.
			info.LayeredGeometry.NestGeometry.LineColour = Color.White;
			info.LayeredGeometry.NestGeometry.Colour = ColourScheme.ColourScheme.GSPart;
			info.LayeredGeometry.NestGeometry.Quantity = 1;
			PreviewHelper.RenderGeometryPreview(info.LayeredGeometry.NestGeometry, 23);
			if (info.LayeredGeometry.NestGeometry.GeomID == -100000)
			{
				info.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
			}
			return info;
		}

		/// <summary>
		/// Builds a rectangular frame from an outer rectangle and a centred opening enlarged by
		/// clearance on every side, combines both in one ManagedShape, scales it by 25.4 and moves
		/// it to the origin. Example: outer 10 by 8, opening 6 by 4 and clearance 0.375 make the
		/// opening 6.75 by 4.75 with offsets of 1.625, so it spans (1.625,1.625) to (8.375,6.375)
		/// before scaling. The offsets stay positive only while the opening plus twice the
		/// clearance is smaller than the outer size in each direction.
		/// </summary>
		private ImportedGeometryInfo CreateFramePart(double outerWidth, double outerHeight, double openingWidth, double openingHeight, double clearance = 0.375)
		{
			openingWidth += 2.0 * clearance;
			openingHeight += 2.0 * clearance;
			double offsetX = (outerWidth - openingWidth) / 2.0;
			double offsetY = (outerHeight - openingHeight) / 2.0;
			ManagedShape frame = new ManagedShape();
			ManagedPolygon outer = new ManagedPolygon();
			outer.AddMember(new ManagedLine(0.0, 0.0, outerWidth, 0.0));
			outer.AddMember(new ManagedLine(outerWidth, 0.0, outerWidth, outerHeight));
			outer.AddMember(new ManagedLine(outerWidth, outerHeight, 0.0, outerHeight));
			outer.AddMember(new ManagedLine(0.0, outerHeight, 0.0, 0.0));
			outer.Verify();
			ManagedPolygon opening = new ManagedPolygon();
			opening.AddMember(new ManagedLine(offsetX, offsetY, offsetX + openingWidth, offsetY));
			opening.AddMember(new ManagedLine(offsetX + openingWidth, offsetY, offsetX + openingWidth, offsetY + openingHeight));
			opening.AddMember(new ManagedLine(offsetX + openingWidth, offsetY + openingHeight, offsetX, offsetY + openingHeight));
			opening.AddMember(new ManagedLine(offsetX, offsetY + openingHeight, offsetX, offsetY));
			opening.Verify();
			frame.AddMember(outer);
			frame.AddMember(opening);
			frame.Scale(25.4);
			frame.GeomID = SequenceCounter.Next();
			ImportedGeometryInfo info = new ImportedGeometryInfo();
			info._bSheet = false;
			info.LayeredGeometry = new LayeredGeometry(frame);
			info.Name = frame.GeomID.ToString();
			info.LayeredGeometry.NestGeometry.Name = info.Name;
			info.LayeredGeometry.Translate(-info.LayeredGeometry.NestGeometry.MinX, -info.LayeredGeometry.NestGeometry.MinY);
			info.LayeredGeometry.NestGeometry.LineColour = Color.White;
			info.LayeredGeometry.NestGeometry.Colour = ColourScheme.ColourScheme.GSPart;
			info.LayeredGeometry.NestGeometry.Quantity = 1;
			PreviewHelper.RenderGeometryPreview(info.LayeredGeometry.NestGeometry, 23);
			if (info.LayeredGeometry.NestGeometry.GeomID == -100000)
			{
				info.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
			}
			return info;
		}

		/// <summary>
		/// Cells are split on a literal comma, not on the culture list separator used for parts.
		/// Only the narrow layout, with at most four columns in the first row, is handled; a wider
		/// file is ignored without a message.
		/// </summary>
		private void ImportSheetsFromCsv(string filePath)
		{
			List<List<string>> rows = new List<List<string>>();
			string content = "";
			try
			{
				using (TextReader reader = new StreamReader(File.OpenRead(filePath)))
				{
					content = reader.ReadToEnd();
				}
			}
			catch
			{
				MessageBoxForm messageBoxForm = new MessageBoxForm("Error Opening File", Environment.NewLine + Environment.NewLine + "There was an error opening the file.  Please check that the file is not already open or in use by another application and try again.", "", "", "OK");
				messageBoxForm.StartPosition = FormStartPosition.CenterParent;
				messageBoxForm.ShowDialog();
				return;
			}
			try
			{
				string[] lines = content.Split(new string[]
				{
				"\r\n", "\n"
				}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string line in lines)
				{
					string[] cells = line.Split(new string[]
					{
					","
					}, StringSplitOptions.None);
					rows.Add(new List<string>());
					foreach (string cell in cells)
					{
						rows[rows.Count - 1].Add(cell);
					}
				}
				if (rows[0].Count <= 4)
				{
					CSVRectangleImportForm rectangleImportForm = new CSVRectangleImportForm(rows);
					rectangleImportForm.StartPosition = FormStartPosition.CenterParent;
					if (rectangleImportForm.ShowDialog() == DialogResult.OK)
					{
						List<ImportedGeometryInfo> sheets = rectangleImportForm.GetImportedGeometry(false);
						foreach (ImportedGeometryInfo sheet in sheets)
						{
							// Every returned item is marked as a sheet and given a LayeredSheet
							// from Clone() of its nest geometry if it has none, before any
							// filtering.
							sheet._bSheet = true;
							if (sheet.LayeredSheet == null)
							{
								sheet.LayeredSheet = new LayeredSheet(sheet.LayeredGeometry.NestGeometry.Clone());
							}
						}
						if (sheets == null)
						{
							return;
						}
						foreach (ImportedGeometryInfo sheet in sheets)
						{
							// Only sheets whose Filled flag is set are added, each with the
							// quantity stored on its sheet; the others are dropped.
							if (sheet.LayeredSheet.Sheet.Filled)
							{
								sheet._bSheet = true;
								this.sheetBrowser1.AddSheet(sheet, sheet.LayeredSheet.Sheet.Quantity);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Error: {0}\r\nProblem reading CSV files. Please ensure file is in format - Part Name, File Path, Quantity, Rotation, Allow Mirror(0=no,1=yes), Priority(0 to 6 - high to low)", ex.Message), "CSV Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void MarkProjectChanged()
		{
			GlobalStatic.FileDetails.bProjectChanged = true;
			this.UpdateWindowTitle();
		}

		/// <summary>
		/// Leaves both buttons unchanged while mercuryEnhanced reports Running. Otherwise both are
		/// enabled only when partCount and the sheet browser's nesting quantity are both above
		/// zero, e.g. 5 parts with 0 sheets disables them.
		/// </summary>
		private void UpdateStartButtons(int partCount)
		{
			if (this.mercuryEnhanced.Running)
			{
				return;
			}
			if (partCount > 0 && this.sheetBrowser1.QuantityForNesting > 0)
			{
				this.radButtonElementStart.Enabled = true;
				this.radButtonElementCompareCNS.Enabled = true;
				return;
			}
			this.radButtonElementStart.Enabled = false;
			this.radButtonElementCompareCNS.Enabled = false;
		}

		private void ShowPartPreview(CadScene scene)
		{
			this.detailedPartPreview1.Preview.UpdateScene(scene);
		}

		/// <summary>
		/// Replaces the grid's contents: all rows are cleared, then each tuple becomes a row of two
		/// cells, Item1 followed by Item2.
		/// </summary>
		private void ShowPartStats(List<Tuple<string, string>> stats)
		{
			this.radGridViewPartStats.Rows.Clear();
			foreach (Tuple<string, string> tuple in stats)
			{
				this.radGridViewPartStats.Rows.Add(new object[]
				{
				tuple.Item1,
				tuple.Item2
				});
			}
		}

		private void radButtonElementImportDXFDWG_Click(object sender, EventArgs e)
		{
			this.shapeBrowser1.ImportParts(null, false, null);
		}

		private void radButtonElementRemove_Click(object sender, EventArgs e)
		{
			this.shapeBrowser1.DeleteSelected();
		}

		private void radButtonElementClone_Click(object sender, EventArgs e)
		{
			this.shapeBrowser1.DuplicateSelected();
		}

		private void radButtonElementRotateMirror_Click(object sender, EventArgs e)
		{
			this.shapeBrowser1.ModifySelected();
		}

		private void MoveSelectedToSheets(object sender, EventArgs e)
		{
			this.shapeBrowser1.MoveToSheets();
		}

		private void RefreshSheets()
		{
			this.sheetBrowser1.RefreshBindings();
		}

		private void radButtonElementEditAngles_Click(object sender, EventArgs e)
		{
			// allowAngleEdit is passed unchanged to both the angle editor and the tilt editor
			// below.
			this.shapeBrowser1.ChangeAngles(this.allowAngleEdit);
		}

		private void radButtonElementEditTilt_Click(object sender, EventArgs e)
		{
			this.shapeBrowser1.ChangeTilt(this.allowAngleEdit);
		}

		private void radButtonElementEditQuantity_Click(object sender, EventArgs e)
		{
			this.shapeBrowser1.SetQuantity();
		}

		/// <summary>
		/// Does nothing when there is no current problem or it has no parts. The report is written
		/// only if the user confirms a file name.
		/// </summary>
		private void radButtonElementPartDataCSVExport_Click(object sender, EventArgs e)
		{
			if (this.currentProblem == null || this.currentProblem.Parts.Count == 0)
			{
				return;
			}
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Comma Separated Values (*.csv)|*.csv";
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				string file = saveFileDialog.FileName;
				PartListExport.WriteCsvReport(this.currentProblem.Parts, file);
			}
		}
	}
}
