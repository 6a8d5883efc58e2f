/*
 * Entity holding a feature id and entry time, keyed by nullable FEATURE_ID.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.StateMachine
{
   public class OUT_OF_SYNC_FEATURE
   {
      [Key]
      public Guid? FEATURE_ID { get; set; }

      public DateTime? TIME_ENTERED { get; set; }
   }
}
