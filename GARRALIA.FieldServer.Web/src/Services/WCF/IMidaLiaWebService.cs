/*
 * Declares a WCF contract that puts feature state tracking, map viewer lookups and user token
 * operations behind one service. Every operation except GetUserToken and GetTokenTrusted takes a
 * token; those two return a token string. Feature operations identify a feature by a static key
 * together with a pk_id.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Services.WCF
{
    [ServiceContract]
    public interface IMidaLiaWebService
    {
        // State Management WCF:
        [OperationContract]
        FeatureState GetFeatureState(string token, string staticKey, string pk_id);

        [OperationContract]
        IEnumerable<FeatureState> GetFeatureHistory(string token, string staticKey, string pk_id);

        /// <summary>
        /// Creates the first recorded state of a feature within a project, and takes an optional
        /// bundle id.
        /// </summary>
        [OperationContract]
        void IntializeFeature(string token, string staticKey, string pk_id, string metadata, Guid projectId, Guid? bundleId, State toState);

        /// <summary>
        /// Moves a feature to toState and returns the resulting FeatureState. The caller passes the
        /// id of the state it is replacing as previousStateId.
        /// </summary>
        [OperationContract]
        FeatureState SetFeatureState(string token, string staticKey, string pk_id, string metadata, string editedBy, State toState, Guid previousStateId, bool includeBundledFeatures);

        // MapViewer proxy WCF:
        [OperationContract]
        List<DynamicMap> GetMidaLiaMaps(string token);

        [OperationContract]
        List<StringKeyValuePair> GetEsriServiceURLs(string token, IEnumerable<string> staticKeys);

        // User Management WCF:
        [OperationContract]
        string GetUserToken(string username, string password);
        
        /// <summary>
        /// Issues a token for a username when given a trusted key in place of a password.
        /// </summary>
        [OperationContract]
        string GetTokenTrusted(string trustedKey, string username);
        
        [OperationContract]
        Boolean IsValidToken(string token);

        [OperationContract]
        string GetTokenUsername(string token);

        [OperationContract]
        bool TokenUserHasPermission(string token, string permissionName);

        [OperationContract]
        DateTime GetTokenExpiration(string token);

        [OperationContract]
        void ExpireToken(string token);

        [OperationContract]
        void ExtendToken(string token);

        [OperationContract]
        bool TokenUserIsInRole(string token, string roleName);
    }
}
