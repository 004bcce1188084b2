using System.Collections.Generic;
using System.Drawing;
using Resources;

namespace App.Geometry.References
{
    //
    // Summary:
    //     Class to hold information about a nest
    public sealed class NestSheetReport
    {
        private int _nestNo;

        private int _nestQuantity;

        private int _totalNests;

        private double _nestedLength;

        private double _utilisation;

        private double _straightLineUtilisation;

        private string _sheetArea;

        private int _partCount;

        private string _totalPartArea;

        private Bitmap _image;

        private string _sheetDimensions;

        private string _sheetName;

        private string _nestFilename;

        private string _projectTitle;

        private string _partSpacing;

        private string _sheetSpacing;

        private List<PartInfoRecord> _partInfo = new List<PartInfoRecord>();

        //
        // Summary:
        //     The nest number
        public int NestNo
        {
            get
            {
                // Numbering starts at 1, as BuildSheetReports sets it.
                return _nestNo;
            }
            set
            {
                _nestNo = value;
            }
        }

        //
        // Summary:
        //     The number of copies of this nest that are supposed to be done
        public int NestQuantity
        {
            get
            {
                // The part quantities in PartInfo are multiplied by this value.
                return _nestQuantity;
            }
            set
            {
                _nestQuantity = value;
            }
        }

        //
        // Summary:
        //     The total number of nests
        public int TotalNests
        {
            get
            {
                return _totalNests;
            }
            set
            {
                _totalNests = value;
            }
        }

        //
        // Summary:
        //     The nest number in string form
        public string NestNoStr => $"{NestNo} of {TotalNests}";

        //
        // Summary:
        //     The nest length in display units
        public double NestedLength
        {
            get
            {
                return _nestedLength;
            }
            set
            {
                _nestedLength = value;
            }
        }

        //
        // Summary:
        //     The utilisation in %
        public double Utilisation
        {
            get
            {
                return _utilisation;
            }
            set
            {
                _utilisation = value;
            }
        }

        //
        // Summary:
        //     The straight line utilisation in %
        public double StraightLineUtilisation
        {
            get
            {
                return _straightLineUtilisation;
            }
            set
            {
                _straightLineUtilisation = value;
            }
        }

        //
        // Summary:
        //     The area of the sheet in string form
        public string SheetArea
        {
            get
            {
                return _sheetArea;
            }
            set
            {
                _sheetArea = value;
            }
        }

        //
        // Summary:
        //     The number of parts in the nest
        public int PartCount
        {
            get
            {
                return _partCount;
            }
            set
            {
                _partCount = value;
            }
        }

        //
        // Summary:
        //     The total area of the parts in the nest in string form
        public string TotalPartArea
        {
            get
            {
                return _totalPartArea;
            }
            set
            {
                _totalPartArea = value;
            }
        }

        //
        // Summary:
        //     The image of the nest
        public Bitmap Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        //
        // Summary:
        //     The information about parts in the nest
        public List<PartInfoRecord> PartInfo => _partInfo;

        //
        // Summary:
        //     The dimensions of the sheet as a string
        public string SheetDimensions
        {
            get
            {
                return _sheetDimensions;
            }
            set
            {
                _sheetDimensions = value;
            }
        }

        //
        // Summary:
        //     The name of the sheet
        public string SheetName
        {
            get
            {
                return _sheetName;
            }
            set
            {
                _sheetName = value;
            }
        }

        //
        // Summary:
        //     The name and the dimensions of the sheet as a string - for display only
        public string SheetNameAndDims => SheetName + " [" + SheetDimensions + "]";

        //
        // Summary:
        //     The path to the file
        public string NestFilename
        {
            get
            {
                return _nestFilename;
            }
            set
            {
                _nestFilename = value;
            }
        }

        //
        // Summary:
        //     The title of the project for this nest
        public string ProjectTitle
        {
            get
            {
                return _projectTitle;
            }
            // Set to an empty string by the provider when the file path is not to be shown.
            set
            {
                _projectTitle = value;
            }
        }

        //
        // Summary:
        //     The part spacing applied in this nest
        public string PartSpacing
        {
            get
            {
                return _partSpacing;
            }
            set
            {
                _partSpacing = value;
            }
        }

        //
        // Summary:
        //     The sheet spacing applied in this nest
        public string SheetSpacing
        {
            get
            {
                return _sheetSpacing;
            }
            set
            {
                _sheetSpacing = value;
            }
        }
    }
}
