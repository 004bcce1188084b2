/*
 * Keeps the layer items of one import and the import files linked to it. Items are identified by
 * layer name, colour and line type, through LayerColorItem.Equals and MatchesLayer. Adding
 * therefore skips duplicates, and updates find the stored item that an edited copy refers to. Only
 * the items are written to and read from XML.
 */
using Import;
using System.Collections.Generic;
using System.Xml;

namespace App.Editing.Elements
{
	public sealed class LayerSettings
	{
		public List<ImportFile> RelatedImportFiles
		{
			get
			{
				return relatedImportFiles;
			}
		}

		public List<LayerColorItem> LayerColorItems
		{
			get
			{
				return layerColorItems;
			}
		}

		private List<ImportFile> relatedImportFiles = new List<ImportFile>();

		private List<LayerColorItem> layerColorItems = new List<LayerColorItem>();

		/// <summary>
		/// An item that Equals a stored one is skipped, even if its assignment or visibility
		/// differs.
		/// </summary>
		public void AddLayerColorItem(LayerColorItem layerColorItem)
		{
			if (layerColorItems.Contains(layerColorItem))
			{
				return;
			}
			layerColorItems.Add(layerColorItem);
		}

		public void RemoveLayerColorItem(LayerColorItem layerColorItem)
		{
			if (!layerColorItems.Contains(layerColorItem))
			{
				return;
			}
			layerColorItems.Remove(layerColorItem);
		}

		/// <summary>
		/// Copies assignment and visibility onto the first matching item only. Returns true only
		/// when visibility flipped, which ApplyLayerColorChanges uses to decide whether to call
		/// ThirdPartyModel. An assignment-only change returns false.
		/// </summary>
		internal bool UpdateLayerColorItem(LayerColorItem changedItem)
		{
			bool result = false;
			for (int i = 0; i < layerColorItems.Count; i++)
			{
				LayerColorItem layerColorItem = layerColorItems[i];
				if (changedItem.MatchesLayer(layerColorItem))
				{
					layerColorItem.LayerAssignment = changedItem.LayerAssignment;
					if (layerColorItem.IsVisible != changedItem.IsVisible)
					{
						result = true;
					}
					layerColorItem.IsVisible = changedItem.IsVisible;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Items are deep-copied, but related import files are shared references.
		/// </summary>
		internal LayerSettings Clone()
		{
			LayerSettings layerSettings = new LayerSettings();
			foreach (LayerColorItem layerColorItem2 in this.layerColorItems)
			{
				layerSettings.layerColorItems.Add(layerColorItem2.Clone());
			}
			foreach (ImportFile item in this.relatedImportFiles)
			{
				layerSettings.relatedImportFiles.Add(item);
			}
			return layerSettings;
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("LayerSettings");
			foreach (LayerColorItem layerColorItem2 in layerColorItems)
			{
				layerColorItem2.WriteXml(writer, true);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// The first Read steps off the LayerSettings element. Each LCI's ReadXml advances the
		/// reader, and the loop stops at the first node with another name. Items are appended
		/// without the duplicate check.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			reader.Read();
			while (reader.Name == "LCI")
			{
				LayerColorItem layerColorItem = new LayerColorItem();
				layerColorItem.ReadXml(reader, true);
				layerColorItems.Add(layerColorItem);
			}
		}
	}
}
