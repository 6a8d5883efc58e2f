/*
 * Serves the data-processing pages for a single feature: its details view, state transitions,
 * attribute editing form, processing notes, merged history, attachments and owner changes. Most
 * actions open state-machine, field-server and sometimes user-management clients from
 * ClientFactory, pass them the session token, and close them again in a finally block, so each
 * request owns its clients. Feature records and table schemas are read and written through the
 * Esri SOAP proxies and EsriExtensions, while permissions (CanViewFeature, CanEditFeature),
 * states, notes and history come from the state-machine service. The GET ManageRecord builds its
 * form through BuildModel and GetAttributeViewModel, and the POST ManageRecord writes only
 * changed, editable values back with the feature server's Update call. Attachment uploads store
 * their new object ids per user in the shared static attachmentObjectIdsAdded dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.WebPages;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer.Web.Areas.DataProcessing.Models;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;
using GARRALIA.FieldServer.Web.Controllers;
using System.Collections.Concurrent;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Controllers
{
    /// <summary>
    /// Session state is read-only for every action here: they only read the session token, and a
    /// read-only session lets concurrent requests from the same user proceed without waiting on the
    /// exclusive session lock. [Authorize] also requires an authenticated user, on top of the
    /// per-action FieldServerAuthorize permission checks.
    /// </summary>
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [Authorize]
    public class DefaultController : BaseController
    {
        /// <summary>
        /// Keyed by the uploading user's name, holding the object ids of the attachment records
        /// created by that user's latest ManageAttachments POST. It is static, so it is shared by
        /// all requests and users in the application, which is why a ConcurrentDictionary is used.
        /// Each upload replaces the user's previous entry rather than appending to it.
        /// </summary>
        public static ConcurrentDictionary<string, string[]> attachmentObjectIdsAdded = new ConcurrentDictionary<string, string[]>();
        /// <summary>
        /// Display a feature's details, including the map viewer and associated notes
        /// </summary>
        /// <param name="oid">object id of the feature whose details we want to view via the map viewer</param>
        /// <param name="staticKey">static key of the feature's service</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult FeatureDetails(string oid, string staticKey)
        {
            // Three service clients are opened up front and closed together in the finally block,
            // which also runs after the return statements inside the try.
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            IUserManagementService user = ClientFactory.GetUserManagementClient();

            var token = this.Session.GetMidaLiaToken();
            FeatureDetailsViewModel model = new FeatureDetailsViewModel();
            FeatureService fs = null;

            //Get map configured to display on feature viewer
            MapViewerConfiguration mapviewerConfig = GetMapViewerConfiguration();
            // The map viewer configuration decides whether the feature is drawn on a map;
            // FirstOrDefault yields null when the static key is not configured there.
            FeatureService featureServiceInMapConfig = mapviewerConfig.FeatureServices.FirstOrDefault(f => f.StaticKey == staticKey);
            // IsSpatial starts true and is cleared when the service is not in the map
            // configuration or has no geometry type, so a plain table or an unmapped service is
            // flagged as non-spatial for the view.
            ViewBag.IsSpatial = true;
            if (featureServiceInMapConfig == null || string.IsNullOrEmpty(featureServiceInMapConfig.GeometryType))
            {
                ViewBag.IsSpatial = false;
            }
            try
            {
                //Get feature service (identified by static key - the unique identifier we use across systems)
                fs = fieldserver.GetFeatureService(token, staticKey);

                //Get feature (identified by static key and OID - the unique identifier as used by esri)
                FeatureState state = stateMachine.GetFeatureState(token, staticKey, oid);
                // The feature state is stored on the model before the feature service is checked,
                // so the view still gets it when the service lookup returns null and the method
                // takes the catch path.
                model.Feature = state;

                if (fs != null)
                {
                    model.FeatureService = fs;
                }
                else
                {
                    // Throwing here routes a missing feature service into the catch block, which
                    // shows the configuration warning and still renders the view.
                    throw new Exception("Feature Service is missing or doesn't exist");
                }
                //If feature state is not null, get the email for the feature and set it as the ownerEmailHref
                if (state != null)
                {
                    // The owner's email is looked up from the owner recorded on the feature state,
                    // so this block only runs when a state exists.
                    string owneremail = user.GetUserEmail(this.Session.GetMidaLiaToken(), model.Feature.Owner, false);
                    string ownerEmailHref = "";

                    // The feature hyperlink is URL-encoded because it is embedded as the body
                    // parameter of a mailto link; an unencoded '&' or '?' in the link would
                    // otherwise be read as the start of another mailto parameter.
                    string urlToBeEncoded = string.Format("{0}", stateMachine.GetFeatureHyperlink(this.Session.GetMidaLiaToken(), staticKey, oid));
                    urlToBeEncoded = Server.UrlEncode(urlToBeEncoded);
                    ownerEmailHref = string.Format("mailto:{0}?Subject={1}&body=Feature Link: {2}", owneremail, "MidaLia Feature", urlToBeEncoded);
                    // The view only receives OwnerEmailHref when the feature has a tracked state;
                    // otherwise the key is absent from ViewData.
                    ViewData.Add("OwnerEmailHref", ownerEmailHref);
                }

                return View(model);
            }
            catch (Exception)
            {
                // Only a missing feature service produces a user-visible warning; any other
                // failure renders the view with whatever the model already holds. The static key
                // is HTML-encoded because the alert text itself contains markup.
                if (fs == null)
                {
                    this.AlertWarning(string.Format("Feature Service: <strong>{0}</strong> is missing from configuration or is disabled. Please check the <strong>Map and Esri Service Administration</strong> page and ensure that service exists", HttpUtility.HtmlEncode(staticKey)));
                }

                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(user);
            }
        }

        /// <summary>
        /// This is a debug method that will initiate states for a record AFTER the record has been created
        /// Will apply automatic transitions with transition specs. The normal initial state mechanisms are in the DataModerator class.
        /// Primary method usage then is debugging.
        /// This is a debug only method. Not used in validation.
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorize]
        public ActionResult InitializeStatesForFeature(string staticKey, int oid)
        {
            // Debug action that initializes states for the project a record belongs to, using the
            // project id stored on the record.
            var token = this.Session.GetMidaLiaToken();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            IUserManagementService user = ClientFactory.GetUserManagementClient();

            try
            {
                // The caller's user name, resolved from the token, is passed to the state machine
                // as the acting user.
                string username = user.GetTokenUsername(token);
                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);
                // Queries the feature service for exactly the one object id given, with no where
                // clause, and takes the first record returned.
                DataObject data = EsriExtensions.Query(fs, null, "", new int[] { oid }).FirstOrDefault();
                // The project id column is found by exact key match against the service's
                // configured project id column name.
                PropertySetProperty projectId = data.Properties.PropertyArray.FirstOrDefault(it => it.Key == fs.MidaLiaProjectIdColumnName);
                if (projectId == null)
                {
                    throw new Exception("Project ID column not found.");
                }
                if (projectId.Value == null)
                {
                    throw new Exception("Project Id is null in this record");
                }
                Guid cpguid;
                // If the stored value is not a valid GUID, TryParse leaves cpguid as Guid.Empty
                // and that value is what gets passed on.
                Guid.TryParse(projectId.Value.ToString(), out cpguid);
                // Initialization is done for the whole project identified by the record's project
                // id, not just for this one feature.
                stateMachine.InitializeStatesForProject(cpguid, username, token);
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                // Both success and failure redirect to Index; a failure is only visible through
                // this alert, which carries the exception message.
                this.AlertError("Problem while initialing states for feature." + ex.Message);
                return RedirectToAction("Index");
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(user);
            }
        }

        /// <summary>
        /// Display the bundle associated with this feature
        /// </summary>
        /// <param name="staticKey">static key of the feature's service</param>
        /// <param name="oid">object id of the feature whose bundle we want to view</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult FeatureBundle(string staticKey, string oid)
        {
            IStateMachineService statemachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            // The model is created with the requested static key and object id so the partial view
            // can identify the feature even when a check below returns early.
            var model = new FeatureBundleViewModel(staticKey, oid);
            var token = this.Session.GetMidaLiaToken();

            try
            {
                // Index column settings come from the map viewer configuration and are attached
                // before any permission check, so they are present on every early return except
                // the exception path.
                model.IndexedFields = fieldserver.GetMapViewerConfiguration(token).IndexColumnConfig;

                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);
                #region null FeatureService checking
                if (fs == null)
                {

                    // Each early exit sets PermissionLevel to "none" and puts the reason in
                    // ViewBag.Message for the partial view to display.
                    model.PermissionLevel = "none";
                    ViewBag.Message = "Feature service: " + staticKey + " does not exist";
                    return PartialView(model);
                }
                #endregion

                // Despite the variable name, this holds the result of the view-permission check,
                // and it alone decides whether bundled features may be shown.
                bool editable = statemachine.CanViewFeature(token, staticKey, oid);
                string bundleKey = fs.BundleKey;

                #region feature-level checking
                if (!editable)
                {
                    model.PermissionLevel = "none";
                    ViewBag.Message = "Insufficient permission level to view bundled features";
                    return PartialView(model);
                }
                #endregion

                //Populate a FeatureBundleViewModel with the featurestate model and bundleindex model. Populates the viewbag with a message if anything goes wrong such that
                //no bundled features can be shown
                FeatureState baseFeatureState = statemachine.GetFeatureState(token, staticKey, oid);
                // Bundled feature states are fetched before the bundle-key and tracked-state
                // checks, so the model already carries them when those checks return early.
                model.BundledFeatures = statemachine.GetBundledFeatureStates(token, baseFeatureState).ToList();

                #region bundle checking
                //Check that the feature is configured for bundling
                if (string.IsNullOrEmpty(bundleKey))
                {
                    model.PermissionLevel = "none";
                    ViewBag.Message = "Feature is not configured for bundling";
                    return PartialView(model);
                }

                //Get the bundle and all related FeatureServices, otherwise display an error if we can't get
                //the configuration for the bundle
                fieldserver.GetBundleInfo(token, fs);
                #endregion
                // The bundle type shown is taken from the first bundled feature, or "Unknown" when
                // the list is empty.
                string bt = model.BundledFeatures.FirstOrDefault() == null ? "Unknown" : model.BundledFeatures.FirstOrDefault().BundleType;
                ViewData.Add("BundleType", bt);

                #region state checking
                //Check and see if the feature has been found in the database
                if (baseFeatureState == null)
                {
                    model.PermissionLevel = "none";
                    ViewBag.Message = "Feature is not tracked";
                    return PartialView(model);
                }
                #endregion

            }
            catch (Exception e)
            {
                // On any exception the model is replaced with an empty one, discarding the static
                // key, object id and any data already loaded.
                model = new FeatureBundleViewModel();
                model.PermissionLevel = "none";
                ViewBag.Message = "Exception occurred in feature bundle. Please check feature bundle configuration. Exception: " + e.Message;
                return PartialView(model);
            }
            finally
            {
                ClientFactory.CloseClient(statemachine);
                ClientFactory.CloseClient(fieldserver);
            }
            // Reached only when every check passed; PermissionLevel keeps whatever value the
            // model's constructor gave it.
            return PartialView(model);
        }

        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ManageFeatureState(string staticKey = "", string oid = "-1")
        {
            // Returned as-is from the catch block, so a failure after this point renders an empty
            // form.
            var model = new ManageFeatureStateViewModel();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            IUserManagementService user = ClientFactory.GetUserManagementClient();

            var token = this.Session.GetMidaLiaToken();

            try
            {
                //Blank init
                if (string.IsNullOrEmpty(staticKey) && oid == "-1")
                {
                    model.FeatureState = new FeatureState()
                    {
                        FeatureServiceIdentifier = "",
                        OID = "-1",
                        State = new State()
                        {
                            Name = "N/A"
                        }
                    };

                    model.AllowedTransitions = new List<SelectListItem>();
                    model.ChangeState = "";

                    return PartialView(model);
                }


                List<FeatureService> featureServices = fieldserver.GetMapViewerConfiguration(token).FeatureServices;
                // First throws when the static key is missing from the map configuration, which
                // sends the request into the catch block and an empty form.
                FeatureService fs = featureServices.First(f => f.StaticKey == staticKey);
                FeatureState state = stateMachine.GetFeatureState(token, staticKey, oid);

                if (state == null)
                {
                    // An untracked feature cannot be transitioned, so it is treated as an error
                    // rather than shown with an empty state.
                    throw new Exception("Feature State not found for OID " + oid);
                }

                model.FeatureState = state;
                // Only the transitions the current user may perform from the current state are
                // offered.
                IEnumerable<ManualTransitionSpec> transitions = stateMachine.GetAllowedTransitions(token, state, staticKey, oid); //gets transitions applicable to user
                List<SelectListItem> selectList = new List<SelectListItem>();
                // Each option shows the transition description and submits the target state's
                // name; the POST turns that name back into a State with GetState.
                transitions.ToList().ForEach(it => selectList.Add(new SelectListItem { Text = it.TransitionDescription, Value = it.ToState.Name }));

                model.AllowedTransitions = selectList;

                // The bundle checkbox is only offered when the service has a bundle key; the POST
                // passes its value on as IncludeBundledFeatures.
                if (!string.IsNullOrEmpty(fs.BundleKey))
                {
                    ViewData.Add("ShowBundleCheckbox", true);
                }

                return PartialView(model);
            }
            catch (Exception)
            {
                return PartialView(model);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(user);
                ClientFactory.CloseClient(fieldserver);
            }
        }


        [HttpPost]
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ManageFeatureState(ManageFeatureStateViewModel model)
        {
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            var token = this.Session.GetMidaLiaToken();

            // The JSON result is prepared up front because both the success and the error paths of
            // an AJAX request fill it in.
            JsonResult result = new JsonResult() { ContentType = "json" };
            // Defaults let the error response still report an object id and service even if
            // reading the posted model fails.
            string oid = "-1";
            string featServiceInOrder = null;

            try
            {
                oid = model.FeatureState.OID;
                featServiceInOrder = model.FeatureState.FeatureServiceIdentifier;
                List<FeatureService> featureServices = fieldserver.GetMapViewerConfiguration(token).FeatureServices;
                // The service is resolved from the map configuration by the static key posted with
                // the feature state; First throws if it is not configured.
                FeatureService fs = featureServices.First(f => f.StaticKey == model.FeatureState.FeatureServiceIdentifier);
                // ChangeState holds the target state name chosen in the dropdown built by the GET
                // action.
                State tostate = stateMachine.GetState(model.ChangeState);

                //var for transition desc input
                var transitions = stateMachine.GetAllowedTransitions(token, model.FeatureState, featServiceInOrder, oid);
                // If the chosen target is not among the allowed transitions, FirstOrDefault
                // returns null and reading its description throws, so SetFeatureState is never
                // reached for a disallowed target.
                var transitionDescription = transitions.FirstOrDefault(t => t.ToState.Id == tostate.Id).TransitionDescription;
                // The transition description and the IncludeBundledFeatures flag from the form are
                // passed along with the new state.
                stateMachine.SetFeatureState(token, fs.StaticKey, model.FeatureState.OID, tostate, transitionDescription, model.FeatureState.Id, model.IncludeBundledFeatures);

                // AJAX callers get a JSON confirmation with the object id and static key; normal
                // form posts are redirected to the GET action to show the new state.
                if (Request.IsAjaxRequest())
                {
                    result.Data = new { success = true, oid = oid, staticKey = featServiceInOrder, message = "Changed State Successfully" };
                    return result;
                }
                else
                {
                    return RedirectToAction("ManageFeatureState", new { staticKey = fs.StaticKey, oid = model.FeatureState.OID });
                }
            }
            catch (Exception ex)
            {
                // The alert and the log entry are written for both AJAX and normal requests; the
                // error text returned to AJAX callers is the raw exception message.
                this.AlertError("Problem occurred while updating Feature State.");
                Logger.LogError("Error updating feature state:", ex);
                if (Request.IsAjaxRequest())
                {
                    result.Data = new { oid = oid, staticKey = featServiceInOrder, error = ex.Message };
                    return result;
                }
                else
                {
                    // A failed normal post re-renders the form by calling the GET action directly,
                    // which opens and closes its own service clients.
                    return ManageFeatureState(model.FeatureState.FeatureServiceIdentifier, model.FeatureState.OID);
                }
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
            }
        }

        /// <summary>
        /// Manages the form for editing attributes of a particular feature 
        /// </summary>
        /// <param name="oid">object id of the feature whose attributes we want to view</param>
        /// <param name="staticKey">static key of the feature's service</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ManageRecord(string oid = "-1", string staticKey = "", string relatedOid = "-1", bool readOnly = false)
        {
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            var token = this.Session.GetMidaLiaToken();
            // The null-dropdown text from this configuration is passed into every model built
            // below, including the permission-denied ones.
            var mapviewerConfig = GetMapViewerConfiguration();
            try
            {
                #region Permission to edit, related oid checking
                FeatureService fs;

                #region Editable Check
                bool viewable = false;
                bool editable = false;
                // Any failure while loading the service or checking permissions is treated as no
                // access, returning a "None" model instead of an error.
                try
                {
                    fs = fieldserver.GetFeatureService(token, staticKey);
                    viewable = stateMachine.CanViewFeature(this.Session.GetMidaLiaToken(), staticKey, oid);
                    editable = stateMachine.CanEditFeature(this.Session.GetMidaLiaToken(), staticKey, oid);
                }
                catch (Exception)
                {
                    var model = new ManageRecordViewModel();
                    model.PermissionLevel = "None";
                    model.NullDropdownText = mapviewerConfig.NullDropdownText;

                    return PartialView(model);
                }
                #endregion
                #endregion
                // Edit permission is checked first, so a user who can both view and edit always
                // gets the editable form.
                if (editable)
                {
                    var model = new ManageRecordViewModel();

                    //Handle attachment case
                    if (relatedOid == "0" || relatedOid == "-1" || relatedOid == "" || relatedOid == null)
                    {
                        model = BuildModel(oid, staticKey, EsriServicePermission.Editable, readOnly, mapviewerConfig.NullDropdownText);
                    }
                    else
                    {
                        // The related record lives in the attachment table configured for the
                        // parent service, so its static key comes from the attachment information.
                        string relatedStaticKey = fieldserver.GetAttachmentInfo(token, fs).AttachmentTableStaticKey;

                        //Use the RELATED OID and STATIC KEY
                        model = BuildModel(relatedOid, relatedStaticKey, EsriServicePermission.Editable, readOnly, mapviewerConfig.NullDropdownText);

                        //Pass above and beyond parameters to Manage Record Model
                        model.RelatedStaticKey = relatedStaticKey;
                        model.RelatedObjectId = relatedOid;
                    }

                    // ObjectId and StaticKey always name the parent feature, even when the form
                    // shows a related record; the POST uses this pair for the edit-permission
                    // check and to verify the record belongs to the feature.
                    model.ObjectId = oid;
                    model.StaticKey = staticKey;
                    model.PermissionLevel = "Edit";
                    // With readOnly set, only the visible attributes are returned as JSON, and GET
                    // requests are allowed for it; in this mode GetAttributeViewModel has already
                    // replaced domain codes with their display names.
                    if (readOnly)
                    {
                        return new JsonResult()
                        {
                            ContentType = "json",
                            Data = new
                            {
                                success = "success",
                                attrs = model.FeatureAttributes.Where(it => it.Visible)
                            },
                            JsonRequestBehavior = JsonRequestBehavior.AllowGet
                        };
                    }

                    return PartialView(model);
                }
                else if (viewable)
                {
                    var model = new ManageRecordViewModel();
                    // This text is overwritten when BuildModel returns a new model, which receives
                    // the same text as a parameter.
                    model.NullDropdownText = mapviewerConfig.NullDropdownText;

                    if (relatedOid == "0" || relatedOid == "-1")
                    {
                        // View-only users get a model built with ReadOnly permission, which makes
                        // every attribute non-editable in GetAttributeViewModel.
                        model = BuildModel(oid, staticKey, EsriServicePermission.ReadOnly, readOnly, mapviewerConfig.NullDropdownText);
                    }
                    else
                    {
                        string relatedStaticKey = fieldserver.GetAttachmentInfo(token, fs).AttachmentTableStaticKey;

                        //Use the RELATED OID and STATIC KEY
                        model = BuildModel(relatedOid, relatedStaticKey, EsriServicePermission.ReadOnly, readOnly, mapviewerConfig.NullDropdownText);
                        model.RelatedStaticKey = relatedStaticKey;
                    }

                    model.RelatedObjectId = relatedOid;
                    model.ObjectId = oid;
                    model.StaticKey = staticKey;
                    // The view uses this level to decide how to render the form; "View" marks the
                    // attributes as display-only.
                    model.PermissionLevel = "View";

                    if (readOnly)
                    {
                        return new JsonResult()
                        {
                            ContentType = "json",
                            Data = new
                            {
                                success = "success",
                                attrs = model.FeatureAttributes.Where(it => it.Visible)
                            },
                            JsonRequestBehavior = JsonRequestBehavior.AllowGet
                        };
                    }
                    return PartialView(model);
                }
                else
                {
                    // Users who can neither edit nor view get an empty "None" model.
                    var model = new ManageRecordViewModel();
                    model.PermissionLevel = "None";
                    model.NullDropdownText = mapviewerConfig.NullDropdownText;

                    return PartialView(model);
                }
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged and shown through ViewBag.Error with an empty
                // model, so the partial view still renders.
                Logger.LogError("Error viewing data:", ex);
                var model = new ManageRecordViewModel();
                ViewBag.Error = "Error occurred in Manage Record: " + ex.Message;
                return PartialView(model);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
            }
        }

        /// <summary>
        /// Helper method to get the attribute view model for a fieldinfo, permission level, and other
        /// non edit-specific data such as editable and visible
        /// 
        /// used to be part of the build model method but to be reused separately.
        /// </summary>
        /// <param name="perm"></param>
        /// <param name="fieldInfo"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private AttributeViewModel GetAttributeViewModel(PropertyInfo fieldInfo, object p, FeatureService fs, EsriServicePermission perm, string nullDropDownText, bool readOnly)
        {

            #region Find and Check Attribute Exists in CPGIS
            // Field names are matched to the map configuration ignoring case; a field with no
            // configured attribute throws, and BuildModel catches that and turns the whole form
            // into an error model.
            var attributeConfig = fs.MapAttributes.FirstOrDefault(it => it.Name.Equals(fieldInfo.Name, StringComparison.CurrentCultureIgnoreCase));
            if (attributeConfig == null)
            {
                throw new NullReferenceException("Attribute Inspector found an attribute in the database that does not exist in the map configuration. Verify that attribute (" + fieldInfo.Name + ") exists in the map viewer configuration.");
            }
            #endregion


            #region Find if editable, and set basic data for the attributeviewmodel
            var editable = false;

            // An attribute is editable only when the caller has Editable permission and the map
            // configuration marks it editable; ReadOnly or any other permission value makes it
            // read-only.
            switch (perm)
            {
                case EsriServicePermission.Editable:
                    editable = attributeConfig.IsEditable;
                    break;
                case EsriServicePermission.ReadOnly:
                    editable = false;
                    break;
                default:
                    editable = false;
                    break;
            }

            // AttributeValue is the string form of the stored value; BuildModel passes
            // string.Empty in place of null, so a null database value shows as an empty string.
            AttributeViewModel avm = new AttributeViewModel()
            {
                AttributeName = fieldInfo.Name,
                AttributeAlias = fieldInfo.AliasName,
                AttributeValue = p.ToString(),
                Editable = editable,
                Visible = attributeConfig.IsVisible,
                Required = attributeConfig.IsRequired,
                Order = attributeConfig.DisplayOrder
            };
            #endregion


            #region Find AttributeType based on FieldInfo
            // Field types not listed here leave AttributeType unset. OID, blob, GUID and XML
            // fields are forced hidden and non-editable whatever the map configuration says.
            switch (fieldInfo.Type)
            {
                case esriFieldType.esriFieldTypeDate:
                    avm.AttributeType = AttributeType.Date.ToFriendlyString();
                    break;
                case esriFieldType.esriFieldTypeDouble:
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeSingle:
                case esriFieldType.esriFieldTypeSmallInteger:
                    avm.AttributeType = AttributeType.Numeric.ToFriendlyString();
                    break;
                case esriFieldType.esriFieldTypeString:
                case esriFieldType.esriFieldTypeGeometry:
                case esriFieldType.esriFieldTypeRaster:
                case esriFieldType.esriFieldTypeGlobalID:
                    avm.AttributeType = AttributeType.Text.ToFriendlyString();
                    break;
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeBlob:
                case esriFieldType.esriFieldTypeGUID:
                case esriFieldType.esriFieldTypeXML:
                    avm.Editable = false;
                    avm.Visible = false;
                    avm.AttributeType = "None";
                    break;
            }

            #region Calculate CodedValueDomain scenarios
            // A coded-value domain overrides the type chosen above, turning the attribute into a
            // dropdown; BuildModel also injects synthetic coded domains for subtype fields and
            // lookups so they take this path.
            if (fieldInfo.Domain != null && fieldInfo.Domain is CodedValueDomain)
            {
                avm.AttributeType = AttributeType.Domain.ToFriendlyString();

                var codeddomain = fieldInfo.Domain as CodedValueDomain;

                var list = new List<SelectListItem>();
                // The first option carries the configured null text with an empty value, so a user
                // can clear the field.
                list.Add(new SelectListItem() { Text = nullDropDownText, Value = "" });
                foreach (var code in codeddomain.CodedValues)
                {
                    SelectListItem item = new SelectListItem();
                    item.Text = code.Name;
                    item.Value = code.Code.ToString();
                    // Codes are compared through their string forms: a stored value "2" matches
                    // code 2 and that option is selected. In readOnly mode the value is replaced
                    // by the code's name so the JSON shows the display label instead of the raw
                    // code.
                    if (avm.AttributeValue.Equals(code.Code.ToString()))
                    {
                        if (readOnly)
                        {
                            avm.AttributeValue = code.Name;
                        }
                        item.Selected = true;
                    }
                    list.Add(item);
                }
                avm.HtmlAttributes = new { @class = ".test" };
                avm.DomainDropDownValues = list;

            }
            #endregion

            #endregion

            return avm;
        }

        /// <summary>
        /// Receives edits to be made to the feature from a form
        /// </summary>
        /// <param name="model">edited attribute values of the feature</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        [HttpPost]
        public ActionResult ManageRecord(ManageRecordViewModel model)
        {
            // These are always the parent feature's identifiers, even when the form edited a
            // related record.
            string oid = model.ObjectId;
            string staticKey = model.StaticKey;
            #region  Service Proxy Init

            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            var token = this.Session.GetMidaLiaToken();

            MapViewerConfiguration mapviewerConfig = GetMapViewerConfiguration();
            bool editable = false;
            try
            {
                List<FeatureService> featureServices = mapviewerConfig.FeatureServices;
                // The table written to is the related (attachment) table when RelatedStaticKey is
                // set, otherwise the feature's own service, looked up in the map viewer
                // configuration.
                FeatureService fs = featureServices.FirstOrDefault(f =>
                {
                    string staticKeyToGet = string.IsNullOrEmpty(model.RelatedStaticKey) ? model.StaticKey : model.RelatedStaticKey;
                    return f.StaticKey == staticKeyToGet;
                });
                #region Service Proxy Init
                if (fs == null)
                {
                    throw new Exception("Did not find feature service");
                }
                FeatureServerProxy featureServer = EsriServiceHelper.GetProxy(fs);
                // The table information supplies the name of the object id field used to build the
                // query below.
                DataObjectTable tableInfo = EsriExtensions.GetTableInfo(fs, null);

                #region Get attribute info from Esri server
                // The same sentinels as the GET action ("0", "-1", empty, null) mean no related
                // record; otherwise the related object id is the record to update.
                bool specifiedRelatedOid = model.RelatedObjectId != "0" && model.RelatedObjectId != "-1" && !string.IsNullOrEmpty(model.RelatedObjectId);
                int queryOid;
                // A non-numeric object id is rejected before any query is built.
                if (!Int32.TryParse(specifiedRelatedOid ? model.RelatedObjectId : model.ObjectId, out queryOid))
                {
                    throw new Exception("Invalid object id");
                }
                // Placeholders are in reverse order: for queryOid 42 and an object id field named
                // OBJECTID the clause is "OBJECTID = 42".
                string query = string.Format("{1} = {0}", queryOid, tableInfo.OIDPropName);
                DataObjects featurejsondata = new DataObjects();

                featurejsondata.DataObjectArray = EsriExtensions.Query(fs, featureServer, query, null);

                // The first returned record is taken as the one being edited; an empty result
                // throws here and ends in the error response.
                DataObject default_oid_data = featurejsondata.DataObjectArray[0];
                // When a related record is edited, it must be in the parent's configured
                // attachment table and its related key must equal the parent's primary key;
                // otherwise the edit is refused with a "cannot be edited" message that reaches the
                // AJAX caller.
                if (specifiedRelatedOid || !string.IsNullOrEmpty(model.RelatedStaticKey))
                {
                    FeatureService parentFs = fieldserver.GetFeatureService(token, staticKey);
                    AttachmentConfiguration relatedInfo = fieldserver.GetAttachmentInfo(token, parentFs);
                    // The parent's object id must be numeric; Int32.Parse throws otherwise and the
                    // request fails.
                    DataObject parentRecord = EsriExtensions.GetRecordByOID(parentFs, null, Int32.Parse(oid));
                    if (fs.StaticKey != relatedInfo.AttachmentTableStaticKey || !IsAttachmentOfFeature(default_oid_data, parentRecord, parentFs, relatedInfo))
                    {
                        throw new Exception("This feature cannot be edited.");
                    }
                }
                #endregion
                #endregion

                #endregion

                // The layer id is the index the feature server's Update call expects.
                int featureserviceint = EsriExtensions.GetLayerId(fs, featureServer);
                // Edit permission is checked on the parent feature, so editing a related record
                // requires edit rights on its parent.
                editable = stateMachine.CanEditFeature(this.Session.GetMidaLiaToken(), staticKey, oid);

                if (editable)
                {
                    //Get the feature state and don't use the esri service
                    FeatureState state = stateMachine.GetFeatureState(this.Session.GetMidaLiaToken(), staticKey, oid);
                    // Collects one "Key:Value" line per changed attribute for the processing note.
                    string metadataAdditions = "";

                    // The loop runs over the fields returned from the server, so posted attributes
                    // with no matching server field are ignored and unposted fields keep their
                    // stored values.
                    foreach (var prop in default_oid_data.Properties.PropertyArray)
                    {
                        var newModelProp = model.FeatureAttributes.FirstOrDefault(f => f.AttributeName == prop.Key);

                        object oldValue = prop.Value;

                        // A null stored value is compared as an empty string, so an unchanged
                        // empty field posted as "" is not counted as a change.
                        if (oldValue == null)
                        {
                            oldValue = "";
                        }

                        #region Assign new values to modified attributes
                        // Only attributes the posted model marks editable are written.
                        if (newModelProp != null && newModelProp.Editable)
                        {
                            //...and only if the values are indeed different
                            if (newModelProp != null && oldValue.ToString() != newModelProp.AttributeValue)
                            {
                                //if the value in the backfill prop is not null, set the propvalue to that,
                                //otherwise, it might be a required numeric field and so set it to unspecified to prevent errors on the esri side
                                if (newModelProp.AttributeValue != null)
                                {
                                    prop.Value = newModelProp.AttributeValue;

                                    if (newModelProp.AttributeType == "Date")
                                    {
                                        // Date attributes are parsed into DateTime; text that does
                                        // not parse leaves dt at DateTime.MinValue, and that is
                                        // the value written.
                                        DateTime dt = new DateTime();
                                        DateTime.TryParse(newModelProp.AttributeValue, out dt);
                                        prop.Value = dt;
                                    }
                                    metadataAdditions += string.Format("{0}:{1}\n", prop.Key, prop.Value != null ? prop.Value : "");
                                }
                                else if (prop.Value != null)
                                {
                                    prop.Value = null;
                                    metadataAdditions += string.Format("{0}:{1}\n", prop.Key, prop.Value != null ? prop.Value : "set to null");
                                }
                            }
                        }
                        #endregion
                    }

                    // Each queried object is copied into a new DataObject carrying only its
                    // properties, so nothing else the query filled in is sent back with the Update
                    // call.
                    var data = featurejsondata.DataObjectArray.Select(d => new DataObject { Properties = d.Properties }).ToArray();
                    featurejsondata.DataObjectArray = data;
                    featurejsondata.TimeReference = new TimeReference();
                    // One Update call writes the whole record, including fields that were not
                    // changed.
                    featureServer.Update(featureserviceint, featurejsondata, "", true, true);

                    //Create a processing note for the edit here.

                    if (ApplicationVariables.CamEnabled)
                    {
                        if (state != null)
                        {
                            if (string.IsNullOrEmpty(model.RelatedStaticKey))
                            {
                                stateMachine.SetFeatureState(this.Session.GetMidaLiaToken(), fs.StaticKey, oid, state.State, "Attribute data changed:\n" + metadataAdditions, state.Id, false);
                            }
                        }
                    }

                    // AJAX callers get a JSON confirmation; normal posts are redirected back to
                    // the GET form for the same feature and related record.
                    if (Request.IsAjaxRequest())
                    {
                        return new JsonResult()
                        {
                            ContentType = "json",
                            Data = new { success = "success", oid = oid, staticKey = staticKey, relatedOid = model.RelatedObjectId, message = "Successfully updated record" }
                        };
                    }
                    else
                    {
                        return RedirectToAction("ManageRecord", new { oid = oid, staticKey = staticKey, relatedOid = model.RelatedObjectId });
                    }
                }
                else
                {
                    throw new Exception("This feature cannot be edited.");
                }

            }
            catch (Exception ex)
            {

                // Only two kinds of error are described to AJAX callers: messages containing
                // "rolled back" are prefixed with "Invalid input." and "cannot be edited" messages
                // are passed through; any other error yields an empty error string.
                if (Request.IsAjaxRequest())
                {
                    string message = "";
                    if (ex.Message.Contains("rolled back", StringComparison.CurrentCultureIgnoreCase))
                    {
                        message = "Invalid input. " + ex.Message;
                    }
                    else if (ex.Message.Contains("cannot be edited", StringComparison.CurrentCultureIgnoreCase))
                    {
                        message = ex.Message;
                    }

                    return new JsonResult()
                    {
                        ContentType = "json",
                        Data = new { oid = oid, staticKey = staticKey, relatedOid = model.RelatedObjectId, error = message }
                    };

                }
                else
                {
                    // A failed normal post redirects to the form without an alert, so the user
                    // sees the stored values again.
                    return RedirectToAction("ManageRecord", new { oid = oid, staticKey = staticKey, relatedOid = model.RelatedObjectId });
                }
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
            }

        }

        /// <summary>
        /// Returns whether the attachment record is related to the given feature record
        /// </summary>
        private static bool IsAttachmentOfFeature(DataObject attachment, DataObject feature, FeatureService fs, AttachmentConfiguration attInfo)
        {
            // A missing attachment or feature record never counts as related.
            if (attachment == null || feature == null)
            {
                return false;
            }
            // The feature's configured primary key column and the attachment's related-key column
            // are both found ignoring case.
            var key = feature.Properties.PropertyArray.FirstOrDefault(p => p.Key.Equals(fs.PrimaryKey, StringComparison.CurrentCultureIgnoreCase));
            var related = attachment.Properties.PropertyArray.FirstOrDefault(p => p.Key.Equals(attInfo.RelatedPrimaryKeyColumn, StringComparison.CurrentCultureIgnoreCase));
            Guid keyGuid, relatedGuid;
            // Both values must parse as GUIDs and be equal; parsing normalizes the text, so
            // "{AB12...}" and "ab12..." for the same GUID count as a match.
            return key != null && related != null && key.Value != null && related.Value != null
                && Guid.TryParse(key.Value.ToString(), out keyGuid) && Guid.TryParse(related.Value.ToString(), out relatedGuid)
                && keyGuid == relatedGuid;
        }

        /// <summary>
        /// Helper method for building the viewmodel for a generic feature
        /// </summary>
        /// <param name="staticKey"></param>
        /// <param name="permissionLevel"></param>
        /// <returns></returns>
        private ManageRecordViewModel BuildModel(string oid = "-1", string staticKey = "", EsriServicePermission permissionLevel = EsriServicePermission.ReadOnly, bool readOnly = false, string nullDropdownText = "Select")
        {
            // The model keeps the requested static key and object id whether the build succeeds or
            // fails.
            var model = new ManageRecordViewModel(staticKey, oid);
            // BuildModel opens its own field-server client for lookups and closes it in its
            // finally block, independent of the caller's clients.
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            try
            {
                MapViewerConfiguration mapviewerConfig = GetMapViewerConfiguration();
                List<FeatureService> featureServices = mapviewerConfig.FeatureServices;
                // A static key not in the map configuration gives a null service, which makes the
                // proxy or lookup calls below fail and return the error model.
                FeatureService fs = featureServices.FirstOrDefault(f => f.StaticKey == staticKey);

                FeatureServerProxy featureServer = EsriServiceHelper.GetProxy(fs);
                // All tables of the feature server are fetched; the one for this layer is picked
                // out below by its id.
                var dataObjectTables = featureServer.GetTables(new ServerSymbolOutputOptions(), false);
                // The map proxy comes from the first dynamic map with a layer for this static key,
                // and subtype information is read from that map's first map.
                MapServerProxy msProxy = EsriServiceHelper.GetMapProxy(mapviewerConfig.DynamicMaps.FirstOrDefault(it => it.MapLayers.Any(layer => layer.StaticKey == model.StaticKey)));
                string mapName = msProxy.GetMapName(0);
                MapTableSubtypeInfo[] subtypes = msProxy.GetMapTableSubtypeInfos(mapName, null);
                // Both are cleared first, so the model never carries subtype or table data from a
                // previous state if building fails before they are assigned.
                model.MapTableSubtypeInfo = null;
                model.TableInfo = null;

                // The service's layer id is stored as a string, so table ids are compared in
                // string form.
                var tableInfo = dataObjectTables.FirstOrDefault(it => it.ID.ToString() == fs.LayerId);
                var recordInfo = EsriExtensions.GetRecordByOID(fs, featureServer, Int32.Parse(oid));

                if (recordInfo == null)
                {
                    throw new Exception("Record with object id " + oid + " does not exist");
                }

                // Only subtype information for this layer that names a subtype field is used; when
                // there is none, the subtype handling below is skipped.
                var subtypeInfo = subtypes.FirstOrDefault(it => !string.IsNullOrEmpty(it.SubtypeFieldName) && it.TableID.ToString() == fs.LayerId);
                //The above is used later for feature view models that have subtypes and subtypes are used to display.
                //The post needs this subtype info and so TableInfo and MapTableSubTypeInfo must be added to
                //the model.
                #region "subtypes"
                model.MapTableSubtypeInfo = subtypeInfo;
                model.TableInfo = tableInfo;
                #region Loop through feature properties
                foreach (var prop in recordInfo.Properties.PropertyArray)
                {
                    //PropertyInfo from Esri REST services will include
                    //more information, such as if the value is a domain
                    //and editable values
                    PropertyInfo fieldInfo = tableInfo.PropertyInfos.FirstOrDefault(p => p.Name == prop.Key);
                    #region Check Subtype Information
                    if (subtypeInfo != null)
                    {
                        //Assign the subtype advanced values for this feature/record

                        //HACK: Perhaps not nice. Let's create a blank SubTypeInfo object that has a code and a name"
                        //This SubType ESRI class isn't actually populated. In this case, we will create a NEW domain,
                        //and populate the ViewModel
                        if (subtypeInfo.SubtypeFieldName == prop.Key)
                        {
                            var domain = new CodedValueDomain();
                            List<CodedValue> domainblobs = new List<CodedValue>();

                            foreach (var st in subtypeInfo.SubtypeInfos)
                            {
                                domainblobs.Add(new CodedValue() { Name = st.SubtypeName, Code = st.SubtypeCode });
                            }

                            domain.CodedValues = domainblobs.ToArray();
                            fieldInfo.Domain = domain;
                        }
                        //ELSE and only if the fieldinfo domain is not null!!! we check to see if fieldinfo value is a subtypeinfo,
                        //and if so, we create a new fieldinfo domain with that subtype info, so that the view model's 
                        //calculation for domain is triggered
                        else
                        {
                            // For other fields that have a domain, every subtype lacking a domain
                            // entry for the field gets one with a null domain, so each subtype has
                            // an entry for every domain field. This only changes the in-memory
                            // objects.
                            if (fieldInfo.Domain != null)
                            {
                                foreach (var st in subtypeInfo.SubtypeInfos)
                                {
                                    var fdi = st.FieldDomainInfos.FirstOrDefault(info => info.FieldName == prop.Key);
                                    //create a new fielddomaininfo for the actual value for this CPID and add it to 
                                    // the fieldinfos for the subtypeinfo - this way we can have a default value that 
                                    // is different from the list of fieldinfodomains per value, because CPGIS cannot set a
                                    // default value as part of the domain OR specify vectors that might set derivative or default
                                    // values, forcing us to utilize the feature service's fieldinfos. 
                                    // THIS IS A HACK - this should NOT be persisted to the server. This basically sets the data to null in esri server's subtypeinfo object
                                    // hack. the if might be redundant?
                                    if (fdi == null)
                                    {
                                        List<FieldDomainInfo> newfdi = st.FieldDomainInfos.ToList();
                                        newfdi.Add(new FieldDomainInfo() { FieldName = prop.Key, IsInherited = false, Domain = null });
                                        st.FieldDomainInfos = newfdi.ToArray();
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // Here the configured attribute must match the field name exactly; a missing
                    // entry throws and the whole form becomes the error model.
                    var AttributeConfig = fs.MapAttributes.FirstOrDefault(it => it.Name == prop.Key);
                    if (AttributeConfig == null)
                    {
                        throw new Exception("Found attribute in the Database that is missing from MidaLia Map Config. Feature: " + staticKey + ", Attribute: " + prop.Key);
                    }
                    //External Join Key Lookups are populated as different codedvaluedomains based on the LookupConfig
                    //class on the server side. LookupConfig was used to populate the DomainBlob object, that was stored
                    //in session. So this will work in any setting.
                    #region "Join fields / Lookups"
                    if (!string.IsNullOrEmpty(AttributeConfig.LookupStaticKey))
                    {
                        var lookup = mapviewerConfig.ExternalLookups.FirstOrDefault(it => it.StaticKey == AttributeConfig.LookupStaticKey);
                        var domainvalues = fieldserver.GetLookupResults(this.Session.GetMidaLiaToken(), lookup);
                        var domain = new CodedValueDomain();
                        List<CodedValue> lookupcodevalue = new List<CodedValue>();
                        foreach (var val in domainvalues)
                        {
                            lookupcodevalue.Add(new CodedValue() { Code = val.Key, Name = val.Value });
                        }
                        domain.CodedValues = lookupcodevalue.ToArray();
                        //could mean that a domain that didnt exist already exists now - calculate model handles this in BuildViewModel
                        fieldInfo.Domain = domain;
                    }
                    #endregion
                    // Null values are passed as string.Empty so GetAttributeViewModel can take
                    // their string form.
                    AttributeViewModel mappedAttr = GetAttributeViewModel(fieldInfo, prop.Value != null ? prop.Value : string.Empty, fs, permissionLevel, nullDropdownText, readOnly);
                    model.FeatureAttributes.Add(mappedAttr);
                    model.NullDropdownText = nullDropdownText;
                }

                #endregion
                #endregion



            }
            catch (Exception ex)
            {
                
                // Any failure is logged, the attributes are emptied and a generic error message is
                // set; returning here skips the sort below.
                Logger.LogError(ex);
                model.FeatureAttributes = new List<AttributeViewModel>();
                model.Error = "Error in Edit Data. Please contact your system administrator.";
                return model;
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
            }

            // Attributes are ordered by configured display order; OrderBy is stable, so attributes
            // with equal order keep the server's field order.
            model.FeatureAttributes = model.FeatureAttributes.OrderBy(m => m.Order).ToList();

            return model;
        }

        /// <summary>
        /// Display all processing notes associated with a feature on a feature details page
        /// </summary>
        /// <param name="oid">Object ID of the note's feature</param>
        /// <param name="staticKey">Static key of the note's feature service</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ProcessingNotes(string oid, string staticKey)
        {
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            var token = this.Session.GetMidaLiaToken();

            ProcessingNotesViewModel model = new ProcessingNotesViewModel();

            // The new-note fields are filled before the service checks, so even a hidden-notes
            // response still posts back the right service and object id.
            model.NewProcessingNote.FeatureServiceId = staticKey;
            model.NewProcessingNote.OID = oid;

            try
            {
                FeatureService service = fieldserver.GetFeatureService(token, staticKey);

                if (service == null)
                {
                    throw new Exception("Feature service with Static Key not found: " + staticKey);
                }

                // Notes are shown only when the service has processing notes enabled; otherwise
                // the view hides them and shows the reason.
                if (!service.EnableProcessingNotes)
                {
                    throw new Exception("Processing notes are not enabled for this feature");
                }
                model.ProcessingNotes = stateMachine.GetProcessingNotes(token, staticKey, oid).ToList();
            }
            catch (Exception ex)
            {
                // Any failure, including a missing service, hides the notes section and shows the
                // exception message instead.
                model.HideProcessingNotes = true;
                model.Message = ex.Message;
                return PartialView(model);
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(stateMachine);
            }

            return PartialView(model);
        }

        /// <summary>
        /// Persist changes to the processing notes feature type to the database
        /// </summary>
        /// <param name="model">note model that we will edit the original with</param>
        /// <returns></returns>
        [HttpPost]
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ProcessingNotes(ProcessingNotesViewModel model)
        {
            var token = this.Session.GetMidaLiaToken();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();

            JsonResult result = new JsonResult() { ContentType = "json" };

            string featureServiceId = model.NewProcessingNote.FeatureServiceId;
            string oid = model.NewProcessingNote.OID;

            try
            {
                // Existing notes are read before the new note is added, so the edit comparison
                // below only covers notes that existed before this post.
                var notes = stateMachine.GetProcessingNotes(token, featureServiceId, oid);

                // A blank new note is skipped, so saving edits alone does not create an empty
                // note.
                if (!string.IsNullOrEmpty(model.NewProcessingNote.Note))
                {
                    // Create new note if present
                    stateMachine.AddProcessingNote(token, featureServiceId, oid, model.NewProcessingNote.Note);
                }

                // Posted notes are matched to stored ones by id; a note is sent for editing only
                // when its text changed, and posted ids with no stored note are ignored.
                foreach (var note in model.ProcessingNotes)
                {
                    ProcessingNote original = notes.FirstOrDefault(it => it.Id == note.Id);
                    if (original != null && original.Note != note.Note)
                    {
                        // Edit if existing note has been modified
                        stateMachine.EditProcessingNote(token, note);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error saving processing notes", ex);
                // AJAX callers get the exception text as JSON; normal posts show an alert and
                // re-render the posted model.
                if (Request.IsAjaxRequest())
                {
                    result.Data = new { oid = oid, staticKey = featureServiceId, error = ex.Message };
                    return result;
                }
                else
                {
                    this.AlertError("Could not save processing notes: " + ex.Message);
                    return PartialView(model);
                }
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
            }

            if (Request.IsAjaxRequest())
            {
                result.Data = new { success = "success", oid = oid, staticKey = featureServiceId, message = "Updated Processing Notes" };
                return result;
            }
            else
            {
                return PartialView(model);
            }
        }

        /// <summary>
        /// Delete notes via JSON
        /// </summary>
        /// <param name="noteId"></param>
        /// <param name="oid"></param>
        /// <param name="staticKey"></param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        [HttpPost]
        public JsonResult DeleteProcessingNote(Guid noteId, string oid, string staticKey)
        {
            var result = new JsonResult() { ContentType = "json" };
            string token = this.Session.GetMidaLiaToken();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            try
            {
                // The note must be among this feature's notes; an id belonging to another feature
                // or an unknown id produces an error response instead of a deletion.
                var notes = stateMachine.GetProcessingNotes(token, staticKey, oid);

                var note = notes.FirstOrDefault(it => it.Id == noteId);
                if (note == null)
                {
                    throw new Exception("Note with id: " + noteId + " does not exist");
                }
                stateMachine.DeleteProcessingNote(token, note);

                result.Data = new { success = "success", oid = oid, staticKey = staticKey, message = "Deleted note" };
                return result;
            }
            catch (Exception e)
            {
                // Errors are reported in the JSON body with the object id and static key, and the
                // response is still a normal JSON result.
                result.Data = new { error = e.Message, oid = oid, staticKey = staticKey };
                Logger.LogError("Error saving processing notes:", e);
                return result;
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
            }
        }




        /// <summary>
        /// Display all processing notes and state information associated with a feature on a feature's details page
        /// </summary>
        /// <param name="oid">Object ID of the notes and states</param>
        /// <param name="staticKey">Feature ID of the notes' and states' feature</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult FeatureHistory(string oid, string staticKey)
        {
            var token = this.Session.GetMidaLiaToken();

            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            List<FeatureState> history = new List<FeatureState>();

            // A note counts as deleted when it has a deleted date, and as edited when it has a
            // last-modified date but no deleted date.
            Func<ProcessingNote, bool> isDeleted = note => note.DeletedDate.HasValue;
            Func<ProcessingNote, bool> isEdited = note => note.LastModified.HasValue && !note.DeletedDate.HasValue;

            try
            {
                // Users without view permission receive an empty history.
                if (stateMachine.CanViewFeature(token, staticKey, oid))
                {
                    FeatureService fs = fieldserver.GetFeatureService(token, staticKey);

                    List<ProcessingNote> notes = stateMachine.GetAllProcessingNotes(token, staticKey, oid).ToList();
                    // Notes are turned into FeatureState rows so they merge with state history:
                    // NumColumn_1 is -3 for deleted, -2 for edited and -1 for other notes, and the
                    // timestamp is the deletion time minus one second, the last edit time, or the
                    // creation time. A note deleted at 10:00:05 is listed at 10:00:04.
                    var convertedNotes = notes.Select(note => new FeatureState
                    {
                        NumColumn_1 = isDeleted(note) ? -3 : (isEdited(note) ? -2 : -1),
                        FeatureServiceIdentifier = staticKey,
                        OID = oid,
                        Timestamp = isDeleted(note) ? note.DeletedDate.Value.AddSeconds(-1) : (isEdited(note) ? note.LastModified.Value : note.CreatedDate),
                        Metadata = note.Note ?? "",
                        Owner = "",
                        User = note.CreatedBy,
                        State = new State
                        {
                            Id = Guid.Empty,
                            Name = ""
                        }
                    });

                    // State history is fetched by the feature service's id rather than by its
                    // static key.
                    history = stateMachine.GetHistory(token, fs.Id, oid).ToList();
                    history.AddRange(convertedNotes);
                }

                // State changes and notes are merged into one list ordered newest first.
                history = history.OrderByDescending(key => key.Timestamp).ToList();


                return PartialView(history);
            }
            catch
            {
                Logger.LogError("Error getting feature history");
                // On failure the history collected so far is still rendered, which may be empty or
                // only partly filled.
                return PartialView(history);
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(stateMachine);
            }
        }



        /// <summary>
        /// Save the attachments uploaded for a feature
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        [HttpPost]
        public ActionResult ManageAttachments(ManageAttachmentsViewModel model)
        {
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            var token = this.Session.GetMidaLiaToken();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IUserManagementService user = ClientFactory.GetUserManagementClient();
            string username = "";
            List<string> jsonResults = new List<string>();
            bool editable = false;


            // The edit-permission check runs before the try block, so its failure or the exception
            // for a non-editable feature is not caught in this action.
            editable = stateMachine.CanEditFeature(this.Session.GetMidaLiaToken(), model.StaticKey, model.ObjectId);

            if (!editable)
            {
                throw new Exception("This feature cannot be edited.");
            }
            else
            {
                try
                {
                    // The uploader's name keys the entry written to attachmentObjectIdsAdded after
                    // the loop.
                    username = user.GetTokenUsername(token);
                    MapViewerConfiguration mapviewerConfig = GetMapViewerConfiguration();

                    #region esri infos

                    // The attachment table is found through the parent service's attachment
                    // configuration and then resolved in the map viewer configuration to get its
                    // proxy, layer id and schema.
                    FeatureService fs = fieldserver.GetFeatureService(token, model.StaticKey);
                    var attInfo = fieldserver.GetAttachmentInfo(token, fs);
                    FeatureService attachmentFs = mapviewerConfig.FeatureServices.FirstOrDefault(f => f.StaticKey == attInfo.AttachmentTableStaticKey);
                    FeatureServerProxy featureServer = EsriServiceHelper.GetProxy(attachmentFs);
                    int attLayerIdInt = Int32.Parse(EsriServiceHelper.GetLayerId(featureServer, attachmentFs.LayerId).ToString());
                    var dataObjectTables = featureServer.GetTables(new ServerSymbolOutputOptions(), false);
                    var tableInfo = dataObjectTables.FirstOrDefault(t => t.ID == attLayerIdInt);

                    #endregion

                    // GUIDs are written with curly braces, in upper or lower case according to the
                    // web server configuration.
                    Func<Guid, string> formatGuid = (guid) => { return ApplicationVariables.MidaLiaWebServerConfig.UseUppercaseGuids ? guid.UpperWithCurlies() : guid.LowerWithCurlies(); };

                    // Each uploaded file becomes its own attachment record; they all share the
                    // same description and the same related feature key.
                    for (int i = 0; i < Request.Files.Count; i++)
                    {
                        DataObject featurejsondata = new DataObject();
                        featurejsondata.Properties = new PropertySet();
                        List<PropertySetProperty> properties = new List<PropertySetProperty>();

                        //Inputting Description and related primary key
                        properties.Add(new PropertySetProperty() { Key = attInfo.DescriptionColumn, Value = Request["description"] });
                        string relatedCpGuidStr = formatGuid(model.RelatedCPGuid);
                        properties.Add(new PropertySetProperty() { Key = attInfo.RelatedPrimaryKeyColumn, Value = relatedCpGuidStr });

                        //Inputting Attachment
                        HttpPostedFileBase single_file = Request.Files[i];
                        // Empty files are skipped and create no record.
                        if (single_file.ContentLength != 0)
                        {
                            // Extension and name are stored separately: an upload named
                            // "photo.JPG" stores ".JPG" as the extension and "photo" as the file
                            // name.
                            properties.Add(new PropertySetProperty() { Key = attInfo.FileExtensionColumn, Value = System.IO.Path.GetExtension(single_file.FileName) });
                            properties.Add(new PropertySetProperty() { Key = attInfo.FileNameColumn, Value = System.IO.Path.GetFileNameWithoutExtension(single_file.FileName) });
                            // When the attachment table's primary key is a GlobalID field, a new
                            // GUID in the configured format is supplied; First throws if the key
                            // column is missing from the schema.
                            var primaryKeyColumnInfo = tableInfo.PropertyInfos.First(m => m.Name == attachmentFs.PrimaryKey);
                            if (primaryKeyColumnInfo.Type == esriFieldType.esriFieldTypeGlobalID)
                            {
                                properties.Add(new PropertySetProperty() { Key = attachmentFs.PrimaryKey, Value = formatGuid(Guid.NewGuid()) });
                            }


                            // The whole upload is read into memory and stored in the blob column.
                            using (var target = new System.IO.MemoryStream())
                            {
                                single_file.InputStream.CopyTo(target);
                                byte[] imagedata = target.ToArray();
                                properties.Add(new PropertySetProperty() { Key = attInfo.AttachmentBlobColumn, Value = imagedata });
                            }

                            featurejsondata.Properties.PropertyArray = properties.ToArray();
                            try
                            {
                                // The record is added with a geographic spatial reference of WKID
                                // 4326 and an empty time reference.
                                var attachmentObjects = new DataObjects()
                                {
                                    DataObjectArray = new DataObject[] { featurejsondata },
                                    SpatialReference = new GeographicCoordinateSystem() { WKID = 4326, WKIDSpecified = true }
                                };
                                attachmentObjects.TimeReference = new TimeReference();
                                // Only the first add result is used, and its object id is
                                // collected for attachmentObjectIdsAdded.
                                var attachmentResult = featureServer.Add(attLayerIdInt, attachmentObjects, "", true, true).First();
                                jsonResults.Add(attachmentResult.OID.ToString());
                            }
                            catch (Exception ex)
                            {
                                // A failure on any file stops the loop, so later files are not
                                // added, and the redirect happens before the dictionary is
                                // updated.
                                this.AlertError("Error adding attachment record." + ex.Message);
                                return RedirectToAction("FeatureDetails", new { staticKey = model.StaticKey, oid = model.ObjectId });
                            }
                        }
                    }
                }
                finally
                {
                    ClientFactory.CloseClient(fieldserver);
                    ClientFactory.CloseClient(stateMachine);
                    ClientFactory.CloseClient(user);
                }

            }

            //quick fix for quick attachments
            attachmentObjectIdsAdded[username] = jsonResults.ToArray();
            return RedirectToAction("FeatureDetails", new { staticKey = model.StaticKey, oid = model.ObjectId });
        }


        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ManageAttachments(string staticKey = "", string oid = "-1")
        {
            // The model keeps the static key and object id so the view can identify the feature
            // whether or not attachments are shown.
            var model = new ManageAttachmentsViewModel(staticKey, oid);

            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            var token = this.Session.GetMidaLiaToken();

            try
            {
                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);
                #region null feature checking
                if (fs == null)
                {
                    model.HideAttachments = true;
                    ViewBag.Message = "Feature service: " + staticKey + " does not exist";
                    return PartialView(model);
                }
                #endregion
                #region Configuration for attachments checking
                // Services without attachments enabled hide the section with a message.
                if (!fs.AttachmentsEnabled)
                {
                    model.HideAttachments = true;
                    ViewBag.Message = "Attachments are not enabled for this feature";
                    return PartialView(model);
                }

                #endregion
                // A non-numeric object id throws, and the catch block returns a view with no
                // model.
                DataObject recordInfo = EsriExtensions.GetRecordByOID(fs, null, Int32.Parse(oid));
                string primKey = string.Empty;
                #region permission level checking and check attachments table, 
                if (recordInfo == null)
                {
                    model.HideAttachments = true;
                    ViewBag.Message = "Record with Object ID: " + oid + " does not exist";
                    return PartialView(model);
                }

                // The feature's primary key value is found by comparing column names ignoring
                // case.
                foreach (PropertySetProperty ps in recordInfo.Properties.PropertyArray)
                {
                    if (ps.Key.Equals(fs.PrimaryKey, StringComparison.CurrentCultureIgnoreCase))
                    {
                        primKey = ps.Value.ToString();
                        break;
                    }

                }
                // Without a primary key value there is nothing to relate attachments to, so the
                // section is hidden without a message.
                if (string.IsNullOrEmpty(primKey))
                {
                    model.HideAttachments = true;
                    return PartialView(model);
                }


                // The primary key must be a GUID; any other text throws and the catch block
                // returns a view with no model.
                model.RelatedCPGuid = new Guid(primKey);
                #endregion

                AttachmentConfiguration attachmentInfo = fieldserver.GetAttachmentInfo(token, fs);
                FeatureService attachmentFs = fieldserver.GetFeatureService(token, attachmentInfo.AttachmentTableStaticKey);

                if (attachmentFs == null)
                {
                    model.HideAttachments = true;
                    ViewBag.Message = "Feature not configured for attachments";
                    return PartialView(model);
                }

                // All attachment columns except blobs are requested, so listing attachments does
                // not download file contents.
                PropertyInfo[] infos = EsriExtensions.GetTableInfo(attachmentFs, null).PropertyInfos;
                List<string> fields = new List<string>();
                foreach (PropertyInfo p in infos)
                {
                    if (p.Type != esriFieldType.esriFieldTypeBlob)
                    {
                        fields.Add(p.Name);
                    }
                }

                // The related key column is lowered and compared with both the braced and unbraced
                // lowercase forms of the GUID, so records stored in either case and either form
                // are found; a configured extra where clause is then joined with AND.
                string attWhereClause = string.Format("(LOWER({1}) = '{0}'", model.RelatedCPGuid.LowerWithCurlies(), attachmentInfo.RelatedPrimaryKeyColumn);
                attWhereClause += string.Format("OR LOWER({1}) = '{0}')", model.RelatedCPGuid.LowerSansCurlies(), attachmentInfo.RelatedPrimaryKeyColumn);
                attWhereClause += string.IsNullOrEmpty(attachmentInfo.WhereClause) ? "" : " AND " + attachmentInfo.WhereClause;

                #region Attachments
                var attachments = EsriExtensions.Query(attachmentFs, null, attWhereClause, null, fields);
                // Scheme, host and port of the current request plus the application path form the
                // absolute base for attachment links.
                string root = Url.RequestContext.HttpContext.ApplicationInstance.Request.Url.GetLeftPart(UriPartial.Authority);
                string appPath = root + Url.RequestContext.HttpContext.ApplicationInstance.Request.ApplicationPath;

                foreach (DataObject att in attachments)
                {
                    string extension = string.Empty;
                    string href = string.Empty;
                    string filename = string.Empty;
                    string description = string.Empty;
                    string attachmentoid = "-1";
                    // Columns are matched to the configured attachment columns ignoring case; null
                    // values are skipped and leave the empty defaults.
                    foreach (PropertySetProperty prop in att.Properties.PropertyArray)
                    {
                        if (prop.Value != null)
                        {
                            if (prop.Key.Equals(attachmentInfo.FileExtensionColumn, StringComparison.CurrentCultureIgnoreCase))
                            {
                                extension = prop.Value.ToString();
                            }
                            else if (prop.Key.Equals(attachmentInfo.ObjectIDColumn, StringComparison.CurrentCultureIgnoreCase))
                            {
                                //make mvc route to attachment Action Method, pass name of image with extensions to it, 
                                //perhaps fullscreen for the image
                                attachmentoid = prop.Value.ToString();
                                // Each link calls GetAttachment with the attachment's object id
                                // and the parent feature's static key and object id, so that
                                // action can check the attachment belongs to the feature.
                                href = string.Format("{0}{1}{2}{3}{4}{5}{6}", appPath, "/DataProcessing/Default/GetAttachment?attoid=", prop.Value, "&staticKey=", staticKey, "&oid=", oid);
                            }
                            else if (prop.Key.Equals(attachmentInfo.FileNameColumn, StringComparison.CurrentCultureIgnoreCase))
                            {
                                filename = prop.Value.ToString();
                            }
                            else if (prop.Key.Equals(attachmentInfo.DescriptionColumn, StringComparison.CurrentCultureIgnoreCase))
                            {
                                description = prop.Value.ToString();
                            }
                        }
                    }
                    model.Attachments.Add(new AttachmentViewModel() { extension = extension, url = href, filename = filename, description = description, oid = attachmentoid });
                }

                #endregion

                return PartialView(model);
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception GET Attachments: ", ex);
                // Any exception is logged and the partial view is rendered with a null model.
                return PartialView(null);
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
            }
        }


        /// <summary>
        /// Returns whether a feature has any attachments
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public JsonResult HasAttachment(string staticKey = "", string oid = "-1")
        {
            var model = new ManageAttachmentsViewModel(staticKey, oid);
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();

            var token = this.Session.GetMidaLiaToken();
            // The same result object is returned from every early exit below; only a found
            // attachment returns FieldServerJsonResult(true, true), and an exception returns
            // (false, false).
            var result = new FieldServerJsonResult(true, false);

            try
            {
                // Each guard returns early without an error: no view permission, no service,
                // attachments disabled, no attachment table, no record, or no primary key column.
                bool viewable = stateMachine.CanViewFeature(token, staticKey, oid);
                if (!viewable)
                {
                    return result;
                }

                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);
                if (fs == null)
                {
                    return result;
                }

                if (!fs.AttachmentsEnabled)
                {
                    return result;
                }

                AttachmentConfiguration attachmentInfo = fieldserver.GetAttachmentInfo(token, fs);
                FeatureService attachmentFs = fieldserver.GetFeatureService(token, attachmentInfo.AttachmentTableStaticKey);

                if (attachmentFs == null)
                {
                    return result;
                }

                // A non-numeric object id throws and produces the exception result.
                DataObject recordInfo = EsriExtensions.GetRecordByOID(fs, null, Int32.Parse(oid));

                if (recordInfo == null)
                {
                    return result;
                }

                PropertySetProperty primKeyProperty = recordInfo.Properties.PropertyArray.FirstOrDefault(p => p.Key.Equals(fs.PrimaryKey, StringComparison.CurrentCultureIgnoreCase));

                if (primKeyProperty == null)
                {
                    return result;
                }

                string primKey = primKeyProperty.Value.ToString();

                // Constructing the GUID checks the primary key's format; a value that is not a
                // GUID throws and gives the exception result.
                model.RelatedCPGuid = new Guid(primKey);

                // The lowered related-key column is compared with the primary key exactly as
                // stored, lowered: "{AB12...}" is searched as "{ab12...}".
                string attWhereClause = string.Format("LOWER({1}) = '{0}'", primKey.ToLower(), attachmentInfo.RelatedPrimaryKeyColumn);
                attWhereClause += string.IsNullOrEmpty(attachmentInfo.WhereClause) ? "" : " AND " + attachmentInfo.WhereClause;

                // Only object ids are fetched, since the action just needs to know whether any
                // match exists.
                int[] ids = EsriExtensions.QueryIds(attachmentFs, null, attWhereClause);

                if (ids.Length > 0)
                {
                    return new FieldServerJsonResult(true, true);
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception HasAttachment: ", ex);
                return new FieldServerJsonResult(false, false);
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(stateMachine);
            }
        }


        /// <summary>
        /// Gets the attachment blob for a feature (as not authenticated from the esri service)
        /// </summary>
        /// <param name="oid">feature oid</param>
        /// <param name="staticKey">feature static key</param>
        /// <param name="attoid">attachment oid</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public FileResult GetAttachment(string oid = "-1", string staticKey = "", string attoid = "-1")
        {
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            var token = this.Session.GetMidaLiaToken();

            bool editable = false;
            try
            {
                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);

                AttachmentConfiguration attachmentInfo = fieldserver.GetAttachmentInfo(token, fs);

                bool viewable = stateMachine.CanViewFeature(this.Session.GetMidaLiaToken(), staticKey, oid);
                editable = stateMachine.CanEditFeature(this.Session.GetMidaLiaToken(), staticKey, oid);

                #region Check if they can view (which means if no access record at least a default record will return)
                // Users without view permission get a null result instead of the file.
                if (!viewable)
                {
                    return null;
                }
                #endregion

                FeatureService attachmentfs = fieldserver.GetFeatureService(token, attachmentInfo.AttachmentTableStaticKey);
                #region Checks that just prevents errors
                if (attachmentfs == null)
                {
                    return null;
                }

                // The attachment's object id must be numeric; Int32.Parse throws otherwise and the
                // catch returns null.
                DataObject attachment = EsriExtensions.GetRecordByOID(attachmentfs, null, Int32.Parse(attoid));

                #endregion

                // Extensions in this list, compared ignoring case, are served inline as images;
                // all others are sent as downloads.
                List<string> mimes = new List<string>();
                mimes.Add(".jpg");
                mimes.Add(".png");
                mimes.Add(".jpeg");


                // The attachment is served only when its related key matches the primary key of
                // the feature whose view permission was checked above, so an attachment id cannot
                // be fetched through an unrelated feature.
                if (!IsAttachmentOfFeature(attachment, EsriExtensions.GetRecordByOID(fs, null, Int32.Parse(oid)), fs, attachmentInfo))
                {
                    return null;
                }

                string extension = "";
                string filename = "";
                // File name and extension are read from their configured columns; a null value
                // stops that search and leaves the empty default.
                foreach (PropertySetProperty prop in attachment.Properties.PropertyArray)
                {
                    if (prop.Key.Equals(attachmentInfo.FileNameColumn, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (prop.Value == null)
                        {
                            break;
                        }
                        filename = prop.Value.ToString();
                    }
                }
                
                foreach (PropertySetProperty prop in attachment.Properties.PropertyArray)
                {
                    if (prop.Key.Equals(attachmentInfo.FileExtensionColumn, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (prop.Value == null)
                        {
                            break;
                        }
                        extension = prop.Value.ToString();
                    }
                }

                foreach (PropertySetProperty prop in attachment.Properties.PropertyArray)
                {
                    if (prop.Key.Equals(attachmentInfo.AttachmentBlobColumn, StringComparison.CurrentCultureIgnoreCase))
                    {
                        //if its one of these mimes output as such, otherwise output as octet stream
                        if (mimes.Contains(extension, StringComparer.CurrentCultureIgnoreCase))
                        {
                            // Image extensions are returned inline with the image/jpeg content
                            // type.
                            return File(prop.Value as byte[], "image/jpeg");
                        }
                        else
                        {
                            // Other files are sent as a download named from the stored file name
                            // plus extension, for example "report" and ".pdf" give "report.pdf".
                            return File(prop.Value as byte[], "application/octet-stream", filename + extension);
                        }
                    }
                }
                // A record without the configured blob column yields no file.
                return null;

            }
            catch
            {
                return null;
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
            }
        }



        /// <summary>
        /// Gets the attachment blob for a feature (as not authenticated from the esri service)
        /// </summary>
        /// <param name="oid">feature oid</param>
        /// <param name="staticKey">feature static key</param>
        /// <param name="attoid">attachment oid</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public byte[] GetAttachmentBytes(string oid = "-1", string staticKey = "", string attoid = "-1")
        {
            // Returns the raw attachment bytes for RotateAttachment, which calls it directly
            // rather than through a request.
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();

            var token = this.Session.GetMidaLiaToken();


            bool editable = false;
            try
            {
                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);

                AttachmentConfiguration attachmentInfo = fieldserver.GetAttachmentInfo(token, fs);

                bool viewable = stateMachine.CanViewFeature(this.Session.GetMidaLiaToken(), staticKey, oid);
                editable = stateMachine.CanEditFeature(this.Session.GetMidaLiaToken(), staticKey, oid);

                #region Check if they can view (which means if no access record at least a default record will return)
                if (!viewable)
                {
                    return null;
                }
                #endregion

                FeatureService attachmentfs = fieldserver.GetFeatureService(token, attachmentInfo.AttachmentTableStaticKey);
                #region Checks that just prevents errors
                if (attachmentfs == null)
                {
                    return null;
                }

                DataObject attachment = EsriExtensions.GetRecordByOID(attachmentfs, null, Int32.Parse(attoid));

                #endregion

                // Only these image extensions return bytes; any other file type gives null, so
                // rotation is limited to .jpg, .png and .jpeg attachments.
                List<string> mimes = new List<string>();
                mimes.Add(".jpg");
                mimes.Add(".png");
                mimes.Add(".jpeg");
                string extension = "";
                foreach (PropertySetProperty prop in attachment.Properties.PropertyArray)
                {
                    if (prop.Key.Equals(attachmentInfo.FileNameColumn, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (prop.Value == null)
                        {
                            break;
                        }
                        prop.Value.ToString();
                    }
                }
                foreach (PropertySetProperty prop in attachment.Properties.PropertyArray)
                {
                    if (prop.Key.Equals(attachmentInfo.FileExtensionColumn, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (prop.Value == null)
                        {
                            break;
                        }
                        extension = prop.Value.ToString();
                    }
                }

                foreach (PropertySetProperty prop in attachment.Properties.PropertyArray)
                {
                    if (prop.Key.Equals(attachmentInfo.AttachmentBlobColumn, StringComparison.CurrentCultureIgnoreCase))
                    {
                        //if its one of these mimes output as such, otherwise output as octet stream
                        if (mimes.Contains(extension, StringComparer.CurrentCultureIgnoreCase))
                        {
                            return prop.Value as byte[];
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                return null;

            }
            catch
            {
                return null;
            }
            finally
            {
                ClientFactory.CloseClient(stateMachine);
                ClientFactory.CloseClient(fieldserver);
            }
        }

        /// <summary>
        /// Rotates an object a given angle, brittle as its only accepting 90 180 270, replaces in its entirity
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "access")]
        public JsonResult RotateAttachment(string oid, string staticKey, string attoid, int angle)
        {
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            var token = this.Session.GetMidaLiaToken();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            IUserManagementService user = ClientFactory.GetUserManagementClient();
            try
            {
                byte[] attBytes;
                // An angle of zero needs no rotation and returns a default result without reading
                // or writing the attachment.
                if (angle == 0)
                {
                    return new FieldServerJsonResult();
                }
                attBytes = GetAttachmentBytes(oid, staticKey, attoid);
                if (attBytes == null)
                {
                    // Null bytes mean no view permission, no such attachment, or a non-image
                    // extension, so rotation stops with this message.
                    throw new Exception("Attachment byte[] was null. Double check that this file is a jpeg or a png.");
                }
                Image image;
                var sourceStream = new System.IO.MemoryStream(attBytes);
                image = Image.FromStream(sourceStream);
                // The original image format is kept so the rotated image is saved in the same
                // format it was read in.
                ImageFormat format = image.RawFormat;
                RotateFlipType flipType = RotateFlipType.RotateNoneFlipNone;
                // The angle is turned into a RotateFlipType name: 90 gives "Rotate90FlipNone", and
                // only 90, 180 and 270 name a value of that form, so an angle such as 45 fails
                // TryParse and is rejected.
                string rotateFlipName = "Rotate" + angle + "FlipNone";
                bool enumName = Enum.TryParse(rotateFlipName, out flipType);
                if (!enumName)
                {
                    throw new Exception("Invalid angle. must be 90, 180, or 270.");
                }

                byte[] rotatedAttBytes;
                using (var ms = new System.IO.MemoryStream())
                {
                    // The image is rotated in place and re-encoded into a new byte array that will
                    // replace the stored blob.
                    image.RotateFlip(flipType);
                    image.Save(ms, format);
                    rotatedAttBytes = ms.ToArray();
                }

                bool editable = false;
                // Edit permission on the parent feature is checked after the rotation is computed
                // but before anything is written.
                editable = stateMachine.CanEditFeature(this.Session.GetMidaLiaToken(), staticKey, oid);

                if (!editable)
                {
                    throw new Exception("This feature cannot be edited.");
                }
                else
                {

                    MapViewerConfiguration mapviewerConfig = GetMapViewerConfiguration();
                    #region Esri Info

                    FeatureService fs = fieldserver.GetFeatureService(token, staticKey);
                    var attInfo = fieldserver.GetAttachmentInfo(token, fs);
                    // The attachment table is resolved the same way as in the upload action,
                    // giving its proxy, layer id and schema.
                    FeatureService attachmentFs = mapviewerConfig.FeatureServices.FirstOrDefault(f => f.StaticKey == attInfo.AttachmentTableStaticKey);
                    FeatureServerProxy featureServer = EsriServiceHelper.GetProxy(attachmentFs);
                    int attLayerIdInt = Int32.Parse(EsriServiceHelper.GetLayerId(featureServer, attachmentFs.LayerId).ToString());
                    var dataObjectTables = featureServer.GetTables(new ServerSymbolOutputOptions(), false);
                    var tableInfo = dataObjectTables.FirstOrDefault(t => t.ID == attLayerIdInt);

                    #endregion


                    // The attachment must belong to the given feature, using the same related-key
                    // check as GetAttachment.
                    if (!IsAttachmentOfFeature(EsriExtensions.GetRecordByOID(attachmentFs, featureServer, Int32.Parse(attoid)), EsriExtensions.GetRecordByOID(fs, null, Int32.Parse(oid)), fs, attInfo))
                    {
                        throw new Exception("This attachment cannot be edited.");
                    }

                    // The arguments are ordered so that for attoid 7 and an object id field
                    // OBJECTID the clause reads "7 = OBJECTID", an equality that matches the same
                    // row.
                    string query = string.Format("{1} = {0}", tableInfo.OIDPropName, Int32.Parse(attoid));
                    // Only the object id and blob columns are fetched, so the update sends just
                    // those two fields back.
                    List<string> outfields = new List<string>() { tableInfo.OIDPropName, attInfo.AttachmentBlobColumn };

                    DataObjects featurejsondata = new DataObjects();

                    featurejsondata.DataObjectArray = EsriExtensions.Query(attachmentFs, featureServer, query, null, outfields);
                    DataObject default_oid_data = featurejsondata.DataObjectArray[0];


                    //dataprop key is attachmentBlobColumn, dataprop.Value is the byte[] object
                    foreach (var dataprop in default_oid_data.Properties.PropertyArray)
                    {
                        if (dataprop.Key == attInfo.AttachmentBlobColumn)
                        {
                            dataprop.Value = rotatedAttBytes;
                        }
                    }
                    // The update payload is rebuilt the same way as in ManageRecord, keeping only
                    // each object's properties.
                    var data = featurejsondata.DataObjectArray.Select(d => new DataObject { Properties = d.Properties }).ToArray();
                    featurejsondata.DataObjectArray = data;
                    featurejsondata.TimeReference = new TimeReference();
                    featureServer.Update(attLayerIdInt, featurejsondata, "", true, true);

                    return new FieldServerJsonResult();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error rotating attachment.", ex);
                // Failures are logged and returned as an unsuccessful JSON result carrying the
                // exception message.
                return new FieldServerJsonResult(false, ex.Message, new object());
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(user);
                ClientFactory.CloseClient(stateMachine);
            }
        }

        /// <summary>
        /// Changed the owner of the feature, using the post token (as that is the super admin in this case)
        /// </summary>
        /// <param name="staticKey"></param>
        /// <param name="objectid"></param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult ChangeOwner(string objectid = "-1", string staticKey = "", string newOwner = "")
        {
            IFieldServerService fieldserver = ClientFactory.GetFieldServerClient();
            var token = this.Session.GetMidaLiaToken();
            IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
            try
            {
                //Backup if new feature owner input text box is null
                if (newOwner == "")
                {
                    newOwner = Request["newFeatureOwner"];
                }

                // A value that is empty after trimming is rejected; a missing form field leaves
                // null, which makes Trim throw, and both cases end in the error alert and
                // redirect.
                newOwner = newOwner.Trim();
                if (string.IsNullOrEmpty(newOwner))
                {
                    throw new Exception("Owner input not found");
                }

                MapViewerConfiguration mapviewerConfig = GetMapViewerConfiguration();
                List<FeatureService> featureServices = mapviewerConfig.FeatureServices;
                FeatureService fs = fieldserver.GetFeatureService(token, staticKey);
                // Ownership is changed by the feature service's id and the feature's object id.
                stateMachine.ChangeOwner(this.Session.GetMidaLiaToken(), fs.Id, objectid, newOwner);
            }
            catch (Exception e)
            {
                this.AlertError("Error while changing feature owner: " + e.Message);
                return RedirectToAction("FeatureDetails", new { staticKey = staticKey, oid = objectid });
            }
            finally
            {
                ClientFactory.CloseClient(fieldserver);
                ClientFactory.CloseClient(stateMachine);
            }

            // The success alert is set only when the try block completed, since every failure has
            // already returned from the catch.
            this.AlertSuccess("Feature owner changed successfully");
            return RedirectToAction("FeatureDetails", new { staticKey = staticKey, oid = objectid });
        }
    }
}
