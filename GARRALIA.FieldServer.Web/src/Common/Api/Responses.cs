/*
 * Small generic wrappers that each give one API value a named JSON property. The constructor sets
 * that property, and the type parameter leaves the value's type to the caller. PermissionResponse
 * and RoleResponse also carry the name that was asked about. A controller builds a wrapper around
 * its result and the serializer writes the property name as the key.
 */
namespace GARRALIA.FieldServer.Web.Common.Api
{
    // The JSON bodies of the REST API (Rest/FieldServer, Rest/Token, Rest/UserManagement): each
    // names its value after what it holds, so a client reads e.g. {"Token":"..."} or {"Ping":true}.

    /// <summary>A reply that carries no value.</summary>
    public class EmptyResponse
    {
    }

    public class TokenResponse<T>
    {
        public TokenResponse(T token) { Token = token; }
        public T Token { get; set; }
    }

    public class ErrorResponse<T>
    {
        public ErrorResponse(T error) { Error = error; }
        public T Error { get; set; }
    }

    public class ExpirationResponse<T>
    {
        public ExpirationResponse(T expiration) { Expiration = expiration; }
        public T Expiration { get; set; }
    }

    public class IsValidResponse<T>
    {
        public IsValidResponse(T isValid) { IsValid = isValid; }
        public T IsValid { get; set; }
    }

    public class PingResponse<T>
    {
        public PingResponse(T ping) { Ping = ping; }
        public T Ping { get; set; }
    }

    public class UsernameResponse<T>
    {
        public UsernameResponse(T username) { Username = username; }
        public T Username { get; set; }
    }

    public class CanViewResponse<T>
    {
        public CanViewResponse(T canView) { CanView = canView; }
        public T CanView { get; set; }
    }

    /// <summary>
    /// Pairs the permission name with the answer, so a client that checks several permissions can
    /// tell the replies apart.
    /// </summary>
    public class PermissionResponse<TName, TValue>
    {
        public PermissionResponse(TName permission, TValue hasPermission) { Permission = permission; HasPermission = hasPermission; }
        public TName Permission { get; set; }
        public TValue HasPermission { get; set; }
    }

    /// <summary>
    /// Same shape as PermissionResponse, but for role membership: the role name and whether the
    /// user is in it.
    /// </summary>
    public class RoleResponse<TName, TValue>
    {
        public RoleResponse(TName role, TValue isInRole) { Role = role; IsInRole = isInRole; }
        public TName Role { get; set; }
        public TValue IsInRole { get; set; }
    }
}
