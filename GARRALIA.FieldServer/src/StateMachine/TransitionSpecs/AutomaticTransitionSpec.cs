/*
 * Abstract base, with no members of its own, for the automatic transition specs; the KnownType
 * list lets the data contract serializer accept these subclasses wherever this type is declared.
 */
using System.Runtime.Serialization;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    [KnownType(typeof(GeoProcessingTransitionSpec))]
    [KnownType(typeof(CSharpCustomTransitionSpec))]
    [KnownType(typeof(AttributeCriteriaTransitionSpec))]
    [KnownType(typeof(EmailAutomaticTransitionSpec))]
    [KnownType(typeof(NCSPodsLoaderTransitionSpec))]
    public abstract class AutomaticTransitionSpec : TransitionSpec
    {
    }
}
