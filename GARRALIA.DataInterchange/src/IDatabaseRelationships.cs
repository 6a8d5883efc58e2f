/*
 * Lists relationships for a whole database or for one attribute.
 */
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange
{
    public interface IDatabaseRelationships
    {
        List<RelationshipInfo> GetRelationships();
        List<RelationshipInfo> GetRelationships(IAttribute attribute);
    }
}
