// The wrapper's Layer and Geometry namespaces: 020 ImageSetIO imports them, but none of their types is in
// this repository. These internal markers only let the namespaces exist.
namespace GARRALIA.Maplib.Layer { internal static class NamespaceMarker { } }
namespace GARRALIA.Maplib.Geometry { internal static class NamespaceMarker { } }
