using Import;
using App.Importing;
using AngleChoices;
using App.Resources;
using App.Nesting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml;
using App.Editing.Elements;

namespace App.CadControls
{
    /// <summary>
    /// Describes a type of nestable item.
    /// </summary>
    public sealed class Part2 : INotifyPropertyChanged
    {
        // Event raised to indicate that a property has been changed
        private PropertyChangedEventHandler propertyChanged; // INotifyPropertyChanged
        /// <summary>
        /// Explicit implementation, so handlers can only be added through an INotifyPropertyChanged
        /// reference, not through Part2 directly.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler value2 = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler;
                // Lock-free add: retry until no other thread replaced the delegate between the
                // read and the CompareExchange, so no concurrent subscription is lost.
                do
                {
                    propertyChangedEventHandler = value2;
                    PropertyChangedEventHandler value3 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler, value);
                    value2 = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value3, propertyChangedEventHandler);
                }
                while ((object)value2 != propertyChangedEventHandler);
            }
            remove
            {
                PropertyChangedEventHandler value2 = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler;
                // Same retry loop as add, so a concurrent add or remove cannot be overwritten by
                // this removal.
                do
                {
                    propertyChangedEventHandler = value2;
                    PropertyChangedEventHandler value3 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler, value);
                    value2 = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value3, propertyChangedEventHandler);
                }
                while ((object)value2 != propertyChangedEventHandler);
            }
        }

        // The File that the Shape was created from
        string sourceFile = "";
        /// <summary>
        /// Changing SourceFile raises no PropertyChanged, unlike Name, Labels and IsSelected.
        /// </summary>
        public string SourceFile
        {
            get { return sourceFile; }
            set { sourceFile = value; }
        }

        // The Item's Name
        string name = "";
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        // A List of Strings to describe the Item
        System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<string> Labels
        {
            get { return labels; }
            set
            {
                labels = value;
                OnPropertyChanged("Labels");
            }
        }

        // Calculations for Status of the part as a whole
        public double XDim { get { return MaxX - MinX; } }
        public double YDim { get { return MaxY - MinY; } }

        /// <summary>
        /// Return a list of all the geometry paths we have, both internal and external
        /// the first geometry in the list is the external boundary.
        /// </summary>
        public System.Collections.Generic.List<ClosedLoop> AllLoops
        {
            // Builds a new list on each call, so adding to the result does not change the part;
            // the loops inside it are shared, not copied.
            get
            {
                System.Collections.Generic.List<ClosedLoop> LoopList = new System.Collections.Generic.List<ClosedLoop>();

                // it's possible that no external boundary exists
                if (externalLoop != null)
                {
                    LoopList.Add(externalLoop);
                }

                LoopList.AddRange(InternalLoops);

                return LoopList;
            }
        }

        // What is the External item to place into the layout for fitting
        private ClosedLoop externalLoop;
        public ClosedLoop ExternalLoop
        {
            get { return externalLoop; }
            set { externalLoop = value; }
        }

        // What are the holes in the part, that can be placed into either for fitting
        System.Collections.Generic.List<ClosedLoop> internalLoops = new System.Collections.Generic.List<ClosedLoop>();
        public System.Collections.Generic.List<ClosedLoop> InternalLoops
        {
            get { return internalLoops; }
            set { internalLoops = value; }
        }

        // A list of the Cut Geometry, and other geometry that is within the bounds of the part
        System.Collections.Generic.List<DrawingEntity> attachedItems = new System.Collections.Generic.List<DrawingEntity>();
        public System.Collections.Generic.List<DrawingEntity> AttachedItems
        {
            get { return attachedItems; }
            set { attachedItems = value; }
        }

        // Is this Part selected for Nesting
        private bool isSelected = true;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        #region << Calculated Items >>
        /// <summary>
        /// These bounds read the external loop directly and throw when it is null, even though
        /// AllLoops and GetAllPrimitives allow a null loop.
        /// </summary>
        public double MinX { get { return externalLoop.MinX; } }
        public double MinY { get { return externalLoop.MinY; } }
        public double MaxX { get { return externalLoop.MaxX; } }
        public double MaxY { get { return externalLoop.MaxY; } }
        public double Length { get { return MaxX - MinX; } }
        public double Height { get { return MaxY - MinY; } }

        /// <summary>
        /// This is the length of the external boundary
        /// </summary>
        /// <returns></returns>
        public double ExternalLoopLength()
        {
            // Sums the Length of every primitive of the outer loop, so an outer loop of four
            // 10-unit edges gives 40.
            return GetCuttingCost(externalLoop.GetPrimitives());
        }

        /// <summary>
        /// Get the Length of the internal boundaries
        /// </summary>
        /// <returns></returns>
        public double InternalLoopsLength()
        {
            // All holes are pooled into one list so the result is the total cut length of every
            // hole; no holes gives 0.
            List<DrawingEntity> primitives = new List<DrawingEntity>();

            foreach (var hole in InternalLoops)
            {
                primitives.AddRange(hole.GetPrimitives());
            }

            return GetCuttingCost(primitives);
        }

        private static double GetCuttingCost(IEnumerable<DrawingEntity> primitives)
        {
            // Null is rejected here, but an empty sequence is allowed and gives 0.0.
            if (primitives == null) { throw new ArgumentNullException("primitives"); }
            double result = 0.0;
            foreach (DrawingEntity item in primitives)
            {
                result += item.Length() ;
            }

            return result;
        }
        #endregion

        private int quantity = 1;
        /// <summary>
        /// No range check and no PropertyChanged are raised, so zero or negative counts are stored
        /// as given.
        /// </summary>
        public int Quantity
        {
            get { return quantity; }
            set
            {
                quantity = value;
            }
        }

        /// <summary>
        /// Create new empty Shape
        /// </summary>
        public Part2() { }

        /// <summary>
        /// Construct a Shape, with a given source file and outer loop
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="outerLoop"></param>
        internal Part2(string sourceFileName, ClosedLoop outerLoop)
        {
            sourceFile = sourceFileName;
            externalLoop = outerLoop;

            // Only parts built by the importer get these two default labels; the empty and copy
            // constructors start with none.
            labels.Add("Label 1");
            labels.Add("Label 2");
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="original"></param>
        public Part2(Part2 original)
        {
            // Name, Labels and Quantity are not copied, so a clone has an empty name, no labels
            // and a quantity of 1.
            sourceFile = original.sourceFile;
            isSelected = original.isSelected;

            // Throws when the original has no external loop.
            externalLoop = original.externalLoop.Clone();

            foreach (var loop in original.internalLoops )
            {
                internalLoops.Add(loop.Clone());
            }

            // Each attached item is deep-copied according to its runtime type; an item that
            // matches none of these types is dropped from the copy.
            foreach (var item in original.attachedItems)
            {
                // Order matters if these types inherit from each other: a subtype must be tested
                // before its base type, or it would be cloned as the base type.
                if (item is LineSegment2)
                {
                    attachedItems.Add((item as LineSegment2).Clone());
                }
                else if (item is ArcPrimitive)
                {
                    attachedItems.Add((item as ArcPrimitive).Clone());
                }
                else if (item is ArcSegment2)
                {
                    attachedItems.Add((item as ArcSegment2).Clone());
                }
                else if (item is Import.Text)
                {
                    attachedItems.Add((item as Import.Text).Clone());
                }
                else if (item is OpenPath)
                {
                    attachedItems.Add((item as OpenPath).Clone());
                }
                else if (item is Circle)
                {
                    attachedItems.Add((item as Circle).Clone2());
                }
                else if (item is Polygon)
                {
                    attachedItems.Add((item as Polygon).Clone5());
                }
                
            }
        }

        /// <summary>
        /// Add an additional geometry loop internal to the part
        /// </summary>
        /// <param name="loop"></param>
        internal void AddInternalLoop(ClosedLoop loop)
        {
            internalLoops.Add(loop);
        }

        /// <summary>
        /// Add an attached item to the internals of the part
        /// </summary>
        /// <param name="item"></param>
        internal void AddAttachedItem(DrawingEntity item)
        {
            attachedItems.Add(item);
        }

        /// <summary>
        /// The element order here (External, Internals, AttachedItems) is the order ReadXml
        /// requires; Labels, Quantity and IsSelected are not written.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            //Writes the beginning of the element
            writer.WriteStartElement("Part");

            //Write suitable attributes
            writer.WriteAttributeString("V", "1");

            // WriteAttributeString writes an empty value when it is given null, so a part whose
            // name was read back as null still saves.
            writer.WriteAttributeString("Name", this.name);
            writer.WriteAttributeString("File", this.sourceFile);

            //Now for the actual geometry
            writer.WriteStartElement("External");
            this.externalLoop.WriteXml(writer);
            writer.WriteEndElement();

            // now the internals

            writer.WriteStartElement("Internals");

            foreach (var internalLoop in this.internalLoops)
            {
                writer.WriteStartElement("Internal");
                internalLoop.WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // and the attached items
          
            writer.WriteStartElement("AttachedItems");

            foreach (var geometry in this.attachedItems)
            {
                writer.WriteStartElement("AttachedItem");
                geometry.WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // End part
            writer.WriteEndElement();
        }

        /// <summary>
        /// Pass readNextNode false when the reader already sits on the Part element.
        /// </summary>
        public void ReadXml(XmlReader reader, bool readNextNode = true)
        {
            //if we were called with readnextnode, read
            if (readNextNode)
            {
                reader.Read();
            }

            //If it isn't a part then return with error
            if (reader.Name != "Part")
            {
                // Every step checks the current element name, so reordering the writer's output
                // makes loading fail with this exception.
                throw new XmlException("XML Format Incorrect");
            }

            // Get attributes
            string json = reader.GetAttribute("V");

            // GetAttribute returns null for a missing attribute, so Name or SourceFile can end up
            // null.
            this.name = reader.GetAttribute("Name");
            this.sourceFile = reader.GetAttribute("File");

            // now read the external

            reader.Read();

            if (reader.Name != "External")
            {
                throw new XmlException("XML Format Incorrect");
            }

            // Moves from the External start tag onto the loop element, where
            // ClosedLoop.ReadClosedLoop expects to begin.
            reader.Read();

            // Read Loop
            this.externalLoop = ClosedLoop.ReadClosedLoop(reader);

            // Two reads step past the end of the loop and the End of External to reach the
            // Internals start tag.
            reader.Read();
            reader.Read();

            //Internals
            if (reader.Name != "Internals")
            {
                throw new XmlException("XML Format Incorrect");
            }

            // Internals is written as an empty element when there are no holes, and an empty
            // element has no end tag to stop the loop below.
            if (!reader.IsEmptyElement)
            {
                reader.Read();

                // The outer loop ends on the Internals end tag; each pass handles one Internal
                // wrapper and the inner loop reads loops until the Internal end tag.
                while (reader.Name != "Internals")
                {
                    reader.Read();

                    while (reader.Name != "Internal")
                    {
                        ClosedLoop loop = ClosedLoop.ReadClosedLoop(reader);

                        // Loops are appended, so reading into a part that already has holes keeps
                        // the old ones.
                        this.internalLoops.Add(loop);
                        reader.Read();
                    }

                    reader.Read();
                }
            }

            // Moves past Internals (its end tag, or the empty element) onto the AttachedItems
            // element.
            reader.Read();

            // Attached Items
            if (reader.Name != "AttachedItems")
            {
                throw new XmlException("XML Format Incorrect");
            }

            // Same pattern as Internals: an empty AttachedItems element means there are no items
            // and there is nothing to walk.
            if (!reader.IsEmptyElement)
            {
                reader.Read();

                while (reader.Name != "AttachedItems")
                {
                    reader.Read();

                    while (reader.Name != "AttachedItem")
                    {
                        DrawingEntity loop = DrawingEntity.ReadPrimitive(reader);

                        // Appended, like the holes, so existing attached items are kept.
                        this.attachedItems.Add(loop);
                        reader.Read();
                    }

                    reader.Read();
                }
            }
        }

        /// <summary>
        /// Scales the outer loop, every hole and every attached item together so they keep their
        /// relative positions; throws when there is no external loop.
        /// </summary>
        public void Scale(double factor)
        {
            this.externalLoop.Scale(factor);

            foreach (var loop in this.internalLoops)
            {
                loop.Scale(factor);
            }

            foreach (var geometry in this.attachedItems)
            {
                geometry.Scale(factor);
            }
        }

        /// <summary>
        /// Move the shape by the x and y supplied
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Translate(double x, double y)
        {
            // A zero move returns early, so the geometry is not touched at all.
            if (x == 0 && y == 0)
            {
                return;
            }

            // The Z offset is always 0 because parts are flat.
            this.externalLoop.Translate(x, y, 0);

            foreach (var loop in this.internalLoops)
            {
                loop.Translate(x, y, 0);
            }

            foreach (var geometry in this.attachedItems)
            {
                geometry.Translate(x, y, 0);
            }
        }

        /// <summary>
        /// Create a copy of this shape
        /// </summary>
        /// <returns></returns>
        public Part2 Clone()
        {
            return new Part2(this);
        }

        /// <summary>
        /// Get the primitives that make up this shape
        /// </summary>
        /// <returns></returns>
        public List<DrawingEntity> GetAllPrimitives()
        {
            List<DrawingEntity> list = new List<DrawingEntity>();

            // A null external loop is skipped here, unlike in Translate and Scale.
            if (this.externalLoop != null)
            {
                list.AddRange(this.externalLoop.GetPrimitives());
            }

            foreach (var item in this.internalLoops)
            {
                list.AddRange(item.GetPrimitives());
            }

            foreach (var geometry in this.attachedItems)
            {
                // Compound attached items are expanded into their primitives so that callers
                // receive only single entities.
                if (geometry is ClosedLoop)
                {
                    ClosedLoop item = geometry as ClosedLoop;

                    list.AddRange(item.GetPrimitives());
                }
                else if (geometry is OpenPath)
                {
                    OpenPath item = geometry as OpenPath;

                    list.AddRange(item.GetShapes());
                }
                else
                {
                    list.Add(geometry);
                }
            }

            return list;
        }

        // Function to signal that a Property has changed
        private void OnPropertyChanged(string propertyName = "")
        {
            if (this.propertyChanged != null)
            {
                // Raised asynchronously on the UI context, so handlers run later on the UI thread,
                // not inside the setter; the delegate is read again when the post runs.
                ImportController.UiContext.Post(state => { PropertyChangedEventHandler handler = this.propertyChanged; if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); } }, null);
            }
        }
    }
}
