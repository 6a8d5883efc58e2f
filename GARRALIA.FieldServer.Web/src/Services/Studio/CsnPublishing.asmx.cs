using System;
using System.ComponentModel;
using System.Web;
using System.ServiceModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Exceptions;

namespace GARRALIA.FieldServer.Web.Services.Studio
{
    /// <summary>
    /// Same client and fault handling as the mobile service, except that faults are not logged.
    /// </summary>
    [WebService(Namespace = "http://services.fieldserver.example/FieldServer/Studio",
                Name = "CSN Publishing Service")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class CsnPublishing : System.Web.Services.WebService
    {
        /// <summary>
        /// Create an appropriate SoapException given a FaultException
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        private SoapException FaultExceptionToSoapException(FaultException<FieldServerFault> exception)
        {
            // Get soap details XML
            XmlDocument soapFaultDetailDoc = new XmlDocument();
            XmlNode detailNode = exception.Detail.SerializeSoapDetailXml(soapFaultDetailDoc);
            XmlQualifiedName faultXmlQualifiedName = new XmlQualifiedName("FieldServerFault", "http://www.fieldserver.example/fieldserver/exceptions");
            return new SoapException(exception.Detail.Message, faultXmlQualifiedName, this.Context.Request.Url.AbsoluteUri, detailNode);
        }

        [WebMethod]
        public ServerInfo GetServerInfo()
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            try
            {
                return fieldServerClient.GetServerInfo();
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Get a token for a username and password
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [WebMethod]
        public String GetUserToken(string username, string password)
        {
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return userManagementClient.GetToken(new Credential(username, password), 60);
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Determine if the user represented by a token has permission to manage solutions
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [WebMethod]
        public bool TokenCanManageSolutions(string token)
        {
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // The permission name is passed as is to TokenUserHasPermission.
                return userManagementClient.TokenUserHasPermission(token, "solution_admin");
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Class to represent the result of a publish attempt
        /// </summary>
        public class PublishResult
        {
            public Boolean PublishSucceeded { get; set; }
            public string PublishingErrors { get; set; }
        }

        /// <summary>
        /// Publish a bundle of MidaLia files (producing a solution)
        /// </summary>
        /// <param name="token"></param>
        /// <param name="solutionName"></param>
        /// <param name="solutionBytes"></param>
        /// <returns></returns>
        [WebMethod]
        public PublishResult PublishSolution(string token, string solutionName, byte[] solutionBytes)
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            try
            {
                // Publish with a random name first
                string randomSolutionName = Guid.NewGuid().ToString();
                fieldServerClient.PublishSolution(token, randomSolutionName, solutionBytes);

                // Auto-validate the published files and keep record of validation result
                ValidationResult randomSolutionValidationResult;
                try
                {
                    // An exception while fetching validation results becomes a failed validation
                    // instead of escaping.
                    randomSolutionValidationResult = fieldServerClient.GetSolutionInformation(token, randomSolutionName).ValidationResult;
                }
                catch (Exception e)
                {
                    randomSolutionValidationResult = new ValidationResult() { Successful = false, ValidationText = "Exception: \r\n" + e.ToString() };
                }

                // Clean up file system of random named push
                ClientFactory.CloseClient(fieldServerClient);
                fieldServerClient = ClientFactory.GetFieldServerClient();
                try
                {
                    fieldServerClient.DeleteSolution(token, randomSolutionName);
                }
                catch (Exception e)
                {
                    // A failed delete only adds text; Successful is unchanged, so a valid bundle
                    // is still published.
                    randomSolutionValidationResult.ValidationText += e.ToString();
                }

                if (randomSolutionValidationResult.Successful)
                {
                    // Good to go, save the bundles with the final name
                    fieldServerClient.PublishSolution(token, solutionName, solutionBytes);
                    return new PublishResult() { PublishSucceeded = true };
                }
                else
                {
                    return new PublishResult() { PublishSucceeded = false, PublishingErrors = randomSolutionValidationResult.ValidationText };
                }
            }
            catch(Exception e)
            {
                return new PublishResult() { PublishSucceeded = false, PublishingErrors = "Exception occured: " + e.ToString() };
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }
    }
}
