/*
 * Builds a transfer definition for an open ArcMap document. The constructor reads the
 * TransferDefinition XML and registers the workspace behind each of the document's datasets as an
 * ArcGIS database. It then adds the non-ArcGIS databases listed in the XML and returns the
 * collected load failures as one text. CaptureSymbologyAndZOrder later walks the first map's
 * layers, including those nested in group layers, to order tables and copy single-symbol renderer
 * colours and widths into role settings. The document kept by the constructor is shared by that
 * method and by Name, so it must stay open while this object is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using GARRALIA.DataInterchange.ArcGIS;

namespace GARRALIA.DataInterchange
{
    public class ExtensionTransferDef : GenericTransferDef
    {
        /// <summary>
        /// Document this definition was built from; read again for its first map's layers when
        /// capturing symbology and for its title in Name.
        /// </summary>
        protected ESRI.ArcGIS.ArcMapUI.IMxDocument _mxDocument;

        protected ESRI.ArcGIS.Geodatabase.ISpatialFilter _spatialFilter;


        /// <summary>
        /// Drops the extension from the document title and passes the rest through
        /// GetCPAllowedName; for example, a title 'Roads.mxd' gives the converted form of 'Roads'.
        /// </summary>
        public static string ProjectNameFromMxd(ESRI.ArcGIS.Framework.IDocument document)
        {
            return CustomConversions.GetCPAllowedName(Path.GetFileNameWithoutExtension(document.Title));
        }

        public bool EditSessionInProgress
        {
            get
            {
                // Returns true at the first ArcGIS database whose workspace reports an edit; a
                // database whose check throws counts as not being edited, and the scan goes on to
                // the next one.
                foreach (Base.Database database in Databases)
                    try
                    {
                        if (database is ArcGIS.ArcDatabase && ((ArcGIS.ArcDatabase) database).WorkspaceIsBeingEdited)
                            return true;
                    }
                    catch
                    {
                    }
                return false;
            }
        }


        /// <summary>
        /// Loads transfer definition from an XML file.
        /// </summary>
        /// <param name="mxDocument">The arcMap document</param>
        /// <param name="ctdfFile">The XML ctdf file</param>
        /// <param name="updateConectionString"></param>
        /// <param name="loadErrors"> A list of database connections that couldn't be established.</param>
        internal ExtensionTransferDef(ESRI.ArcGIS.ArcMapUI.IMxDocument mxDocument, XmlDocument ctdfFile,
            Base.UpdateConnectionStringEventHandler updateConectionString, out string loadErrors)
        {
            // Each LoadError raised during construction appends its source and error text here,
            // and the total is handed back through loadErrors at the end.
            string loadErrorsLocal = "";

            LoadError +=
                (source, error) => loadErrorsLocal += "An error occured loading '" + source + "'.\r\n" + error + "\r\n\r\n";

            _mxDocument = mxDocument;

            XmlElement transferDefinition = null;

            // A null file or a missing TransferDefinition root leaves transferDefinition null; the
            // document's own workspaces are still added, with settings built from the live
            // workspaces.
            if (ctdfFile != null) transferDefinition = (XmlElement) ctdfFile.SelectSingleNode("TransferDefinition");

            if (transferDefinition != null) Load(transferDefinition);

            // Get the datasets in the arcDocument.Datasets
            var documentDatasets = ((IDocumentDatasets) mxDocument).Datasets;

            XmlNodeList databases = null;
            // The saved Database elements are passed on so that a document workspace can pick up
            // its stored settings by matching name.
            if (transferDefinition != null) databases = transferDefinition.SelectNodes("Database");

            // Cycle through the document datasets adding each workspace to the list of databaes.
            LoadAllWorkspacesAsDatabases(documentDatasets, databases, updateConectionString);

            #region Foreign/XML datasources

            // Only entries whose Architecture is not ArcGIS are added here; ArcGIS entries serve
            // only as settings for workspaces present in the document, so one that matches no
            // document workspace is not added.
            if (databases != null)
                foreach (XmlNode database in databases)
                    if (database is XmlElement && database.Attributes["Architecture"].Value !=
                        DatabaseClass.ArcGIS.ToString())
                    {
                        AddDatabase((XmlElement) database, updateConectionString);
                    }

            #endregion

            // Runs the definition load a second time, now that both the document's workspaces and
            // the XML-only databases are registered.
            Load(transferDefinition);
            var arcDocument = (ESRI.ArcGIS.Framework.IDocument) mxDocument;

            _projectName = ProjectNameFromMxd(arcDocument);

            // Releases the COM dataset enumerator at once instead of leaving it to garbage
            // collection.
            if (documentDatasets != null) Marshal.FinalReleaseComObject(documentDatasets);

            loadErrors = loadErrorsLocal;
        }

        /// <summary>
        /// Adds the workspace behind each of the document's datasets once, as an ArcGIS database
        /// named after the workspace, with its saved settings when the definition has them. A
        /// workspace that cannot be added is reported through LoadError; the rest still load.
        /// </summary>
        private void LoadAllWorkspacesAsDatabases(IEnumDataset documentDatasets, XmlNodeList databases,
            Base.UpdateConnectionStringEventHandler updateConectionString)
        {
            if (documentDatasets == null) return;
            // Puts the enumerator back at its first dataset before Next is called.
            documentDatasets.Reset();
            IDataset dataset;
            while ((dataset = documentDatasets.Next()) != null)
            {
                // Starts as the dataset's name, so a failure before the workspace name is known is
                // reported against the dataset.
                string name = dataset.Name;
                try
                {
                    IWorkspace workspace = dataset.Workspace;
                    name = ArcDatabase.DatabaseNameFromWorkspace(workspace);
                    // Several datasets can share one workspace; only the first of them adds the
                    // database.
                    if (Databases.Contains(name)) continue;

                    XmlElement settings = null;
                    // The loop does not stop at a match, so when the XML has several elements with
                    // the same name, the last one wins.
                    if (databases != null)
                        foreach (XmlNode database in databases)
                            if (database is XmlElement && ((XmlElement) database).GetAttribute("Name") == name)
                                settings = (XmlElement) database;
                    if (settings == null)
                    {
                        // With no saved settings, a Database element is built from the live
                        // workspace: its factory's class ID gives the provider, and its connection
                        // properties give the connection string.
                        settings = new XmlDocument().CreateElement("Database");
                        settings.SetAttribute("Name", name);
                        settings.SetAttribute("Architecture", DatabaseClass.ArcGIS.ToString());
                        settings.SetAttribute("Provider", ArcDatabase.TypeFromClassID(new Guid((string) workspace.WorkspaceFactory.GetClassID().Value)).ToString());
                        settings.SetAttribute("ConnectionString", ArcDatabase.PropertySetToConnectionString(workspace.ConnectionProperties));
                    }
                    AddDatabase(settings, updateConectionString);
                }
                catch (Exception e)
                {
                    RaiseLoadError(name, GARRALIA.Util.ExceptionFormatter.Format(e));
                }
            }
        }

        public override string[] Architectures
        {
            get
            {
                var allArchitectures = new List<string>();

                allArchitectures.AddRange(Enum.GetNames(typeof (DatabaseClass)));

                // DotNetProvider and Unknown are listed in the enum but are not offered as
                // architectures by this extension.
                allArchitectures.Remove(DatabaseClass.DotNetProvider.ToString());

                allArchitectures.Remove(DatabaseClass.Unknown.ToString());

                return allArchitectures.ToArray();
            }
        }

        public override XmlElement Save(XmlDocument document, bool pruneCtdf)
        {
            var save = base.Save(document, pruneCtdf);
            // Stores the ArcGIS license level that is checked out at save time in addition to the
            // base output.
            save.SetAttribute("LicenseLevel", ArcGisLicenseManager.CheckedOutLicenseLevel.ToString());

            return save;
        }


        #region a member that save symbology and zorder in table Format

        /// <summary>
        /// Reads only the document's first map, passing null as the layer filter. Any failure, such
        /// as a document with no map, is swallowed and leaves roles and z-order as far as they got;
        /// the layer enumerator is released either way.
        /// </summary>
        public void CaptureSymbologyAndZOrder(Role[] roles)
        {
            ESRI.ArcGIS.Carto.IEnumLayer enumLayer = null;

            try
            {
                enumLayer = _mxDocument.Maps[0].get_Layers(null, true);

                CaptureSymbologyAndZOrder(roles, GetDatasetLayers(enumLayer));
            }
            catch
            {
            }
            finally
            {
                if (enumLayer != null) Marshal.FinalReleaseComObject(enumLayer);
            }
        }


        /// <summary>
        /// Puts the layers' tables into the z-order in the layers' order and copies each simple
        /// renderer's symbol colours and widths into the given roles' settings for its table.
        /// Layers whose table is not in this definition are skipped.
        /// </summary>
        private void CaptureSymbologyAndZOrder(Role[] roles, IEnumerable<ESRI.ArcGIS.Carto.ILayer> layers)
        {
            // Counts only tables already in ZOrder, in layer order. For example, layers A (in
            // ZOrder), B (not) and C (in ZOrder) give A position 0 and C position 1.
            int zIndex = 0;
            foreach (ESRI.ArcGIS.Carto.ILayer layer in layers)
            {
                // The cast holds because GetDatasetLayers returns only layers that are datasets.
                var dataset = (IDataset) layer;
                string databaseName = ArcDatabase.DatabaseNameFromWorkspace(dataset.Workspace);
                string tableName = ArcDatabase.RelatedTable.GetTableNameFromDataset(dataset);
                // Layers whose database or table is not registered in this definition are skipped
                // entirely.
                if (!Databases.Contains(databaseName) || !Databases[databaseName].Tables.Contains(tableName)) continue;

                ITable table = Databases[databaseName].Tables[tableName];
                if (ZOrder.Contains(table)) SetZPosition(table, zIndex++);

                // Only feature layers with a single-symbol renderer have their symbol copied;
                // other layers still take part in the z-order above.
                var renderer = layer is IGeoFeatureLayer ? ((IGeoFeatureLayer) layer).Renderer as ISimpleRenderer : null;
                if (renderer == null) continue;

                SymbolProperties symbolProperties = GetSymbolProperties(renderer.Symbol);
                foreach (Role role in roles)
                {
                    // Roles that do not include this table are left unchanged.
                    if (!role.Contains(table)) continue;
                    role[table].DisplayColor = symbolProperties.DisplayColor;
                    role[table].DisplayWidth = symbolProperties.DisplayWidth;
                    role[table].Filled = symbolProperties.Filled;
                    role[table].FillColor = symbolProperties.FillColor;
                }
            }
        }

        /// <summary>
        /// Flattens the layer enumerator into a list in enumeration order. A dataset layer is kept,
        /// and a group layer's children follow it depth first; a layer that is both is kept and
        /// then expanded.
        /// </summary>
        private IEnumerable<ESRI.ArcGIS.Carto.ILayer> GetDatasetLayers(
            ESRI.ArcGIS.Carto.IEnumLayer layers)
        {
            var layerList = new List<ESRI.ArcGIS.Carto.ILayer>();

            ESRI.ArcGIS.Carto.ILayer nextLayer;

            while ((nextLayer = layers.Next()) != null)
            {
                if (nextLayer is ESRI.ArcGIS.Geodatabase.IDataset)
                {
                    layerList.Add(nextLayer);
                }
                if (nextLayer is ESRI.ArcGIS.Carto.ICompositeLayer)
                {
                    layerList.AddRange(GetDatasetLayers((ESRI.ArcGIS.Carto.ICompositeLayer) nextLayer));
                }
            }

            return layerList;
        }


        /// <summary>
        /// Same walk for a group layer's children, read by index from 0 to Count - 1 and descending
        /// into nested groups.
        /// </summary>
        private IEnumerable<ESRI.ArcGIS.Carto.ILayer> GetDatasetLayers(
            ESRI.ArcGIS.Carto.ICompositeLayer compositeLayer)
        {
            var layerList = new List<ESRI.ArcGIS.Carto.ILayer>();

            for (int index = 0; index < compositeLayer.Count; index++)
            {
                ESRI.ArcGIS.Carto.ILayer layer = compositeLayer.get_Layer(index);

                if (layer is ESRI.ArcGIS.Geodatabase.IDataset)
                {
                    layerList.Add(layer);
                }
                if (layer is ESRI.ArcGIS.Carto.ICompositeLayer)
                {
                    layerList.AddRange(GetDatasetLayers((ESRI.ArcGIS.Carto.ICompositeLayer) layer));
                }
            }

            return layerList;
        }

        #endregion capture symbologies

        /// <summary>
        /// Keeps the extension of the title's file name, unlike ProjectNameFromMxd, which drops it.
        /// </summary>
        public override string Name
        {
            get
            {
                var arcDocument = (ESRI.ArcGIS.Framework.IDocument) _mxDocument;
                return Path.GetFileName(arcDocument.Title);
            }
        }

        #region Symbology management functions

        /// <summary>
        /// Values read from one symbol; any field a branch does not set keeps its default, that is
        /// Color.Empty, false, 0 or null.
        /// </summary>
        private class SymbolProperties
        {
            public Color DisplayColor;
            public Color FillColor;

            public bool Filled;
            public short DisplayWidth;

            public string FontName;
            public double FontSize;
            public int CharacterIndex;
        }

        /// <summary>
        /// Picks a branch by the symbol's class. A line fill symbol or an unmatched type returns
        /// all defaults. Line and marker widths are halved plus one and then truncated: a line
        /// width of 3 gives (short)(1.5 + 1) = 2.
        /// </summary>
        private static SymbolProperties GetSymbolProperties(ISymbol symbol)
        {
            var symbolProperties = new SymbolProperties();

            if (symbol is LineFillSymbol)
            {
            }
            else if (symbol is SimpleFillSymbol)
            {
                var simpleFillSymbol = (ISimpleFillSymbol) symbol;

                var color = simpleFillSymbol.Color;

                // Reads the symbol's RGB value as an OLE colour.
                symbolProperties.FillColor = ColorTranslator.FromOle(color.RGB);

                // Counts as filled only for the solid style with a non-null colour; a hollow or
                // null-coloured fill leaves Filled false.
                symbolProperties.Filled = simpleFillSymbol.Style == esriSimpleFillStyle.esriSFSSolid && !color.NullColor;

                var lineSymbol = simpleFillSymbol.Outline;
                color = lineSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);
                // The outline width is used unhalved, only truncated: 1.5 gives 1.
                symbolProperties.DisplayWidth = (short) lineSymbol.Width;
            }
            else if (symbol is SimpleLineSymbol)
            {
                var simpleLineSymbol = (ISimpleLineSymbol) symbol;

                var color = simpleLineSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);
                symbolProperties.DisplayWidth = (short) (simpleLineSymbol.Width/2 + 1);
            }
            else if (symbol is SimpleMarkerSymbol)
            {
                var simpleMarkerSymbol = (ISimpleMarkerSymbol) symbol;

                var color = simpleMarkerSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);

                symbolProperties.DisplayWidth = (short) (simpleMarkerSymbol.Size/2 + 1);
            }
            else if (symbol is MultiLayerFillSymbol)
            {
                var multiFillSymbol = (IMultiLayerFillSymbol) symbol;

                var color = multiFillSymbol.Color;

                symbolProperties.FillColor = ColorTranslator.FromOle(color.RGB);
                symbolProperties.Filled = !color.NullColor;

                var lineSymbol = multiFillSymbol.Outline;
                color = lineSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);
                symbolProperties.DisplayWidth = (short) lineSymbol.Width;
            }
            else if (symbol is MultiLayerLineSymbol)
            {
                var multiLineSymbol = (IMultiLayerLineSymbol) symbol;

                var color = multiLineSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);
                symbolProperties.DisplayWidth = (short) (multiLineSymbol.Width/2 + 1);
            }
            else if (symbol is MultiLayerMarkerSymbol)
            {
                var multiMarkerSymbol = (IMultiLayerMarkerSymbol) symbol;

                try
                {
                    // Tries the first layer as a character marker. If there is no layer, or it is
                    // another marker type, the cast throws, and the method falls back to the
                    // multi-layer symbol's own colour and size below.
                    var markerSymbol = multiMarkerSymbol.get_Layer(0);

                    var characterMarkerSymbol = (ICharacterMarkerSymbol) markerSymbol;

                    return GetSymbolProperties((ISymbol) characterMarkerSymbol);
                }
                catch
                {
                }

                var color = multiMarkerSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);

                // Uses a quarter of the size plus one: a size of 8 gives 3.
                symbolProperties.DisplayWidth = (short) (multiMarkerSymbol.Size/4 + 1);
            }
            else if (symbol is CharacterMarkerSymbol)
            {
                var cmSymbol = (ICharacterMarkerSymbol) symbol;

                var color = cmSymbol.Color;

                symbolProperties.DisplayColor = ColorTranslator.FromOle(color.RGB);

                // Character markers carry font details but leave DisplayWidth at 0.
                symbolProperties.FontSize = cmSymbol.Size;
                symbolProperties.CharacterIndex = cmSymbol.CharacterIndex;

                symbolProperties.FontName = cmSymbol.Font.Name;

                var newFont = new Font(symbolProperties.FontName, 12);
            }

            return symbolProperties;
        }

        #endregion

    }
}
