/*
 * Describes one ArcGIS feature-service layer as a data contract and builds the REST URLs used to
 * reach it. UpdateAttributes merges a freshly read service definition into the stored attribute
 * list, OutFields turns that list into column names, and ServiceUrl joins ServiceUrlNoToken with
 * TokenString. When LayerId is not numeric the layer key is looked up through EsriServiceHelper,
 * and TokenString posts the stored credentials to the server, so one read of ServiceUrl can cost
 * two network round trips. The password is stored only in encrypted form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.IO;
using ESRI.ArcGIS.SOAP;
using System.ComponentModel.DataAnnotations;
using GARRALIA.Util;
using Encryption;

namespace GARRALIA.FieldServer.MapViewer
{
    [DataContract]
    public class FeatureService
    {

        /// <summary>
        /// Copies LayerId and GeometryType, then reconciles MapAttributes by exact Name. Entries
        /// whose names are gone are removed. Entries for new names are appended as the updated
        /// objects. Entries for kept names stay the existing objects, so their local settings
        /// survive. The list is then put in the updated definition's order.
        /// </summary>
        public void UpdateAttributes(FeatureService updatedServiceDef)
        {
            LayerId = updatedServiceDef.LayerId;
            GeometryType = updatedServiceDef.GeometryType;

            // Records each updated attribute's position so the sort below can restore that order.
            List<KeyValuePair<int, MapAttribute>> attributes = new List<KeyValuePair<int, MapAttribute>>();
            for (int i = 0; i < updatedServiceDef.MapAttributes.Count; i++)
            {
                var kvp = new KeyValuePair<int, MapAttribute>(i, updatedServiceDef.MapAttributes[i]);
                attributes.Add(kvp);
            }

            var removedAttrs = MapAttributes.Where(config => !updatedServiceDef.MapAttributes.Any(fresh => fresh.Name == config.Name)).ToList(); //find removed attributes
            removedAttrs.ForEach(attr => this.MapAttributes.Remove(attr)); //remove them

            var newAttrs = updatedServiceDef.MapAttributes.Where(it => !this.MapAttributes.Any(attr => attr.Name == it.Name)); //find new attrs
            this.MapAttributes.AddRange(newAttrs); //add the new ones        

            // Orders by position in the updated list. Example: stored [A, B, C] and updated [C, D,
            // A]. B is removed and D appended, giving [A, C, D], and the positions C=0, D=1, A=2
            // sort it to [C, D, A]. Every name left at this point exists in attributes, so First
            // finds a match.
            this.MapAttributes.Sort((a, b) => //sort
            {
                var keyA = attributes.First(kvp => kvp.Value.Name == a.Name);
                var a1 = keyA.Key; //original index of a
                var b1 = attributes.First(kvp => kvp.Value.Name == b.Name).Key; //original index of b

                if (a1 < b1)
                {
                    return -1;
                }
                else if (a1 == b1)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            });
        }

        /// <summary>
        /// New instances start with an empty attribute list and a chunk size of 500.
        /// </summary>
        public FeatureService()
        {
            MapAttributes = new List<MapAttribute>();
            MaxRecordChunkSize = 500;
        }
        [DataMember]
        public virtual Guid Id { get; set; }
        [DataMember]
        public virtual string LayerName { get; set; }
        [DataMember]
        public virtual string Url { get; set; }
        [DataMember]
        public virtual string ServiceInstance { get; set; } //in the form of http://host/arcgisserver
        [DataMember]
        public virtual string StaticKey { get; set; }
        [DataMember]
        public string PrimaryKey { get; set; } //Legacy PrimaryKey field where the field in the table used to key features in the service
        [DataMember]
        public string BundleKey { get; set; } //Legacy Field for mapping MidaLiaBundles to a route
        [DataMember]
        public virtual string ServiceName { get; set; }
        [DataMember]
        public virtual string LayerId { get; set; }
        [DataMember]
        public virtual string TeamKey { get; set; }
        [DataMember]
        public virtual string Status { get; set; }
        [DataMember]
        public virtual string LayerDefinition { get; set; }
        /// <summary>
        /// ScriptIgnore keeps the user name, and on the next member the encrypted password, out of
        /// JavaScriptSerializer output, while both still travel in the data contract.
        /// </summary>
        [DataMember, ScriptIgnore]
        public virtual string ServiceUser { get; set; }
        [DataMember, ScriptIgnore]
        public virtual string EncryptedServicePwd { get; set; }
        [DataMember]
        public virtual bool EnableProcessingNotes { get; set; }
        /// <summary>
        /// Only the encrypted form is kept in a field; the plaintext exists just for the duration
        /// of a get or set and is excluded from data contract, XML and script serialization.
        /// </summary>
        [IgnoreDataMember, XmlIgnore, ScriptIgnore]
        public virtual string ServicePwd
        {
            get
            {
                return BasicEncryptionHelper.DecryptString(EncryptedServicePwd);
            }
            set
            {
                EncryptedServicePwd = BasicEncryptionHelper.EncryptString(value);
            }
        }

        /// <summary>
        /// Names of attributes with IsVisible set, in list order; an empty array when none are
        /// visible.
        /// </summary>
        [ScriptIgnore]
        public string[] OutFields
        {
            get
            {
                IList<string> outFieldList = new List<string>();
                foreach (var attribute in MapAttributes)
                {
                    if (attribute.IsVisible)
                        outFieldList.Add(attribute.Name);
                }

                return outFieldList.ToArray();
            }
        }

        [DataMember, ScriptIgnore]
        public virtual bool IsWindowsAuthSecured { get; set; }
        [ScriptIgnore, DataMember]
        public virtual List<MapAttribute> MapAttributes { get; set; }
        [DataMember, ScriptIgnore]
        public int MaxRecordChunkSize { get; set; }
        [DataMember, ScriptIgnore]
        public virtual bool EnableStateTracking { get; set; }
        [DataMember, ScriptIgnore, Display(Name = "MidaLia ProjectID Column Name")]
        public virtual string MidaLiaProjectIdColumnName { get; set; }
        [DataMember]
        public bool IdentifyEnabled { get; set; }
        [DataMember]
        public bool AttachmentsEnabled { get; set; }

        /// <summary>
        /// Each read recomputes both parts, so it may repeat the layer-id lookup and request a new
        /// token every time.
        /// </summary>
        [ScriptIgnore]
        public string ServiceUrl { get { return ServiceUrlNoToken + TokenString; } }

        /// <summary>
        /// Example: ServiceInstance S, ServiceName Roads and LayerId 3 give
        /// S/rest/services/Roads/FeatureServer/3.
        /// </summary>
        public string ServiceUrlNoToken { get { return String.Concat(ServiceInstance, "/rest/services/", ServiceNameAndLayerKey); } }
        [ScriptIgnore]
        public string ServiceAndLayerName
        {
            // Uses LayerName rather than the resolved layer number.
            get { return String.Concat(ServiceName, "/FeatureServer/", LayerName); }
        }
        [ScriptIgnore]
        public string ServiceNameAndLayerKey
        {
            // A numeric LayerId is used as is. Otherwise it is resolved through the service, and
            // any exception there, not only a missing layer, falls back to layer 0.
            get
            {
                string layerId = this.LayerId;// default to this.LayerId since there are already existing ArcGIS services that use the LayerName for LayerID
                int parsedLayerId;
                if (int.TryParse(this.LayerId, out parsedLayerId)) // if LayerID cam be parsed into an integer then we had a valid LayerID
                    layerId = this.LayerId.ToString();
                else
                {
                    try
                    {
                        FeatureServerProxy proxy = EsriServiceHelper.GetProxy(this);
                        layerId = EsriServiceHelper.GetLayerId(proxy, this.LayerId).ToString(); // let ArcGIS do a lookup using the LayerName that was passed in
                    }
                    catch (Exception)
                    {
                        layerId = "0"; // we can't find the service, default to 0 for a layer...either the service is down or we have a mismatched entry
                        Logger.LogError("Feature service " + this.LayerName + " is not available. Unable to get LayerID. Defaulting to LayerID of 0.");
                    }
                }
                return String.Concat(ServiceName, "/FeatureServer/", layerId);
            }
        }

        [DataMember, ScriptIgnore]
        public virtual string GeometryType { get; set; }

        public bool IsSpatial { get { return !String.IsNullOrEmpty(GeometryType); } }

        /// <summary>
        /// Returns an empty string unless both ServiceUser and the decrypted ServicePwd are
        /// non-empty; otherwise it requests a fresh token by form POST to ServiceInstance/tokens on
        /// every read.
        /// </summary>
        [ScriptIgnore]
        public string TokenString
        {
            get
            {
                string tokenString = string.Empty;
                if (!string.IsNullOrEmpty(this.ServiceUser) && !string.IsNullOrEmpty(this.ServicePwd))
                {
                    // The credentials are URL-encoded so that characters such as & or = in them do
                    // not break the form-encoded request body.
                    var tokenRequest = this.ServiceInstance + "/tokens";
                    var postData = String.Format("request=gettoken&username={0}&password={1}",
                        HttpUtility.UrlEncode(this.ServiceUser),
                        HttpUtility.UrlEncode(this.ServicePwd));
                    var webRequest = (HttpWebRequest)WebRequest.Create(tokenRequest);
                    EsriServiceHelper.WriteFormPOST(webRequest, postData);
                    // Nothing here catches errors, so a failed request or an error status from
                    // GetResponse propagates to the reader of the property.
                    var response = webRequest.GetResponse();
                    var streamResult = "";
                    using (var stream = response.GetResponseStream())
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            streamResult = reader.ReadToEnd();
                        }
                    }

                    // The whole response body becomes the token, unparsed and untrimmed.
                    tokenString = "?token=" + streamResult;
                }
                return tokenString;
            }
        }
    }

}
