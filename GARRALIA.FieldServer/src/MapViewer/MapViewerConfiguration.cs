/*
 * Keeps the settings for a map service and its layers, and refreshes a map's layer list from
 * ArcGIS Server. DynamicMap is the centre: UpdateLayers asks
 * GetUpdatedMapDefinitionFromArcGISServer for a fresh layer list read over SOAP, then merges it
 * into MapLayers by ServiceAndLayerName. The smaller classes hold attachment, bundle, lookup, team
 * and layer-visibility settings. Passwords are stored only in encrypted form, and a plain-text
 * property encrypts and decrypts on each access. Service URLs are built from ServiceInstance and
 * ServiceName, and TokenString may fetch a token over HTTP every time it is read.
 */
using System;
using ESRI.ArcGIS.SOAP;
using GARRALIA.Util;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Serialization;

namespace GARRALIA.FieldServer.MapViewer
{
    /// <summary>
    /// Holds a table static key, the names of the table's columns and a where clause as plain
    /// strings; nothing here checks that the table or columns exist.
    /// </summary>
    public class AttachmentConfiguration
    {
        public AttachmentConfiguration()
        {

        }

        public string AttachmentTableStaticKey { get; set; }

        public string ObjectIDColumn { get; set; }
        public string RelatedPrimaryKeyColumn { get; set; }
        public string AttachmentBlobColumn { get; set; }
        public string FileNameColumn { get; set; }
        public string FileExtensionColumn { get; set; }
        public string DescriptionColumn { get; set; }

        public string WhereClause { get; set; }

    }


    [DataContract]
    public class GeoProcessingService
    {
        public GeoProcessingService()
        {
        }

        [DataMember]
        public virtual System.Guid Id { get; set; }

        // Added services can't just use a DB generated row identifier. the same UI example service
        // needs to work using the same static key regardless of sqlite, sql server, or something else.
        [DataMember]
        public virtual string StaticKey { get; set; }

        [DataMember]
        public virtual string ServiceInstance { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual string ServiceUser { get; set; }

        [DataMember]
        public virtual string EncryptedServicePwd { get; set; }

        /// <summary>
        /// Reading decrypts EncryptedServicePwd and writing stores only the encrypted form. Both
        /// serializers skip this property, so only the encrypted value is ever written out.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual string ServicePwd
        {
            get
            {
                return Encryption.BasicEncryptionHelper.DecryptString(EncryptedServicePwd);
            }
            set
            {
                EncryptedServicePwd = Encryption.BasicEncryptionHelper.EncryptString(value);
            }
        }

        [DataMember]
        public virtual bool IsWindowsAuthSecured { get; set; }
    }

    [DataContract]
    public class LayerVisibilityConfig
    {
        /// <summary>
        /// By default a layer is visible and has an empty sub-layer list, never a null one.
        /// </summary>
        public LayerVisibilityConfig()
        {
            staticKey = "";
            layerIsVisible = true;
            visibleSubLayers = new List<int>();
        }

        [DataMember]
        public string staticKey { get; set; }

        [DataMember]
        public bool layerIsVisible { get; set; }

        [DataMember]
        public List<int> visibleSubLayers { get; set; }
    }

    public class LookupConfiguration
    {
        public LookupConfiguration()
        {

        }
        public string ConnectionStringName { get; set; }
        public ConnectionDbType ConnectionDBType { get; set; }
        public string StaticKey { get; set; }
        public string QueryText { get; set; }

    }    

    public class TeamConfiguration
    {
        public TeamConfigType Type { get; set; }
        public string TeamTableStaticKey { get; set; }
        public string TeamNameColumn { get; set; }
        public bool TrackedFeaturesOnly { get; set; }
        public List<string> EnabledTeamNames { get; set; }       
        public TeamConfiguration()
        {
            EnabledTeamNames = new List<string>();
        }

        /// <summary>
        /// Two configurations are equal when the scalar settings match, the team lists have the
        /// same count and every name in this list appears in the other. Order is ignored, so
        /// ["A","B"] equals ["B","A"]. Duplicates are not counted per name, so ["A","A"] also
        /// equals ["A","B"].
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TeamConfiguration;

            if (other == null) return false;

            return this.Type == other.Type &&
                this.TeamTableStaticKey == other.TeamTableStaticKey &&
                this.TeamNameColumn == other.TeamNameColumn &&
                this.TrackedFeaturesOnly == other.TrackedFeaturesOnly &&
                this.EnabledTeamNames.Count == other.EnabledTeamNames.Count &&
                this.EnabledTeamNames.All(t => other.EnabledTeamNames.Any(t2 => t == t2));
        }
    }

    public class BundleConfiguration
    {
        public BundleConfiguration()
        {
        }

        public string BundleTableStaticKey { get; set; }
        public string BundleKeyColumn { get; set; }
        public string BundleTypeColumn { get; set; }
    }

    /// <summary>
    /// Map service definition whose MapLayers is rebuilt from the server by UpdateLayers. Every
    /// layer keeps a copy of this map's service name, instance and credentials.
    /// </summary>
    [DataContract]
    public class DynamicMap
    {
        #region Public Methods and Operators

        /// <summary>
        /// Reconciles MapLayers with the server in place and keeps existing layer objects rather
        /// than replacing them. Layers missing on the server are removed, new ones are appended,
        /// matching ones are updated through UpdateAttributes, and the list is then sorted. The
        /// method returns false on any failure.
        /// </summary>
        public bool UpdateLayers()
        {
            try
            {
                DynamicMap updatedMapDef = this.GetUpdatedMapDefinitionFromArcGISServer();
                // Data-contract deserialization does not run the constructor, so these members can
                // arrive null on a loaded map.
                if (this.AttachConfig == null)
                {
                    this.AttachConfig = new AttachmentConfiguration();
                }

                if (this.BundleConfig == null)
                {
                    this.BundleConfig = new BundleConfiguration();
                }

                List<FeatureService> addLayers = new List<FeatureService>();
                List<FeatureService> updateLayers = new List<FeatureService>();

                // get list of layers to delete
                var deleteLayers =
                    this.MapLayers.Where(
                        config =>
                        !updatedMapDef.MapLayers.Any(fresh => fresh.ServiceAndLayerName == config.ServiceAndLayerName))
                        .ToList();
                // The ToList above fully builds the delete list before anything is removed.
                // Removing inside the Where enumeration would change MapLayers while it is being
                // read and throw.
                deleteLayers.ForEach(layer => this.MapLayers.Remove(layer));

                // update layers
                foreach (FeatureService layer in updatedMapDef.MapLayers)
                {
                    // The match is by ServiceAndLayerName only, so a server layer with a changed
                    // name counts as a delete plus an add.
                    if (!this.MapLayers.Any(fs => fs.ServiceAndLayerName == layer.ServiceAndLayerName))
                    {
                        addLayers.Add(layer);
                    }
                    else
                    {
                        updateLayers.Add(layer);
                    }
                }

                // New layers are added only after the loop above, so they cannot be mistaken for
                // existing layers during classification.
                addLayers.ForEach(layer => this.MapLayers.Add(layer));

                // Only layers that already existed find a match in updateLayers. Newly added
                // layers already carry server data and are skipped here.
                foreach (FeatureService layer in this.MapLayers)
                {
                    FeatureService updatedLayer =
                        updateLayers.FirstOrDefault(it => it.ServiceAndLayerName == layer.ServiceAndLayerName);
                    if (updatedLayer != null)
                    {
                        layer.UpdateAttributes(updatedLayer);
                    }
                }

                // Sort new and existing layers by their LayerId, since arcgis server applies drawing order by ascending layer id.
                this.MapLayers.Sort(
                    (a, b) =>
                        {
                            // The comparison is numeric, so "2" sorts before "10", which a string
                            // sort would not do. A non-numeric LayerId throws here and ends in the
                            // catch below.
                            int aLayer = int.Parse(a.LayerId);
                            int bLayer = int.Parse(b.LayerId);
                            if (aLayer < bLayer)
                            {
                                return -1;
                            }
                            if (aLayer == bLayer)
                            {
                                return 0;
                            }

                            return 1;
                        });
            }
            catch (Exception)
            {
                // Any failure, such as an unreachable server or a bad LayerId, logs a warning and
                // returns false. Removals and additions made before the failure stay in MapLayers.
                Logger.LogWarning(
                    "Unable to update map config with latest schema from ArcGIS Server. Perhaps the service is down or the security settings changed. Ignore this warning if you are fixing a connection to an existing map service.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a new DynamicMap that carries this map's settings and one layer for each table
        /// the server reports. This map is not changed.
        /// </summary>
        public DynamicMap GetUpdatedMapDefinitionFromArcGISServer()
        {
            FeatureServerProxy client = EsriServiceHelper.GetProxy(this);
            var updated = new DynamicMap();
            // MapLayers is replaced with a new empty list right after this copy, so the result
            // holds only layers read from the server.
            this.CopyPropertiesTo(updated);

            updated.MapLayers = new List<FeatureService>();
            // Each table returned by the server becomes one layer. Its numeric ID becomes LayerId,
            // which UpdateLayers later parses for sorting.
            DataObjectTable[] tables = client.GetTables(new ServerSymbolOutputOptions(), false);
            foreach (DataObjectTable dt in tables)
            {
                // The new layer gets a fresh Guid, the map's credentials, identify turned on,
                // attachments turned off and an empty StaticKey. Assigning ServicePwd decrypts
                // this map's password and encrypts it again into the layer. GeometryType is empty
                // for tables that are not GraphicFeatureLayer.
                var layer = new FeatureService
                                {
                                    Id = Guid.NewGuid(),
                                    LayerId = dt.ID.ToString(),
                                    LayerName = dt.Name,
                                    ServiceName = this.ServiceName,
                                    ServiceUser = this.ServiceUser,
                                    ServicePwd = this.ServicePwd,
                                    ServiceInstance = this.ServiceInstance,
                                    IdentifyEnabled = true,
                                    StaticKey = string.Empty,
                                    AttachmentsEnabled = false,
                                    GeometryType =
                                        (dt as GraphicFeatureLayer) == null
                                            ? ""
                                            : (dt as GraphicFeatureLayer).GeometryType.ToString()
                                };

                // Every property of the table becomes an attribute that is visible and searchable
                // but not editable.
                foreach (PropertyInfo prop in dt.PropertyInfos)
                {
                    var attribute = new MapAttribute
                                        {
                                            Name = prop.Name,
                                            Alias = prop.AliasName,
                                            IsVisible = true,
                                            IsEditable = false,
                                            IsSearchable = true
                                        };

                    layer.MapAttributes.Add(attribute);
                }

                updated.MapLayers.Add(layer);
            }

            return updated;
        }

        #endregion

        /// <summary>
        /// The constructor ensures a new map starts enabled, with empty layer and config objects
        /// instead of nulls.
        /// </summary>
        public DynamicMap()
        {
            this.MapLayers = new List<FeatureService>();
            this.AttachConfig = new AttachmentConfiguration();
            this.BundleConfig = new BundleConfiguration();
            this.Enabled = true;
        }

        [DataMember]
        public virtual Guid Id { get; set; }

        [DataMember]
        public virtual bool Enabled { get; set; }

        [DataMember]
        public virtual string DisplayName { get; set; }

        [DataMember]
        public virtual string ServiceInstance { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }

        [DataMember]
        public virtual string Url { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual string ServiceUser { get; set; }

        [DataMember]
        public virtual string EncryptedServicePwd { get; set; }

        [DataMember]
        public virtual double ZOrder { get; set; }

        /// <summary>
        /// Only EncryptedServicePwd is serialized. Each read of this property decrypts it again.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual string ServicePwd
        {
            get
            {
                return Encryption.BasicEncryptionHelper.DecryptString(this.EncryptedServicePwd);
            }
            set
            {
                this.EncryptedServicePwd = Encryption.BasicEncryptionHelper.EncryptString(value);
            }
        }

        [DataMember]
        public virtual bool ReturnIdentifyResults { get; set; }

        [DataMember]
        public virtual List<FeatureService> MapLayers { get; set; }

        [DataMember]
        public virtual bool IsWindowsAuthSecured { get; set; }

        [DataMember]
        public virtual bool FeatureAccessEnabled { get; set; }

        [DataMember]
        public string StaticKey { get; set; }
        
        [DataMember]
        public AttachmentConfiguration AttachConfig { get; set; }

        [DataMember]
        public BundleConfiguration BundleConfig { get; set; }

        /// <summary>
        /// The result is empty unless both the user and the password are non-empty, so ServiceUrl
        /// then carries no query string. Otherwise every read makes a new token request, and the
        /// network call happens inside the getter.
        /// </summary>
        public string TokenString
        {
            get
            {
                var tokenString = string.Empty;

                if (!string.IsNullOrEmpty(this.ServiceUser)
                    && !string.IsNullOrEmpty(this.ServicePwd))
                {
                    // The credentials are URL-encoded and sent as a form POST body to the
                    // instance's tokens endpoint.
                    var url = this.ServiceInstance + "/tokens?request=gettoken";
                    var body =
                        string.Format(
                            "username={0}&password={1}",
                            HttpUtility.UrlEncode(this.ServiceUser), 
                            HttpUtility.UrlEncode(this.ServicePwd));

                    var req = (HttpWebRequest)WebRequest.Create(url);
                    EsriServiceHelper.WriteFormPOST(req, body);
                    var resp = req.GetResponse();
                    string token;
                    using (var stream = resp.GetResponseStream())
                    {
                        using (var sr = new StreamReader(stream))
                        {
                            // The whole response body is used as the token, exactly as received.
                            token = sr.ReadToEnd();
                        }
                    }

                    tokenString = "?token=" + token;
                }

                return tokenString;
            }
        }

        /// <summary>
        /// With ServiceInstance X and ServiceName Parcels, this gives
        /// X/rest/services/Parcels/MapServer followed by TokenString. Reading it can therefore
        /// trigger a token request.
        /// </summary>
        [Display(Name = "Service Url")]
        public string ServiceUrl
        {
            get
            {
                return this.ServiceInstance + "/rest/services/" + this.ServiceName + "/MapServer" + this.TokenString;
            }
        }

        /// <summary>
        /// Gives the same address as ServiceUrl without reading TokenString, so no token request is
        /// made.
        /// </summary>
        [Display(Name = "Service Url no Token")]
        public string ServiceUrlNoToken
        {
            get
            {
                return this.ServiceInstance + "/rest/services/" + this.ServiceName + "/MapServer";
            }
        }
    }
}
