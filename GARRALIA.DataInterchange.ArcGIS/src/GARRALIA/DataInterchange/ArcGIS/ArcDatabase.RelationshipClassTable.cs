/*
 * Represents an attributed relationship class as a table. The base constructor opens it by browse
 * name and scans its fields. This subclass also keeps the IRelationshipClass itself, which is
 * released on dispose after the base cleanup, and gives its own description.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

// GARRALIA Library References
using GARRALIA.Util;
using GARRALIA.Util.Threading;
using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Maplib.Raster;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;
using static GARRALIA.Util.Configuration;


using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesRaster;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.ArcGIS
{
    public partial class ArcDatabase
    {
        public class RelationshipClassTable : RelatedTable, IDisposable
        {
            #region Constructors
			
			protected internal
            RelationshipClassTable( IRelationshipClass relationshipClass, ArcDatabase database, XmlElement tableSettings  )
                        : base(   (IDataset)relationshipClass, database, tableSettings )
			{
                // Assigned only after the base constructor has scanned the dataset; if the base
                // throws, the field is never set.
                _relationshipClass = relationshipClass;
			}

            protected override void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    base.Dispose(disposing);

                    try
                    {
                        if (_relationshipClass != null)
                        {
                            Marshal.FinalReleaseComObject(_relationshipClass);
                            _relationshipClass = null;
                        }
                    }
                    catch { }
                }
            }
			#endregion

			#region Public Properties

            /// <summary>
            /// The relationship class passed to the constructor, reachable by derived types and by
            /// code in this assembly.
            /// </summary>
            protected internal IRelationshipClass _relationshipClass;

            public override string Description
            {
                get
                {
                    return "Attributed Relationship Class";
                }
            }
			#endregion
		}
    }
}
