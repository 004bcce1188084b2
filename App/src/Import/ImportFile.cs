/*
 * Holds one imported drawing: its raw bytes, parsed model, parts, per-layer settings, scale and
 * status flags. It raises change notifications for UI binding. Setting ImportModel fills
 * LayerSettings from the model's colour items and hooks their changes, so any non-visibility edit
 * clears IsValid. Unit and scale changes rescale the model in place, clear IsValid and raise
 * SettingsUpdated. Layer edits arrive as LayerColorItem lists matched against LayerSettings:
 * AddLayerColorItems always raises SettingsUpdated, while ApplyLayerColorChanges raises
 * VisibilityUpdated only when a visibility flag flips. PropertyChanged is posted through
 * ImportController.UiContext instead of being raised on the calling thread.
 */
using AngleChoices;
using App.Editing.Elements;
using Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace Import
{
    public sealed class ImportFile : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegates for the three events. The custom accessors below update them by
        /// compare-and-swap, so handlers can be added or removed from any thread.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        private SettingsUpdatedCallback settingsUpdated;
        private VisibilityUpdatedCallback visibilityUpdated;
        /// <summary>
        /// Set only by the constructor that takes an ImportController; the single-argument
        /// constructor leaves it null.
        /// </summary>
        public ImportController Controller;
        private bool importBlockSeparately;
        private FileFormat fileType;
        private bool isLoadedFromXml;
        /// <summary>
        /// Base64 copy of the stream bytes, captured when FileStream is set. It outlives the
        /// stream, which callers may dispose.
        /// </summary>
        private string originalFileBase64;
        private Stream fileStream;
        private IThirdPartyModel thirdPartyModel;
        private bool groupAsDrawn;
        private Layer2 importModel;
        private PartsModel partsModel;
        private string errorMessage;
        private bool isValid;
        private ImportStatus status;
        private bool isSelected;
        private bool isAttached;

        /// <summary>
        /// Explicit implementation, so subscribers must go through the INotifyPropertyChanged
        /// interface. The loop reads the current delegate, builds the combined one and stores it
        /// only if the field still holds what was read. If another thread changed it first,
        /// CompareExchange returns the newer delegate and the loop retries with it, so no
        /// subscription is lost.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    handler = Interlocked.CompareExchange(ref this.propertyChanged, combined, previous);
                }
                while (handler != previous);
            }
            // Same retry loop with Delegate.Remove. Removing a handler that was never added leaves
            // the delegate as it is.
            remove
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange(ref this.propertyChanged, combined, previous);
                }
                while (handler != previous);
            }
        }

        /// <summary>
        /// Same lock-free pattern. Raised after the model is rescaled and after AddLayerColorItems.
        /// </summary>
        public event SettingsUpdatedCallback SettingsUpdated
        {
            add
            {
                SettingsUpdatedCallback handler = this.settingsUpdated;
                SettingsUpdatedCallback previous;
                do
                {
                    previous = handler;
                    SettingsUpdatedCallback combined = (SettingsUpdatedCallback)Delegate.Combine(previous, value);
                    handler = Interlocked.CompareExchange(ref this.settingsUpdated, combined, previous);
                }
                while (handler != previous);
            }
            remove
            {
                SettingsUpdatedCallback handler = this.settingsUpdated;
                SettingsUpdatedCallback previous;
                do
                {
                    previous = handler;
                    SettingsUpdatedCallback combined = (SettingsUpdatedCallback)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange(ref this.settingsUpdated, combined, previous);
                }
                while (handler != previous);
            }
        }

        /// <summary>
        /// Same lock-free pattern. Raised only by ApplyLayerColorChanges, when some layer's
        /// visibility actually changed.
        /// </summary>
        public event VisibilityUpdatedCallback VisibilityUpdated
        {
            add
            {
                VisibilityUpdatedCallback handler = this.visibilityUpdated;
                VisibilityUpdatedCallback previous;
                do
                {
                    previous = handler;
                    VisibilityUpdatedCallback combined = (VisibilityUpdatedCallback)Delegate.Combine(previous, value);
                    handler = Interlocked.CompareExchange(ref this.visibilityUpdated, combined, previous);
                }
                while (handler != previous);
            }
            remove
            {
                VisibilityUpdatedCallback handler = this.visibilityUpdated;
                VisibilityUpdatedCallback previous;
                do
                {
                    previous = handler;
                    VisibilityUpdatedCallback combined = (VisibilityUpdatedCallback)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange(ref this.visibilityUpdated, combined, previous);
                }
                while (handler != previous);
            }
        }

        public Guid ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public int Quantity
        {
            get
            {
                return this.quantity;
            }
            set
            {
                this.quantity = value;
            }
        }

        public ImportFile.PartNameOption PartNameType
        {
            get
            {
                return this.partNameType;
            }
            set
            {
                this.partNameType = value;
            }
        }

        public bool ImportBlockSeparately
        {
            get
            {
                return this.importBlockSeparately;
            }
            set
            {
                this.importBlockSeparately = value;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
                this.NotifyPropertyChanged("FileName");
            }
        }

        public ImportFile.FileFormat FileType
        {
            get
            {
                return this.fileType;
            }
            set
            {
                this.fileType = value;
                this.NotifyPropertyChanged("FileType");
            }
        }

        public bool IsLoadedFromXML
        {
            get
            {
                return this.isLoadedFromXml;
            }
            set
            {
                this.isLoadedFromXml = value;
            }
        }

        public string OriginalFileBase64
        {
            get
            {
                return this.originalFileBase64;
            }
        }

        public Stream FileStream
        {
            get
            {
                return this.fileStream;
            }
            set
            {
                this.fileStream = value;
                // Setting null keeps the earlier Base64 snapshot. A non-null stream must report
                // Length and allow seeking. It is rewound to 0 so that whoever reads it next
                // starts at the first byte.
                if (this.fileStream != null)
                {
                    byte[] array = new byte[this.fileStream.Length];
                    this.fileStream.Read(array, 0, array.Length);
                    this.originalFileBase64 = Convert.ToBase64String(array);
                    this.fileStream.Position = 0L;
                }
            }
        }

        public IThirdPartyModel ThirdPartyModel
        {
            get
            {
                return this.thirdPartyModel;
            }
            set
            {
                this.thirdPartyModel = value;
                this.NotifyPropertyChanged("ThirdPartyModel");
            }
        }

        public bool IsMM
        {
            get
            {
                return this.isMM;
            }
            set
            {
                // Keeps the old value so the rescale below knows the direction after isMM is
                // overwritten.
                bool flag = this.isMM;
                if (this.isMM != value)
                {
                    this.isMM = value;
                    this.NotifyPropertyChanged("IsMM");
                }
                // Without a model, only the flag changes. With one, going from true to false
                // scales every coordinate by 25.4, and going back scales by the reciprocal of
                // 25.4, so a round trip restores the original size.
                if (this.importModel != null && flag != value)
                {
                    if (flag)
                    {
                        this.importModel.ScaleAll(25.4);
                    }
                    else
                    {
                        this.importModel.ScaleAll(0.03937007874015748);
                    }
                    // The geometry changed, so earlier processing results no longer apply.
                    this.IsValid = false;
                    if (this.settingsUpdated != null)
                    {
                        this.settingsUpdated(this);
                    }
                }
            }
        }

        public double ScaleRatio1
        {
            get
            {
                return this.scaleRatio1;
            }
        }

        public double ScaleRatio2
        {
            get
            {
                return this.scaleRatio2;
            }
        }

        /// <summary>
        /// Rescales relative to the current ratio, not the original. The factor is (ratio2/ratio1)
        /// divided by the stored scaleRatio2/scaleRatio1. From 1:1, calling (2, 1) scales by 0.5,
        /// and a later (1, 1) scales by 1/0.5 = 2, restoring the size. Without an ImportModel
        /// nothing happens and the ratios are not stored. (1, 1) to (2, 2) scales by 1 but still
        /// invalidates and notifies.
        /// </summary>
        public void SetScaleRatios(double ratio1, double ratio2)
        {
            if (this.importModel != null)
            {
                if (this.scaleRatio1 != ratio1 || this.scaleRatio2 != ratio2)
                {
                    double num = this.scaleRatio2 / this.scaleRatio1;
                    double num2 = ratio2 / ratio1;
                    this.importModel.ScaleAll(num2 / num);
                    this.IsValid = false;
                    this.scaleRatio1 = ratio1;
                    this.scaleRatio2 = ratio2;
                    if (this.settingsUpdated != null)
                    {
                        this.settingsUpdated(this);
                    }
                }
            }
        }

        public bool GroupAsDrawn
        {
            get
            {
                return this.groupAsDrawn;
            }
            set
            {
                this.groupAsDrawn = value;
            }
        }

        public Layer2 ImportModel
        {
            get
            {
                return this.importModel;
            }
            // Unlike most setters, this raises no PropertyChanged.
            set
            {
                this.importModel = value;
                // Every item of the new model is subscribed to, including those that
                // AddLayerColorItem skipped as duplicates of a stored item.
                foreach (LayerColorItem layerColorItem in value.ColorItems)
                {
                    this.layerSettings.AddLayerColorItem(layerColorItem);
                    ((INotifyPropertyChanged)layerColorItem).PropertyChanged += this.OnLayerColorItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Visibility toggles are excluded, so they leave IsValid alone. Any other item change,
        /// such as assignment or colour, clears it.
        /// </summary>
        private void OnLayerColorItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                return;
            }
            this.IsValid = false;
        }

        public PartsModel PartsModel
        {
            get
            {
                return this.partsModel;
            }
            set
            {
                // Status is derived with NoParts taking precedence: zero parts gives NoParts even
                // when unused geometry exists. Otherwise any unused geometry gives UnusedGeometry,
                // and only parts with no leftovers give Ready.
                this.partsModel = value;
                if (this.partsModel.Parts.Count == 0)
                {
                    this.Status = ImportFile.ImportStatus.NoParts;
                }
                else if (this.partsModel.UnusedGeometry.Count > 0)
                {
                    this.Status = ImportFile.ImportStatus.UnusedGeometry;
                }
                else
                {
                    this.Status = ImportFile.ImportStatus.Ready;
                }
                this.NotifyPropertyChanged("PartsModel");
            }
        }

        public LayerSettings LayerSettings
        {
            get
            {
                return this.layerSettings;
            }
        }

        /// <summary>
        /// Items are not appended. Each one copies its LayerAssignment and IsVisible onto the first
        /// stored item with the same layer, colour and line type, and items without a match change
        /// nothing. SettingsUpdated is raised afterwards even for an empty list or no matches.
        /// </summary>
        public void AddLayerColorItems(List<LayerColorItem> layerColorItems)
        {
            foreach (LayerColorItem layerColorItem in layerColorItems)
            {
                this.layerSettings.UpdateLayerColorItem(layerColorItem);
            }
            if (this.settingsUpdated != null)
            {
                this.settingsUpdated(this);
            }
        }

        /// <summary>
        /// When no visibility flag flips, this returns before touching ThirdPartyModel, though
        /// assignment changes are still stored. Otherwise the whole incoming list goes to
        /// ApplyLayerColors and VisibilityUpdated fires.
        /// </summary>
        public void ApplyLayerColorChanges(List<LayerColorItem> layerColorItems)
        {
            bool flag = false;
            foreach (LayerColorItem layerColorItem in layerColorItems)
            {
                // The update call comes first in the || so it runs for every item. With flag
                // first, short-circuiting would skip every update after the first visibility
                // change.
                flag = (this.layerSettings.UpdateLayerColorItem(layerColorItem) || flag);
            }
            if (!flag)
            {
                return;
            }
            this.ThirdPartyModel.ApplyLayerColors(layerColorItems);
            if (this.visibilityUpdated != null)
            {
                this.visibilityUpdated(this);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }

        public bool HasError
        {
            get
            {
                // True for any non-null message.
                return this.ErrorMessage != null;
            }
        }

        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
            set
            {
                this.isValid = value;
                this.NotifyPropertyChanged("IsValid");
            }
        }

        public ImportFile.ImportStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
                this.NotifyPropertyChanged("Status");
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        public bool IsAttached
        {
            get
            {
                return this.isAttached;
            }
            set
            {
                this.isAttached = value;
                this.NotifyPropertyChanged("IsAttached");
            }
        }

        /// <summary>
        /// Field initializers run before either constructor body. Every instance starts with
        /// quantity 1, IsMM true, a 1:1 scale, an empty LayerSettings, name-and-layer part naming
        /// and its own new Guid.
        /// </summary>
        private ImportFile.PartNameOption partNameType = ImportFile.PartNameOption.NameAndLayer;
        private Guid id = Guid.NewGuid();
        private int quantity = 1;
        private string fileName = "";
        private bool isMM = true;
        private double scaleRatio1 = 1d;
        private double scaleRatio2 = 1d;
        private LayerSettings layerSettings = new LayerSettings();

        public ImportFile(string fileName, ImportController importController, bool bIsLoadedFromXML = false)
        {
            this.fileName = fileName;
            this.Controller = importController;
            // The file type comes from the extension, case-insensitively, so "Part.DWG" gives Dwg.
            // Any other extension leaves fileType at its default, Dxf.
            string lowerName = fileName.ToLowerInvariant();
            if (lowerName.EndsWith(".dxf"))
            {
                this.fileType = ImportFile.FileFormat.Dxf;
            }
            else if (lowerName.EndsWith(".dwg"))
            {
                this.fileType = ImportFile.FileFormat.Dwg;
            }
            // No PropertyChanged subscriber can exist yet, so these setters post nothing.
            this.ErrorMessage = null;
            this.IsValid = false;
            this.IsLoadedFromXML = bIsLoadedFromXML;
        }

        /// <summary>
        /// Same as the other constructor, except that Controller stays null and IsLoadedFromXML is
        /// false.
        /// </summary>
        public ImportFile(string fileName)
        {
            this.fileName = fileName;
            string lowerName = fileName.ToLowerInvariant();
            if (lowerName.EndsWith(".dxf"))
            {
                this.fileType = ImportFile.FileFormat.Dxf;
            }
            else if (lowerName.EndsWith(".dwg"))
            {
                this.fileType = ImportFile.FileFormat.Dwg;
            }
            this.ErrorMessage = null;
            this.IsValid = false;
            this.IsLoadedFromXML = false;
        }

        private void NotifyPropertyChanged(string propertyName = "")
        {
            // Skips posting when nobody listens. Otherwise handlers are invoked through
            // ImportController.UiContext.Post, not directly on the setter's thread, which may be
            // an import task.
            if (this.propertyChanged != null)
            {
                ImportController.UiContext.Post(delegate
                {
                    // The handler is read again when the posted delegate runs, because subscribers
                    // may have changed after the post.
                    PropertyChangedEventHandler handler = this.propertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs(propertyName));
                    }
                }, null);
            }
        }

        public delegate void VisibilityUpdatedCallback(ImportFile importFile);

        public delegate void SettingsUpdatedCallback(ImportFile importFile);

        public enum ImportStatus
        {
            /// <summary>
            /// Idle is the enum's default value, so a new file starts in it. In this code, only the
            /// PartsModel setter assigns NoParts, UnusedGeometry and Ready.
            /// </summary>
            Idle,
            Loading,
            Processing,
            NoParts,
            UnusedGeometry,
            Ready
        }

        public enum PartNameOption
        {
            NameOnly,
            NameAndLayer,
            Custom
        }

        public enum FileFormat
        {
            Dxf,
            Dwg
        }
    }
}
