// Stand-in for the CAD host's automation interfaces (SolidEdge.*.Interop) that SolidEdge does not hold:
// plain interfaces with the members that SE2DNestingAdapter calls, implemented by the stand-in host in ../Host.
// They carry no COM identity, so they describe the stand-in only, not a real installed host.
using System.Collections;

namespace SolidEdge.Framework.Interop
{
	/// <summary>
	/// The members are numbered from 0 here. The host numbers igPartDocument 1, igAssemblyDocument
	/// 3 and igSheetMetalDocument 4, and it defines further kinds such as draft documents.
	/// </summary>
	public enum DocumentTypeConstants
	{
		igPartDocument,
		igSheetMetalDocument,
		igAssemblyDocument
	}

	public enum SolidEdgeCommandConstants
	{
		SolidEdgeCommandConstantsZoomFit
	}

	public interface Application
	{
		bool DisplayAlerts { get; set; }
		void SuspendMRU();
		void ResumeMRU();
		Documents Documents { get; }
		string ActiveEnvironment { get; }
		void StartCommand(SolidEdgeCommandConstants command);
		int WindowState { get; set; }
		bool Interactive { set; }
		void Activate();
		int hWnd { get; }
		bool Visible { set; }
		string GetDefaultTemplatePath(DocumentTypeConstants documentType);
		void DoIdle();
		void Quit();
	}

	public interface Documents
	{
		int Count { get; }
		object Item(object index);
		object Open(string fileName, object docRelationAutoServer, object altPath, object recognizeFeaturesIfPartTemplate, object recognizeFeaturesIfSheetMetalTemplate, object recognizeFeatures);
		object OpenWithTemplate(string fileName, string templateFileName, object reserved);
		string GetForeignFileConfigValue(string progId, string sampleFileName, string section, string key);
		void SetForeignFileConfigValue(string progId, string sampleFileName, string section, string key, string value);
	}

	public interface SolidEdgeDocument
	{
		DocumentTypeConstants Type { get; }
		string FullName { get; }
		string Name { get; set; }
		object SummaryInfo { get; }
		void Close(object saveChanges, object fileName, object routeWorkbook);
	}
}

namespace SolidEdge.Assembly.Interop
{
	public interface AssemblyDocument
	{
		Occurrences Occurrences { get; }
		void Close(object saveChanges, object fileName, object routeWorkbook);
	}

	public interface Occurrences
	{
		int Count { get; }
		object Item(object index);
	}

	public interface Occurrence
	{
		bool Subassembly { get; }
		string OccurrenceFileName { get; }
		SubOccurrences SubOccurrences { get; }
		bool Activate { get; }
		object OccurrenceDocument { get; }
		string OccurrenceID { get; }
	}

	public interface SubOccurrences
	{
		int Count { get; }
		SubOccurrence Item(object index);
	}

	public interface SubOccurrence
	{
		bool Subassembly { get; }
		string SubOccurrenceFileName { get; }
		SubOccurrences SubOccurrences { get; }
		Occurrence ThisAsOccurrence { get; }
	}
}

namespace SolidEdge.PropAuto.Interop
{
	public interface PropertySets : IEnumerable
	{
		int Count { get; }
		object this[object index] { get; }
		void Close();
	}

	public interface Properties
	{
		string Name { get; }
		int Count { get; }
		object this[object index] { get; }
	}

	public interface Property
	{
		object Value { get; }
	}
}

namespace SolidEdge.InstallData.Interop
{
	public interface SEInstallData
	{
		string GetInstalledPath();
	}
}

namespace SolidEdge.Geometry.Interop
{
	/// <summary>
	/// This interface is empty here, as are Line, Blank and Model below. The host's versions of
	/// these interfaces carry members of their own.
	/// </summary>
	public interface Vertex
	{
	}

	public interface Line
	{
	}
}

namespace SolidEdge.Part.Interop
{
	public interface Blank
	{
	}

	public interface Model
	{
	}
}
