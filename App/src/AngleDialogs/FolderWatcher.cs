using App.Geometry.Proximity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AngleDialogs
{
    //Automatic import class. Objects of this class watch the input folder for xml files and keep the output folder location
    internal sealed class FolderWatcher
    {
        /// <summary>
        /// Raised on a FileSystemWatcher thread, not the UI thread, after the new file has been
        /// queued.
        /// </summary>
        public event NewFileHandler NewFileDetected;
        //these 2 properties return the input and output folder paths
        public string MonitorInputFolder
        {
            get
            {
                return inputFolder;
            }
        }

        public string MonitorOutputFolder
        {
            get
            {
                return outputFolder;
            }
        }
         //show how many xmls are queued to be processed
        public int FilesRemaining
        {
            // Reads Count without taking the lock, so the value can already be out of date when
            // the caller uses it.
            get
            {
                return this.pendingFiles.Count;
            }
        }

        /// <summary>
        /// Raised only for deletions of files that were not in the queue, for example a file
        /// already handed out by TakeNextFile.
        /// </summary>
        public event FileDeletedHandler FileDeleted;
        public delegate void NewFileHandler();
        public delegate void FileDeletedHandler(string deletedFilePath);

        private string inputFolder = "";
        private string outputFolder = "";
        private List<MonitoredFile> pendingFiles = new List<MonitoredFile>();
        private FileSystemWatcher watcher;//fileSystemWatcher class monitors folder changes

        internal FolderWatcher(string inputFolderPath, string outputFolderPath)
        {
            this.inputFolder = inputFolderPath;
            this.outputFolder = outputFolderPath;
            // The filter only narrows events; AddFile still checks the extension itself.
            this.watcher = new FileSystemWatcher(this.inputFolder, "*.xml");//Scan only for xml files in the folder specified
            this.watcher.Created += this.watcher_Created;
            this.watcher.Deleted += this.watcher_Deleted;
            // Events are switched on before the existing files are scanned, so a file created
            // during the scan is not missed. Such a file can be queued twice, once by the event
            // and once by the scan.
            this.watcher.EnableRaisingEvents = true;
            foreach (string path in Directory.EnumerateFiles(inputFolder, "*.xml"))//store all the xml files currently in the specified input folder to the object
            {
                MonitoredFile item = new MonitoredFile(path);
                this.AddFile(item);
            }
        }
        //called when an xml is deleted from the input folder. Removes it from the queue, or raises FileDeleted if it was not queued
         private void watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // Names starting with a dot are ignored here, in watcher_Created and in AddFile.
            if (Path.GetFileName(e.FullPath).StartsWith("."))
            {
                return;
            }
            if (e.FullPath.EndsWith("xml", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                bool flag = false;
                // Watcher events arrive on other threads, so every access to the queue is made
                // under the same lock.
                lock (this.pendingFiles)
                {
                    for (int i = 0; i < this.pendingFiles.Count; i++)
                    {
                        // Only the first matching entry is removed. A path that was queued twice
                        // keeps its second entry.
                        if (this.pendingFiles[i].FilePath == e.FullPath)
                        {
                            this.pendingFiles.RemoveAt(i);
                            flag = true;
                            break;
                        }
                    }
                }
                if (!flag && this.FileDeleted != null)
                {
                    this.FileDeleted(e.FullPath);
                }
            }
        }

        private void watcher_Created(object sender, FileSystemEventArgs e)
        {
            if (Path.GetFileName(e.FullPath).StartsWith("."))
            {
                return;
            }
            MonitoredFile item = new MonitoredFile(e.FullPath);
            this.AddFile(item);
            // Fires even if AddFile skipped the file, for example a name that does not end in
            // "xml".
            if (this.NewFileDetected != null)
            {
                this.NewFileDetected();
            }
        }

        private void AddFile(MonitoredFile file)//Queues an xml file from the input folder
        {
            if (Path.GetFileName(file.FilePath).StartsWith("."))
            {
                return;
            }
            // The check is case-insensitive and looks only at the last three characters, so the
            // name must end in "xml".
            if (file.FilePath.EndsWith("xml", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                lock (this.pendingFiles)
                {
                    this.pendingFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// Hands files out in the order they were queued. Returns null when the queue is empty.
        /// </summary>
        public MonitoredFile TakeNextFile()
        {
            MonitoredFile result = null;
            lock (this.pendingFiles)
            {
                if (this.pendingFiles.Count > 0)
                {
                    result = this.pendingFiles[0];
                    this.pendingFiles.RemoveAt(0);
                }
            }
            return result;
        }

        internal MonitoredFile RequeueFile(MonitoredFile file)
        {
            // A file is requeued at most 100 times; after that it is dropped. It goes to the back
            // of the queue, so other waiting files are handed out first.
            if (file.RetryCount < 100)
            {
                file.RetryCount++;
                lock (this.pendingFiles)
                {
                    this.pendingFiles.Add(file);
                }
            }
            // If nothing else is waiting, this can return the same file that was just requeued, or
            // null once it has been dropped.
            return this.TakeNextFile();
        }
    }
}
