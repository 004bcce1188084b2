/*
 * Debounces imports per file. Each Schedule cancels any pending run for the same ImportFile,
 * records a new cancellation source and starts a task that arms a one-shot 200 ms timer. When the
 * timer fires, RunImport builds the parts on a pool thread and writes them to the ImportFile only
 * if no newer request has cancelled the run.
 */
using Import;
using PartEditing;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace App.Importing
{
    static class ImportScheduler
    {
        /// <summary>
        /// Maps each file to the token source of its latest request. All access is locked on the
        /// dictionary itself.
        /// </summary>
        private static Dictionary<ImportFile, CancellationTokenSource> pendingImports = new Dictionary<ImportFile, CancellationTokenSource>();

        public static void Schedule(ImportFile importFile)
        {
            CancellationTokenSource canc = new CancellationTokenSource();
            CancellationToken ct = canc.Token;
            lock (pendingImports)
            {
                if (pendingImports.ContainsKey(importFile))
                {
                    try
                    {
                        pendingImports[importFile].Cancel();
                        pendingImports.Remove(importFile);
                    }
                    catch { }
                }
                try
                {
                    pendingImports.Add(importFile, canc);
                }
                catch { }
            }
            // Passing ct to StartNew keeps a task that is cancelled before it starts from running
            // at all.
            Task.Factory.StartNew(delegate ()
            {
                ImportScheduler.StartAfterDelay(importFile, ct);
            }, ct);
        }
        public static void StartAfterDelay(ImportFile importFile, CancellationToken cancellationToken)
        {
            Timer delayTimer = null;
            // Due time 200 ms with period -1 makes the timer fire once. A cancellation thrown
            // inside the callback, including one from RunImport, is swallowed here.
            delayTimer = new Timer(delegate (object state)
            {
                delayTimer.Dispose();
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    ImportScheduler.RunImport(importFile, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
            }, null, 200, -1);
        }

        public static void RunImport(ImportFile importFile, CancellationToken cancellationToken)
        {
            PartsModel partsModel = PartBuilder.ImportParts(importFile, cancellationToken);
            partsModel.SettingsUsedToImport = importFile.LayerSettings.Clone();
            // This check comes before PartsModel is assigned, so a run cancelled meanwhile leaves
            // the newer run's parts and IsValid as they are.
            cancellationToken.ThrowIfCancellationRequested();
            importFile.PartsModel = partsModel;
            importFile.IsValid = true;
        }
    }
}
