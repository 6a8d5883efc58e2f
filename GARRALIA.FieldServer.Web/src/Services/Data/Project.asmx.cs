/*
 * Exposes the cached project-status data and trusted-key token issuance as an ASMX SOAP service.
 * Each project getter first asks the user-management client whether the token holds either of two
 * permissions, then reads project models from the configured project-status folder and returns
 * their IDs or the requested subset. Fault exceptions from the user-management client, and the
 * service's own permission failures, are turned into SoapExceptions so ASMX callers receive a
 * structured fault detail. A user-management client is created per call and closed in a finally
 * block, so it is released on success and on failure alike.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Web.Services;
using System.Collections.Generic;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Project;

namespace GARRALIA.FieldServer.Web.Services.Data
{
    [WebService(Namespace = "http://services.fieldserver.example/FieldServer/Data", Name = "Project Status Service")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Project : WebService
    {
        /// <summary>
        /// Serializes the fault detail into a fresh XmlDocument and puts it into the
        /// SoapException's detail node. The fault code is the qualified name FieldServerFault in
        /// the exceptions namespace, the message comes from the detail, and the request's absolute
        /// URI is the actor.
        /// </summary>
        private System.Web.Services.Protocols.SoapException FaultExceptionToSoapException(System.ServiceModel.FaultException<FieldServerFault> exception)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            System.Xml.XmlNode detailNode = exception.Detail.SerializeSoapDetailXml(document);
            System.Xml.XmlQualifiedName faultCodeLocation = new System.Xml.XmlQualifiedName("FieldServerFault", "http://www.fieldserver.example/fieldserver/exceptions");
            // Reads Context.Request, so this only works while an HTTP request is being served.
            System.Web.Services.Protocols.SoapException se = new System.Web.Services.Protocols.SoapException(exception.Detail.Message, faultCodeLocation, Context.Request.Url.AbsoluteUri, detailNode);
            return se;
        }

        #region Getters
        /// <summary>
        /// Returns list of ProjectID Guid values in the project_status table
        /// Requires admin user token with project_cache permissions
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [WebMethod]
        public List<Guid> GetProjectIds(string token)
        {
            // The permission check runs before any disk access; a token without permission gets a
            // SoapException and nothing is loaded.
            if (!this.hasProjectCachePermission(token))
                throw FaultExceptionToSoapException(this.getFaultException("Token does not have project cache permissions"));

            string directory = ApplicationVariables.MidaLiaWebServerConfig.ProjectStatusFolder;

            // Every cached project in the folder is read and reduced to its ID.
            var projectIds = ProjectModel.LoadCacheDeferred(directory).Select(it => it.ID).ToList();

            return projectIds;
        }

        /// <summary>
        /// Gets a list of project status models from a directory.
        /// </summary>
        /// <returns>projects</returns>
        [WebMethod]
        public List<ProjectModel> GetProjects(string token, Guid[] projectIds)
        {
            if (!this.hasProjectCachePermission(token))
                throw FaultExceptionToSoapException(this.getFaultException("Token does not have project cache permissions"));

            string directory = ApplicationVariables.MidaLiaWebServerConfig.ProjectStatusFolder;

            // IDs with no cached project are left out without error, so the result can be shorter
            // than projectIds; an empty array gives an empty list.
            var projects = ProjectModel.LoadCacheDeferred(directory).Where(it => projectIds.Contains(it.ID)).ToList();

            return projects;
        }

        [WebMethod]
        public string GetUserTokenWithTrustedKey(string trustedKey, string adminUser)
        {
            // The lockout flag is checked before the key. Both failures come back as plain message
            // strings rather than faults, so a caller has to tell them apart from a real token.
            if (Config.IsTrustedTokenLockedOut)
                return "Invalid trust key has been attempted too many times.";

            bool validTrustKey = Config.CheckTrustKey(trustedKey);

            if (!validTrustKey)
                return "Invalid trust key";

            var umClient = ClientFactory.GetUserManagementClient();
            try
            {
                return umClient.GetTokenWithTrust(trustedKey, adminUser, ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
            }
            catch (FaultException<FieldServerFault> ex)
            {
                // Keeps the structured fault detail for ASMX clients instead of passing on a WCF
                // FaultException.
                throw this.FaultExceptionToSoapException(ex);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }
        #endregion

        #region support methods
        private bool hasProjectCachePermission(string token)
        {
            var umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Either permission is enough. Because || short-circuits, the second remote call
                // is made only when the first returns false.
                return umClient.TokenUserHasPermission(token, "view_all_users_projects") || umClient.TokenUserHasPermission(token, "project_cache");
            }
            catch (FaultException<FieldServerFault> ex)
            {
                throw FaultExceptionToSoapException(ex);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Wraps a plain message in a FieldServerFault so locally raised errors can go through
        /// FaultExceptionToSoapException like remote ones.
        /// </summary>
        private System.ServiceModel.FaultException<FieldServerFault> getFaultException(string message)
        {
            return new System.ServiceModel.FaultException<FieldServerFault>(new FieldServerFault(message));
        }
        #endregion
    }
}
