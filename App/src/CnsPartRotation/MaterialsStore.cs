using System.IO;
using System.Xml;

namespace CnsPartRotation
{
    /// <summary>
    /// Used to work with the MaterialsModel, providing some static methods for using it and other methods to assist in Loading it up with fixed values.
    /// Simply allows for easy access for all components to the static Model.
    /// </summary>
    static class MaterialsStore
    {
        /// <summary>
        /// Created on first access through MaterialsModel, so every caller shares this one
        /// instance.
        /// </summary>
        private static AtlasManaged.MaterialsModel m_MaterialsModel = null;
        /// <summary>
        /// An empty string means no file location is known, and ReloadModel then leaves the model
        /// empty.
        /// </summary>
        private static string m_CurrentModelLocation = "";

        /// <summary>
        /// Clears the model and reloads it from the current model location, if any.
        /// </summary>
        static public void ReloadModel()
        {
            // The model is cleared before the guard, so a reload with no known location still
            // empties it.
            MaterialsModel.ClearAll();
	        if( m_CurrentModelLocation != "" ) 
	        { 
		        LoadModel( m_CurrentModelLocation );
	        }
	        // Runs after LoadModel so the freshly loaded records are not reported as unsaved
	        // edits.
	        MaterialsModel.ClearChanged();
        }

        /// <summary>
        /// Add some default model values that are not otherwise loaded from a materials file.
        /// </summary>
        static public void SeedDefaultMaterials()
        {
            // Material model thicknesses
            AtlasManaged.MaterialThickness SteelMaterialThickness2 = new AtlasManaged.MaterialThickness( "Mild Steel", "2", 0.0, 5.0, 0.0);
            // Mild Steel 5 gets a spacing of 2.0 while every other seeded thickness keeps the
            // usual 5.0.
            AtlasManaged.MaterialThickness SteelMaterialThickness5 = new AtlasManaged.MaterialThickness( "Mild Steel", "5", 0.0, 2.0, 0.0);
            AtlasManaged.MaterialThickness SteelMaterialThickness8 = new AtlasManaged.MaterialThickness( "Mild Steel", "8", 0.0, 5.0, 0.0);
            AtlasManaged.MaterialThickness SteelMaterialThickness10 = new AtlasManaged.MaterialThickness( "Mild Steel", "10", 0.0, 5.0, 0.0);
            AtlasManaged.MaterialThickness AlMaterialThickness2 = new AtlasManaged.MaterialThickness( "Aluminium", "2", 0.0, 5.0, 0.0);
            AtlasManaged.MaterialThickness AlMaterialThickness5 = new AtlasManaged.MaterialThickness( "Aluminium", "5", 0.0, 5.0, 0.0);
            AtlasManaged.MaterialThickness AlMaterialThickness10 = new AtlasManaged.MaterialThickness( "Aluminium", "10", 0.0, 5.0, 0.0);

            // Thicknesses are added before the sheet sizes and processes that hold references to
            // them.
            MaterialsModel.AddMaterialThickness( SteelMaterialThickness2 );
            MaterialsModel.AddMaterialThickness( SteelMaterialThickness5 );
            MaterialsModel.AddMaterialThickness( SteelMaterialThickness8 );
            MaterialsModel.AddMaterialThickness( SteelMaterialThickness10 );
            MaterialsModel.AddMaterialThickness( AlMaterialThickness2 );
            MaterialsModel.AddMaterialThickness( AlMaterialThickness5 );
            MaterialsModel.AddMaterialThickness( AlMaterialThickness10 );


            // The -1.0 values are passed through unchanged; their meaning lies with SheetSize.
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 1500, 1000, SteelMaterialThickness2, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 2000, 1500, SteelMaterialThickness2, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 3000, 1500, SteelMaterialThickness5, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            // Only the 4000 x 2000 steel sheets and the 2000 x 1500 aluminium 5 sheet pass true
            // here.
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 4000, 2000, SteelMaterialThickness5, true, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 3000, 1500, SteelMaterialThickness8, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 4000, 2000, SteelMaterialThickness8, true, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 1500, 1000, SteelMaterialThickness10, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 2000, 1500, SteelMaterialThickness10, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 1500, 1000, AlMaterialThickness2, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 2000, 1500, AlMaterialThickness5, true, -1.0, -1.0, -1.0, -1.0, -1.0 ) );
            MaterialsModel.AddSheetSize( new AtlasManaged.SheetSize( 1000, 750, AlMaterialThickness10, false, -1.0, -1.0, -1.0, -1.0, -1.0 ) );


            // Each steel thickness gets a Plasma and a Laser process; aluminium below gets Laser
            // only.
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness2, "Plasma", 2.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness2, "Laser", 1.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness5, "Plasma", 5.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness5, "Laser", 3.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness8, "Plasma", 8.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness8, "Laser", 5.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness10, "Plasma", 10.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(SteelMaterialThickness10, "Laser", 9.0, 0.0, 0.0, 0.0, 0.0));

            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(AlMaterialThickness2, "Laser", 1.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(AlMaterialThickness5, "Laser", 4.0, 0.0, 0.0, 0.0, 0.0));
            MaterialsModel.AddCuttingProcess(new AtlasManaged.CuttingProcess(AlMaterialThickness10, "Laser", 8.0, 0.0, 0.0, 0.0, 0.0));

            // Seeded defaults count as the baseline, so they are not reported as unsaved changes.
            MaterialsModel.ClearChanged();
        }

        /// <summary>
        /// Save the Materials Model data to the given materials XML location.
        /// </summary>
        /// <param name="materialsXmlLocation">The location of the XML file for the Data Sets.</param>
        static public void SaveModel( string materialsXmlLocation )
        {
	        // The location is recorded before saving, so it stays current even if Save throws.
	        m_CurrentModelLocation = materialsXmlLocation;
	        // A later ReloadModel reads back from this same path.
	        MaterialsModel.ToXml().Save( m_CurrentModelLocation );
        }


        /// <summary>
        /// Clear the Materials Model and import the records from the given location, using the updated material ids.
        /// </summary>
        /// <param name="materialsXmlLocation">The location of the file to import.</param>
        static public void ApplyOverrides(string materialsXmlLocation, System.Collections.Generic.Dictionary<string, string> updatedMaterialIdDict)
        {
            // The import starts from an empty model, so any records not in the imported file are
            // lost.
            MaterialsModel.ClearAll();
            // The location is not stored here, so a later ReloadModel still uses the previous
            // file.
            MaterialsModel.ImportCsv(materialsXmlLocation, updatedMaterialIdDict);
        }


        /// <summary>
        /// Load the Materials Model data from the given materials XML location.
        /// </summary>
        /// <param name="materialsXmlLocation">The location of the XML file for the Data Sets. Use "" for none available.</param>
        static public void LoadModel(string materialsXmlLocation)
        {
            // The path is recorded even when no file exists there, so a later reload tries it
            // again.
            m_CurrentModelLocation = materialsXmlLocation;

	        // Only perform this operation when materials exist at the given path.
	        if(System.IO.File.Exists(materialsXmlLocation))
	        {
		        System.Xml.XmlDocument materialsXml = new System.Xml.XmlDocument();
		        // Whitespace is kept so the text handed to LoadXml matches the file's content.
		        materialsXml.PreserveWhitespace = true;
		        materialsXml.Load( materialsXmlLocation );

		        
		        // Load Document from string
                using(System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(materialsXml.OuterXml)))
                {
                    // With no resolver, external entities and DTDs named in the file are not
                    // fetched.
                    reader.XmlResolver = null;
                    MaterialsModel.LoadXml(reader);
                }
	        }
        }


        /// <summary>
        /// A static reference to the MaterialsModel stored for the static class.
        /// </summary>
        static public AtlasManaged.MaterialsModel MaterialsModel
        {
            get
            {
                if( m_MaterialsModel == null )
                {
                    m_MaterialsModel = new AtlasManaged.MaterialsModel();
                }
                return m_MaterialsModel;
            }
        }

        /// <summary>
        /// The path to the current model.
        /// </summary>
        static public string CurrentModelLocation
        {
            get { return m_CurrentModelLocation; }
        }

    }

}
