/*
 * Names six state machine table kinds, nested in the storage class; values default to 0 through 5
 * in declared order.
 */
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
   public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
   {
      public enum StateMachineTableType
      {
         FeatureState,
         TrackedFeature,
         Workflow,
         State,
         TransitionSpec,
         ProcessingNote
      }
   }
}
