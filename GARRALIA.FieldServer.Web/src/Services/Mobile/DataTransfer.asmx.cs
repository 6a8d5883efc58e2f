/*
 * Exposes a SOAP service through which a mobile client gets login tokens, lists solutions, asks
 * for a built data package and hands edited data back for merging. Each operation opens its
 * clients from ClientFactory, forwards the call, and closes them in a finally block.
 * FieldServerFault faults from those clients are logged and rethrown as SoapExceptions. Packages
 * and uploads are kept in the mobile data cache directory as two files named by a FileId, a .data
 * file and a .metadata file, while the FileStream handler moves the bytes. A download runs
 * BuildMobileProject and then a GET on the handler. An upload runs AuthorizeFileUpload, POSTs to
 * the handler, then MergeUploadedFile. ReleaseFile deletes both files of an id.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.ServiceModel;
using System.Web.Services.Protocols;
using System.Xml;

using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Services.Mobile
{
    /// <summary>
    /// Holds no state between calls: every request opens its own clients and reads the cache
    /// directory path again from ApplicationVariables.
    /// </summary>
    [WebService(Namespace = "http://services.fieldserver.example/FieldServer/Mobile",
                Name = "Mobile Data Transfer Service")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class DataTransfer : System.Web.Services.WebService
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
            // Serializes the fault's detail into a node owned by the new XmlDocument, so it can be
            // attached as the SoapException's detail element.
            XmlNode detailNode = exception.Detail.SerializeSoapDetailXml(soapFaultDetailDoc);
            // This qualified name becomes the SOAP fault code, so clients can tell FieldServer
            // faults apart by name and namespace.
            XmlQualifiedName faultXmlQualifiedName = new XmlQualifiedName("FieldServerFault", "http://www.fieldserver.example/fieldserver/exceptions");
            // The fault's message becomes the fault string and the request URL becomes the actor,
            // so the client sees which endpoint raised it.
            return new SoapException(exception.Detail.Message, faultXmlQualifiedName, this.Context.Request.Url.AbsoluteUri, detailNode);
        }

        /// <summary>
        /// Returns server information straight from the FieldServer client. The try/catch/finally
        /// shape here is repeated by each web method below.
        /// </summary>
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
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                // Converting to SoapException keeps the FieldServerFault detail in the SOAP
                // response under the FieldServerFault code.
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                // Closing in finally releases the client whether the call returned or threw.
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Get a token by username and password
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
                // The credential and the value 60 are forwarded unchanged to GetToken, and the
                // returned token string goes straight back to the caller.
                return userManagementClient.GetToken(new Credential(username, password), 60 );
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Get a token using admin username and password
        /// </summary>
        /// <param name="adminUsername"></param>
        /// <param name="adminPassword"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAdminUserToken(string adminUsername, string adminPassword)
        {
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Differs from GetUserToken only in setting the credential's LogonType to Admin
                // before asking for the token.
                return userManagementClient.GetToken(new Credential(adminUsername, adminPassword) { LogonType = LogonType.Admin }, 60);
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Determine if a token is valid (not expired)
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [WebMethod]
        public Boolean IsValidToken(string token)
        {
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Validity is decided entirely by the user management service; nothing about the
                // token is checked locally.
                return userManagementClient.IsValidToken(token);
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Expire a token between use
        /// </summary>
        /// <param name="token"></param>
        [WebMethod]
        public void ExpireToken(string token)
        {
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Forwards the token to the user management service to be expired, and returns
                // nothing on success.
                userManagementClient.ExpireToken( token );
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Get a listing of the solutions an authenticated user can download
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [WebMethod]
        public String[] GetSolutionsForDownload( string token )
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            try
            {
                // ToArray turns the sequence the client returns into an array for the SOAP
                // response.
                return fieldServerClient.GetDownloadableSolutions(token).ToArray();
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Get a listing of the solutions an authenticated user can upload
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [WebMethod]
        public String[] GetSolutionsForUpload(string token)
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            try
            {
                // Same shape as GetSolutionsForDownload, but asks for the solutions the token's
                // user may upload.
                return fieldServerClient.GetUploadableSolutions(token).ToArray();
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Get a listing of the criteria to be used when selecting data for mobile project
        /// </summary>
        /// <param name="token"></param>
        /// <param name="solutionName"></param>
        /// <returns></returns>
        [WebMethod]
        public RequiredSelectionCriteria GetRequiredSelectionCriteria( string token, string solutionName )
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            try
            {
                // Passes the token and solution name through unchanged and returns the service's
                // criteria object as is.
                return fieldServerClient.GetRequiredSelectionCriteria( token, solutionName );
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Build a data package for use with an Android mobile client, returning the fileId which the client will use to download the file
        /// </summary>
        /// <param name="token"></param>
        /// <param name="solutionName"></param>
        /// <param name="selectionCriteria"></param>
        /// <returns></returns>
        [WebMethod]
        public String BuildMobileProject( string token, string solutionName, SelectionCriteria selectionCriteria )
        {
            // Both clients are opened before the try so the finally can close them. fileMetadata
            // is created before the try as well, so both catch blocks can release its FileId.
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            // The constructor already assigns a random FileId, so the names of both cache files
            // are fixed before anything is written.
            FileMetadata fileMetadata = new FileMetadata();
            try
            {
                string cacheDirectoryPath = ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache;

                // The token's owner is recorded as the file's Username, which
                // MergeUploadedFile-style checks and later loads can compare against.
                fileMetadata.Username = userManagementClient.GetTokenUsername(token);
                fileMetadata.CreatedDate = DateTime.Now;
                fileMetadata.FileType = FileType.Download;
                // The metadata file is saved before the project is built, so the id exists on disk
                // while CreateProject runs. FileSize is still 0 at this point.
                fileMetadata.Save(cacheDirectoryPath);

                // Overwrites any Username the client put in the criteria with the token's owner,
                // so the project is built for that user.
                selectionCriteria.Username = fileMetadata.Username;

                // CreateProject is handed the .data path to write the package to. The next line
                // reads its length from disk, and if no file was written, FileInfo.Length throws
                // and control goes to the general catch.
                fieldServerClient.CreateProject(token, solutionName, selectionCriteria,  fileMetadata.GetFilePath(cacheDirectoryPath));
                // Records the package's real size, for example 1048576 if CreateProject wrote a 1
                // MiB file.
                fileMetadata.FileSize = new FileInfo(fileMetadata.GetFilePath(cacheDirectoryPath)).Length;
                // Saving again overwrites the earlier .metadata file, now with the measured size.
                fileMetadata.Save(cacheDirectoryPath);

                // The client uses this id as the handler's id parameter for the download and as
                // the argument to ReleaseFile.
                return fileMetadata.FileId;
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                ReleaseFile(fileMetadata.FileId);
                // The .data and .metadata files were removed on the line before, so a failed build
                // leaves nothing of this id in the cache.
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            catch (Exception e)
            {
                // Any other failure, for example from the file system, also removes both files
                // before being logged and rethrown.
                ReleaseFile(fileMetadata.FileId);
                Logger.LogError("Exception in DataTransfer.asmx", e);
                throw e;
            }
            finally
            {
                // Closed in finally, so both clients are released on success and on every failure
                // path.
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(userManagementClient);
            }

        }

        /// <summary>
        /// Reports the current length of a cached .data file. It returns 0 instead of failing when
        /// no such file exists, such as for an upload that has had no POST yet.
        /// </summary>
        [WebMethod]
        public Int64 GetFileSize(string fileId)
        {
            // No service client is opened here; only fileId selects the file.
            try
            {
                string cacheDirectoryPath = ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache;
                // GetFilePath raises ArgumentException for a fileId that contains characters not
                // allowed in file names.
                string filePath = FileMetadata.GetFilePath(cacheDirectoryPath, fileId);
                
                if ( !File.Exists( filePath ) )
                {
                    return 0;
                }
                else
                {
                    return new FileInfo(filePath).Length;
                }
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
        }

        /// <summary>
        /// Reserves an upload slot by writing only a .metadata file with the expected size. The
        /// bytes arrive later through POSTs to the FileStream handler.
        /// </summary>
        [WebMethod]
        public String AuthorizeFileUpload( string token, Int64 fileSize )
        {
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // The expiration is compared with local time, and an expired token is rejected
                // before any metadata is written.
                if (DateTime.Now > userManagementClient.GetTokenExpiration(token))
                {
                    // A SoapException is not a FaultException, so it skips the catch below and
                    // reaches the client as this receiver fault.
                    throw new SoapException("Token is expired.", Soap12FaultCodes.ReceiverFaultCode);
                }

                string cacheDirectoryPath = ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache;

                FileMetadata fileMetadata = new FileMetadata();
                fileMetadata.Username = userManagementClient.GetTokenUsername(token);
                // The declared size is stored without checks. MergeUploadedFile later compares it
                // with the length of the file actually received.
                fileMetadata.FileSize = fileSize;
                // Marking the file Upload is what lets the handler accept POSTs for this id and
                // lets MergeUploadedFile accept it. CreatedDate is left at its default here.
                fileMetadata.FileType = FileType.Upload;
                fileMetadata.Save(cacheDirectoryPath);

                return fileMetadata.FileId;
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Checks that an uploaded file is complete and belongs to the caller, then asks the
        /// FieldServer to merge it. It returns one MergeResult per entry the service reports.
        /// </summary>
        [WebMethod]
        public MergeResult[] MergeUploadedFile( string token, string fileId )
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Same expiry check as AuthorizeFileUpload, done before any cache file is read.
                if (DateTime.Now > userManagementClient.GetTokenExpiration(token))
                {
                    throw new SoapException("Token is expired.", Soap12FaultCodes.ReceiverFaultCode);
                }

                string cacheDirectoryPath = ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache;
                string username = userManagementClient.GetTokenUsername(token);
                // Load throws if no .metadata file exists for fileId, for example after
                // ReleaseFile has run.
                FileMetadata fileMetadata = FileMetadata.Load(cacheDirectoryPath, fileId);

                // The upload must belong to the token's user. Names are compared ignoring case
                // under the current culture, so "Ana" matches "ana".
                if ( !fileMetadata.Username.Equals( username, StringComparison.CurrentCultureIgnoreCase ) )
                {
                    throw new SoapException("User name mismatch", Soap12FaultCodes.SenderFaultCode);
                }

                // A download package's id is refused here, so only ids created by
                // AuthorizeFileUpload can be merged.
                if ( fileMetadata.FileType != FileType.Upload )
                {
                    throw new SoapException("Wrong file type (not marked as upload)", Soap12FaultCodes.SenderFaultCode);
                }

                // FileInfo.Length throws if no .data file was ever posted for this id.
                long fileSize = new FileInfo(fileMetadata.GetFilePath(cacheDirectoryPath)).Length;
                // Merging goes ahead only when the received length equals the size declared at
                // authorization. For example, declared 184320 and received 122880 gives
                // "expecting: 184320, received: 122880".
                if (fileSize != fileMetadata.FileSize)
                {
                    throw new SoapException(string.Format("File size mismatch (expecting: {0}, received: {1})", fileMetadata.FileSize, fileSize), Soap12FaultCodes.SenderFaultCode);
                }

                // The merge reads the .data file by path. The files are not deleted here, so they
                // stay in the cache until ReleaseFile.
                return fieldServerClient.MergeProject(token, fileMetadata.GetFilePath(cacheDirectoryPath)).ToArray();
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Deletes both cache files of an id and skips whichever is absent, so calling it again, or
        /// for an id with no files, does nothing. BuildMobileProject also calls it when a build
        /// fails.
        /// </summary>
        [WebMethod]
        public void ReleaseFile( string fileId )
        {
            try
            {
                if (File.Exists(FileMetadata.GetFilePath(ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, fileId)))
                {
                    File.Delete(FileMetadata.GetFilePath(ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, fileId));
                }
                // The .metadata file is removed last. Once it is gone, the handler answers
                // requests for this id with "File ID invalid".
                if (File.Exists(FileMetadata.GetMetadataFilePath(ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, fileId)))
                {
                    File.Delete(FileMetadata.GetMetadataFilePath(ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, fileId));
                }
            }
            catch (FaultException<FieldServerFault> e)
            {
                // Just pass on
                Logger.LogError("Error occured in DataTransfer.asmx", e);
                throw FaultExceptionToSoapException(e);
            }
        }
    }
}
