/*
 * Plain argument classes that each bundle an operation's input paths with fields for its results,
 * such as counts, errors and an exception string, so one object carries both inputs and outcomes.
 */
using System.Collections.Generic;

namespace SE2DNestingAdapter
{
    internal class DoesFilesHaveFlatPatternsArgs
    {	
        public string[] inputSolidEdgeFilePaths = null;
		/// <summary>
		/// Unlike the fields set to null or zero explicitly, these dictionaries start null by
		/// default, so they must be created before entries are added.
		/// </summary>
		public Dictionary<string, int> occsContainsFlatPattern;
		public Dictionary<string, int> occsNotContainsFlatPattern;
		public Dictionary<string, int> subAssemblyFileNames;
        public FileProcessingHandler onFileProcessing = null;
		public int nReturnValue = 0 ;
		public string strException;
    }

    internal class SaveAsDXFArgs
    {
        public string[] inputSolidEdgeFilePaths = null;
        public string[] outPutDXFFilePaths = null;
        public FileConvertedHandler onFileConverted = null;
        public string[] returnErrors = null;
		public string strException;
    }

    internal class ImportDXFArgs
    {
        public string[] inputDXFFileNames = null;
		public string strException;
    }
}
