/*
 * Drives a Solid Edge session over COM to do three jobs: check which part, sheet-metal and
 * assembly files carry flat patterns, write flat patterns out as DXF files, and open DXF files
 * back in Solid Edge, with optional logging to a text file. Each public operation checks the
 * caller's apartment first. On an STA thread it runs the matching WithArgs method directly.
 * Otherwise it starts an STA thread on a static entry point that calls back into the static
 * m_NestingAdapter instance, and it polls until that thread ends, with results and any exception
 * message passed through an argument object. The worker methods connect to or create a session,
 * suspend alerts and MRU tracking, process each path, then restore settings, release COM objects,
 * quit any session they created and revoke the message filter. Assemblies are walked recursively
 * through occurrences and sub-occurrences, with counts kept in dictionaries keyed by full document
 * name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using Microsoft.Win32;
using SolidEdge.Framework.Interop;
using SolidEdge.Part.Interop;
using System.Reflection;

namespace SE2DNestingAdapter
{
    public class SE2DNestingAdapter
    {
        // Overview
        // static - if a call has to be made to create a new thread.
        // non-static - every thing else

        // Implementation
        public SE2DNestingAdapter()
        {
            // Everything here is best-effort. A missing key leaves both switches false. A value
            // that isn't a 32-bit integer throws at the (int) cast, and the empty catch swallows
            // it, so any switch not yet read stays false. Any nonzero value turns a switch on, so
            // LogExceptions set to 2 enables logging just as 1 does.
            try
            {
                // initialize some things
                m_NestingAdapter = this;
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Solid Edge 2D Nesting", false);
                if (key != null)
                {
                    Object o = key.GetValue("LogExceptions");
                    if (o != null)
                    {
                        m_bDebugExceptionLogging = ((int)o == 0) ? false : true;
                    }
                    o = key.GetValue("ConnectToEdge");
                    if (o != null)
                    {
                        m_bDebugConnectToEdge = ((int)o == 0) ? false : true;
                    }
                }
            }
            catch (Exception) 
            {
            }
        }

        #region Public Methods

        // Public Methods
        public string[] SaveAsDXF(string[] inputSolidEdgeFilePaths,
                                  string[] outPutDXFFilePaths, FileConvertedHandler onFileConverted)
        {
            // On the STA path this placeholder is always replaced by the result. On the thread
            // path it is replaced by argData.returnErrors once the worker has finished, unless
            // starting the thread throws first.
            string[] returnErrors = new string[] {" "};
            // The work always runs on an STA thread. A caller already in one runs it inline, and
            // exceptions then reach that caller unchanged.
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                returnErrors = this.SaveAsDXFWithArgs(inputSolidEdgeFilePaths, outPutDXFFilePaths, onFileConverted);
            }
            else
            {
                SaveAsDXFArgs argData = new SaveAsDXFArgs();
                try
                {
                    argData.inputSolidEdgeFilePaths = inputSolidEdgeFilePaths;
                    argData.onFileConverted = onFileConverted;
                    argData.outPutDXFFilePaths = outPutDXFFilePaths;
                    argData.strException = "";
                    // The static SaveAsDXFInThread runs the conversion on m_NestingAdapter rather
                    // than on this instance, so when several instances exist the most recently
                    // constructed one does the work.
                    System.Threading.Thread staWorker = new System.Threading.Thread(SE2DNestingAdapter.SaveAsDXFInThread);
                    staWorker.SetApartmentState(System.Threading.ApartmentState.STA);
                    staWorker.Start(argData);
                    // wait until the thread is done
                    while (staWorker.IsAlive)
                    {
                        // The calling thread stays blocked, polling every 100 ms, until the
                        // conversion ends. onFileConverted callbacks are raised on the worker
                        // thread, not on the caller's thread.
                        System.Threading.Thread.Sleep(100);
                    }
                    staWorker = null;
                    returnErrors = argData.returnErrors;
                }
                catch (Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("SaveAsDXF:" + excep.ToString());
                }
                // A failure inside the worker comes back only as its Message text, so it is
                // rethrown here as a plain System.Exception; the original exception type and stack
                // trace do not cross the thread boundary.
                if (argData.strException.Length > 0)
                {
                    throw new System.Exception(argData.strException);
                }
            }
            return returnErrors;
        }
        /// <summary>
        /// Thread entry point. It unpacks the SaveAsDXFArgs, runs the conversion, and stores either
        /// the error list or the thrown message in that same object, which the waiting caller reads
        /// after the thread ends. If m_NestingAdapter is null nothing runs and both fields keep
        /// their earlier values.
        /// </summary>
        private static void SaveAsDXFInThread(object data)
        {
            SaveAsDXFArgs argData = (SaveAsDXFArgs) data;
            if (m_NestingAdapter != null)
            {
                try
                {
                    argData.returnErrors = m_NestingAdapter.SaveAsDXFWithArgs(argData.inputSolidEdgeFilePaths, argData.outPutDXFFilePaths, argData.onFileConverted);
                }
                catch (System.Exception e)
                {
                    argData.strException = e.Message;
                }
            }
        }
        /// <summary>
        /// Exports the first flat pattern of each input file to the output path at the same index,
        /// adding one error string per failed file instead of stopping. Outputs are matched by
        /// index, so a shorter outPutDXFFilePaths makes the missing entries throw inside the
        /// per-file try; those appear as "path: message" errors. The result is the error list,
        /// possibly empty, or the single entry "Solid Edge not present".
        /// </summary>
        private string[] SaveAsDXFWithArgs(string[] inputSolidEdgeFilePaths, 
                                  string[] outPutDXFFilePaths, FileConvertedHandler onFileConverted)
        {
            bool bCreated = false;
            // Passed unchanged as the last argument of SaveAsFlatDXFEx for every exported file.
            bool bDxfResolution = true;                                       
            SolidEdge.Part.Interop.Models models = null;
            SolidEdge.Geometry.Interop.Face outface = null;
            SolidEdge.Geometry.Interop.Edge outedge = null;
            SolidEdge.Geometry.Interop.Vertex outvertex = null;
            SolidEdge.Framework.Interop.Application seApplication = null;
            SolidEdge.Framework.Interop.SolidEdgeDocument apDoc = null;
            SolidEdge.Framework.Interop.Documents seDocuments = null;
            // True between SuspendMRU and ResumeMRU. The catch block uses it to decide whether
            // ResumeMRU still has to be called.
            bool bCompleted = false;
            // Set while Export Refined Loops has been switched to "1" and not yet restored.
            // strOldConfigValue holds the value to put back, and the finally block restores it if
            // a failure skipped the per-file reset.
            bool bResetConfig = false;
            string strOldConfigValue = "";
            bool bOldAlerts = false;

            List<string> errorStrings = new List<string>();

            if (HasSolidEdgeInstalled())
            {
                try
                {
                    // The ConnectToEdge registry switch makes the work reuse a running session
                    // when one answers; otherwise a new session is always created. bCreated tells
                    // the cleanup code whether this method owns the session and must quit it.
                    if (m_bDebugConnectToEdge)
                    {
                        seApplication = ConnectToSolidEdge(out bCreated);
                    }
                    else
                    {
                        seApplication = CreateSolidEdge(out bCreated);
                    }
                    // The user's alert setting is saved so the finally block can put it back, and
                    // alerts stay off for the whole batch.
                    bOldAlerts = seApplication.DisplayAlerts;
                    seApplication.DisplayAlerts = false;
                    
                    // only one file should be passed in
                    seApplication.SuspendMRU();
                    bCompleted = true;
                    seDocuments = seApplication.Documents;

                    for (int i = 0; i < inputSolidEdgeFilePaths.Length; i++)
                    {
                        try
                        {
                            // An empty entry is recorded as "Empty path" without calling
                            // onFileConverted, so there can be fewer progress callbacks than
                            // inputs.
                            if (string.IsNullOrEmpty(inputSolidEdgeFilePaths[i]))
                            {
                                errorStrings.Add("Empty path");
                                continue;
                            }
                            // Is Solid Edge Part File already opened?
                            bool alreadyOpen = IsAlreadyOpen(inputSolidEdgeFilePaths[i], seDocuments, out apDoc);
                            // A document the user already has open is reused and left open
                            // afterwards; only documents opened here are closed by this loop.
                            if (!alreadyOpen)
                            {
                                // The as-cast yields null when the opened object is not a
                                // SolidEdgeDocument, and the next check reports that as "could not
                                // open file". An exception from Open goes to the per-file catch
                                // instead.
                                apDoc = seDocuments.Open(inputSolidEdgeFilePaths[i],
                                                         System.Type.Missing, System.Type.Missing,
                                                         System.Type.Missing, System.Type.Missing,
                                                         System.Type.Missing) as SolidEdge.Framework.Interop.SolidEdgeDocument;
                            }

                            if (apDoc == null)
                            {
                                errorStrings.Add(inputSolidEdgeFilePaths[i] + ": could not open file");
                                // call the onFileConverted for progress reporting
                                if (onFileConverted != null)
                                {
                                    onFileConverted(inputSolidEdgeFilePaths[i]);
                                }
                                continue;
                            }

                            // make sure the "flat" pattern is available 
                            if (! HasFlatPatternModel(apDoc, out outface,
                                                        out outedge, out outvertex))
                            {
                                errorStrings.Add(inputSolidEdgeFilePaths[i] + ": no flat pattern present");
                                // The document is closed when the file has no flat pattern,
                                // unless it was already open.
                                if (!alreadyOpen)
                                {
                                    apDoc.Close(false, System.Type.Missing, System.Type.Missing);
                                }
                                // call the onFileConverted for progress reporting
                                if (onFileConverted != null)
                                {
                                    onFileConverted(inputSolidEdgeFilePaths[i]);
                                }
                                continue;
                            }

                            // save as DXF
                            bResetConfig = SetConfigExportRefinedLoops(seDocuments, ref strOldConfigValue);
                            // Only part and sheet-metal documents are exported. Any other type,
                            // such as an assembly, falls through the switch with no DXF, no error
                            // string and no progress callback, but is still closed below if it was
                            // opened here.
                            switch (apDoc.Type)
                            {
                                case DocumentTypeConstants.igPartDocument:
                                    models = ((object)apDoc as SolidEdge.Part.Interop.PartDocument).Models;
                                    // The face, edge and vertex found by HasFlatPatternModel are
                                    // passed straight through. Any of them can be null when the
                                    // flat pattern has no blanks or no plane face with a normal
                                    // along the Z axis.
                                    models.SaveAsFlatDXFEx(outPutDXFFilePaths[i],
                                                           outface, outedge,
                                                            outvertex, bDxfResolution);
                                    // call the onFileConverted for progress reporting
                                    if (onFileConverted != null)
                                    {
                                        onFileConverted(inputSolidEdgeFilePaths[i]);
                                    }
                                    break;
                                case DocumentTypeConstants.igSheetMetalDocument:
                                    models = ((object)apDoc as SolidEdge.Part.Interop.SheetMetalDocument).Models;
                                    models.SaveAsFlatDXFEx(outPutDXFFilePaths[i],
                                        outface, outedge,
                                         outvertex, bDxfResolution);
                                    // call the onFileConverted for progress reporting
                                    if (onFileConverted != null)
                                    {
                                        onFileConverted(inputSolidEdgeFilePaths[i]);
                                    }
                                    break;
                            }
                            // Clearing the flag before restoring keeps the finally block from
                            // writing the old value a second time.
                            if (bResetConfig)
                            {
                                bResetConfig = false;
                                ResetConfigExportRefinedLoops(seDocuments, strOldConfigValue);
                            }

                            // close
                            if (!alreadyOpen)
                            {
                                apDoc.Close(false, System.Type.Missing, System.Type.Missing);
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Any failure for one file becomes "path: message" and the loop moves
                            // to the next file; that includes an exception from Open, from the
                            // export, or from a missing output index. No progress callback is made
                            // for it.
                            errorStrings.Add(inputSolidEdgeFilePaths[i] +": " + e.Message);
                            continue;
                        }
                    }
                    // Reached only when the whole loop ran. Clearing bCompleted keeps the catch
                    // block from calling ResumeMRU again.
                    seApplication.ResumeMRU();
                    bCompleted = false;

                    // A session created here is quit now. QuitSolidEdge nulls seApplication, so
                    // the catch and finally blocks skip their own quit, and the finally block
                    // skips restoring DisplayAlerts on a session that is gone.
                    if (bCreated)
                    {
                        QuitSolidEdge(ref seApplication);
                    }
                }
                catch (System.Exception excep)
                {
                    excep.GetType();
                    // This catch handles failures outside the per-file loop, such as starting
                    // Solid Edge or SuspendMRU. Each is logged, MRU tracking is resumed if it was
                    // suspended, an owned session is quit, and the generic ImportErrorMessage is
                    // thrown in place of the original exception.
                    ExceptionWriteLogInFile("SaveAsDXFWithArgs:" + excep.ToString());
                    try
                    {
                        if (seApplication != null & bCompleted)
                        {
                            seApplication.ResumeMRU();
                        }
                    }
                    catch (System.Exception exc) 
                    {
                        exc.GetType();
                        ExceptionWriteLogInFile("SaveAsDXFWithArgs 2:" + exc.ToString());
                    }
                    if (bCreated && seApplication != null)
                    {
                        QuitSolidEdge(ref seApplication);
                    }
                    throw new System.Exception(SE2DNestingAdapter.ImportErrorMessage);
                }
                finally
                {
                    // Runs on success and on failure. It restores Export Refined Loops if still
                    // pending, puts DisplayAlerts back on a session that is still referenced,
                    // releases the COM collections, quits an owned session not yet quit, and
                    // revokes the message filter registered when connecting.
                    if (bResetConfig)
                    {
                        bResetConfig = false;
                        ResetConfigExportRefinedLoops(seDocuments, strOldConfigValue);
                    }
                    try
                    {
                        if (seApplication != null)
                        {
                            seApplication.DisplayAlerts = bOldAlerts;
                        }
                        if (models != null)
                        {
                            ComHost.Release(models);
                        }
                        if (seDocuments != null)
                        {
                            ComHost.Release(seDocuments);
                        }
                    }
                    catch (System.Exception exc)
                    {
                        exc.GetType();
                        ExceptionWriteLogInFile("SaveAsDXFWithArgs 3:" + exc.ToString());
                    }
                    if (bCreated && seApplication != null)
                    {
                        QuitSolidEdge(ref seApplication);
                    }
                    UnregisterOle();
                }
                // Reached only on success, because the catch block always rethrows.
                return errorStrings.ToArray();
            }
            else
            {
                // Without a Solid Edge installation no session is touched, and the caller gets a
                // one-element error list.
                return new string[] {"Solid Edge not present"};
            }
        }

        /// <summary>
        /// Writes a banner stamped with the current local time. Like every log helper here, it does
        /// nothing when no log file has been set.
        /// </summary>
        private void LogHeaderLines()
        {
            if (!string.IsNullOrEmpty(m_logFilePath))
            {
                WriteLogInFile("\n==========================================================\n");
                WriteLogInFile("2D Nesting File Open\n");
                WriteLogInFile("Created: " + DateTime.Now.ToString() + "\n");
                WriteLogInFile("==========================================================\n\n");
            }
        }
        private void LogEndLines()
        {
            if (!string.IsNullOrEmpty(m_logFilePath))
            {
                WriteLogInFile("==END OF LOG==============================================\n");
            }
        }
        /// <summary>
        /// Writes "file : count" lines for the three dictionaries, in their enumeration order, each
        /// under its own heading.
        /// </summary>
        private void LogFileCounts(Dictionary<string, int> occsContainsFlatPattern, 
                                    Dictionary<string, int> occsNotContainsFlatPattern,
                                    Dictionary<string, int> subAssemblyFileNames)
        {
            if (!string.IsNullOrEmpty(m_logFilePath))
            {
                WriteLogInFile("\nFiles with flat patterns:");
                foreach (KeyValuePair<string, int> kp  in occsContainsFlatPattern)
                {
                    WriteLogInFile(kp.Key + " : " + kp.Value.ToString());
                }
                WriteLogInFile("\nFiles without flat patterns:");
                foreach (KeyValuePair<string, int> kp in occsNotContainsFlatPattern)
                {
                    WriteLogInFile(kp.Key + " : " + kp.Value.ToString());
                }
                WriteLogInFile("\nSub Assembly Files:");
                foreach (KeyValuePair<string, int> kp in subAssemblyFileNames)
                {
                    WriteLogInFile(kp.Key + " : " + kp.Value.ToString());
                }
                WriteLogInFile("\n");
            }
        }

        /// <summary>
        /// Tests for an exact full-path match, ignoring case, against the non-empty input entries,
        /// so "X\Plate.par" matches "x\plate.PAR" but not "plate.par". A null or empty filename
        /// never matches.
        /// </summary>
        private bool IsFileNameExists(string[] inputSolidEdgeFilePaths, string filename)
        {
            bool bRetValue = false;
            if (string.IsNullOrEmpty(filename))
            {
                return bRetValue;
            }
            for (int i = 0; i < inputSolidEdgeFilePaths.Length; i++)
            {
                if (!string.IsNullOrEmpty(inputSolidEdgeFilePaths[i]))
                {
                    // does the occurrence's filename matches the inputSolidEdgeFilePaths's filename
                    if (System.String.Compare(filename, inputSolidEdgeFilePaths[i], true) ==0)
                    {
                        bRetValue = true;
                        break;
                    }
                }
            }
            return bRetValue;
        }

        /// <summary>
        /// Returns true when the occurrence's own file, or any file below it in a subassembly, is
        /// among the inputs, and adds each matching name to openedFiles once. A part occurrence
        /// whose Activate is false returns false without being recorded. Subassemblies are always
        /// descended, using 1-based indices. An exception is logged and the method returns whatever
        /// retValue held at that point.
        /// </summary>
        private bool CheckAndAddFilesOfOcc(object occObj, string[] inputSolidEdgeFilePaths, ref List<string> openedFiles)
        {
            bool retValue = false;
            try
            {
                bool bSubAsm = false;
                string occFileName = "";
                SolidEdge.Assembly.Interop.SubOccurrences subOccObjects = null;

                // The argument is either a top-level Occurrence or a SubOccurrence. Anything else
                // leaves subOcc null, and the next access throws into the catch.
                SolidEdge.Assembly.Interop.Occurrence occ = occObj as SolidEdge.Assembly.Interop.Occurrence;
                if (occ != null)
                {
                    bSubAsm = occ.Subassembly;
                    occFileName = occ.OccurrenceFileName;
                    if (bSubAsm)
                    {
                        subOccObjects = occ.SubOccurrences;
                    }
                    else if (!occ.Activate)
                    {
                        return false;
                    }
                }
                else
                {
                    SolidEdge.Assembly.Interop.SubOccurrence subOcc = occObj as SolidEdge.Assembly.Interop.SubOccurrence;
                    bSubAsm = subOcc.Subassembly;
                    occFileName = subOcc.SubOccurrenceFileName;
                    if (bSubAsm)
                    {
                        subOccObjects = subOcc.SubOccurrences;
                    }
                    else if (!subOcc.ThisAsOccurrence.Activate)
                    {
                        return false;
                    }
                }

                if (IsFileNameExists(inputSolidEdgeFilePaths, occFileName))
                {
                    retValue = true;
                    if (!openedFiles.Contains(occFileName))
                    {
                        openedFiles.Add(occFileName);
                    }
                }

                if (bSubAsm && subOccObjects != null)
                {
                    int count = subOccObjects.Count;
                    for (int i = 1; i <= count; i++)
                    {
                        SolidEdge.Assembly.Interop.SubOccurrence subOcc = subOccObjects.Item(i);
                        if (CheckAndAddFilesOfOcc(subOcc, inputSolidEdgeFilePaths, ref openedFiles))
                        {
                            retValue = true;
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("CheckAndAddFilesOfOcc:" + excep.ToString());
            }
            return retValue;
        }
        /// <summary>
        /// Checks the running session, if any, and throws FileOpenErrorMessage listing every input
        /// file open there, either as a document or as a component of an open assembly; otherwise
        /// it returns 0. The throw sits in the finally block, so it also happens when the scan
        /// fails part-way, listing what was found before the failure.
        /// </summary>
        private int CheckForOpenedFiles(string[] inputSolidEdgeFilePaths)
        {
            int returnError = 0;
            Application app = null;
            Documents docs = null;
            List<string> openedFiles = new List<string>();
            bool hasDocumentsOpen = false;

            try
            {
                // Only an existing session is examined; nothing is created here. Documents are
                // walked with 1-based Item indices.
                app = (Application)ComHost.GetActive("SolidEdge.Application");
                if(app != null)
                {
                    SolidEdge.Framework.Interop.SolidEdgeDocument aDoc = null;
                    docs = app.Documents;
                    int count = (int)docs.Count;
                    for (int i = 1; i <= count; i++)
                    {
                        aDoc = (SolidEdge.Framework.Interop.SolidEdgeDocument)docs.Item(i);
                        string strDocFullName = aDoc.FullName;
                        if(IsFileNameExists(inputSolidEdgeFilePaths, strDocFullName))
                        {
                            hasDocumentsOpen = true;
                            if (!openedFiles.Contains(strDocFullName))
                            {
                                openedFiles.Add(strDocFullName);
                            }
                        }

                        // Every top-level occurrence of each open assembly is checked recursively,
                        // so an input part used deep inside a subassembly still counts as open.
                        if (aDoc.Type == DocumentTypeConstants.igAssemblyDocument)
                        {
                            SolidEdge.Assembly.Interop.AssemblyDocument assyDoc = (SolidEdge.Assembly.Interop.AssemblyDocument) aDoc;
                            SolidEdge.Assembly.Interop.Occurrences occs = assyDoc.Occurrences;
                            for (int counter = 1; counter <= occs.Count; counter++)
                            {
                                SolidEdge.Assembly.Interop.Occurrence occ = (SolidEdge.Assembly.Interop.Occurrence)occs.Item(counter);
                                if (CheckAndAddFilesOfOcc(occ, inputSolidEdgeFilePaths, ref openedFiles))
                                {
                                    hasDocumentsOpen = true;
                                }
                            }
                        }
                    }
                    // Released and nulled on the normal path; the catch block releases them when
                    // the scan fails before this point.
                    if(docs != null)
                    {
                        ComHost.Release(docs);
                    }
                    docs = null;
                    if(app != null)
                    {
                        ComHost.Release(app);
                    }
                    app = null;
                }       
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("CheckForOpenedFiles:" + excep.ToString());
                if (docs != null)
                {
                    ComHost.Release(docs);
                }
                if (app != null)
                {
                    ComHost.Release(app);
                }
            }
            finally
            {
                // openedFiles gains entries only along with hasDocumentsOpen being set. The
                // message is FileOpenErrorMessage followed by one path per line.
                if (hasDocumentsOpen && (openedFiles.Count > 0) )
                {
                    returnError = 1;
                    string strMessage = FileOpenErrorMessage;
                    for (int counter = 0; counter < openedFiles.Count; counter++)
                    {
                        strMessage = strMessage + openedFiles[counter] + "\n";
                    }
                    throw new System.Exception(strMessage);
                }
            }
            return returnError;
        }

        /// <summary>
        /// Sorts the inputs into files with and without a flat pattern, adding occurrence counts
        /// per full file name to the caller's dictionaries, and counts each subassembly's
        /// occurrences. The dictionaries are updated in place and must not be null. An input that
        /// is open in a running session makes the call throw the FileOpenErrorMessage list.
        /// </summary>
        public int DoesFilesHaveFlatPatterns(string[] inputSolidEdgeFilePaths,
                                    ref Dictionary<string, int> occsContainsFlatPattern, 
                                    ref Dictionary<string, int> occsNotContainsFlatPattern,
                                    ref Dictionary<string, int> subAssemblyFileNames, FileProcessingHandler onFileProcessing)
        {
            int returnError = 0;
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                returnError = this.DoesFilesHaveFlatPatternsWithArgs(inputSolidEdgeFilePaths, ref occsContainsFlatPattern,
                                    ref occsNotContainsFlatPattern, ref subAssemblyFileNames, onFileProcessing);
            }
            else
            {
                DoesFilesHaveFlatPatternsArgs argData = new DoesFilesHaveFlatPatternsArgs();
                try
                {
                    argData.inputSolidEdgeFilePaths = inputSolidEdgeFilePaths;
                    argData.onFileProcessing = onFileProcessing;
                    argData.occsContainsFlatPattern = occsContainsFlatPattern;
                    argData.occsNotContainsFlatPattern = occsNotContainsFlatPattern;
                    argData.subAssemblyFileNames = subAssemblyFileNames;
                    argData.strException = "";
                    // Uses the same STA hand-off as SaveAsDXF: the static entry point works on
                    // m_NestingAdapter while this thread polls every 100 ms.
                    System.Threading.Thread staWorker = new System.Threading.Thread(SE2DNestingAdapter.DoesFilesHaveFlatPatternsInThread);
                    staWorker.SetApartmentState(System.Threading.ApartmentState.STA);
                    staWorker.Start(argData);
                    // wait until the thread is done
                    while (staWorker.IsAlive)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    staWorker = null;
                    // These are the same dictionary objects the caller passed in, so the
                    // assignments hand back references that the worker has already updated in
                    // place.
                    occsContainsFlatPattern = argData.occsContainsFlatPattern;
                    occsNotContainsFlatPattern = argData.occsNotContainsFlatPattern;
                    subAssemblyFileNames = argData.subAssemblyFileNames;
                    returnError = argData.nReturnValue;
                }
                catch (Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("DoesFilesHaveFlatPatterns:" + excep.ToString());
                }
                // As in SaveAsDXF, only the worker's message survives, including the
                // FileOpenErrorMessage list from CheckForOpenedFiles.
                if (argData.strException.Length > 0)
                {
                    throw new System.Exception(argData.strException);
                }
            }
            return returnError;
        }
        /// <summary>
        /// Stores the return value or the exception message in the argument object for the waiting
        /// caller; nothing runs while m_NestingAdapter is null.
        /// </summary>
        private static void DoesFilesHaveFlatPatternsInThread(object data)
        {
            DoesFilesHaveFlatPatternsArgs argData = (DoesFilesHaveFlatPatternsArgs)data;
            if (m_NestingAdapter != null)
            {
                try
                {
                    argData.nReturnValue = m_NestingAdapter.DoesFilesHaveFlatPatternsWithArgs(argData.inputSolidEdgeFilePaths, ref argData.occsContainsFlatPattern,
                                            ref argData.occsNotContainsFlatPattern, ref argData.subAssemblyFileNames, argData.onFileProcessing);
                }
                catch (System.Exception e)
                {
                    argData.strException = e.Message;
                }
            }
        }
        /// <summary>
        /// First refuses to run while any input is open in a running session. Then it opens each
        /// path: part and sheet-metal files are classified by HasFlatPatternModel, and assemblies
        /// go to ReadNestingAssemblyLocal. The ByFilename dictionaries count only individually
        /// selected part files and feed a log section. The caller's dictionaries get those counts
        /// plus everything found inside assemblies.
        /// </summary>
        private int DoesFilesHaveFlatPatternsWithArgs(string[] inputSolidEdgeFilePaths,
                                            ref Dictionary<string, int> occsContainsFlatPattern,
                                            ref Dictionary<string, int> occsNotContainsFlatPattern,
                                            ref Dictionary<string, int> subAssemblyFileNames, FileProcessingHandler onFileProcessing)
        {
            int returnError = 0;
            bool bCreated = false;
            SolidEdge.Geometry.Interop.Face outface = null;
            SolidEdge.Geometry.Interop.Edge outedge = null;
            SolidEdge.Geometry.Interop.Vertex outvertex = null;
            SolidEdge.Framework.Interop.Application seApplication = null;
            SolidEdge.Framework.Interop.SolidEdgeDocument seDocument = null;
            SolidEdge.Framework.Interop.Documents seDocuments = null;
            bool bOldDisplayAlerts = false;
            bool bIsCompleted = false;

            if (HasSolidEdgeInstalled())
            {
                // CheckForOpenedFiles throws when an input is open, which ends this call before
                // any session is started.
                if (CheckForOpenedFiles(inputSolidEdgeFilePaths) != 0)
                {
                    return 1;
                }
                try
                {
                    if (m_bDebugConnectToEdge)
                    {
                        seApplication = ConnectToSolidEdge(out bCreated);
                    }
                    else
                    {
                        seApplication = CreateSolidEdge(out bCreated);
                    }
                    bOldDisplayAlerts = seApplication.DisplayAlerts;
                    seApplication.DisplayAlerts = false;

                    Dictionary<string, int> occsContainsFlatPatternByFilename = new Dictionary<string, int>();
                    Dictionary<string, int> occsNotContainsFlatPatternByFilename = new Dictionary<string, int>();

                    string strErrorFilePath = "";

                    // The header is written only when a log file is set.
                    LogHeaderLines();
                        
                    // Suspend MRU
                    seApplication.SuspendMRU() ;
                    bIsCompleted = true;
                    seDocuments = seApplication.Documents;
                    for (int i=0; i < inputSolidEdgeFilePaths.Length; i++)
                    {
                        try
                        {
                            // Empty entries are skipped silently, with no progress callback.
                            if ( string.IsNullOrEmpty(inputSolidEdgeFilePaths[i]) )
                            {
                                continue;
                            }
                            strErrorFilePath = inputSolidEdgeFilePaths[i];

                            // call file processing update
                            if (onFileProcessing != null)
                            {
                                // Progress is reported once for each non-empty input, before the
                                // file is opened.
                                onFileProcessing(strErrorFilePath);
                            }

                            // Is Solid Edge Part File already opened ?
                            bool alreadyOpen = IsAlreadyOpen(inputSolidEdgeFilePaths[i], seDocuments, out seDocument);
                            if (!alreadyOpen)
                            {
                                seDocument = seDocuments.Open(inputSolidEdgeFilePaths[i],
                                                              System.Type.Missing, 
                                                              System.Type.Missing,
                                                              System.Type.Missing, 
                                                              System.Type.Missing,
                                                              System.Type.Missing) as SolidEdge.Framework.Interop.SolidEdgeDocument;
                            }

                            // make sure the filename given is a proper solid edge file
                            if (seDocument == null)
                            {
                                // A path that does not open as a Solid Edge document is skipped
                                // without an entry in any dictionary.
                                continue;
                            }

                            switch ( seDocument.Type )
                            {
                                case DocumentTypeConstants.igPartDocument:
                                case DocumentTypeConstants.igSheetMetalDocument:
                                    // Counts are keyed by the document's FullName, and each
                                    // listing of a file adds one, so a part given twice in the
                                    // inputs ends with a count of 2.
                                    bool bDoesFlatPatternExist = HasFlatPatternModel(seDocument, out outface,
                                                                out outedge, out outvertex) ;
                                    string strFullName = seDocument.FullName;
                                    if (bDoesFlatPatternExist)
                                    {
                                        if (occsContainsFlatPattern.ContainsKey(strFullName))
                                        {
                                            int nOccsCount = (int)occsContainsFlatPattern[strFullName];
                                            occsContainsFlatPattern[strFullName] = nOccsCount + 1;
                                        }
                                        else
                                        {
                                            occsContainsFlatPattern.Add(strFullName, 1);
                                        }
                                        if (occsContainsFlatPatternByFilename.ContainsKey(strFullName))
                                        {
                                            int nOccsCount = (int)occsContainsFlatPatternByFilename[strFullName];
                                            occsContainsFlatPatternByFilename[strFullName] = nOccsCount + 1;
                                        }
                                        else
                                        {
                                            occsContainsFlatPatternByFilename.Add(strFullName, 1);
                                        }
                                    }
                                    else
                                    {
                                        if (occsNotContainsFlatPattern.ContainsKey(strFullName))
                                        {
                                            int nOccsCount = (int)occsNotContainsFlatPattern[strFullName];
                                            occsNotContainsFlatPattern[strFullName] = nOccsCount + 1;
                                        }
                                        else
                                        {
                                            occsNotContainsFlatPattern.Add(strFullName, 1);
                                        }
                                        if (occsNotContainsFlatPatternByFilename.ContainsKey(strFullName))
                                        {
                                            int nOccsCount = (int)occsNotContainsFlatPatternByFilename[strFullName];
                                            occsNotContainsFlatPatternByFilename[strFullName] = nOccsCount + 1;
                                        }
                                        else
                                        {
                                            occsNotContainsFlatPatternByFilename.Add(strFullName, 1);
                                        }
                                    }
                                    break;
                                // The assembly was opened or found just above, so
                                // GetTopOccurrences sees it as already open and leaves it open,
                                // and this loop closes it afterwards if it opened it. An exception
                                // from the assembly walk lands in the per-file catch, which logs
                                // it, skips the close and goes on. returnError ends up holding the
                                // result for the last assembly processed.
                                case DocumentTypeConstants.igAssemblyDocument:
                                    returnError = this.ReadNestingAssemblyLocal(seApplication, inputSolidEdgeFilePaths[i], 
                                                                    ref occsContainsFlatPattern, ref occsNotContainsFlatPattern,
                                                                    ref subAssemblyFileNames, strErrorFilePath, onFileProcessing);
                                    break;
                            }

                            // close
                            if (!alreadyOpen)
                            {
                                seDocument.Close(false, System.Type.Missing, System.Type.Missing);
                            }
                        }
                        catch (System.Exception excep)
                        {
                            // Per-file failures are only logged. The file contributes nothing, or
                            // only the counts made before the failure, and the loop continues.
                            excep.GetType();
                            ExceptionWriteLogInFile("DoesFilesHaveFlatPatternsWithArgs 1:" + excep.ToString());
                        }
                    }

                    seApplication.ResumeMRU();
                    bIsCompleted = false;
                    // This section lists each individually counted part with material details.
                    // LogFlatPatterns reads those details through GetMaterialInformation, which
                    // starts one extra STA thread per file.
                    if (!string.IsNullOrEmpty(m_logFilePath))
                    {
                        if ((occsContainsFlatPatternByFilename.Count > 0) || (occsNotContainsFlatPatternByFilename.Count > 0))
                        {
                            WriteLogInFile(">>>>> Individually selected files:");
                            this.LogFlatPatterns(ref occsContainsFlatPatternByFilename, ref occsNotContainsFlatPatternByFilename);
                        }
                    }
                    if (onFileProcessing != null)
                    {
                        // A final call with an empty string follows the last file.
                        onFileProcessing("");
                    }
                    LogEndLines();
                    // Quitting an owned session here nulls seApplication, so the catch and finally
                    // blocks skip their quit and the DisplayAlerts restore.
                    if (bCreated)
                    {
                        QuitSolidEdge(ref seApplication);
                    }
                    // Writes an optional dump of the final totals, controlled by
                    // m_bDebugDumpFileCounts.
                    if (m_bDebugDumpFileCounts)
                    {
                        LogFileCounts(occsContainsFlatPattern, occsNotContainsFlatPattern, subAssemblyFileNames);
                    }
                }
                catch (System.Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("DoesFilesHaveFlatPatternsWithArgs 2:" + excep.ToString());
                    try
                    {
                        if (seApplication != null & bIsCompleted)
                        {
                            seApplication.ResumeMRU();
                        }
                    }
                    catch (System.Exception exc) 
                    {
                        exc.GetType();
                        ExceptionWriteLogInFile("DoesFilesHaveFlatPatternsWithArgs 3:" + exc.ToString());
                    }
                    if (bCreated && seApplication != null)
                    {
                        QuitSolidEdge(ref seApplication);
                    }
                    // A failure outside the per-file loop is replaced by the generic
                    // ImportErrorMessage after logging and cleanup.
                    throw new System.Exception(SE2DNestingAdapter.ImportErrorMessage);
                }
                finally
                {
                    // Runs whether the run succeeded or threw. It restores alerts, releases the
                    // Documents collection, quits an owned session not yet quit, and revokes the
                    // message filter.
                    try
                    {
                        if (seApplication != null)
                        {
                            seApplication.DisplayAlerts = bOldDisplayAlerts;
                        }
                        if (seDocuments != null)
                        {
                            ComHost.Release(seDocuments);
                        }
                    }
                    catch (System.Exception exc)
                    {
                        exc.GetType();
                        ExceptionWriteLogInFile("DoesFilesHaveFlatPatternsWithArgs 4:" + exc.ToString());
                    }
                    if (bCreated && seApplication != null)
                    {
                        QuitSolidEdge(ref seApplication);
                    }
                    UnregisterOle();
                }
            }
            return returnError;
        }

        /// <summary>
        /// Returns true when reading ModelingMode and ActiveEnvironment succeeds. In the "part" or
        /// "dmpart" environment, compared in lower case, it also starts the zoom-fit command. Any
        /// exception gives false.
        /// </summary>
        private bool SwitchToSheetmetal(SolidEdge.Framework.Interop.Application seApplication, PartDocument sePartDocument)
        {
            bool bRet = false;
            try
            {
                var modelingMode = sePartDocument.ModelingMode;
                string strEnv = seApplication.ActiveEnvironment.ToLower();
                SolidEdgeCommandConstants SECmdConstZoomFit = SolidEdgeCommandConstants.SolidEdgeCommandConstantsZoomFit;
                if (strEnv == "part" || strEnv == "dmpart")
                {
                     seApplication.StartCommand(SECmdConstZoomFit);
                }
                bRet = true;
            }
            catch (System.Exception )
            {
            }
            return bRet;
        }

        /// <summary>
        /// Reads the current "Export Refined Loops" value under "Options" in the sheet-metal
        /// foreign-file configuration, using "test.dxf" as the sample file name, then sets it to
        /// "1". If the read fails the saved old value becomes "0", so a later reset writes "0".
        /// Returns true only if the write succeeded, and callers reset the value only in that case.
        /// </summary>
        private bool SetConfigExportRefinedLoops(Documents seDocuments, ref string oldValue)
        {
            bool bRet = false;
            string sampleFileName = "test.dxf";
            try
            {
                oldValue = seDocuments.GetForeignFileConfigValue(
                                                    SolidEdgeSheetMetalDocument,
                                                    sampleFileName,
                                                    Options,
                                                    ExportRefinedLoops);
            }
            catch (System.Exception )
            {
                oldValue = "0";
            }
            try
            {
                seDocuments.SetForeignFileConfigValue(
                                                    SolidEdgeSheetMetalDocument,
                                                    sampleFileName,
                                                    Options,
                                                    ExportRefinedLoops,
                                                    "1");
                bRet = true;
            }
            catch (System.Exception )
            {
            }
            return bRet;
        }

        /// <summary>
        /// Writes oldValue back under the same keys and sample name that
        /// SetConfigExportRefinedLoops uses. A failure is reported only through the false result.
        /// </summary>
        private bool ResetConfigExportRefinedLoops(Documents seDocuments, string oldValue)
        {
            bool bRet = false;
            string sampleFileName = "test.dxf";
            try
            {
                seDocuments.SetForeignFileConfigValue(
                                                    SolidEdgeSheetMetalDocument,
                                                    sampleFileName,
                                                    Options,
                                                    ExportRefinedLoops,
                                                    oldValue);
                bRet = true;
            }
            catch (System.Exception )
            {
            }
            return bRet;
        }

        /// <summary>
        /// Scans the session's documents, 1-based, for one whose FullName equals the path ignoring
        /// case, and returns the first match through seDocument. With no match it returns false and
        /// a null seDocument.
        /// </summary>
        private bool IsAlreadyOpen(string inputSolidEdgeFilePath, Documents seDocuments, out SolidEdgeDocument seDocument)        
        {
            // Is Solid Edge File already opened ?
            bool bAlreadyOpen = false;
            SolidEdgeDocument app_seDocument = null;
            seDocument = null;
            int seDocumentCount = seDocuments.Count;
            for (int intCounter = 1; intCounter <= seDocumentCount; intCounter++)
            {
                app_seDocument = (SolidEdgeDocument)seDocuments.Item(intCounter);
                if ( System.String.Compare(app_seDocument.FullName, inputSolidEdgeFilePath, true) == 0 )
                {
                    // Already opened
                    bAlreadyOpen = true;
                    seDocument = app_seDocument;
                    break;
                }
            }
            return bAlreadyOpen;
        }

        /// <summary>
        /// Every step is best-effort and errors are ignored. A WindowState of 1 is changed to 0,
        /// then the application is made interactive, activated, and passed to the Win32
        /// SwitchToThisWindow by its hWnd.
        /// </summary>
        private void BringWindowToFront(SolidEdge.Framework.Interop.Application seApplication)
        {
            try
            {
                if (seApplication != null)
                {
                    if (seApplication.WindowState == 1)
                    {
                        seApplication.WindowState = 0;
                    }
                    seApplication.Interactive = true;
                    seApplication.Activate();
                    SwitchToThisWindow((IntPtr)seApplication.hWnd, true);
                }
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Wraps the single name in an array so single and multiple imports share the same STA
        /// handling.
        /// </summary>
        public void ImportDXF(String inputDXFFileName)
        {
            String[] inputDXFFileNames  = {inputDXFFileName};        
            this.ImportMultipleDXFFiles(inputDXFFileNames);
        }

        /// <summary>
        /// Looks for a template file by name, first next to the default template and then in each
        /// folder beside that one. For a default template R\S\t and template name n, it tries
        /// R\S\n, then R\A\n, R\B\n and so on for every subfolder of R, including S again. The
        /// first existing file wins; an empty string means none was found.
        /// </summary>
        private string FileTemplatePath(string strDocTemplate, string strDefaultTemplatePath)
        {
            string strTempFile = "";

            bool bfound = false;
            string strTempPath = Path.GetDirectoryName(strDefaultTemplatePath);        
            strTempFile = strTempPath  + "\\" + strDocTemplate;
            if (File.Exists(strTempFile))
            {
                bfound = true;
            }
            else
            {
                string[] strStdPaths = Directory.GetDirectories(Path.GetDirectoryName(strTempPath));
                foreach (string strFile in strStdPaths)
                {
                    strTempFile = strFile  + "\\" + strDocTemplate;
                    if (File.Exists(strTempFile))
                    {
                        bfound = true;
                        break;
                    }
                }
            }
            if (!bfound)
            {
                return "";
            }
            return strTempFile;
        }

        /// <summary>
        /// Uses the same STA hand-off as the other public operations but returns nothing: success
        /// is silent and failure is an exception carrying the worker's message.
        /// </summary>
        public void ImportMultipleDXFFiles(String[] inputDXFFileNames)
        {
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                this.ImportMultipleDXFFilesWithArgs(inputDXFFileNames);
            }
            else
            {
                ImportDXFArgs argData = new ImportDXFArgs();
                try
                {
                    argData.inputDXFFileNames = inputDXFFileNames;
                    argData.strException = "";
                    System.Threading.Thread staWorker = new System.Threading.Thread(SE2DNestingAdapter.ImportMultipleDXFFilesInThread);
                    staWorker.SetApartmentState(System.Threading.ApartmentState.STA);
                    staWorker.Start(argData);
                    // wait until the thread is done
                    while (staWorker.IsAlive)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    staWorker = null;
                }
                catch (Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("ImportMultipleDXFFiles:" + excep.ToString());
                }
                if (argData.strException.Length > 0)
                {
                    throw new System.Exception(argData.strException);
                }
            }
        }
        /// <summary>
        /// Stores only an exception message, because the import has no result to pass back.
        /// </summary>
        private static void ImportMultipleDXFFilesInThread(object data)
        {
            ImportDXFArgs argData = (ImportDXFArgs)data;
            if (m_NestingAdapter != null)
            {
                try
                {
                    m_NestingAdapter.ImportMultipleDXFFilesWithArgs(argData.inputDXFFileNames);
                }
                catch (System.Exception e)
                {
                    argData.strException = e.Message;
                }
            }
        }
        /// <summary>
        /// Always uses ConnectToSolidEdge, so a running session is reused when one answers. It
        /// makes the session visible with alerts on and brings it to the front, then opens each DXF
        /// and leaves the documents open; no quit is made even for a created session. The first
        /// file that cannot be opened stops the batch with ExportErrorMessage, leaving earlier
        /// files open.
        /// </summary>
        private void ImportMultipleDXFFilesWithArgs(String[] inputDXFFileNames)
        {
            bool bCreated = false;
            Documents seDocuments = null;
            SolidEdgeDocument seDocument = null;
            SolidEdge.Framework.Interop.Application seApplication = null;
            bool bIsCompleted = false;

            if (HasSolidEdgeInstalled())
            {
                // Called before the try, so its SolidEdgeErrorMessage exception reaches the caller
                // as it is rather than being replaced by ExportErrorMessage.
                seApplication = ConnectToSolidEdge(out bCreated);

                try
                {
                    // Bring to front and suspend MRU
                    seApplication.Visible = true;
                    seApplication.DisplayAlerts = true;
                    this.BringWindowToFront(seApplication) ;

                    seApplication.SuspendMRU() ;
                    bIsCompleted = true;
                    seDocuments = seApplication.Documents;
                    // Carries the template found for the last plainly opened file forward to the
                    // next files; null or empty means the next file uses Open. Trace: file 1 opens
                    // with Open and sets this to T. File 2 opens with OpenWithTemplate(T). If that
                    // fails, this is reset and file 2 opens with Open, which may set a new
                    // template.
                    string preferredTemplate = null ;

                    foreach (String inputDXFFileName in inputDXFFileNames)
                    {
                        seDocument = null ;

                        // handle File processing
                        if ((inputDXFFileName == "") || (inputDXFFileName.Length == 0))
                        {
                            continue;
                        }

                        // Open the file
                        if (preferredTemplate != null && preferredTemplate.Length > 0)
                        {
                            // if there is a template and its name does not match the name of the incoming document
                            // ignore the message that says it is not saved as template type of the document that
                            // we are opening.
                            // Note, alerts are turned on for entire application, since this is the only method 
                            // in solid edge that will successfully open a new sheetmetal part with the template argument.
                            // *** So, remember to reset it back.
                            if (seApplication.DisplayAlerts)
                            {
                                // Alerts are turned off only around OpenWithTemplate and are
                                // turned back on before any plain Open.
                                seApplication.DisplayAlerts = false;
                            }
                            try
                            {
                                seDocument = seDocuments.OpenWithTemplate(inputDXFFileName, preferredTemplate, System.Type.Missing) as SolidEdgeDocument;
                                if (seDocument != null)
                                {
                                    // The new document is renamed to the DXF's file name without
                                    // extension, so "plate.dxf" becomes "plate".
                                    seDocument.Name = Path.GetFileNameWithoutExtension(inputDXFFileName);
                                }
                            }
                            catch (System.Exception )
                            {
                                seDocument = null;
                            }
                            
                            // if the creation process did not work with new document with template
                            // open the file again with its prefered template.
                            if (seDocument == null)
                            {
                                preferredTemplate = null;
                            }
                        }
                        // open the file depending upon its preferredTemplate value
                        if (preferredTemplate == null || preferredTemplate.Length == 0)
                        {
                            // Only this branch computes preferredTemplate. It takes the template
                            // name from the opened document's SummaryInfo and resolves it with
                            // FileTemplatePath against the default template path for that document
                            // type.
                            if (!seApplication.DisplayAlerts)
                            {
                                seApplication.DisplayAlerts = true;
                            }
                            seDocument = seDocuments.Open(inputDXFFileName,
                                                          System.Type.Missing, System.Type.Missing,
                                                          System.Type.Missing, System.Type.Missing,
                                                          System.Type.Missing) as SolidEdgeDocument;

                            if (seDocument != null && seDocument.SummaryInfo != null)
                            {
                                string defaultTemplatePath = seApplication.GetDefaultTemplatePath(seDocument.Type);
                                SummaryInfo summaryInfo = (SummaryInfo)seDocument.SummaryInfo;
                                if ( summaryInfo != null )
                                {
                                    preferredTemplate = FileTemplatePath(summaryInfo.Template, defaultTemplatePath);
                                }
                            }
                        }
                        // If either route to opening the file fails, seDocument is null and the
                        // remaining files are abandoned.
                        if (seDocument == null)
                        {
                            throw new System.Exception(SE2DNestingAdapter.ExportErrorMessage);
                        }
                    }

                    // Resume MRU
                    seApplication.ResumeMRU() ;
                    bIsCompleted = false;
                    // DisplayAlerts ends true, the value this method set at the start; the value
                    // the session had before is not kept.
                    seApplication.DisplayAlerts = true;
                    return;
                }
                catch (System.Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("ImportMultipleDXFFilesWithArgs:" + excep.ToString());
                    // On failure ResumeMRU runs only if SuspendMRU had run, and the original
                    // exception is logged and replaced by ExportErrorMessage.
                    if (bIsCompleted && seApplication != null)
                    {
                        seApplication.ResumeMRU() ;
                        seApplication.DisplayAlerts = true;
                    }
                    throw new System.Exception(SE2DNestingAdapter.ExportErrorMessage);
                }
                finally
                {
                    // Releases the Documents collection and revokes the message filter; the
                    // session and its documents stay open.
                    if (seDocuments != null)
                    {
                        ComHost.Release(seDocuments);
                    }
                    UnregisterOle();
                }
            }
        }
        #endregion

        #region Private Methods
        
        // Private Methods
        public void GetMaterialInformation(string fileName,
                                    out SEFileMaterialInfo materialInfo)
        {
            // Always hands back a new SEFileMaterialInfo holding fileName, whose other fields the
            // STA worker fills in on that same object; anything it cannot read is left unset.
            // Unlike the other hand-offs, the worker thread is used even when the caller is
            // already on an STA thread, and it is polled every 10 ms.
            materialInfo = new SEFileMaterialInfo();
            try
            {
                materialInfo.m_FileName = fileName;
                System.Threading.Thread staWorker = new System.Threading.Thread(
                    new System.Threading.ParameterizedThreadStart(SE2DNestingAdapter.GetMaterialInfoInThread));

                staWorker.SetApartmentState(System.Threading.ApartmentState.STA);
                staWorker.Start(materialInfo);

                // wait until the thread is done
                while (staWorker.IsAlive)
                {
                    System.Threading.Thread.Sleep(10);
                }
                staWorker = null;
            }
            catch (Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("GetMaterialInformation:" + excep.ToString());
            }
        }

        /// <summary>
        /// Reads up to four values from the file's property sets without a Solid Edge application
        /// object. It stores index 3 of "MechanicalModeling" as m_Material, index 2 of
        /// "SummaryInformation" as m_Title, and index 2 of "ProjectInformation" as m_DocNumber. It
        /// stores index 4 of "Custom" as m_MaterialThickness when that set has at least five
        /// entries. All exceptions are swallowed, leaving unread fields unset.
        /// </summary>
        private static void GetMaterialInfoInThread(object data)
        {
            SEFileMaterialInfo materialInfo = (SEFileMaterialInfo) data ;
            SolidEdge.PropAuto.Interop.Properties seProperties = null;
            SolidEdge.PropAuto.Interop.PropertySets seProperty = null;
            SolidEdge.PropAuto.Interop.Property seSpecificProperty = null;
            int numPropertiesFound = 0 ;
            string strAlternateFilePath = "";
            try
            {
                // Call SolidEdge Properties library entry point method
                seProperty = (SolidEdge.PropAuto.Interop.PropertySets)ComHost.Create("{AED8FE60-3129-11D1-BC83-0800360E1E02}");
                try
                {
                    ((SolidEdge.PropAuto.Interop.IJPropertySets)seProperty).Open(materialInfo.m_FileName, true);
                }
                catch (System.Exception exp_open)
                {
                    exp_open.GetType();
                    // could be an access issue
                    strAlternateFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\copyfile.tmp";
                    if (File.Exists(strAlternateFilePath))
                    {
                        File.SetAttributes(strAlternateFilePath, System.IO.FileAttributes.Normal);
                        File.Delete(strAlternateFilePath);
                    }
                    File.Copy(materialInfo.m_FileName, strAlternateFilePath, true);
                    ((SolidEdge.PropAuto.Interop.IJPropertySets)seProperty).Open(strAlternateFilePath, true);
                }

                // Property sets are indexed from 0 in this loop.
                Int32 nCount = seProperty.Count;
                for (int i = 0; i < nCount; i++)
                {
                    seProperties = seProperty[i] as SolidEdge.PropAuto.Interop.Properties;
                    if (seProperties?.Name == "MechanicalModeling")
                    {
                        seSpecificProperty = (SolidEdge.PropAuto.Interop.Property)seProperties[3];
                        if (seSpecificProperty != null)
                        {
                            materialInfo.m_Material = (string)seSpecificProperty.Value;
                            numPropertiesFound ++ ;
                        }
                    }
                    else if (seProperties?.Name == "SummaryInformation")
                    {
                        seSpecificProperty = (SolidEdge.PropAuto.Interop.Property)seProperties[2];
                        if (seSpecificProperty != null)
                        {
                            materialInfo.m_Title = (string)seSpecificProperty.Value;
                            numPropertiesFound ++ ;
                        }
                    }
                    else if (seProperties?.Name == "ProjectInformation")
                    {
                        seSpecificProperty = (SolidEdge.PropAuto.Interop.Property)seProperties[2];
                        if (seSpecificProperty != null)
                        {
                            materialInfo.m_DocNumber = (string)seSpecificProperty.Value;
                            numPropertiesFound ++ ;
                        }
                    }
                    else if (seProperties?.Name == "Custom")
                    {
                        try
                        {
                            // Index 4 needs at least five entries. An exception here is swallowed
                            // so the remaining sets are still read.
                            if (seProperties.Count >= 5)
                            {
                                seSpecificProperty = (SolidEdge.PropAuto.Interop.Property)seProperties[4];
                                if (seSpecificProperty != null)
                                {
                                    materialInfo.m_MaterialThickness = (string)seSpecificProperty.Value;
                                    numPropertiesFound ++ ;
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    // Each recognised set adds at most one, so with NUM_MATERIAL_INFO_REQD at 4
                    // the loop stops once all four values have been read. A set whose property
                    // comes back null adds nothing.
                    if (numPropertiesFound >= NUM_MATERIAL_INFO_REQD)
                    {
                        break ;
                    }
                }       
                if (strAlternateFilePath.Length > 0 && File.Exists(strAlternateFilePath))
                {
                    File.SetAttributes(strAlternateFilePath, System.IO.FileAttributes.Normal);
                    File.Delete(strAlternateFilePath);
                }
            }
            catch (System.Exception exp)
            {
                exp.GetType();
            }
            finally
            {
                if (seProperty != null)
                {
                    seProperty.Close();
                    ComHost.Release(seProperty);
                    seProperty = null;
                }
            }
        }

        /// <summary>
        /// Compares magnitudes, not signed values: |a| and |b| must differ by less than
        /// m_dTolerance. So 1.0 and -1.0 compare equal, as do 0.0 and 5e-9, while 0.0 and 2e-8 do
        /// not.
        /// </summary>
        private bool ToleranceCompare(double dValue1, double dValue2)
        {
            bool bRetValue = false;
            if (Math.Abs(Math.Abs(dValue1) - Math.Abs(dValue2)) < m_dTolerance)
            {
                bRetValue = true;
            }
            return bRetValue;
        }
        /// <summary>
        /// Returns true when a part or sheet-metal document has at least one flat pattern model;
        /// other types give false, and an exception after the count check still returns true. Only
        /// when the first model has blanks does it pick outputs: a plane face with normal (0,0,±1),
        /// a linear edge of that face or else its first edge, and that edge's start vertex. Outputs
        /// stay null where a search fails.
        /// </summary>
        private bool HasFlatPatternModel(SolidEdge.Framework.Interop.SolidEdgeDocument seDocument,
                                            out SolidEdge.Geometry.Interop.Face outface, out SolidEdge.Geometry.Interop.Edge outedge, 
                                            out SolidEdge.Geometry.Interop.Vertex outvertex)
        {
            bool bReturn = false;
            SolidEdge.Part.Interop.FlatPatternModels flatPatternModels = null;
            SolidEdge.Part.Interop.FlatPatternModel aFlatPatternModel = null;

            outface = null;
            outedge = null;
            outvertex = null;

            try
            {
                switch (seDocument.Type)
                {
                    case DocumentTypeConstants.igPartDocument:
                        flatPatternModels = ((SolidEdge.Part.Interop.PartDocument)seDocument).FlatPatternModels;
                        if (flatPatternModels.Count > 0)
                        {
                            bReturn = true;
                            aFlatPatternModel = flatPatternModels.Item(1);
                        }
                        break;
                    case DocumentTypeConstants.igSheetMetalDocument:
                        flatPatternModels = ((SolidEdge.Part.Interop.SheetMetalDocument)seDocument).FlatPatternModels;
                        if (flatPatternModels.Count > 0)
                        {
                            bReturn = true;
                            aFlatPatternModel = flatPatternModels.Item(1);
                        }
                        break;
                }
                if (aFlatPatternModel != null)
                {
                    if (aFlatPatternModel.Blanks.Count > 0)
                    {
                        SolidEdge.Geometry.Interop.Body oFlatPatternBody = (SolidEdge.Geometry.Interop.Body)aFlatPatternModel.Body;
                        // Plane faces are queried from the flattened body and the first one whose
                        // normal matches within tolerance wins. Because ToleranceCompare uses
                        // magnitudes, a face whose normal points along -Z also qualifies.
                        foreach (SolidEdge.Geometry.Interop.Face aFace in (SolidEdge.Geometry.Interop.Faces)oFlatPatternBody[
                                         SolidEdge.Geometry.Interop.FeatureTopologyQueryTypeConstants.igQueryPlane])
                        {
                            System.Array pArray = new double[3];
                            ((SolidEdge.Geometry.Interop.Plane)aFace.Geometry).GetNormalVector(ref pArray);
                            if (ToleranceCompare((double)pArray.GetValue(0), 0.0) &&
                                ToleranceCompare((double)pArray.GetValue(1), 0.0) &&
                                ToleranceCompare((double)pArray.GetValue(2), 1.0))
                            {
                                outface = aFace;
                                break;
                            }
                        }
                        if (outface != null)
                        {
                            SolidEdge.Geometry.Interop.Edge tempEdge = null;
                            foreach (SolidEdge.Geometry.Interop.Edge anEdge in (SolidEdge.Geometry.Interop.Edges)outface.Edges)
                            {
                                // The first edge is remembered as a fallback. A linear edge found
                                // later replaces it and ends the search, and an edge whose
                                // Geometry throws is passed over.
                                if (tempEdge == null)
                                {
                                    tempEdge = anEdge;
                                }
                                try
                                {
                                    if (anEdge.Geometry as SolidEdge.Geometry.Interop.Line != null)
                                    {
                                        outedge = anEdge;
                                        break;
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            if (outedge == null)
                            {
                                outedge = tempEdge;
                            }
                        }
                        // The vertex is the chosen edge's start vertex; with no edge it stays
                        // null.
                        if (outedge != null && outedge.StartVertex != null)
                        {
                            outvertex = (SolidEdge.Geometry.Interop.Vertex)outedge.StartVertex;
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("HasFlatPatternModel:" + excep.ToString());
            }
            return bReturn;
        }

        /// <summary>
        /// True when creating "SolidEdge.InstallData" through ComHost returns an object. Any
        /// exception means false and is logged.
        /// </summary>
        public bool HasSolidEdgeInstalled()
        {
            bool bReturnValue = false;
            try
            {
                if (ComHost.Create("SolidEdge.InstallData") != null)
                {
                    bReturnValue = true;
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("HasSolidEdgeInstalled:" + excep.ToString());
            }
            return bReturnValue;
        }
        /// <summary>
        /// Quits whatever session is running, including one this class did not start. Returns 1
        /// when no session object comes back or QuitSolidEdge succeeds, and 0 when getting the
        /// session throws or the quit fails. QuitSolidEdge releases the object and nulls the
        /// reference itself.
        /// </summary>
        public int DisconnectSolidEdge()
        {
            SolidEdge.Framework.Interop.Application seApplication = null;
            int retValue = 1;
            try
            {
                seApplication = (SolidEdge.Framework.Interop.Application)ComHost.GetActive("SolidEdge.Application");
                if (seApplication != null)
                {
                    retValue = QuitSolidEdge(ref seApplication);
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("DisconnectSolidEdge:" + excep.ToString());
                retValue = 0;
            }
            finally
            {
                if (seApplication != null)
                {
                    ComHost.Release(seApplication);
                    seApplication = null;
                }
            }
            return retValue;
        }
        /// <summary>
        /// Calls DoIdle, then Quit and Release, each in its own try, so a failed DoIdle still
        /// attempts the quit; the result is 0 only if Quit or Release throws. The caller's
        /// reference is always set to null, which lets the callers' later null checks skip a second
        /// quit.
        /// </summary>
        private int QuitSolidEdge(ref SolidEdge.Framework.Interop.Application seApplication)
        {
            int retValue = 1;
            if (seApplication != null)
            {
                try
                {
                    seApplication.DoIdle();
                }
                catch (System.Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("QuitSolidEdge1:" + excep.ToString());
                }

                try
                {
                    seApplication.Quit();
                    ComHost.Release(seApplication);
                }
                catch (System.Exception excep)
                {
                    excep.GetType();
                    ExceptionWriteLogInFile("QuitSolidEdge2:" + excep.ToString());
                    retValue = 0;
                }
                finally
                {
                    seApplication = null;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Revokes the message filter registered by ConnectToSolidEdge or CreateSolidEdge. Errors
        /// are logged and ignored, so it can be called after a failed setup without throwing.
        /// </summary>
        public void UnregisterOle()
        {
            try
            {
                SeOleMessageFilter.Revoke();
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("UnregisterOle:" + excep.ToString());
            }
        }
        /// <summary>
        /// Registers the message filter, then asks ComHost for the active "SolidEdge.Application".
        /// Only if that throws does it create a new session, call DoIdle, and set bCreated so the
        /// caller knows to quit it. If creation also fails it throws SolidEdgeErrorMessage. A
        /// failure in Register leads to the create path too, because both share the first try.
        /// </summary>
        public SolidEdge.Framework.Interop.Application ConnectToSolidEdge(out bool bCreated)
        {
            SolidEdge.Framework.Interop.Application seApplication = null;
            bCreated = false;

            try
            {
                SeOleMessageFilter.Register();
                seApplication = (SolidEdge.Framework.Interop.Application)ComHost.GetActive("SolidEdge.Application");
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("ConnectToSolidEdge1:" + excep.ToString());
                try
                {
                    // try create Solid Edge instead
                    seApplication = (SolidEdge.Framework.Interop.Application)ComHost.Create("SolidEdge.Application");
                    if(seApplication != null)
                    {
                        seApplication.DoIdle();
                    }
                }
                catch (System.Exception exp)
                {
                    exp.GetType();
                    ExceptionWriteLogInFile("ConnectToSolidEdge2:" + exp.ToString());
                    seApplication=null;
                }
                if (seApplication == null)
                {
                    throw new System.Exception(SE2DNestingAdapter.SolidEdgeErrorMessage);
                }
                bCreated = true;
            }
            return seApplication;
        }
        /// <summary>
        /// Always starts a new session, so bCreated is true whenever this returns. A failed
        /// Register is only logged, while a failed or null creation throws SolidEdgeErrorMessage.
        /// </summary>
        public SolidEdge.Framework.Interop.Application CreateSolidEdge(out bool bCreated)
        {
            SolidEdge.Framework.Interop.Application seApplication = null;
            bCreated = false;

            try
            {
                SeOleMessageFilter.Register();
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("CreateSolidEdge1:" + excep.ToString());
            }

            try
            {
                seApplication = (SolidEdge.Framework.Interop.Application)ComHost.Create("SolidEdge.Application");
                if(seApplication != null)
                {
                    seApplication.DoIdle();
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("CreateSolidEdge2:" + excep.ToString());
                seApplication = null;
            }
            if (seApplication == null)
            {
                throw new System.Exception(SE2DNestingAdapter.SolidEdgeErrorMessage);
            }
            bCreated = true;
            return seApplication;
        }

        /// <summary>
        /// Gets the template folder location from InstallData.Interop API
        /// </summary>
        /// <returns> A DirectoryInfo instance of the Template folder location for the installed SE.
        /// Returns null if the folder location is not found</returns>
        public DirectoryInfo GetTemplateFolder()
        {
            // Returns the Template folder beside the installed path: for an installed path whose
            // parent is P, the result is P\Template. Whether that folder exists is not checked.
            // Null comes back only when creating the install-data object or reading its path
            // throws, and the object is fully released in every case.
            SolidEdge.InstallData.Interop.SEInstallData Installdata = null;
            DirectoryInfo dataFolder = null;

            try
            {
                Installdata = (SolidEdge.InstallData.Interop.SEInstallData)Activator.CreateInstance(System.Type.GetTypeFromCLSID(new System.Guid("42E042A6-18A0-11D5-BBB2-00C04F79BEA5")));
                
               DirectoryInfo oSEInstallDir = new DirectoryInfo(Installdata.GetInstalledPath());
               dataFolder = new DirectoryInfo(System.IO.Path.Combine(oSEInstallDir.Parent.FullName, "Template")); 
            }
            catch(System.Exception )
            {

            }
            finally
            {
                if (Installdata != null)
                {
                    Marshal.FinalReleaseComObject(Installdata);
                    Installdata = null;
                }
            }
            return dataFolder;
        }

        // logging related
        private void LogFlatPatterns(ref Dictionary<string, int> occsContainsFlatPattern, ref Dictionary<string, int> occsNotContainsFlatPattern)
        {
            // Lists the keys of both dictionaries under their headings, one line per file with its
            // material details; the counts are not written. Each file costs a
            // GetMaterialInformation call, so nothing at all is done when no log file is set.
            if (!string.IsNullOrEmpty(m_logFilePath))
            {
                WriteLogInFile("\n>> Files with Flat Patterns or Blanks");
                foreach(string strFileName in occsContainsFlatPattern.Keys)
                {
                    SEFileMaterialInfo materialInfo;
                    this.GetMaterialInformation(strFileName, out materialInfo);
                    WriteLogInFile(strFileName, materialInfo);
                }
                WriteLogInFile("\n>> Files without Flat Patterns or Blanks");
                foreach(string strFileName in occsNotContainsFlatPattern.Keys)
                {
                    SEFileMaterialInfo materialInfo;
                    this.GetMaterialInformation(strFileName, out materialInfo);
                    WriteLogInFile(strFileName, materialInfo);
                }
                WriteLogInFile("\n\n");
            }
        }

        private void LogAssemblyFile(string assemblyFileName, Dictionary<string, int> occsContainsFlatPattern, Dictionary<string, int> occsNotContainsFlatPattern)
        {
            // Writes the assembly name as a section marker, followed by the files counted directly
            // under that assembly.
            if (!string.IsNullOrEmpty(m_logFilePath))
            {
                WriteLogInFile(">>>>> " + assemblyFileName);
                this.LogFlatPatterns(ref occsContainsFlatPattern, ref occsNotContainsFlatPattern);
            }
        }

        /// <summary>
        /// Collects counts for one assembly. GetTopOccurrences fetches its top-level occurrences,
        /// and ReadAssemblyOccs passes each into the caller's totals and the per-assembly tables.
        /// The top assembly's table is keyed by the path as given, while nested ones use the
        /// subassembly's FullName. The result comes from the last ReadAssemblyOccs call, or from
        /// GetTopOccurrences when there are no occurrences. Exceptions are logged and rethrown as
        /// ImportAssemblyErrorMessage.
        /// </summary>
        private int ReadNestingAssemblyLocal(SolidEdge.Framework.Interop.Application seApplication, string assemblyFileName, 
                                    ref Dictionary<string, int> occsContainsFlatPattern, ref Dictionary<string, int> occsNotContainsFlatPattern, 
                                    ref Dictionary<string, int> subAssemblyFileNames, string trackingFileNamePath,
                                    FileProcessingHandler onFileProcessing)
        {
            int retValue = 0;
            SolidEdge.Assembly.Interop.AssemblyDocument aDoc = null;
            List<object> allOccurrences = new List<object>();
            bool bAlreadyOpened = false;
    
            try
            {
                retValue = this.GetTopOccurrences(assemblyFileName, ref seApplication, ref aDoc, ref allOccurrences, ref bAlreadyOpened);

                // These per-assembly tables exist only for this call. Each maps an assembly name
                // to counts of the parts placed directly in it.
                Dictionary<string, Dictionary<string, int>> occsPerAsmContainsFlatPattern = new Dictionary<string, Dictionary<string, int>>();
                Dictionary<string, Dictionary<string, int>> occsPerAsmNotContainsFlatPattern = new Dictionary<string, Dictionary<string, int>>();
                occsPerAsmContainsFlatPattern.Add(assemblyFileName, new Dictionary<string, int>());
                occsPerAsmNotContainsFlatPattern.Add(assemblyFileName, new Dictionary<string, int>());

                foreach(object anObject in allOccurrences)
                {
                    retValue = this.ReadAssemblyOccs(anObject, assemblyFileName,
                                                 ref occsPerAsmContainsFlatPattern, ref occsPerAsmNotContainsFlatPattern,
                                                 ref occsContainsFlatPattern, ref occsNotContainsFlatPattern,
                                                 ref subAssemblyFileNames, trackingFileNamePath, onFileProcessing);
                }

                // The assembly is closed only when GetTopOccurrences opened it. When
                // DoesFilesHaveFlatPatternsWithArgs is the caller the assembly was already open,
                // so that caller does the closing.
                if ((aDoc != null) && !bAlreadyOpened)
                {
                    aDoc.Close(false, System.Type.Missing, System.Type.Missing);
                }

                // Logged after the walk, so the top assembly's section comes after those of its
                // subassemblies, which ReadAssemblyOccs logs as it finishes each one.
                LogAssemblyFile(assemblyFileName, occsPerAsmContainsFlatPattern[assemblyFileName],
                                            occsPerAsmNotContainsFlatPattern[assemblyFileName]);
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("ReadNestingAssemblyLocal:" + excep.ToString());
                throw new System.Exception(ImportAssemblyErrorMessage);
            }
            return retValue;
        }

        /// <summary>
        /// Finds the assembly among the open documents or opens it, and returns it through aDoc
        /// with bAlreadyOpened set to match. Every top-level occurrence, 1-based, is appended to
        /// allOccurrences. Returns 1 when there is no document or no list, and 0 otherwise,
        /// including after a logged exception. The Occurrences collection itself is released before
        /// returning.
        /// </summary>
        private int GetTopOccurrences(string assemblyFileName, ref SolidEdge.Framework.Interop.Application application,
                                     ref SolidEdge.Assembly.Interop.AssemblyDocument aDoc, ref List<object> allOccurrences, ref bool bAlreadyOpened)
        {
            int retValue = 0;
            SolidEdge.Assembly.Interop.Occurrences occs = null ;
            SolidEdge.Assembly.Interop.Occurrence occ = null ;
            SolidEdge.Framework.Interop.SolidEdgeDocument seDocument = null;

            try
            {
                bAlreadyOpened = false;
                bAlreadyOpened = IsAlreadyOpen(assemblyFileName,(Documents)application.Documents, out seDocument);

                if (bAlreadyOpened)
                {
                    aDoc = (SolidEdge.Assembly.Interop.AssemblyDocument)seDocument;
                }
                else
                {
                    aDoc = (SolidEdge.Assembly.Interop.AssemblyDocument)application.Documents.Open(assemblyFileName,
                                                         System.Type.Missing, System.Type.Missing, System.Type.Missing,
                                                         System.Type.Missing, System.Type.Missing);
                }
                if (aDoc == null || allOccurrences == null)
                {
                    retValue = 1;
                    return retValue;
                }

                occs = aDoc.Occurrences;

                int count = occs.Count;
                for (int i = 1; i <= count; i++)
                {
                    occ = (SolidEdge.Assembly.Interop.Occurrence)occs.Item(i);
                    allOccurrences.Add(occ);
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("GetTopOccurrences:" + excep.ToString());
            }
            finally
            {
                if (occs != null)
                {
                    ComHost.Release(occs);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Appends the direct children of a subassembly occurrence or sub-occurrence to
        /// allOccurrences. Returns 0 for an occurrence that is not a subassembly, and 1 otherwise,
        /// including after children were added, for a null argument, or after a logged exception.
        /// </summary>
        private int GetSubOccurrences(object occObj, ref List<object> allOccurrences)
        {
            int retValue = 1;
            SolidEdge.Assembly.Interop.SubOccurrences subOccObjects = null;
            SolidEdge.Assembly.Interop.SubOccurrence subOcc = null;

            try
            {
                if (occObj == null || allOccurrences == null)
                {
                    return retValue;
                }
                SolidEdge.Assembly.Interop.Occurrence occ = occObj as SolidEdge.Assembly.Interop.Occurrence;
                if (occ != null)
                {
                    if (occ.Subassembly)
                    {
                        subOccObjects = occ.SubOccurrences;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    SolidEdge.Assembly.Interop.SubOccurrence subOccTemp = occObj as SolidEdge.Assembly.Interop.SubOccurrence;
                    if (subOccTemp.Subassembly)
                    {
                        subOccObjects = subOccTemp.SubOccurrences;
                    }
                    else
                    {
                        return 0;
                    }
                }

                int count = subOccObjects.Count;
                for (int i = 1; i <= count; i++)
                {
                    subOcc = subOccObjects.Item(i);
                    allOccurrences.Add(subOcc);
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("GetSubOccurrences:" + excep.ToString());
            }
            finally
            {
                if (subOccObjects != null)
                {
                    ComHost.Release(subOccObjects);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Handles one occurrence inside assembly occAsmFileName. A part adds 1 under its full
        /// name, in occAsmFileName's table and in the totals, on the side chosen by
        /// HasFlatPatternModel. A subassembly's first occurrence registers it with count 1, creates
        /// its tables, walks all its children with it as parent, then logs it. Later occurrences
        /// add 1 to its count and add its cached direct counts to the totals, then recurse only
        /// into nested subassemblies. Returns 0 on success.
        /// </summary>
        private int ReadAssemblyOccs(object occObj, string occAsmFileName, 
                                     ref Dictionary<string, Dictionary<string, int>> occsContainsFlatPatternsByAsm, ref Dictionary<string, Dictionary<string, int>>  occsNotContainsFlatPatternsByAsm,
                                     ref Dictionary<string, int> occsContainsFlatPattern, ref Dictionary<string, int> occsNotContainsFlatPattern,
                                     ref Dictionary<string, int> subAssemblyOccs, string trackingFileNamePath, FileProcessingHandler onFileProcessing)
        {
            int retValue = 1;
            SolidEdge.Framework.Interop.SolidEdgeDocument seDocument = null;

            try
            {
                if (occObj == null)
                {
                    return retValue;
                }

                bool bIsSubAssemblyFile = false;
                string strOccID = "";
                SolidEdge.Assembly.Interop.Occurrence occ = occObj as SolidEdge.Assembly.Interop.Occurrence;
                if (occ != null)
                {
                    seDocument = occ.OccurrenceDocument as SolidEdge.Framework.Interop.SolidEdgeDocument;
                    strOccID = occ.OccurrenceID;
                    bIsSubAssemblyFile = occ.Subassembly;
                }
                else
                {
                    SolidEdge.Assembly.Interop.SubOccurrence subOcc = occObj as SolidEdge.Assembly.Interop.SubOccurrence;
                    seDocument = subOcc.ThisAsOccurrence.OccurrenceDocument as SolidEdge.Framework.Interop.SolidEdgeDocument;
                    strOccID = subOcc.ThisAsOccurrence.OccurrenceID;
                    bIsSubAssemblyFile = subOcc.Subassembly;
                }

                if (bIsSubAssemblyFile)
                {
                    string strchildAsmFile = seDocument.FullName;
                    List<object> subOcc = new List<object>();
                    // Example: subassembly S, holding part P twice and subassembly N, is used
                    // twice, and N holds Q once. First pass: S's table has P=2, N's has Q=1,
                    // totals P=2 and Q=1, counts S=1 and N=1. Second pass: S=2 and P=4, then N
                    // takes the cached route, giving N=2 and Q=2.
                    if (subAssemblyOccs.ContainsKey(strchildAsmFile))
                    {
                        int nNextAsmCount = (int)subAssemblyOccs[strchildAsmFile];
                        subAssemblyOccs[strchildAsmFile] = nNextAsmCount + 1;
                        foreach (string filename in occsContainsFlatPatternsByAsm[strchildAsmFile].Keys)
                        {
                            if (occsContainsFlatPattern.ContainsKey(filename))
                            {
                                nNextAsmCount = (int)occsContainsFlatPattern[filename];
                                occsContainsFlatPattern[filename] = nNextAsmCount + occsContainsFlatPatternsByAsm[strchildAsmFile][filename];
                            }
                            else
                            {
                                occsContainsFlatPattern.Add(filename, occsContainsFlatPatternsByAsm[strchildAsmFile][filename]);
                            }
                        }
                        foreach (string filename in occsNotContainsFlatPatternsByAsm[strchildAsmFile].Keys)
                        {
                            if (occsNotContainsFlatPattern.ContainsKey(filename))
                            {
                                nNextAsmCount = (int)occsNotContainsFlatPattern[filename];
                                occsNotContainsFlatPattern[filename] = nNextAsmCount + occsNotContainsFlatPatternsByAsm[strchildAsmFile][filename];
                            }
                            else
                            {
                                occsNotContainsFlatPattern.Add(filename, occsNotContainsFlatPatternsByAsm[strchildAsmFile][filename]);
                            }
                        }
                        this.GetSubOccurrences(occObj, ref subOcc);
                        foreach (object childOcc in subOcc)
                        {
                            // Children come from GetSubOccurrences as SubOccurrence objects. On a
                            // repeat only nested subassemblies are visited, since direct parts are
                            // already covered by the cached counts added above.
                            SolidEdge.Assembly.Interop.SubOccurrence childSubOcc = childOcc as SolidEdge.Assembly.Interop.SubOccurrence;
                            if (childSubOcc != null && childSubOcc.Subassembly)
                            {
                                this.ReadAssemblyOccs(childOcc, strchildAsmFile,
                                                         ref occsContainsFlatPatternsByAsm, ref occsNotContainsFlatPatternsByAsm,
                                                         ref occsContainsFlatPattern, ref occsNotContainsFlatPattern,
                                                         ref subAssemblyOccs, trackingFileNamePath, onFileProcessing);
                            }
                        }
                    }
                    else
                    {
                        subAssemblyOccs.Add(strchildAsmFile, 1);
                        occsContainsFlatPatternsByAsm.Add(strchildAsmFile, new Dictionary<string, int>());
                        occsNotContainsFlatPatternsByAsm.Add(strchildAsmFile, new Dictionary<string, int>());
                        this.GetSubOccurrences(occObj, ref subOcc);
                        foreach (object childOcc in subOcc)
                        {
                            this.ReadAssemblyOccs(childOcc, strchildAsmFile,
                                                     ref occsContainsFlatPatternsByAsm, ref occsNotContainsFlatPatternsByAsm,
                                                     ref occsContainsFlatPattern, ref occsNotContainsFlatPattern,
                                                     ref subAssemblyOccs, trackingFileNamePath, onFileProcessing);
                        }
                        LogAssemblyFile(strchildAsmFile, occsContainsFlatPatternsByAsm[strchildAsmFile],
                                            occsNotContainsFlatPatternsByAsm[strchildAsmFile]);
                    }
                }
                else
                {
                    SolidEdge.Geometry.Interop.Face outface = null;
                    SolidEdge.Geometry.Interop.Edge outedge = null;
                    SolidEdge.Geometry.Interop.Vertex outvertex = null;
                    // Parts inside assemblies are split with the same HasFlatPatternModel test
                    // used for individually selected files.
                    bool bDocumentContainsFlatPattern = HasFlatPatternModel(seDocument, out outface, out outedge, out outvertex);
                    if (bDocumentContainsFlatPattern)
                    {
                        if (occsContainsFlatPatternsByAsm[occAsmFileName].ContainsKey(seDocument.FullName))
                        {
                            int nOccsCountPerAsm = (int)occsContainsFlatPatternsByAsm[occAsmFileName][seDocument.FullName];
                            occsContainsFlatPatternsByAsm[occAsmFileName][seDocument.FullName] = nOccsCountPerAsm + 1;
                        }
                        else
                        {
                            occsContainsFlatPatternsByAsm[occAsmFileName].Add(seDocument.FullName, 1);
                        }
                        if (occsContainsFlatPattern.ContainsKey(seDocument.FullName))
                        {
                            int nOccsCount = (int)occsContainsFlatPattern[seDocument.FullName];
                            occsContainsFlatPattern[seDocument.FullName] = nOccsCount + 1;
                        }
                        else
                        {
                            occsContainsFlatPattern.Add(seDocument.FullName, 1);
                        }
                    }
                    else
                    {
                        if (occsNotContainsFlatPatternsByAsm[occAsmFileName].ContainsKey(seDocument.FullName))
                        {
                            int nOccsCountPerAsm = (int)occsNotContainsFlatPatternsByAsm[occAsmFileName][seDocument.FullName];
                            occsNotContainsFlatPatternsByAsm[occAsmFileName][seDocument.FullName] = nOccsCountPerAsm + 1;
                        }
                        else
                        {
                            occsNotContainsFlatPatternsByAsm[occAsmFileName].Add(seDocument.FullName, 1);
                        }
                        if (occsNotContainsFlatPattern.ContainsKey(seDocument.FullName))
                        {
                            int nOccsCount = (int)occsNotContainsFlatPattern[seDocument.FullName];
                            occsNotContainsFlatPattern[seDocument.FullName] = nOccsCount + 1;
                        }
                        else
                        {
                            occsNotContainsFlatPattern.Add(seDocument.FullName, 1);
                        }
                    }
                }
                retValue = 0;
            }
            catch (System.Exception excep)
            {
                excep.GetType();
                ExceptionWriteLogInFile("ReadAssemblyOccs:" + excep.ToString());
            }
            finally
            {
                // The occurrence's document is released after use, whatever the outcome.
                if (seDocument != null)
                {
                    ComHost.Release(seDocument);
                }
            }
            return retValue;
        }

        public void SetLogFile(string fileName)
        {
            // The path is stored before the file is created, so it is kept even if creating the
            // file fails. An existing file is left as it is and later writes append to it. A null
            // or empty name leaves the current setting unchanged.
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    m_logFilePath = fileName;
                    FileInfo fileInfo = new FileInfo(fileName);
                    if (!fileInfo.Exists)
                    {
                        StreamWriter toWriteLog = fileInfo.CreateText();
                        toWriteLog.Close();
                        toWriteLog.Dispose();
                    }
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
            }
        }
        private void WriteLogInFile(string strMsg, SEFileMaterialInfo materialInfo)
        {
            // Appends one line of the form name/title/number/material/thickness, for example
            // "p.par/Bracket/12/Steel/2". The file is reopened in append mode for each line, and
            // any I/O error is ignored.
            try
            {
                if (!string.IsNullOrEmpty(m_logFilePath))
                {
                    using (FileStream fStream = new FileStream(m_logFilePath, FileMode.Append))
                    {
                        using (StreamWriter sWriter = new StreamWriter(fStream))
                        {
                            sWriter.WriteLine("{0}/{1}/{2}/{3}/{4}",strMsg,materialInfo.m_Title,
                                        materialInfo.m_DocNumber,materialInfo.m_Material,materialInfo.m_MaterialThickness);
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
            }
        }
        private void WriteLogInFile(string strMsg)
        {
            // Reopens the log for every message in FileMode.Append, which creates the file if it
            // is missing. Failures are dropped, so logging never interrupts the work.
            try
            {
                if (!string.IsNullOrEmpty(m_logFilePath))
                {
                    using (FileStream fStream = new FileStream(m_logFilePath, FileMode.Append))
                    {
                        using (StreamWriter sWriter = new StreamWriter(fStream))
                        {
                            sWriter.WriteLine(strMsg);
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
            }
        }
        private void ExceptionWriteLogInFile(string strMsg)
        {
            // Exception details are written only when the LogExceptions registry value was nonzero
            // at construction and a log file is set.
            try
            {
                if (m_bDebugExceptionLogging)
                {
                    if (!string.IsNullOrEmpty(m_logFilePath))
                    {
                        using (FileStream fStream = new FileStream(m_logFilePath, FileMode.Append))
                        {
                            using (StreamWriter sWriter = new StreamWriter(fStream))
                            {
                                sWriter.WriteLine(strMsg);
                            }
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                excep.GetType();
            }
        }
        /// <summary>
        /// Win32 call that BringWindowToFront uses to raise Solid Edge's main window by its handle.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool turnOn);

        #endregion

        // Variables
        #region Private Variables

        // debug switches
        private bool m_bDebugDumpFileCounts;
        /// <summary>
        /// Set from the ConnectToEdge registry value. When true, SaveAsDXF and the flat-pattern
        /// check reuse a running session instead of always creating one.
        /// </summary>
        private bool m_bDebugConnectToEdge;
        private bool m_bDebugExceptionLogging;
        /// <summary>
        /// Empty means no log file: every logging helper returns without writing until SetLogFile
        /// supplies a path.
        /// </summary>
        private string m_logFilePath = string.Empty;

        // Resource strings
        static string ImportErrorMessage = 
                                        "An error has occurred while importing the specified Solid Edge files.\n" +
                                        "Verify that: \n" +
                                        "Your version of Solid Edge is licensed and is compatible with Solid Edge 2D Nesting.";
        static string ExportErrorMessage = 
                                        "An error has occurred while exporting the nested data to Solid Edge.\n" +
                                        "Verify that: \n" +
                                        "- Your version of Solid Edge is licensed and is compatible with Solid Edge 2D Nesting.\n" +
                                        "- The attempted export operation is unsupported by Solid Edge.";
        static string SolidEdgeErrorMessage = 
                                        "Unable to run Solid Edge.\n" +
                                        "Verify that: \n" +
                                        "Your version of Solid Edge is licensed and is compatible with Solid Edge 2D Nesting.";
        static string ImportAssemblyErrorMessage = 
                                        "An error has occurred while processing the specified Solid Edge files.\n" +
                                        "Verify that: \n" +
                                        "Your version of Solid Edge is licensed and is compatible with Solid Edge 2D Nesting.";
        /// <summary>
        /// CheckForOpenedFiles appends one open file path per line after this text.
        /// </summary>
        static string FileOpenErrorMessage =  "The following files are open in the Solid Edge application.\n" +
                                               "Close those files and try again.\n\n";         

        // string constants
        static string Options = "Options";
        /// <summary>
        /// Together with Options and SolidEdgeSheetMetalDocument, names the foreign-file
        /// configuration entry that SetConfigExportRefinedLoops and ResetConfigExportRefinedLoops
        /// read and write.
        /// </summary>
        static string ExportRefinedLoops = "Export Refined Loops" ;
        static string SolidEdgeSheetMetalDocument = "SolidEdge.SheetmetalDocument" ;
        /// <summary>
        /// Each constructor call sets this. The static thread entry points run their work on this
        /// instance and do nothing while it is null.
        /// </summary>
        static private SE2DNestingAdapter m_NestingAdapter = null;    

        // numeric constants
        private const double m_dTolerance = 1e-08;
        /// <summary>
        /// One per property set read by GetMaterialInfoInThread: material, title, document number
        /// and thickness.
        /// </summary>
        private const int NUM_MATERIAL_INFO_REQD = 4;
        #endregion
    }
}
