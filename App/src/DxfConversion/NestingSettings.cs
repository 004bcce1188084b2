/*
 * Holds one nesting job's configuration as a flat set of settable properties: registration
 * details, parts and sheets as RectanglePart lists, spacing and transform values, stop targets,
 * input and output file paths, and run flags. Numeric and boolean options are nullable, so null
 * means the option was never given. Three computed properties derive summary flags from those
 * nulls instead of storing them. No property validates or cross-checks its value, so any
 * combination can be stored. Only the part and sheet lists are created up front; every other field
 * starts at its language default.
 */
using App.Importing;
using System;
using System.Collections.Generic;

namespace DxfConversion
{
    //Nesting setup class. Holds all information about nesting setup like Parts, Sheets, Options

    public sealed class NestingSettings
    {
        /// <summary>
        /// Default is the first member, so it is also the value an uninitialized RunMode field
        /// holds.
        /// </summary>
        public enum RunMode
        {
            Default,
            Secondary
        }
        public string RegistrationSerial
        {
            get
            {
                return registrationSerial;
            }
            set
            {
                registrationSerial = value;
            }
        }

        public string RegistrationName
        {
            get
            {
                return registrationName;
            }
            set
            {
                registrationName = value;
            }
        }

        public string RegistrationCompany
        {
            get
            {
                return registrationCompany;
            }
            set
            {
                registrationCompany = value;
            }
        }

        public string RegistrationPhone
        {
            get
            {
                return registrationPhone;
            }
            set
            {
                registrationPhone = value;
            }
        }

        public string RegistrationEmail
        {
            get
            {
                return registrationEmail;
            }
            set
            {
                registrationEmail = value;
            }
        }

        public bool NewSerialRequired
        {
            get
            {
                return newSerialRequired;
            }
            set
            {
                newSerialRequired = value;
            }
        }

        /// <summary>
        /// True when at least one of the six output paths is non-null. Only null is tested, so an
        /// empty string still counts as set. Input paths such as CSVPartsFilePath, XMLInputFilePath
        /// or NFBProjectPath do not count. Example: setting only PDFReportOutputFilePath to
        /// "report.pdf" gives true; leaving all six null gives false.
        /// </summary>
        public bool HasExportAutomation
        {
            get
            {
                return this.CSVOutputFilePath != null || this.DXFOutputFilePath != null || this.XMLOutputFilePath != null || this.PDFReportOutputFilePath != null || this.CSVReportOutputFilePath != null || this.NFBOutputFilePath != null;
            }
        }

        /// <summary>
        /// Checks only whether either stop target is present, not its value. An
        /// EfficiencyPercTarget of 0.0 with MaxTimeSeconds null still yields true, because HasValue
        /// only tests for presence.
        /// </summary>
        public bool HasStopCriteria
        {
            get
            {
                return this.EfficiencyPercTarget.HasValue || this.MaxTimeSeconds.HasValue;
            }
        }

        /// <summary>
        /// Derived from SheetSpacingLeft alone; SheetSpacingRight, SheetSpacingTop and
        /// SheetSpacingBottom are not consulted. Setting only SheetSpacingTop to 5.0 therefore
        /// leaves this false, so code that relies on this flag has to set the left value.
        /// </summary>
        public bool HasExtendedSheetEdgeSpacing
        {
            get
            {
                return this.SheetSpacingLeft.HasValue;
            }
        }
        /// <summary>
        /// The property has only a getter, and the list is created with the object. It is never
        /// null and cannot be replaced, so callers add and remove parts on the returned instance.
        /// </summary>
        public List<RectanglePart> RectangleParts
        {
            get
            {
                return rectangleParts;
            }
        }

        /// <summary>
        /// Works like RectangleParts but holds sheets. Because sheets reuse the RectanglePart type,
        /// each sheet also carries a Quantity and a Priority.
        /// </summary>
        public List<RectanglePart> RectangleSheets
        {
            get
            {
                return rectangleSheets;
            }
        }

        /// <summary>
        /// Null means no part spacing was supplied. The class applies no default or range check, so
        /// a negative value is stored as given.
        /// </summary>
        public double? PartSpacing
        {
            get
            {
                return partSpacing;
            }
            set
            {
                partSpacing = value;
            }
        }

        public double? SheetSpacing
        {
            get
            {
                return sheetSpacing;
            }
            set
            {
                sheetSpacing = value;
            }
        }

        public double? GlobalRotation
        {
            get
            {
                return globalRotation;
            }
            set
            {
                globalRotation = value;
            }
        }

        /// <summary>
        /// Because this is a bool?, it can tell an unset value apart from an explicit false, unlike
        /// the plain bool flags further down.
        /// </summary>
        public bool? GlobalMirror
        {
            get
            {
                return globalMirror;
            }
            set
            {
                globalMirror = value;
            }
        }

        public double? GlobalTilt
        {
            get
            {
                return globalTilt;
            }
            set
            {
                globalTilt = value;
            }
        }

        /// <summary>
        /// Each edge's spacing is nullable on its own. Only the left edge feeds
        /// HasExtendedSheetEdgeSpacing.
        /// </summary>
        public double? SheetSpacingLeft
        {
            get
            {
                return sheetSpacingLeft;
            }
            set
            {
                sheetSpacingLeft = value;
            }
        }

        public double? SheetSpacingRight
        {
            get
            {
                return sheetSpacingRight;
            }
            set
            {
                sheetSpacingRight = value;
            }
        }

        public double? SheetSpacingTop
        {
            get
            {
                return sheetSpacingTop;
            }
            set
            {
                sheetSpacingTop = value;
            }
        }

        public double? SheetSpacingBottom
        {
            get
            {
                return sheetSpacingBottom;
            }
            set
            {
                sheetSpacingBottom = value;
            }
        }

        /// <summary>
        /// This is one of the two values HasStopCriteria reads. It is stored as given, with no
        /// check that it lies in a percentage range.
        /// </summary>
        public double? EfficiencyPercTarget
        {
            get
            {
                return efficiencyPercTarget;
            }
            set
            {
                efficiencyPercTarget = value;
            }
        }

        /// <summary>
        /// This is the other stop criterion HasStopCriteria reads. As an int? it holds whole
        /// seconds only.
        /// </summary>
        public int? MaxTimeSeconds
        {
            get
            {
                return maxTimeSeconds;
            }
            set
            {
                maxTimeSeconds = value;
            }
        }

        public int? MaximumDifferentSheetSizes
        {
            get
            {
                return maximumDifferentSheetSizes;
            }
            set
            {
                maximumDifferentSheetSizes = value;
            }
        }

        public string NFBProjectPath
        {
            get
            {
                return nfbProjectPath;
            }
            set
            {
                nfbProjectPath = value;
            }
        }

        public string CSVPartsFilePath
        {
            get
            {
                return csvPartsFilePath;
            }
            set
            {
                csvPartsFilePath = value;
            }
        }

        public string CSVSheetsFilePath
        {
            get
            {
                return csvSheetsFilePath;
            }
            set
            {
                csvSheetsFilePath = value;
            }
        }

        public string CSVOutputFilePath
        {
            get
            {
                return csvOutputFilePath;
            }
            set
            {
                csvOutputFilePath = value;
            }
        }

        public string DXFOutputFilePath
        {
            get
            {
                return dxfOutputFilePath;
            }
            set
            {
                dxfOutputFilePath = value;
            }
        }

        public string XMLInputFilePath
        {
            get
            {
                return xmlInputFilePath;
            }
            set
            {
                xmlInputFilePath = value;
            }
        }

        public string XMLOutputFilePath
        {
            get
            {
                return xmlOutputFilePath;
            }
            set
            {
                xmlOutputFilePath = value;
            }
        }

        public string NFBOutputFilePath
        {
            get
            {
                return nfbOutputFilePath;
            }
            set
            {
                nfbOutputFilePath = value;
            }
        }

        public string CSVReportOutputFilePath
        {
            get
            {
                return csvReportOutputFilePath;
            }
            set
            {
                csvReportOutputFilePath = value;
            }
        }

        public string PDFReportOutputFilePath
        {
            get
            {
                return pdfReportOutputFilePath;
            }
            set
            {
                pdfReportOutputFilePath = value;
            }
        }

        public string FolderMonitorInputFolder
        {
            get
            {
                return folderMonitorInputFolder;
            }
            set
            {
                folderMonitorInputFolder = value;
            }
        }

        public string FolderMonitorOutputFolder
        {
            get
            {
                return folderMonitorOutputFolder;
            }
            set
            {
                folderMonitorOutputFolder = value;
            }
        }

        /// <summary>
        /// Unlike the part and sheet lists, this dictionary has no initializer and has a public
        /// setter. It stays null until assigned, so callers must check it before enumerating. Its
        /// keys are Guids mapped to strings.
        /// </summary>
        public Dictionary<Guid, string> DXFImportFiles
        {
            get
            {
                return dxfImportFiles;
            }
            set
            {
                dxfImportFiles = value;
            }
        }

        public bool FolderMonitorMode
        {
            get
            {
                return folderMonitorMode;
            }
            set
            {
                folderMonitorMode = value;
            }
        }

        public NestingSettings.RunMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        public bool StartMinimized
        {
            get
            {
                return startMinimized;
            }
            set
            {
                startMinimized = value;
            }
        }

        public bool StandardMode
        {
            get
            {
                return standardMode;
            }
            set
            {
                standardMode = value;
            }
        }

        public bool NoTaskBar
        {
            get
            {
                return noTaskBar;
            }
            set
            {
                noTaskBar = value;
            }
        }

        public bool AutomaticImport
        {
            get
            {
                return automaticImport;
            }
            set
            {
                automaticImport = value;
            }
        }

        public bool Verbose
        {
            get
            {
                return verbose;
            }
            set
            {
                verbose = value;
            }
        }

        /// <summary>
        /// This field is separate from FolderMonitorOutputFolder, and nothing in this class keeps
        /// the two in step.
        /// </summary>
        public string OutputFolder
        {
            get
            {
                return outputFolder;
            }
            set
            {
                outputFolder = value;
            }
        }

        public int? NestingDirection
        {
            get
            {
                return nestingDirection;
            }
            set
            {
                nestingDirection = value;
            }
        }

        /// <summary>
        /// Assigns RunMode.Default, which the field already holds as the enum's first member. Every
        /// other field keeps its language default: null strings and nullables, false flags, and a
        /// null DXFImportFiles. The part and sheet lists come from their field initializers.
        /// </summary>
        public NestingSettings()
        {
            this.Mode = NestingSettings.RunMode.Default;
        }

        private string registrationSerial;
        private string registrationName;
        private string registrationCompany;
        private string registrationPhone;
        private string registrationEmail;
        private bool newSerialRequired;
        private double? partSpacing;
        private double? sheetSpacing;
        private double? globalRotation;
        private bool? globalMirror;
        private double? globalTilt;
        private double? sheetSpacingLeft;
        private double? sheetSpacingRight;
        private double? sheetSpacingTop;
        private double? sheetSpacingBottom;
        private double? efficiencyPercTarget;
        private int? maxTimeSeconds;
        private int? maximumDifferentSheetSizes;
        private string nfbProjectPath;
        private string csvPartsFilePath;
        private string csvSheetsFilePath;
        private string csvOutputFilePath;
        private string dxfOutputFilePath;
        private string xmlInputFilePath;
        private string xmlOutputFilePath;
        private string nfbOutputFilePath;
        private string csvReportOutputFilePath;
        private string pdfReportOutputFilePath;
        private string folderMonitorInputFolder;
        private string folderMonitorOutputFolder;
        private Dictionary<Guid, string> dxfImportFiles;
        private bool folderMonitorMode;
        private NestingSettings.RunMode mode;
        private bool startMinimized;
        private bool standardMode;
        private bool noTaskBar;
        private bool automaticImport;
        private bool verbose;
        private string outputFolder;
        private int? nestingDirection;
        /// <summary>
        /// The lists are created inline so that the getter-only properties have lists before any
        /// constructor body runs.
        /// </summary>
        private List<RectanglePart> rectangleParts = new List<RectanglePart>();
        private List<RectanglePart> rectangleSheets = new List<RectanglePart>();
    }
}
