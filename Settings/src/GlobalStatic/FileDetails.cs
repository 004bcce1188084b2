/*
 * Holds static project-state flags and a most-recently-used file list, and copies that list to and
 * from a key under the current user's registry hive. Entries are stored as values named file0,
 * file1 and so on, in list order. Loading reads at most 25 and stops at the first missing or empty
 * value. Storing first deletes file0 to file24 and then writes every list entry.
 */
using Microsoft.Win32;
using System.Collections;

namespace GlobalStatic
{
	public static class FileDetails
	{
		#region Members
		public static bool bNewProject = false;
		public static bool bProjectOpen = false;

		public static string currentProjectPath = "";
		public static string currentProjectName = "";

		public static bool bProjectChanged = false;
		#endregion

		#region Properties
		//**********************************************************
		public static ArrayList mruList = new ArrayList();

		public static void LoadMRUFromRegistry(string keyName)
		{
			mruList.Clear();

			// OpenSubKey returns null when the key is absent, which leaves the list empty.
			RegistryKey reg = Registry.CurrentUser.OpenSubKey(keyName);
			if(reg !=null)
			{
				// A gap ends the load, so with file0 and file2 set but file1 missing only file0 is
				// read.
				for(int i=0; i<25; i++)
				{
					string s = "file" + i.ToString();
					string fileName = (string)reg.GetValue(s, "");

					if(fileName.Length == 0)
						break;

					mruList.Add(fileName);
				}

				reg.Close();
			}
		}


		public static void StoreMRUToRegistry(string keyName)
		{
			RegistryKey reg = Registry.CurrentUser.CreateSubKey(keyName);
			if(reg !=null)
			{
				int s = mruList.Count;

				//Clear the old MRU registry entries
				for(int i=0; i<25; i++)
					reg.DeleteValue("file" + i.ToString(), false);

				// Every list entry is written, even past 25, while loading reads back only file0
				// to file24.
				for(int i=0; i<s; i++){
					reg.SetValue("file" + i.ToString(), mruList[i]);
				}

				reg.Close();
			}
		}

		/// <summary>
		/// A filename already in the list moves to the front; a new one is inserted at the front.
		/// The list is never trimmed here, so it can grow past the 25 that loading reads back.
		/// </summary>
		public static void AddMRUEntry(string filename)
		{
			for(int i=0;i<mruList.Count; i++)
			{
				if(mruList[i].ToString() == filename)
				{
					mruList.RemoveAt(i);
					mruList.Insert(0, filename);
					return;
				}
			}

			mruList.Insert(0, filename);
		}

		/// <summary>
		/// Removes only the first exact, case-sensitive match; a filename not in the list is
		/// ignored.
		/// </summary>
		public static void RemoveMRUEntry(string filename)
		{
			for(int i=0;i<mruList.Count; i++)
			{
				if(mruList[i].ToString() == filename)
				{
					mruList.RemoveAt(i);
					return;
				}
			}
		}
		#endregion
	}
}
