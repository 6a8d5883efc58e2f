/*
 * Adds an ArcCatalog command that assigns one chosen spatial reference to every selected raster
 * dataset. COM registration places the command in the GxCommands category. OnCreate keeps the hook
 * as the catalog application, and OnClick depends on it to read the current selection. OnClick
 * asks the user for a spatial reference. It then walks the selection, changing each raster whose
 * schema allows it and adding one status line per raster. All status lines are shown together in a
 * single message box at the end.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;

namespace GARRALIA.DataInterchangeUI.ArcGIS.ArcCatalogTools
{
    [Guid("B74F2E57-7C4E-4a85-A694-AC69CBF01F60")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MultiSpatialReferenceChanger : BaseCommand
    {
        #region COM Registration Function(s)

        [ComRegisterFunction()]
        [ComVisible(false)]
        static void RegisterFunction(string sKey)
        {
            // Register the BaseCommand in the GxCommands category.
            GxCommands.Register(sKey);
        }

        [ComUnregisterFunction()]
        [ComVisible(false)]
        static void UnregisterFunction(string sKey)
        {
            // Unregister the BaseCommand from the GxCommands category.
            GxCommands.Unregister(sKey);
        }

        #endregion

        /// <summary>
        /// Set in OnCreate and read by OnClick, so a click before OnCreate would fail on a null
        /// reference.
        /// </summary>
        IGxApplication _application;

        public MultiSpatialReferenceChanger()
        {
            m_name = "Multi-Spatial Reference Changer";
            m_category = "Geo Field Tools";
			m_caption = "Multi-Spatial Reference Changer";
			m_toolTip = "Multi-Spatial Reference Changer";
            m_message = "Multi-Spatial Reference Changer";
        }

        public override void OnCreate(object hook)
        {
            // A hard cast, so a host that is not an IGxApplication throws InvalidCastException
            // here.
            this._application = (IGxApplication)hook;
        }

        public override void OnClick()
        {
            ISpatialReferenceDialog dialog = new SpatialReferenceDialog();
            ISpatialReference sr = dialog.DoModalCreate(false, false, false, 0);
            // A null result ends the command without touching any dataset or showing a message.
            if (sr == null)
            {
                return;
            }
            IGxSelection selection = _application.Selection;
            IEnumGxObject enumObject = selection.SelectedObjects;
            // Rewinds the enumerator so that Next starts from the first selected object.
            enumObject.Reset();
            IGxObject gxObject;

            string strStatus = "";
            while ((gxObject = enumObject.Next()) != null)
            {
                // Only raster datasets are handled; any other selected item is skipped and gets no
                // status line.
                if (gxObject is GxRasterDataset)
                {
                    GxRasterDataset gxBaseRasterDataset = (GxRasterDataset)gxObject;
                    IGeoDatasetSchemaEdit gdse = (IGeoDatasetSchemaEdit)((IGxDataset)gxBaseRasterDataset).Dataset;
                    // A raster that cannot take a new spatial reference is reported as a failure
                    // and left unchanged, and the loop goes on to the next object.
                    if (!gdse.CanAlterSpatialReference)
                    {
                        strStatus += "Could not modify spatial reference for " + ((IGxDataset)gxBaseRasterDataset).DatasetName.Name + ".\r\n";
                    }
                    else
                    {
                        gdse.AlterSpatialReference(sr);
                        strStatus += "Spatial reference modified for " + ((IGxDataset)gxBaseRasterDataset).DatasetName.Name + ".\r\n";
                    }
                }
            }

            // Shown even when no raster was selected; the box is then empty.
            System.Windows.Forms.MessageBox.Show(strStatus);

        }

    }
}
