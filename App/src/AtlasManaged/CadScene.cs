/*
 * Holds the geometry of one viewable scene in four groups: plain shapes, named layers that can be
 * shown or hidden, decoration drawn underneath, and decoration drawn on top. Adding a shape or a
 * layer entry widens a running bounding box, and the Recalculate methods rebuild that box from
 * scratch after visibility or content changes. Selection works by toggling the Filled flag on
 * plain shapes, by hit test, by X range, or through a map from part instance ids to nest outlines
 * built by AddLayeredGeometry, and these paths raise the scene's events so listeners can react.
 * GetAllGeometry fixes the drawing order, and the XML writers serialise the plain shape list,
 * expanding sheets into their outline and parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Runtime.Serialization;
using System.Text;
using System.Drawing;
using ColourScheme;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace AtlasManaged
{
	/// <summary>
	/// Viewable cad scene - interacts with and holds geometry
	/// </summary>
	[Serializable()]
    public sealed class CadScene
	{
        /// <summary>
        /// Raised by the selection methods after a selection is made or changed; FillAll and
        /// UnfillAll do not raise it.
        /// </summary>
        public event OnCadSceneSelectRange OnCadSceneSelectRange;
        /// <summary>
        /// Receives the geometry that was hit; SelectInstance(-1) and FillInstances on an empty set
        /// pass null.
        /// </summary>
        public event OnShapeClicked CadSceneShapeClicked;
        /// <summary>
        /// Plain shapes, the only group that the hit test, range selection, instance map and XML
        /// writers work on.
        /// </summary>
        private List<ManagedGeometry> _nonLayerGeometry = new List<ManagedGeometry>();
        /// <summary>
        /// Keyed by layer name; AddLayer and AddToLayer ignore a second add of a name that already
        /// exists.
        /// </summary>
        private Dictionary<String, Layer> _layerGeometry = new Dictionary<String, Layer>();
        private List<ManagedGeometry> _extraDecoration = new List<ManagedGeometry>();
        private List<ManagedGeometry> _extraTopMostDecoration = new List<ManagedGeometry>();
        /// <summary>
        /// Bounds start inverted at plus and minus 9999999999 so the first shape added replaces all
        /// four values; an empty scene keeps its minimum above its maximum.
        /// </summary>
        double _xMax = -9999999999.0;
        double _yMax = -9999999999.0;
        double _xMin = 9999999999.0;
        double _yMin = 9999999999.0;
        /// <summary>
        /// Maps a part instance id to the nest outline that AddLayeredGeometry also put into the
        /// plain shape list, so toggling Filled here changes what is drawn and selected.
        /// </summary>
        private Dictionary<int, ManagedGeometry> instanceIdMap = new Dictionary<int, ManagedGeometry>();
        public CadScene() { }
        /// <summary>
        /// The instance map is rebuilt to point at the copied outlines, so SelectInstance and
        /// FillInstances on the copy toggle the copy's own shapes.
        /// </summary>
        public CadScene(CadScene scene)
        {
            // Deep clone -
            foreach (ManagedGeometry geom in scene._nonLayerGeometry)
            {
                _nonLayerGeometry.Add(geom.Clone());
            }
            foreach (Layer lay in scene._layerGeometry.Values)
            {
                _layerGeometry.Add(lay.LayerName, new Layer(lay));
            }
            foreach (ManagedGeometry geom in scene._extraDecoration)
            {
                _extraDecoration.Add(geom.Clone());
            }
            foreach (ManagedGeometry geom in scene._extraTopMostDecoration)
            {
                _extraTopMostDecoration.Add(geom.Clone());
            }
            _xMax = scene._xMax;
            _yMax = scene._yMax;
            _xMin = scene._xMin;
            _yMin = scene._yMin;
            // Each instance entry is pointed at the clone in the same list position; an entry
            // whose geometry is not found in the source list is left out of the copy.
            foreach (KeyValuePair<int, ManagedGeometry> pair in scene.instanceIdMap)
            {
                int index = scene._nonLayerGeometry.IndexOf(pair.Value);
                if (index >= 0) instanceIdMap.Add(pair.Key, _nonLayerGeometry[index]);
            }
        }
		/// <summary>
		/// The foreach casts each ArrayList element to ManagedGeometry, so an element of any other
		/// type throws InvalidCastException.
		/// </summary>
		public CadScene(ArrayList shapes)
		{
            foreach (ManagedGeometry geom in shapes)
            {
                AddShape(geom);
            }
        }
        public CadScene(ManagedGeometry geom)
        {
            this.AddShape(geom);
        }
        public CadScene(List<ManagedGeometry> geometry)
        {
            foreach (ManagedGeometry geom in geometry)
            {
                this.AddShape(geom);
            }
        }
        /// <summary>
        /// Add a blank layer with the given name
        /// </summary>
        /// <param name="name"></param>
        public void AddLayer(String name)
        {
            // A name that is already present keeps its existing layer and geometry.
            if (!_layerGeometry.ContainsKey(name))
            {
                _layerGeometry.Add(name, new Layer(name, true));
            }
        }
        /// <summary>
        /// Remove a layer by name
        /// </summary>
        /// <param name="name"></param>
        public void RemoveLayer(String name)
        {
            if (_layerGeometry.ContainsKey(name))
            {
                _layerGeometry.Remove(name);
            }
        }
        /// <summary>
        /// Set layer visibility by name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="visible"></param>
        public void SetLayerVisible(String name, bool visible)
        {
            if (_layerGeometry.ContainsKey(name))
            {
                _layerGeometry[name].Visible = visible;
                // Bounds are rebuilt from everything GetAllGeometry returns, decorations included,
                // so hiding a layer can shrink the scene extents.
                RecalculateAllBounds();
            }
        }
        /// <summary>
        /// Is the named layer visible?
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsLayerVisible(String name)
        {
            if (_layerGeometry.ContainsKey(name))
            {
                return _layerGeometry[name].Visible;
            }
            // An unknown name reports the layer as not visible.
            return false;
        }
		
		/// <summary>
		/// Add a geometric entity to the containing scene. 
		/// </summary>
		/// <param name="layerName"></param>
        /// <param name="managedGeometry"></param>
        /// <param name="createLayerIfAbsent"></param>
        public bool AddToLayer(String layerName, ManagedGeometry managedGeometry, bool createLayerIfAbsent)
		{
            // When the layer is missing and may not be created, the call returns false without
            // touching the bounds or any layer.
            if (!_layerGeometry.ContainsKey(layerName))
            {
                if (createLayerIfAbsent)
                {
                    _layerGeometry.Add(layerName, new Layer(layerName, true));
                }
                else
                {
                    return false;
                }
            }
            // Bounds grow even when the target layer is hidden; they only shrink when one of the
            // recalculate methods runs.
            if (managedGeometry.MaxX > _xMax) { _xMax = managedGeometry.MaxX; }
            if (managedGeometry.MaxY > _yMax) { _yMax = managedGeometry.MaxY; }
            if (managedGeometry.MinX < _xMin) { _xMin = managedGeometry.MinX; }
            if (managedGeometry.MinY < _yMin) { _yMin = managedGeometry.MinY; }
			_layerGeometry[layerName].Geometries.Add(managedGeometry);
            return true;
        }
        /// <summary>
        /// Registers a placed part: its nest outline becomes a plain, selectable shape recorded
        /// under its instance id, and its layer geometry goes into the scene layers of the same
        /// names. When the id is already mapped the first outline stays mapped, but the new outline
        /// is still added as a shape. Layer entries whose layer is missing are dropped silently
        /// when createLayerIfAbsent is false, because AddToLayer's result is ignored.
        /// </summary>
        public void AddLayeredGeometry(LayeredGeometry layeredGeometry, bool createLayerIfAbsent)
        {
            //Add to the id map
            if (!instanceIdMap.ContainsKey(layeredGeometry.PartInstanceID))
            {
                instanceIdMap.Add(layeredGeometry.PartInstanceID, layeredGeometry.NestGeometry);
            }

            //Add to the non layered geometry
            this.AddShape(layeredGeometry.NestGeometry);
            foreach (Layer lay in layeredGeometry.Layers)
            {
                foreach (ManagedGeometry geom in lay.Geometries)
                {
                    this.AddToLayer(lay.LayerName, geom, createLayerIfAbsent);
                }
            }
        }
        /// <summary>
        /// Adds the sheet outline and every part through AddLayeredGeometry, then, when asked, a
        /// quantity label placed just below the sheet's lower left corner.
        /// </summary>
        public void AddLayeredSheet(LayeredSheet sheet, bool createLayerIfAbsent, bool extraLabelling = false, double specialFontHeight = -1)
        {
            AddShape(sheet.Sheet);
            foreach (LayeredGeometry lg in sheet.Parts)
            {
                this.AddLayeredGeometry(lg, createLayerIfAbsent);
            }
            if (extraLabelling)
            {
                // The label reads "x" followed by the nest quantity, for example "x3".
                String text = "x" + sheet.NestQuantity.ToString();

                // special High dpi normalised font height
                double fontHeight = specialFontHeight;
                // Example: with no override and a sheet 400 units high, fontHeight is 100 and the
                // label's Y is MinY - 110, just under the sheet.
                if (fontHeight <= 0) fontHeight = sheet.Sheet.Height / 4;

                double xpos = sheet.Sheet.MinX;
                double ypos = sheet.Sheet.MinY - fontHeight * 1.1;
                ManagedText label = new ManagedText(text, System.Drawing.FontFamily.GenericSansSerif, fontHeight, 1, xpos, ypos, 0.0, false);
                label.DrawLine = false;
                // The label colour follows the background setting: black on a white background,
                // opaque white otherwise.
                if (Settings.Colours.WhiteBackground)
                {
                    label.Colour = label.LineColour = System.Drawing.Color.Black;
                }
                else
                {
                    label.Colour = label.LineColour = System.Drawing.Color.FromArgb(255,255,255,255);
                }
                this.AddShape(label);

                // This line is added as a plain shape with a fully transparent colour, so it draws
                // nothing visible, but its end points at the label position and at Y equal to
                // fontHeight take part in the bounds tracking.
                ManagedLine mannie = new ManagedLine(xpos, ypos, xpos, fontHeight);
                mannie.LineColour = System.Drawing.Color.FromArgb(0, 0, 0, 0);
                this.AddShape(mannie);
            }
        }
        /// <summary>
        /// Add other/extra managed geometry 
        /// At the moment it has the option to be drawn ontop of the occlusion model.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="topmost"></param>
        public void AddDecoration(ManagedGeometry geometry, bool topmost = false)
        {
            // Decorations do not update the bounds when added and are never selectable; only
            // RecalculateAllBounds and RecalculateBoundsExcludingColour take them into account.
            if (topmost)
            {
                this._extraTopMostDecoration.Add(geometry);
            }
            else
            {
                this._extraDecoration.Add(geometry);
            }
        }
        /// <summary>
        /// Clear this scene, including its layers and instance map.
        /// </summary>
        public void ClearGeometry()
        {
            instanceIdMap.Clear();
            _nonLayerGeometry.Clear();
            _layerGeometry.Clear();
            _extraDecoration.Clear();
        }
        /// <summary>
        /// Returns the named layer
        /// </summary>
        /// <param name="layerName"></param>
        public List<ManagedGeometry> GetLayerGeometry(String layerName)
        {
            // Returns the layer's own list, so shapes added through it skip bounds tracking; an
            // unknown name gives null.
            if (!_layerGeometry.ContainsKey(layerName)) return null;
            return _layerGeometry[layerName].Geometries;
        }
        /// <summary>
        /// Get List of layer names
        /// </summary>
        public List<String> GetLayerNames()
        {
            // Builds a new list of the keys, so callers can change it without affecting the
            // scene's layers.
            List<String> names = new List<String>();
            foreach (String key in _layerGeometry.Keys)
            { names.Add(key); }
            return names;
        }
        /// <summary>
        /// Returns a list of all the visible geometry
        /// </summary>
        /// <returns></returns>
        public List<ManagedGeometry> GetVisibleLayerGeometry()
        {
            List<ManagedGeometry> geom = new List<ManagedGeometry>();
            foreach (String key in _layerGeometry.Keys)
            {
                if (_layerGeometry[key].Visible)
                {
                    geom.AddRange(_layerGeometry[key].Geometries);
                }
            }
            return geom;
        }
        /// <summary>
        /// Return the non-layeredgeometry list
        /// </summary>
        public List<ManagedGeometry> NonLayeredGeometry
        {
            get
            {
                // Returns the scene's own list; shapes added directly to it skip bounds tracking.
                // Shapes returns the same list.
                return this._nonLayerGeometry;
            }
        }
        /// <summary>
        /// Read only list of extra decoration geometry
        /// </summary>
        public List<ManagedGeometry> ExtraDecorationGeometry
        {
            get
            {
                return _extraDecoration;
            }
        }
        /// <summary>
        /// Read only list of extra top most decoration geometry
        /// </summary>
        public List<ManagedGeometry> ExtraTopMostDecorationGeometry
        {
            get
            {
                return _extraTopMostDecoration;
            }
        }
        /// <summary>
        /// Returns all that needs to be drawn
        /// </summary>
        /// <returns></returns>
        public List<ManagedGeometry> GetAllGeometry()
        {
            // This order is the drawing order used by CadView.DrawScene: back decoration first,
            // then plain shapes, visible layers, and top-most decoration last, so each later group
            // paints over the earlier ones.
            List<ManagedGeometry> geom = new List<ManagedGeometry>();
            geom.AddRange(_extraDecoration);
            geom.AddRange(_nonLayerGeometry);
            geom.AddRange(GetVisibleLayerGeometry());
            geom.AddRange(_extraTopMostDecoration);
            return geom;
        }
        /// <summary>
        /// Add a non-layered shape to the object
        /// </summary>
        /// <param name="geom"></param>
        public void AddShape(ManagedGeometry geom)
        {
            // Keep track of min max of the overall scene
            if (geom.MaxX > _xMax) { _xMax = geom.MaxX; }
            if (geom.MaxY > _yMax) { _yMax = geom.MaxY; }
            if (geom.MinX < _xMin) { _xMin = geom.MinX; }
            if (geom.MinY < _yMin) { _yMin = geom.MinY; }
            _nonLayerGeometry.Add(geom);
        }


        /// <summary>
        /// Try to select something in a scene on a mouse down
        /// </summary>
        /// <param name="mousePos"></param>
        /// <param name="doSelection"></param>
        /// <returns>True if a selection was made</returns>
        public bool SelectAtPoint(PointF mousePos, bool doSelection)
        {
            // Shapes are tested in insertion order and the first hit wins, so where shapes overlap
            // the one added earlier is picked. Shapes in the GSSheet colour are skipped, so a
            // click on bare sheet selects nothing.
            foreach (ManagedGeometry geom in _nonLayerGeometry)
            {
                if (geom.PointInside((double)mousePos.X, (double)mousePos.Y) && geom.Colour != ColourScheme.ColourScheme.GSSheet)
                {
                    // clicked shape found
                    if(doSelection) geom.Filled = !geom.Filled;
                    // Tell the program that we've made a selection
                    if (this.OnCadSceneSelectRange != null) this.OnCadSceneSelectRange();
                    // Both events fire on any hit, even when doSelection is false and no Filled
                    // flag changed.
                    if (this.CadSceneShapeClicked != null) this.CadSceneShapeClicked(geom);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fill shapes whose minimum X lies beyond the point, unfill the rest
        /// </summary>
        /// <param name="pos"></param>
        internal void FillShapesLeftOf(PointF pos)
        {
            bool selectionMade = false;
            // A shape is filled only if its left edge lies strictly right of pos.X; for pos.X =
            // 50, a shape spanning 60 to 80 is filled and one spanning 40 to 80 is cleared.
            // Sheet-coloured shapes are left untouched.
            foreach (ManagedGeometry geom in _nonLayerGeometry)
            {
                if (geom.Colour != ColourScheme.ColourScheme.GSSheet)
                {
                    if (geom.MinX > pos.X)
                    {
                        if (!geom.Filled) selectionMade = true;
                        geom.Filled = true;
                    }
                    else
                    {
                        if (geom.Filled) selectionMade = true;
                        geom.Filled = false;
                    }
                }
            }
            // The event is raised only if at least one Filled flag actually changed.
            if (selectionMade)
            {
                if (this.OnCadSceneSelectRange != null) this.OnCadSceneSelectRange();
            }
        }
        /// <summary>
        /// Unfill shapes reaching to or beyond the point
        /// </summary>
        /// <param name="pos"></param>
        internal void UnfillShapesRightOf(PointF pos)
        {
            bool selectionMade = false;
            foreach (ManagedGeometry geom in _nonLayerGeometry)
            {
                if (geom.Colour != ColourScheme.ColourScheme.GSSheet)
                {
                    // A shape is cleared when its right edge is at or past pos.X, and shapes
                    // wholly to the left keep their state: for pos.X = 50, spans 40 to 60 and 50
                    // to 55 are cleared, 10 to 30 is left alone.
                    if (geom.MaxX >= pos.X)
                    {
                        if (geom.Filled) selectionMade = true;
                        geom.Filled = false;
                    }
                }
            }
            if (selectionMade)
            {
                if (this.OnCadSceneSelectRange != null) this.OnCadSceneSelectRange();
            }
        }
        /// <summary>
        /// Select all
        /// </summary>
        public void FillAll()
        {
            // Unlike the other selection methods this includes GSSheet-coloured shapes and raises
            // no event.
            foreach (ManagedGeometry geom in _nonLayerGeometry)
            {
                geom.Filled = true;
            }
        }
        /// <summary>
        /// Select none
        /// </summary>
        public void UnfillAll()
        {
            // Clears every plain shape, sheet-coloured ones included, without raising an event.
            foreach (ManagedGeometry geom in _nonLayerGeometry)
            {
                geom.Filled = false;
            }
        }
        /// <summary>
        /// Scale all geometry in this scene by the percentage passed in.
        /// The percentage is not validated.
        /// </summary>
		public void ScaleGeometry(double scalePercentage)
		{
            // Decorations are not scaled and the stored bounds keep their earlier values until a
            // recalculate method runs.
            foreach (ManagedGeometry geom in _nonLayerGeometry)
            {
                geom.Scale(scalePercentage);
            }
            foreach (Layer layer in this._layerGeometry.Values)
            {
                foreach (ManagedGeometry geom in layer.Geometries)
                {
                    geom.Scale(scalePercentage);
                }
            }
        }

        /// <summary>
        /// Deserialisation constructor: reads MemberCount values named Member0, Member1 and so on,
        /// each as ManagedGeometry, into the plain shape list. They go straight into the list
        /// rather than through AddShape, so the bounds keep their initial inverted values.
        /// </summary>
        public CadScene( System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc)
        {
            for (int i = 0; i < si.MemberCount; i++)
            {
                this.Shapes.Add((ManagedGeometry)si.GetValue("Member" + i.ToString(), System.Type.GetType("AtlasManaged.ManagedGeometry")));
            }
        }

        /// <summary>
        /// The four bound getters return the values last tracked by an add or set by a recalculate
        /// method.
        /// </summary>
        public double xMax{
            get { return this._xMax; }
        }
        public double yMax{
            get { return this._yMax; }
        }
        public double xMin{
            get { return this._xMin; }
        }
        public double yMin{
            get { return this._yMin; }
        }
        /// <summary>
        /// Rebuilds bounds from plain shapes and visible layers only; decorations are ignored,
        /// unlike RecalculateAllBounds.
        /// </summary>
        public void RecalculateVisibleBounds()
        {
            _xMax = -9999999999.0;
            _yMax = -9999999999.0;
            _xMin = 9999999999.0;
            _yMin = 9999999999.0;
            foreach (ManagedGeometry geom in this._nonLayerGeometry)
            {
                if (geom.MaxX > _xMax) { _xMax = geom.MaxX; }
                if (geom.MaxY > _yMax) { _yMax = geom.MaxY; }
                if (geom.MinX < _xMin) { _xMin = geom.MinX; }
                if (geom.MinY < _yMin) { _yMin = geom.MinY; }
            }
            foreach (ManagedGeometry geom in this.GetVisibleLayerGeometry())
            {
                if (geom.MaxX > _xMax) { _xMax = geom.MaxX; }
                if (geom.MaxY > _yMax) { _yMax = geom.MaxY; }
                if (geom.MinX < _xMin) { _xMin = geom.MinX; }
                if (geom.MinY < _yMin) { _yMin = geom.MinY; }
            }
        }


        /// <summary>
        /// Get the list of Shapes
        /// </summary>
        public List<ManagedGeometry> Shapes
        {
            get { return this._nonLayerGeometry; }
        }


        /// <summary>
        /// Save this cad scene out to a file
        /// </summary>
        /// <param name="saveName"></param>
        public void SaveToFile(string saveName)
        {
            // FileMode.Create replaces any existing file; WriteGeometryXml closes the XmlWriter,
            // which flushes it before the stream is disposed.
            using (FileStream stream = new FileStream(saveName, FileMode.Create, FileAccess.Write))
            {
                CadScene.WriteGeometryXml(XmlWriter.Create(stream), this._nonLayerGeometry);
            }
        }
        
        /// <summary>
        /// Write the information in this cad scene to an XMLWriter
        /// </summary>
        /// <param name="xmlWriter"></param>
        public static void WriteGeometryXml(XmlWriter xmlWriter, List<ManagedGeometry> scene)
        {
            // Everything goes into a single Geometry element whose children are named by each
            // shape's GetACDName.
            xmlWriter.WriteStartElement("Geometry");
            foreach (ManagedGeometry geom in scene)
            {
                // A sheet is flattened: its outline and each part become sibling elements, so the
                // grouping into a sheet is not written.
                if (geom is ManagedSheet)
                {
                    ManagedSheet sheet = (ManagedSheet)geom;
                    xmlWriter.WriteStartElement(sheet.Outline.GetACDName());
                    sheet.Outline.WriteXml(xmlWriter, true, System.Globalization.CultureInfo.InvariantCulture);
                    xmlWriter.WriteEndElement();
                    foreach (ManagedGeometry geom2 in sheet.Parts)
                    {
                        xmlWriter.WriteStartElement(geom2.GetACDName());
                        geom2.WriteXml(xmlWriter, true, System.Globalization.CultureInfo.InvariantCulture);
                        xmlWriter.WriteEndElement();
                    }
                }
                else
                {
                    xmlWriter.WriteStartElement(geom.GetACDName());
                    geom.WriteXml(xmlWriter, true, System.Globalization.CultureInfo.InvariantCulture);
                    xmlWriter.WriteEndElement();
                }
            }
            // Closes the writer that was passed in, so callers must not write to it afterwards.
            xmlWriter.Close();
        }

        /// <summary>
        /// Dump the current scene geo as an XML document
        /// </summary>
        /// <returns></returns>
        public static XmlDocument ToXmlDocument(List<ManagedGeometry> scene)
        {
            XmlDocument document = new XmlDocument();
            StringBuilder sb = new StringBuilder();
            // The XML is written into memory first and then parsed into the document.
            CadScene.WriteGeometryXml(XmlWriter.Create(sb), scene);
            document.LoadXml(sb.ToString());
            return document;
        }
        /// <summary>
        /// Unlike RecalculateVisibleBounds, this includes both decoration lists.
        /// </summary>
        private void RecalculateAllBounds()
        {
            _xMax = -9999999999.0;
            _yMax = -9999999999.0;
            _xMin = 9999999999.0;
            _yMin = 9999999999.0;
            foreach (ManagedGeometry geom in GetAllGeometry())
            {
                if (geom.MaxX > _xMax) { _xMax = geom.MaxX; }
                if (geom.MaxY > _yMax) { _yMax = geom.MaxY; }
                if (geom.MinX < _xMin) { _xMin = geom.MinX; }
                if (geom.MinY < _yMin) { _yMin = geom.MinY; }
            }
        }

        /// <summary>
        /// Adds the sheet outline, then one filled underlay rectangle per part, grown by twice
        /// underlayExtra on each side and clipped to the sheet. Example: underlayExtra 3 gives
        /// extra 6, so a part spanning X 2 to 50 on a sheet spanning 0 to 100 gets a rectangle from
        /// max(-4, 0) = 0 to 56. The rectangles are plain shapes added after the sheet, so they
        /// paint over it, and the transparent line colour leaves only their fill visible. The parts
        /// themselves are not added here.
        /// </summary>
        public void AddSheetHighlights(LayeredSheet sheet, System.Drawing.Color underlayColour, double underlayExtra)
        {
            double extra = underlayExtra*2.0;
            AddShape(sheet.Sheet);
            foreach (LayeredGeometry lg in sheet.Parts)
            {
                double xmin = Math.Max(lg.NestGeometry.MinX - extra, sheet.Sheet.MinX);
                double ymin = Math.Max(lg.NestGeometry.MinY - extra, sheet.Sheet.MinY);
                double xmax = Math.Min(lg.NestGeometry.MaxX + extra, sheet.Sheet.MaxX);
                double ymax = Math.Min(lg.NestGeometry.MaxY + extra, sheet.Sheet.MaxY);
                ManagedRectangle underlayRect = new ManagedRectangle(xmin, ymin, xmax-xmin, ymax-ymin);
                underlayRect.Colour = underlayColour;
                underlayRect.LineColour = System.Drawing.Color.Transparent;
                underlayRect.Filled = true;
                AddShape(underlayRect);
            }   
        }

        /// <summary>
        /// Used by CadView.FitToScene to fit the view without the background sheet; it overwrites
        /// the scene's stored bounds, so later reads of xMin and the others also leave out that
        /// colour.
        /// </summary>
        internal void RecalculateBoundsExcludingColour(Color color)
        {
            _xMax = -9999999999.0;
            _yMax = -9999999999.0;
            _xMin = 9999999999.0;
            _yMin = 9999999999.0;
            foreach (ManagedGeometry geom in this.GetAllGeometry())
            {
                if (geom.Colour != color)
                {
                    if (geom.MaxX > _xMax) { _xMax = geom.MaxX; }
                    if (geom.MaxY > _yMax) { _yMax = geom.MaxY; }
                    if (geom.MinX < _xMin) { _xMin = geom.MinX; }
                    if (geom.MinY < _yMin) { _yMin = geom.MinY; }
                }
            }
        }

        /// <summary>
        /// Toggles the Filled flag of the outline mapped to instanceId and, when sendSignal is set,
        /// raises both events. An id of -1 skips the toggle and hands null to CadSceneShapeClicked.
        /// An unmapped id throws KeyNotFoundException from the dictionary lookup, and a
        /// sheet-coloured outline returns before any event is raised.
        /// </summary>
        public void SelectInstance(int instanceId, bool sendSignal)
        {
            ManagedGeometry myManagedGeometry = null;
            if (instanceId != -1)
            {
                myManagedGeometry = instanceIdMap[instanceId];
                if (myManagedGeometry.Colour == ColourScheme.ColourScheme.GSSheet)
                    return;
                myManagedGeometry.Filled = !myManagedGeometry.Filled;
            }
            // Tell the program that we've made a selection
            if (this.OnCadSceneSelectRange != null & sendSignal) this.OnCadSceneSelectRange();
            if (this.CadSceneShapeClicked != null & sendSignal) this.CadSceneShapeClicked(myManagedGeometry);
        }

        /// <summary>
        /// Fills every outline in set without clearing the others, then always raises both events;
        /// the clicked event receives the outline of the last id, or null when set is empty. An
        /// unmapped id throws KeyNotFoundException, leaving the earlier ids already filled.
        /// </summary>
        public void FillInstances(List<int> set)
        {
            ManagedGeometry myManagedGeometry = null;
            foreach (var instanceId in set)
            {
                myManagedGeometry = instanceIdMap[instanceId];
                if (!myManagedGeometry.Filled)
                    myManagedGeometry.Filled = true;
            }
            // Tell the program that we've made a selection
            if (this.OnCadSceneSelectRange != null) this.OnCadSceneSelectRange();
            if (this.CadSceneShapeClicked != null) this.CadSceneShapeClicked(myManagedGeometry);
        }
    }
}
