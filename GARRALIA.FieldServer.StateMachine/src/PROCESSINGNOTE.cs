/*
 * Maps a processing note between the ProcessingNote model and a storage entity linked to a
 * FEATURE. CreateFrom finds the owning feature in the given context, and Convert reads the service
 * name and OID back through that feature.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using GARRALIA.FieldServer.Exceptions;

namespace GARRALIA.FieldServer.StateMachine
{
    public class PROCESSINGNOTE
    {
        public System.Guid ID { get; set; }

        [Required]
        public System.Guid FEATURE_ID { get; set; }

        [Required]
        public string CREATED_BY { get; set; }

        public string LAST_MODIFIED_BY { get; set; }

        public System.DateTime CREATED_DATE { get; set; }

        public Nullable<System.DateTime> LAST_MODIFIED_DATE { get; set; }

        public Nullable<System.DateTime> DELETED_DATE { get; set; }

        [Required]
        public string NOTE { get; set; }

        public virtual FEATURE FEATURE { get; set; }
        
        public static PROCESSINGNOTE CreateFrom(ProcessingNote note, AdoStateMachineStorageContainer context)
        {
            // A null Id gets a fresh Guid. Unlike STATE.CreateFrom, the new id is not written back
            // onto the note.
            var id = note.Id ?? Guid.NewGuid();
            var entity = new PROCESSINGNOTE
            {
                ID = id,
                NOTE = note.Note,
                CREATED_BY = note.CreatedBy,
                LAST_MODIFIED_BY = note.ModifiedBy,
                CREATED_DATE = note.CreatedDate,
                LAST_MODIFIED_DATE = note.LastModified,
                DELETED_DATE = note.DeletedDate,
                FEATURE = context.Features.FirstOrDefault(f => f.FEATURESPEC.NAME == note.FeatureServiceId && f.PK_ID == note.OID)
            };

            // The lookup matches FeatureServiceId against FEATURESPEC.NAME and OID against PK_ID.
            // If no feature matches, it throws rather than returning an entity with no feature.
            if (entity.FEATURE == null)
                throw new UnexpectedException("Did not find feature to attach processing note to");

            return entity;
        }
        /// <summary>
        /// FEATURE and its FEATURESPEC must both be set or loaded, or the property reads below
        /// throw.
        /// </summary>
        public ProcessingNote Convert()
        {
            var note = new ProcessingNote
            {
               Id = ID,
               Note = NOTE,
               CreatedBy = CREATED_BY,
               ModifiedBy = LAST_MODIFIED_BY,
               CreatedDate = CREATED_DATE,
               LastModified = LAST_MODIFIED_DATE,
               DeletedDate = DELETED_DATE,
               FeatureServiceId = this.FEATURE.FEATURESPEC.NAME,
               OID = this.FEATURE.PK_ID
            };

            return note;
        }
    }
}
