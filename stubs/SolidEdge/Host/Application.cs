// Stand-in for the CAD host (SolidEdge.Application, SolidEdge.InstallData and the property-set server), which cannot
// be had here: a plain in-process host that implements the automation interfaces that SE2DNestingAdapter calls, over
// documents of its own simple format:
// - part (.par) and sheet-metal (.psm) documents are DXF text; their properties are DXF comments (group code 999)
//   "Name=Value" (PropertySets.cs lists the names); the flat pattern is the geometry of the ENTITIES section, present
//   when that section holds at least one entity;
// - assembly (.asm) documents are text, one component file per line (relative to the assembly's folder or absolute),
//   a line per occurrence; empty lines and lines starting with ';' are skipped;
// - a .dxf opened in the host becomes a new sheet-metal document whose flat pattern is that DXF's geometry.
// ClassTable maps the ProgIDs and CLSIDs that the adapter activates to these classes; Open calls are appended to the
// file named by the environment variable SOLIDEDGE_STANDIN_JOURNAL, when it is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Fw = SolidEdge.Framework.Interop;

namespace SolidEdge.StandIn
{
	public static class ClassTable
	{
		public static object Create(string progIdOrClsid)
		{
			switch (progIdOrClsid.Trim('{', '}').ToUpperInvariant())
			{
				case "SOLIDEDGE.APPLICATION":
					return new Application();
				case "SOLIDEDGE.INSTALLDATA":
				case "42E042A6-18A0-11D5-BBB2-00C04F79BEA5":
					return new InstallData();
				case "AED8FE60-3129-11D1-BC83-0800360E1E02":
					return new PropertySets();
			}
			throw new COMException("Class not registered: " + progIdOrClsid, unchecked((int)0x80040154));
		}

		public static object GetActive(string progId)
		{
			Application running = Application.Running;
			if (string.Equals(progId, "SolidEdge.Application", StringComparison.OrdinalIgnoreCase) && running != null)
			{
				return running;
			}
			throw new COMException("Operation unavailable: " + progId, unchecked((int)0x800401E3));
		}
	}

	public class InstallData : SolidEdge.InstallData.Interop.SEInstallData
	{
		// The stand-in is installed where its assembly is; its templates are in the sibling folder "Template".
		internal static string InstalledPath
		{
			get { return Path.GetDirectoryName(typeof(InstallData).Assembly.Location); }
		}

		internal static string TemplateFolder
		{
			get { return Path.Combine(Path.GetDirectoryName(InstalledPath), "Template"); }
		}

		public string GetInstalledPath()
		{
			return InstalledPath;
		}
	}

	public class Application : Fw.Application
	{
		private static Application running;
		private readonly Documents documents;
		private int mruSuspended;

		public Application()
		{
			this.documents = new Documents(this);
			this.Mru = new List<string>();
			running = this;
		}

		// The instance that GetActive hands out, like a started host registered as the running one.
		internal static Application Running
		{
			get { return running; }
		}

		internal List<string> Mru { get; private set; }

		public bool DisplayAlerts { get; set; }

		public int WindowState { get; set; }

		public bool Interactive { get; set; }

		public bool Visible { get; set; }

		public Fw.Documents Documents
		{
			get { return this.documents; }
		}

		public string ActiveEnvironment
		{
			get
			{
				if (this.documents.Count == 0)
				{
					return "";
				}
				switch (((Fw.SolidEdgeDocument)this.documents.Item(this.documents.Count)).Type)
				{
					case Fw.DocumentTypeConstants.igPartDocument:
						return "Part";
					case Fw.DocumentTypeConstants.igSheetMetalDocument:
						return "SheetMetal";
					default:
						return "Assembly";
				}
			}
		}

		// The stand-in has no window: no handle, and nothing to zoom.
		public int hWnd
		{
			get { return 0; }
		}

		public void StartCommand(Fw.SolidEdgeCommandConstants command)
		{
		}

		public void SuspendMRU()
		{
			this.mruSuspended++;
		}

		public void ResumeMRU()
		{
			if (this.mruSuspended > 0)
			{
				this.mruSuspended--;
			}
		}

		public void Activate()
		{
			running = this;
		}

		public string GetDefaultTemplatePath(Fw.DocumentTypeConstants documentType)
		{
			return Path.Combine(InstallData.TemplateFolder, "Normal" + Extension(documentType));
		}

		// Every call completes before it returns, so there is no pending work to wait for.
		public void DoIdle()
		{
		}

		public void Quit()
		{
			while (this.documents.Count > 0)
			{
				((Fw.SolidEdgeDocument)this.documents.Item(1)).Close(false, Type.Missing, Type.Missing);
			}
			this.Visible = false;
			if (running == this)
			{
				running = null;
			}
		}

		internal void Opened(string fullName)
		{
			if (this.mruSuspended == 0)
			{
				this.Mru.Remove(fullName);
				this.Mru.Insert(0, fullName);
			}
			string journal = Environment.GetEnvironmentVariable("SOLIDEDGE_STANDIN_JOURNAL");
			if (!string.IsNullOrEmpty(journal))
			{
				File.AppendAllText(journal, "Opened " + fullName + Environment.NewLine);
			}
		}

		internal static string Extension(Fw.DocumentTypeConstants documentType)
		{
			switch (documentType)
			{
				case Fw.DocumentTypeConstants.igPartDocument:
					return ".par";
				case Fw.DocumentTypeConstants.igSheetMetalDocument:
					return ".psm";
				default:
					return ".asm";
			}
		}
	}

	public class Documents : Fw.Documents
	{
		private readonly Application application;
		private readonly List<Document> open = new List<Document>();
		private readonly Dictionary<string, string> foreignConfig = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		internal Documents(Application application)
		{
			this.application = application;
		}

		public int Count
		{
			get { return this.open.Count; }
		}

		public object Item(object index)
		{
			if (index is string name)
			{
				Document found = this.open.Find(d => string.Equals(d.FullName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
				if (found == null)
				{
					throw new ArgumentException("No open document " + name);
				}
				return found;
			}
			return this.open[Convert.ToInt32(index) - 1];
		}

		public object Open(string fileName, object docRelationAutoServer, object altPath, object recognizeFeaturesIfPartTemplate, object recognizeFeaturesIfSheetMetalTemplate, object recognizeFeatures)
		{
			Document document;
			if (string.Equals(Path.GetExtension(fileName), ".dxf", StringComparison.OrdinalIgnoreCase))
			{
				string template = this.application.GetDefaultTemplatePath(Fw.DocumentTypeConstants.igSheetMetalDocument);
				document = ModelDocument.FromDxf(fileName, Path.GetFileName(template), Path.GetFileName(fileName));
			}
			else
			{
				document = Document.Load(fileName);
			}
			return this.Add(document);
		}

		public object OpenWithTemplate(string fileName, string templateFileName, object reserved)
		{
			if (!File.Exists(templateFileName))
			{
				throw new FileNotFoundException("Template not found", templateFileName);
			}
			// A new document is named after its template, numbered like the documents already open.
			string name = Path.GetFileNameWithoutExtension(templateFileName) + (this.open.Count + 1) + Path.GetExtension(templateFileName);
			return this.Add(ModelDocument.FromDxf(fileName, Path.GetFileName(templateFileName), name));
		}

		public string GetForeignFileConfigValue(string progId, string sampleFileName, string section, string key)
		{
			string value;
			if (!this.foreignConfig.TryGetValue(ConfigKey(progId, sampleFileName, section, key), out value))
			{
				throw new KeyNotFoundException("No value for " + section + "/" + key);
			}
			return value;
		}

		public void SetForeignFileConfigValue(string progId, string sampleFileName, string section, string key, string value)
		{
			this.foreignConfig[ConfigKey(progId, sampleFileName, section, key)] = value;
		}

		internal void Remove(Document document)
		{
			this.open.Remove(document);
		}

		private Document Add(Document document)
		{
			document.Owner = this;
			this.open.Add(document);
			this.application.Opened(document.FullName);
			return document;
		}

		// The settings are kept per document kind and per foreign file type (the sample file's extension).
		private static string ConfigKey(string progId, string sampleFileName, string section, string key)
		{
			return progId + "|" + Path.GetExtension(sampleFileName) + "|" + section + "|" + key;
		}
	}
}
