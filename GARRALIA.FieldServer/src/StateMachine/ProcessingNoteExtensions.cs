using System.Collections.Generic;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine
{
    public static class ProcessingNoteExtensions
    {
        /// <summary>
        /// Notes share a group only when OID, FeatureServiceId, CreatedBy and CreatedDate to the
        /// exact tick all match. Groups appear in order of first occurrence, each keeping input
        /// order.
        /// </summary>
        public static IEnumerable<IEnumerable<ProcessingNote>> GroupNotesByHistory(this IEnumerable<ProcessingNote> allNotes)
        {
            return allNotes.GroupBy(the => new { the.OID, the.FeatureServiceId, the.CreatedDate.Ticks, the.CreatedBy });
        }
    }
}
