#region Imports

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Mvc;
using System.Xml;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.FieldServer.Web.Areas.DataProcessing.Models;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Util;
using GARRALIA.FieldServer.Exceptions;
using static GARRALIA.FieldServer.Web.Extensions;
#endregion

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Controllers.Admin
{
	/// <summary>
	/// Every action also requires the administrator permission through its own attribute.
	/// </summary>
	[Authorize]
	public class AdminController : BaseController
	{
        /// <summary>
        /// The placeholder texts are shown in new forms. A workflow cannot be saved while its name
        /// is still DEFAULT_NEW_WORKFLOW_NAME.
        /// </summary>
        private const string DEFAULT_NEW_SPEC_NAME = "(New Spec)";
        private const string DEFAULT_NEW_WORKFLOW_NAME = "(New WorkFlow)";
        private const string DEFAULT_GENERIC_STRING = "example: ATTRIBUTE = 'VALUE'";

        #region ConfigureDataProcessing
        /// <summary>
        /// Gets the configuration for data processing, the view model contains the List of STS.
        /// </summary>
        /// <returns>ActionResult</returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult ConfigureDataProcessing()
        {
            var viewModel = new ConfigureDataProcessingViewModel();
            var mapViewerConfig = GetMapViewerConfiguration();

            IStateMachineService stateMachineProxy = ClientFactory.GetStateMachineClient();
            try
            {
                State[] states = stateMachineProxy.GetStates(Session.GetMidaLiaToken());
                viewModel.States = states;

                // get each of the trackable feature services
                foreach (DynamicMap map in mapViewerConfig.DynamicMaps.Where(dm => dm.Enabled))
                {
                    // Only layers that have a static key are listed, because workflows are
                    // assigned by static key.
                    foreach (FeatureService service in map.MapLayers.Where(x => !string.IsNullOrEmpty(x.StaticKey)))
                    {
                        viewModel.FeatureServices.Add(service);
                        
                        // lookup if we have a workflow coded for this static key
                        var workflow = stateMachineProxy.GetWorkflowForFeatureService(Session.GetMidaLiaToken(), service.StaticKey);
                        // A workflow without a name is not recorded, so that layer shows as having
                        // no workflow.
                        if (workflow != null && workflow.Name != null)
                        {
                            // Dictionary.Add throws if the same static key appears in two enabled
                            // maps. The catch below then shows the page with only what was loaded
                            // up to that point.
                            viewModel.staticKeysWithWorkflows.Add(service.StaticKey, workflow.Name);
                        }
                    }
                }

                var workflows = stateMachineProxy.GetWorkflows();
                foreach (var workflow in workflows)
                {
                    viewModel.WorkFlows.Add(workflow);
                }

                return View(viewModel);
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                Logger.LogError(ex);
                // The page still renders after a failure, with whatever part of the model was
                // filled before it.
                return View(viewModel);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachineProxy);
            }
        }

        #endregion ConfigureDataProcessing

        #region States
        /// <summary>
        /// add or edit a state
        /// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult ManageState(Guid? id)
        {
            ManageStateViewModel viewModel = new ManageStateViewModel();
            string cartoToken = Session.GetMidaLiaToken();
            // if its a null guid or its a new guid then were adding a new state
            if (id == null || id == Guid.Empty)
            {
                viewModel.FormAction = "Add";
            }
            else
            {
                IStateMachineService client = ClientFactory.GetStateMachineClient();
                try
                {
                    var state = client.GetStateById(cartoToken, id.Value);
                    viewModel.State = state;
                    viewModel.FormAction = "Edit";
                }
                catch (Exception ex)
                {
                    AlertHelpers.AlertError(this, "Couldn't edit state id: " + id + ". " + ex.Message);
                    Logger.LogError(ex);
                }
                finally
                {
                    ClientFactory.CloseClient(client);
                }
            }

            return View("ManageState", viewModel);
        }

        /// <summary>
        /// update or add state
        /// </summary>
        /// <param name="model">The model.</param>
		/// <returns></returns>
		[HttpPost]
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
		public ActionResult ManageState(ManageStateViewModel model)
        {
            IStateMachineService client = ClientFactory.GetStateMachineClient();
            string cartoToken = Session.GetMidaLiaToken();
            try
            {
                // An empty name gives '\0', which is not a letter, so a name must be at least one
                // character long and start with a letter.
                if (!Char.IsLetter(model.State.Name.FirstOrDefault()))
                {
                    throw new Exception("State name must start with a letter");
                }
                // FormAction is compared without regard to case. "add" and "edit" are the only
                // values that are accepted.
                if (model.FormAction != null && model.FormAction.ToLower() == "add")
                {
                    var states = client.GetStates(Session.GetMidaLiaToken());
                    // The duplicate check ignores case, so "Open" and "open" count as the same
                    // state. It is only done when a state is added, not when one is edited.
                    if (states.Any(x => x.Name.ToLower() == model.State.Name.ToLower()))
                    {
                        AlertHelpers.AlertError(this, "State " + model.State.Name + " already exists");
                        return View(model);
                    }

                    client.AddState(cartoToken, model.State.Name, model.State.OwnerCanEdit);
                    AlertHelpers.AlertSuccess(this, string.Format("State {0} created successfully", model.State.Name));
                    return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
                    
                }
                else if (model.FormAction.ToLower() == "edit")
                {
                        var state = client.GetStateById(cartoToken, model.State.Id.Value);
                        state.Name = model.State.Name;
                        state.OwnerCanEdit = model.State.OwnerCanEdit;
                        client.UpdateState(cartoToken, state);
                        AlertHelpers.AlertSuccess(this, string.Format("State {0} updated successfully", model.State.Name));
                        return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
                    
                }
                else
                {
                    throw new Exception("Action Unknown");
                }
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                Logger.LogError(ex);
                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        /// <summary>
        /// delete state
        /// </summary>
        /// <param name="id">The identifier.</param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult DeleteState(Guid id)
        {
            IStateMachineService client = ClientFactory.GetStateMachineClient();
            string cartoToken = Session.GetMidaLiaToken();
            try
            {
                client.RemoveState(cartoToken, id);
                AlertHelpers.AlertSuccess(this, "State removed successfully");

                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                Logger.LogError(ex);
                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        #endregion

        #region Transitions
        /// <summary>
        /// adds a new transition, and redirect back to manage workflow
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="workflowId">The workflow identifier.</param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult AddTransition(string type, Guid? workflowId)
        {
            var smClient = ClientFactory.GetStateMachineClient();
            var cartoToken = Session.GetMidaLiaToken();

            // This value is not used later in the method.
            State defaultState = smClient.GetStates(cartoToken).FirstOrDefault();
            TransitionSpec transitionSpec = null;

            try
            {
                var workflow = smClient.GetWorkflows().FirstOrDefault(wf => wf.Id == workflowId);

                // get the correct transitionSpec depending on the type
                if (type == typeof(AttributeCriteriaTransitionSpec).ToString())
                {
                    transitionSpec = AttributeCriteriaTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else if (type == typeof(ManualTransitionSpec).ToString())
                {
                    transitionSpec = ManualTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else if (type == typeof(PostProcessingStatusAutomaticTransitionSpec).ToString())
                {
                    transitionSpec = PostProcessingStatusAutomaticTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else if (type == typeof(NCSPodsLoaderTransitionSpec).ToString())
                {
                    transitionSpec = NCSPodsLoaderTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else if (type == typeof(EmailAutomaticTransitionSpec).ToString())
                {
                    transitionSpec = EmailAutomaticTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else if (type == typeof (GeoProcessingTransitionSpec).ToString())
                {
                    transitionSpec = GeoProcessingTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else if (type == typeof (CSharpCustomTransitionSpec).ToString())
                {
                    transitionSpec = CSharpCustomTransitionSpec.CreateDefault(smClient, cartoToken);
                }
                else 
                {
                    throw new NotImplementedException("Adding transitions of type " + type + " is not implemented yet.");
                }



                var transitions = workflow.Transitions.ToList();
                transitions.Add(transitionSpec);
                workflow.Transitions = transitions.ToArray();

                var updatedWorkFlow = smClient.UpdateWorkflow(cartoToken, workflow);

                // set a tempdata that we will unset on the other endpoint, causing our dialog to open
                Guid? transitionId = updatedWorkFlow.Transitions.Last().Id;
                // ManageWorkflow reads this key once to open the edit dialog for the transition
                // that was just added.
                TempData["AddedTransitionId"] = transitionId.ToString();

                return new RedirectResult(Url.Action("ManageWorkflow", "Admin", new {id = workflowId}));

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(smClient);
            }

            // Reached only when the try block fails. It goes back to the same workflow, but
            // without the TempData key, so no dialog opens.
            return RedirectToAction("ManageWorkflow", new { id = workflowId });
        }

        /// <summary>
        /// returns the edit transition view
        /// </summary>
        /// <param name="id">The identifier.</param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult EditTransition(Guid? id)
        {
            var smClient = ClientFactory.GetStateMachineClient();
            var midaLiaToken = Session.GetMidaLiaToken();
            TransitionViewModel model = null;
            
            try
            {
                // Returns the spec with this id from whichever workflow contains it. Transition
                // ids are looked up across all workflows.
                TransitionSpec transition = smClient.GetWorkflows()
                    .FirstOrDefault(wf => wf.Transitions.Any(t => t.Id == id))
                    .Transitions.FirstOrDefault(it => it.Id == id);

                model = new TransitionViewModel(transition);
                model.States = smClient.GetStates(midaLiaToken).Select(st => st.Name).ToList();

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(smClient);
            }
            return View("EditTransition", model);
        }

        /// <summary>
        /// edits a spec
        /// </summary>
        /// <param name="model">The model.</param>
		/// <returns></returns>
		[HttpPost]
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
		public ActionResult EditTransition(TransitionViewModel model)
        {
            var smClient = ClientFactory.GetStateMachineClient();
            var fsClient = ClientFactory.GetFieldServerClient();
            var umClient = ClientFactory.GetUserManagementClient();
            var midaLiaToken = Session.GetMidaLiaToken();
            Guid? workflowID = Guid.Empty;

            //avoid the first state being selected by default
            model.States = smClient.GetStates(midaLiaToken).Select(st => st.Name).ToList();

            try
            {

                TransitionSpec transition = model.GetTransition();
                
                //Last check before it is removed to double confirm that this name does not start with a number otherwise it will cause problems later if we try find by = transition.Name
                if (!Char.IsLetter(transition.Name.FirstOrDefault()))
                {
                    AlertHelpers.AlertError(this, "Name must start with a letter");
                    return View(model);
                }
                
                Workflow workFlow = smClient.GetWorkflows().FirstOrDefault(wf => wf.Transitions.Any(t => t.Id == transition.Id));
                workflowID = workFlow.Id;

                //get all the transition specs, with the one we are updating replaced, to update later
                var updatedTransitions = workFlow.Transitions.ToList()
                    .Select(t => t.Id == transition.Id ? transition : t);

                // validation
                if (transition is AttributeCriteriaTransitionSpec)
                {
                    // see which feature services are associated with this workflow
                    try
                    {
                        var featureServices = RetrieveFeatureServicesForThisWorkflow(smClient, fsClient, midaLiaToken, workflowID, workFlow);
                        AttributeCriteriaTransitionSpec.ValidateAttributeCriteriaTransition((AttributeCriteriaTransitionSpec)transition, featureServices);
                    }
                    catch (Exception ex)
                    {
                        AlertHelpers.AlertError(this, ex.Message);
                        // Validation failures whose message contains "warning" (any case) are
                        // shown but do not block the save. Any other failure returns the form
                        // unsaved.
                        if (!ex.Message.Contains("warning", StringComparison.CurrentCultureIgnoreCase))
                        {
                            return View(model);
                        }
                    }
                }
                else if (transition is EmailAutomaticTransitionSpec)
                {
                    // case statement to decide what to do next
                    string action = Request.Form["action"] == null ? "add" : Request.Form["action"].ToLower();

                    var featureServices = RetrieveFeatureServicesForThisWorkflow(smClient, fsClient, midaLiaToken, workflowID, workFlow);

                    try
                    {
                        //first line is checking whether the subject text has our base class $variables or ESRI variables declared. 
                        //If our base class $variables are declared it will return all attribute names within feature services that are in the workflow
                        //if ESRI $variables are declared it will return a list of strings that contains all the valid attribute names for every feature service that is in the workflow
                        //if there is one instance of a ESRI variable with no feature service dataset declared , it will return none.
                        EmailAutomaticTransitionSpec.ValidateEmailAutomaticTransition(model.EmailSpec.SubjectText, model.EmailSpec.MessageText, featureServices);

                        //this if caluse is making sure that if there are users or roles in our model list
                        if (model.EmailSpec.SendToUserList != null && model.EmailSpec.SendToUserList.Count() > 0)
                        {

                            //this select is returning all the roles and stripping out the role formatting 
                            var modelEmailSpecPotentialRoles = from it in model.EmailSpec.SendToUserList where it.StartsWith("$.") select it.Replace("$.", "");
                            //Returns the unique roles in our feature services, gets these from the user management api client
                            IEnumerable<string> allGISFeatureServicesRolesArray = umClient.GetRoles(Session.GetMidaLiaToken());

                            //this is a list of roles the users typed in that are not actual roles in GIS online.
                            List<string> rolesError = new List<string>();

                            string formattedString = "Roles not found: ";
                            //if the roles the user entered are valid 
                            foreach (var potRol in modelEmailSpecPotentialRoles)
                            {
                                //if we reach a potential empty role that was typed, just pass it thru
                                if (potRol == "")
                                {
                                    continue;
                                }

                                //otherwise check to make sure the role exists
                                if (!allGISFeatureServicesRolesArray.Contains(potRol))
                                {
                                    rolesError.Add(potRol); //used for error message 
                                }
                            }
                            //these are all the users that do not have a $ infront of them, because if they did they would be roles not users
                            var nonRoleUserNames = model.EmailSpec.SendToUserList.Where(it => !it.StartsWith("$.")).ToList();

                            IEnumerable<string> validUsers = umClient.GetUsers(Session.GetMidaLiaToken());

                            //this is a list of users that the user typed that do not exist in the userstore
                            List<string> nonValidUsers = new List<string>();


                            string userFormattedString = "Users not found: ";
                            //for each typed by the user potential users
                            foreach (var pot_user in nonRoleUserNames)
                            {
                                //if the user doesn't contain the @ sign , and its not empty
                                if (!pot_user.Contains("@") && pot_user != "")
                                {
                                    //then check if it doesen't exist in the userstore, then add
                                    if (!validUsers.Contains(pot_user))
                                        nonValidUsers.Add(pot_user);
                                }

                            }

                            //if these above users fall into these cases add them to a string builder to be thrown as an exception 
                            //only if user adds a valid role, will there not be an exception if the role doesent exist
                            foreach (var stri in rolesError)
                            {
                                formattedString += stri + ",";
                            }
                            // TrimEnd removes the trailing comma left by the loop. For example,
                            // "Roles not found: a,b," becomes "Roles not found: a,b".
                            formattedString = formattedString.TrimEnd(',');

                            foreach (var stri in nonValidUsers)
                            {
                                userFormattedString += stri + ",";
                            }
                            userFormattedString = userFormattedString.TrimEnd(',');

                            // The exception is thrown only if at least one role or user is
                            // unknown. The message always includes both prefixes, even when one of
                            // the lists is empty.
                            if (rolesError.Count > 0 || nonValidUsers.Count > 0)
                            {
                                throw new Exception(formattedString + " -- " + userFormattedString);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AlertHelpers.AlertError(this, ex.Message);
                        return View(model);
                    }

                    // see if they are validating the message text
                    if (action.Equals("validatemessagetext"))
                    {
                        AlertHelpers.AlertSuccess(this, "Message Text Successfully Validated");
                        return View(model);
                    }
                }
                else if (transition is CSharpCustomTransitionSpec)
                {
                    string failedMessage;
                    // The custom C# spec checks itself. A false result blocks the save and shows
                    // the reason that was returned.
                    var works = ((CSharpCustomTransitionSpec)transition).Validate(out failedMessage);
                    if (!works)
                    {
                        AlertHelpers.AlertError(this, failedMessage);
                        return View(model);
                    }
                }

                // The Select result above is still a lazy sequence, so the replacement of the
                // edited spec happens at this point. The order of the transitions is kept.
                var updatedTransitionsByRef = updatedTransitions as TransitionSpec[] ?? updatedTransitions.ToArray();

                workFlow.Transitions =  updatedTransitionsByRef.ToArray();
                smClient.UpdateWorkflow(midaLiaToken, workFlow);

                AlertHelpers.AlertSuccess(this, "Updated Transition Successfully");
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, "Couldn't update transition: " + ex.Message);
                Logger.LogError(ex);
                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(smClient);
                ClientFactory.CloseClient(fsClient);
                ClientFactory.CloseClient(umClient);
            }

            
            return RedirectToAction("ManageWorkflow",new {id = workflowID});
        }

        private List<FeatureService> RetrieveFeatureServicesForThisWorkflow(IStateMachineService smProxy, IFieldServerService fsProxy, string token, Guid? workflowID, Workflow workflow)
        {
            IEnumerable<string> fses = smProxy.GetTrackedFeatureServices(token);

            var featureServices = fses.Select(it => fsProxy.GetFeatureService(token, it))
                .Where(it => it != null);

            // The filter is lazy, so one GetWorkflowForFeatureService call is made per service
            // when ToList runs below. The proxy must still be open at that point.
            var filteredServices = featureServices.Where(fs =>
            {
                Workflow workFlowForFeatureService = smProxy.GetWorkflowForFeatureService(token, fs.StaticKey);
                if (workFlowForFeatureService != null && workFlowForFeatureService.Id == workflow.Id)
                {
                    return true;
                }
                return false;
            });

            // ToList materialises the list while the caller's proxies are still open. Their
            // closing happens in the caller's finally block.
            var filteredFeatureServices = filteredServices.ToList();
            return filteredFeatureServices;
        }

        /// <summary>
        /// Enables the tracking.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult EnableTracking(Guid id)
        {
            var config = GetMapViewerConfiguration();
            try
            {
                foreach (var map in config.DynamicMaps)
                {
                    foreach (var feature in map.MapLayers)
                    {
                        if (feature.Id == id)
                        {
                            feature.EnableStateTracking = true;
                        }
                    }
                }

                // Changes are made to the configuration object and take effect only when it is
                // saved here.
                SetMapViewerConfiguration(config);

                AlertHelpers.AlertSuccess(this, "Enabled Tracking successfully");

                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, ex.Message);
                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
        }

        /// <summary>
        /// Disables the tracking.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult DisableTracking(Guid id)
        {
            string token = Session.GetMidaLiaToken();
            var smProxy = ClientFactory.GetStateMachineClient();
            var config = GetMapViewerConfiguration();
            try
            {
                foreach (var map in config.DynamicMaps)
                {
                    foreach (var feature in map.MapLayers)
                    {
                        if (feature.Id == id)
                        {
                            feature.EnableStateTracking = false;
                            // Disabling tracking also detaches the layer's workflow. Enabling
                            // tracking does not attach one.
                            smProxy.UnAssignWorkflowForFeatureService(token, feature.Id);
                        }
                    }
                }

                SetMapViewerConfiguration(config);

                AlertHelpers.AlertSuccess(this, "Disabled Tracking successfully");

                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, ex.Message);
                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Deletes the STS.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult DeleteWorkFlow(Guid id)
        {
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            string token = Session.GetMidaLiaToken();
            try
            {
                smProxy.RemoveWorkflow(token, id);
                AlertHelpers.AlertSuccess(this, "Workflow " + id + " deleted");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, "Couldn't delete workflow:" + ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }

            return RedirectToAction("ConfigureDataProcessing", "Admin", new {Area = "DataProcessing"});
        }

        /// <summary>
        /// Deletes the included transition specification with the given id
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult DeleteTransition(Guid id, bool suppressAlert = false)
        {
            IStateMachineService client = ClientFactory.GetStateMachineClient();
            string cartoToken = Session.GetMidaLiaToken();
            var workflowId = Guid.Empty;
            try
            {
                //goes through all the workflows looking for any specs with a transition ID equal to the id thats passed in, then grabs that specific worflow
                Workflow workFlow = client.GetWorkflows().FirstOrDefault(wf => wf.Transitions.Any(ts => ts.Id == id));
                
                //needed for back tracing all the way until returned to managework flows
                workflowId = workFlow.Id.Value;
                
                //goes through its specs on the workflow , if its spec id doesn't equal the one that we want to delete, put it in a list
                //set its transitions to eqaul the specs that are still there and update the workflow client. 
                TransitionSpec[] transitions = workFlow.Transitions;
                TransitionSpec[] transitionsWithRemoved = transitions.Where(t => t.Id != id).ToArray();

                workFlow.Transitions = transitionsWithRemoved;
                client.UpdateWorkflow(cartoToken, workFlow);

                if (!suppressAlert)
                {
                    AlertHelpers.AlertSuccess(this, "Transition Deleted Successfully");
                }
                
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, "Failed to Delete Transition Spec: " + ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
            // Redirects with Guid.Empty if the lookup failed, which opens the create workflow
            // form.
            return RedirectToAction("ManageWorkflow", new {id= workflowId});
        }

        #endregion Transitions

        #region Workflows

        /// <summary>
        /// Creates a workflow
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult ManageWorkflow(Guid id)
        {
            // the view model we're going to send
            ManageWorkflowViewModel viewModel = null;
            string token = Session.GetMidaLiaToken();
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            try
            {
                // we are creating a new workflow
                if (id == Guid.Empty)
                {
                    Workflow workflow = new Workflow() { Name = DEFAULT_NEW_WORKFLOW_NAME };

                    viewModel = new ManageWorkflowViewModel(workflow);
                    viewModel.FormAction = "Create";
                }
                else // we are editing an exisitng workflow
                {
                    Workflow workFlow = smProxy.GetWorkflows().FirstOrDefault(it => it.Id == id);

                    if (workFlow == null)
                    {
                        throw new UnexpectedException("Workflow with ID: " + id + " was not found");
                    }

                    viewModel = new ManageWorkflowViewModel(workFlow);
                    viewModel.FormAction = "Update";

                    // Each state that the workflow uses is paired with whether its owner can edit
                    // for this workflow. The POST action writes these flags back to the states.
                    viewModel.States = workFlow.GetStatesUsedInWorkflow()
                        .Select(st => new KeyValuePairByRef<State, bool>(st, st.OwnerCanEditForWorkflow(workFlow))).ToList();
                }

                return View(viewModel);
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                Logger.LogError(ex);
                return RedirectToAction("ConfigureDataProcessing", "Admin", new {Area = "DataProcessing"});
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Posts the Manages the workflow two ways:
        /// 
        /// When form action is Create, it will add a new workflow and return you to configure data processing, upon successful creation.
        /// When form action is Update, it will update a saved workflow with the workflows that it is related with. Upon successful update 
        /// it will return you to the configure data processing
        /// </summary>
        /// <param name="model">The model.</param>
		/// <returns></returns>
		[HttpPost]
		[ValidateInput(false)]
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult ManageWorkflow(ManageWorkflowViewModel model)
        {
            var smProxy = ClientFactory.GetStateMachineClient();
            try
            {
                string token = Session.GetMidaLiaToken();
                smProxy.GetStates(token).ToList();
                                
                var workFlow = model.Workflow;
                //Error check for valid names
                if (!Char.IsLetter(model.Workflow.Name.FirstOrDefault()))
                {
                    throw new InvalidOperationException("Workflow name must start with a letter");
                }
                // The placeholder name that a new workflow gets in the GET action must not be
                // saved as its real name.
                if (model.Workflow.Name == DEFAULT_NEW_WORKFLOW_NAME)
                {
                    throw new InvalidOperationException("Please change the name of the Workflow to something other than the default value + ((New WorkFlow))");
                }
                //Error check to see if a workflow already exists with that name
                if (model.FormAction == "Create")
                {
                    // The name comparison for new workflows is case-sensitive and exact, unlike
                    // the check for state names.
                    if(smProxy.GetWorkflows().ToList().Exists(it =>  it.Name.Equals(model.Workflow.Name)))
                    {
                        throw new InvalidOperationException("Workflow already exists, please change the name");
                    }    
                }
                
                if (model.FormAction == "Create")
                {
                    //no transitions on create
                    smProxy.AddWorkflow(token, workFlow.Name, null);
                    AlertHelpers.AlertSuccess(this, "Created Successfully");
                }
                else if (model.FormAction == "Update")
                {
                    foreach (var state in model.States)
                    {
                        Boolean ownerCanEdit = state.Value;
                        State toUpdateState = smProxy.GetState(state.Key.Name);
                        if (ownerCanEdit)
                        {
                            toUpdateState.WorkflowsWithOwnerCanEdit.Add(workFlow.Name);
                        }
                        else
                        {
                            toUpdateState.WorkflowsWithOwnerCanEdit.Remove(workFlow.Name);
                        }
                        // Add can append a name that is already in the list, and Remove drops only
                        // the first match, so Distinct keeps each workflow name in the list at
                        // most once. For example, ["A","A"] becomes ["A"].
                        toUpdateState.WorkflowsWithOwnerCanEdit = toUpdateState.WorkflowsWithOwnerCanEdit.Distinct().ToList();//Should not include duplicate workflowids on post

                        smProxy.UpdateState(token, toUpdateState);
                    }

                    //DEFECT334 - transitions were being reset upon web form save(update) because this target 'workFlow' object had 0 transitions.
                    //transitions are updated separately in EditTransitions
                    var savedWorkFlow = smProxy.GetWorkflows().FirstOrDefault(wf => wf.Id == workFlow.Id);
                    // The posted workflow comes back from the form with no transitions, so the
                    // saved transitions are copied onto it first; otherwise this update would
                    // replace the stored list with an empty one. Transitions are only changed
                    // through the transition actions.
                    workFlow.Transitions = savedWorkFlow.Transitions.ToArray();
                    smProxy.UpdateWorkflow(token, workFlow);
                    AlertHelpers.AlertSuccess(this, "Updated Successfully");
                }


                return RedirectToAction("ConfigureDataProcessing");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                AlertHelpers.AlertError(this, ex.Message);
                // On failure the form is rebuilt from the stored workflow. A workflow that has not
                // been created yet has an empty Id, which shows the create form again.
                return ManageWorkflow(model.Workflow.Id ?? Guid.Empty);
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Clones the workflow.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult CloneWorkflow(Guid id, string name)
        {
            var smProxy = ClientFactory.GetStateMachineClient();
            var token = Session.GetMidaLiaToken();
            try
            {
                
                // get the workflow were cloning
                var workflow = smProxy.GetWorkflows().FirstOrDefault(it => it.Id == id);

                if (workflow == null)
                {
                    throw new UnexpectedException("Did not find workflow with id ("+id+"). Could not clone");
                }
                
                // update the name of the workflow
                workflow.Name = name;

                smProxy.ImportWorkflow(token, workflow);

            }
            catch (Exception ex)
            {
                AlertHelpers.AlertErrorAppend(this, ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }

            return RedirectToAction("ConfigureDataProcessing");
        }

        /// <summary>
        /// Overwrites the workflow.
        /// </summary>
        /// <param name="workflowIdToOverwrite">The id of the workflow to overwrite.</param>
		/// <returns></returns>
		[HttpPost]
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult OverwriteWorkflow(Guid workflowIdToOverwrite)
        {
            string token = Session.GetMidaLiaToken();
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            // get filesfrom request, should only be a length of 1
            foreach (string file in Request.Files)
            {
                HttpPostedFileBase hpf = Request.Files[file];
                if (hpf.ContentLength > 0)
                {
                    // First convert our HttpPostedFileBase to a memory stream
                    MemoryStream memoryStream = new MemoryStream();
                    hpf.InputStream.CopyTo(memoryStream);
                    // The stream is rewound so that the deserializer reads from the start of the
                    // uploaded content.
                    memoryStream.Position = 0;

                    DataContractSerializer serializer = new DataContractSerializer(typeof(Workflow));

                    try
                    {
                        // Default reader quotas limit the size and depth of the uploaded XML that
                        // is accepted.
                        XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(memoryStream, new XmlDictionaryReaderQuotas());
                        Workflow worfklow = (Workflow) serializer.ReadObject(reader);
                        smProxy.OverwriteWorkflow(token, workflowIdToOverwrite, worfklow);

                        AlertHelpers.AlertSuccess(this, "Workflow overwritten successfully.");
                    }
                    catch (Exception ex)
                    {
                        AlertHelpers.AlertError(this, "Problem overwriting workflow.");
                        Logger.LogError("Problem overwriting workflow. " + ex.Message);
                    }
                    finally
                    {
                        ClientFactory.CloseClient(smProxy);
                    }
                }
            }
            return RedirectToAction("ConfigureDataProcessing");
        }


        #endregion Workflow

        #region FeatureServices


        /// <summary>
        /// Manages the feature service.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public ActionResult ManageFeatureService(Guid id)
        {
            MapViewerConfiguration mvConfig = GetMapViewerConfiguration();
            string token = Session.GetMidaLiaToken();
            var states = new HashSet<FeatureService>();
            var viewModel = new ManageFeatureServiceViewModel();

            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();

            try
            {
                // get feature service with the id being passed in
                foreach (DynamicMap map in mvConfig.DynamicMaps)
                {
                    foreach (FeatureService feature in map.MapLayers)
                    {
                        if (feature.Id == id)
                            viewModel.service = feature;
                    }
                }

                var workflow = new Workflow();

                try
                {
                    // we need to send the api the equivalent to a static key
                    viewModel.workflows = GetWorkflowsAsSelectList();
                    // A layer that has no workflow gives null here or throws an exception. In
                    // either case the page still renders, with no workflow selected.
                    workflow = smProxy.GetWorkflowForFeatureServiceByGuid(token, id);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    AlertHelpers.AlertErrorAppend(this, "Related workflow not found");
                }

                if (workflow != null)
                    viewModel.WorkflowID = workflow.Id;

                viewModel.FormAction = "Update";
                return View(viewModel);
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Manages the feature service.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="id">The id.</param>
		/// <returns></returns>
		[HttpPost]
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
		public ActionResult ManageFeatureService(ManageFeatureServiceViewModel model, Guid id)
        {
            var token = Session.GetMidaLiaToken();
            var fsProxy = ClientFactory.GetFieldServerClient();
            var smProxy = ClientFactory.GetStateMachineClient();
            try
            {
                // Get the feeature service and update the model
                var service = fsProxy.GetFeatureService(token, model.service.StaticKey);
                // Only the project id column name is copied from the form. All other service
                // fields keep their stored values.
                service.MidaLiaProjectIdColumnName = model.service.MidaLiaProjectIdColumnName;
                fsProxy.UpdateFeatureService(token, service);

                model.workflows = GetWorkflowsAsSelectList();

                // go get the related workflow (if any) and update it with this feature service using its id
                if (model.WorkflowID != null)
                {
                    var relatedWorkFlow = smProxy.GetWorkflows().FirstOrDefault(the => the.Id == model.WorkflowID);

                    //get all attribute criteria certs in the workflow
                    var fileterdToOnlyAttributeCriteriaTransitionSpecs = relatedWorkFlow.Transitions
                        .Where(t => t is AttributeCriteriaTransitionSpec)
                        .Select(t => (AttributeCriteriaTransitionSpec) t).ToList();

                    List<string> fieldsNotFound = new List<string>();
                    //do a query using the where of each attribute criteria spec
                    foreach (AttributeCriteriaTransitionSpec aSpec in fileterdToOnlyAttributeCriteriaTransitionSpecs)
                    {
                        string where = aSpec.WhereStatement;

                        ESRI.ArcGIS.SOAP.FeatureServerProxy esriProxy = EsriServiceHelper.GetProxy(service);
                        try
                        {
                            // The query result is not used. The call only checks that the where
                            // clause runs against this service.
                            var features = service.Query(esriProxy, where, null, null, false);
                        }
                        catch (Exception)
                        {
                            //sometimes the where query can be true at some point but false in another. 
                            //isn't necessarily an error since email specs can be sent to null values in attributes 
                            fieldsNotFound.Add(aSpec.Name + " (" + where + ")");
                        }
                    }   
                    

                    //sync up the model with DB // rather than try an cache at the client we're always going to ask for the data again
                    smProxy.AssignWorkflowToFeatureService(Session.GetMidaLiaToken(), model.service.Id, model.WorkflowID.Value);

                    if (fieldsNotFound.Count > 0)
                    {

                        AlertHelpers.AlertError(this, "Warning only: Where clause validation failed for the following transitions: " + fieldsNotFound.ToFriendlyString());
                        // On warnings the user stays on this feature service page rather than
                        // going back to the overview, so the failing clauses stay in view.
                        return  RedirectToAction("ManageFeatureService", new { id });
                    }

                    
                }
                else
                {
                    //remove any workflow association for this feature service
                    smProxy.UnAssignWorkflowForFeatureService(token, id);
                }

                AlertHelpers.AlertSuccess(this, "Feature configuration updated.");
                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                Logger.LogError(ex);
                return RedirectToAction("ConfigureDataProcessing", "Admin", new { Area = "DataProcessing" });
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
                ClientFactory.CloseClient(fsProxy);
            }
        }
        #endregion FeatureServices

        #region Helpers

        private IEnumerable<SelectListItem> GetStatesAsSelectList()
        {
            var dpProxy = ClientFactory.GetStateMachineClient();
            try
            {
                // get the states from the api
                
                var token = Session.GetMidaLiaToken();
                var states = dpProxy.GetStates(token);

                // Select is lazy, but GetStates has already returned an array before the proxy is
                // closed, so enumerating later does not use the proxy.
                return states.Select(it => new SelectListItem()
                {
                    Text = it.Name,
                    Value = it.Name,
                    Selected = false
                });
            }
            finally
            {
                ClientFactory.CloseClient(dpProxy);
            }
        }

        private IEnumerable<SelectListItem> GetWorkflowsAsSelectList()
        {
            var smProxy = ClientFactory.GetStateMachineClient();
            var token = Session.GetMidaLiaToken();
            try
            {
                // get the workflows from the api
                var workflows = smProxy.GetWorkflows();

                // Same pattern as above: only the array that was already fetched is projected, and
                // the proxy is not used when the list is enumerated.
                return workflows.Select(it => new SelectListItem()
                {
                    Text = it.Name,
                    Value = it.Id.ToString(),
                    Selected = false
                });
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Exports the workflow by its id.
        /// </summary>
        /// <param name="id">The workflow id.</param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
        public FileResult ExportWorkflowById(Guid id)
        {
            var token = Session.GetMidaLiaToken();
            var smProxy = ClientFactory.GetStateMachineClient();
            try
            {
                var workflows = smProxy.GetWorkflows().FirstOrDefault(it => it.Id == id);

                if (workflows == null)
                {
                    throw new UnexpectedException("Workflow with ID: " + id + " was not found");
                }

                string workflowString;
                DataContractSerializer serializer = new DataContractSerializer(typeof(Workflow));
                XmlWriterSettings ws = new XmlWriterSettings();
                ws.Indent = true;
                MemoryStream myMemoryStream = new MemoryStream();
                using (XmlWriter w = XmlWriter.Create(myMemoryStream, ws))
                {
                    serializer.WriteObject(w, workflows);
                }
                myMemoryStream.Position = 0;

                // The download file name is the workflow name with ".xml" added. For example,
                // "Inspection" becomes "Inspection.xml".
                return File(myMemoryStream, "application/xml", string.Format("{0}.xml", workflows.Name));
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
            }

            // Reached only after a failure. A null FileResult returns no file.
            return null;
        }

        /// <summary>
        /// Imports the STS.
        /// </summary>
        /// <param name="workflowName">Name of the STS.</param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "CAM_ADMINISTRATOR")]
		[HttpPost]
        public ActionResult ImportWorkflow(string workflowName)
        {
            string token = Session.GetMidaLiaToken();
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            // get filesfrom request, should only be a length of 1
            foreach (string file in Request.Files)
            {
                HttpPostedFileBase hpf = Request.Files[file];
                // Empty file parts are skipped without any alert.
                if (hpf.ContentLength > 0)
                {
                    // First convert our HttpPostedFileBase to a memory stream
                    MemoryStream memoryStream = new MemoryStream();
                    hpf.InputStream.CopyTo(memoryStream);
                    memoryStream.Position = 0;

                    DataContractSerializer serializer = new DataContractSerializer(typeof(Workflow));

                    try
                    {
                        XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(memoryStream, new XmlDictionaryReaderQuotas());
                        Workflow worfklow = (Workflow) serializer.ReadObject(reader);
                        
                        // An empty or missing name keeps the name stored in the file. Otherwise
                        // the supplied name replaces it.
                        worfklow.Name = string.IsNullOrEmpty(workflowName) ? worfklow.Name : workflowName;
                        smProxy.ImportWorkflow(token, worfklow);

                        AlertHelpers.AlertSuccess(this, "Workflow imported successfully.");
                    }
                    catch (Exception ex)
                    {
                        AlertHelpers.AlertError(this, "Problem importing workflow.");
                        Logger.LogError("Problem importing workflow. " + ex.Message);
                    }
                    finally
                    {
                        ClientFactory.CloseClient(smProxy);
                    }
                }
            }
            return RedirectToAction("ConfigureDataProcessing");
        }



        #endregion Helpers
    }
}
