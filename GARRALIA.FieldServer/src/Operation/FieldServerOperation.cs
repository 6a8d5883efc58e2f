using System;
using System.Runtime.Serialization;
using GARRALIA.FieldServer.StateMachine;

namespace GARRALIA.FieldServer.Operation
{
    [DataContract]
    public class FieldServerOperation
    {
        public FieldServerOperation(String user) 
        {
            // Each operation gets a new id when it is constructed.
            OperationId = System.Guid.NewGuid();
            InitiatedByUser = user;
        }

        [DataMember]
        public System.Guid OperationId { get; set; }
        [DataMember]
        public String InitiatedByUser { get; set; }
        [DataMember]
        public virtual double PercentComplete { get; set; }
        [DataMember]
        public System.DateTime StartTime { get; set; }

        /// <summary>
        /// This timestamp should be set as close as possible to when the operation is initiated, for a more accurate EstimatedTimeRemaining.
        /// </summary>
        public void Start()
        {
            // Uses local time, which must match the DateTime.Now used in EstimatedTimeRemaining.
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// Do not use this value to make important decisions. It is only a rough estimate to aid users in deciding whether to wait for certain operations.
        /// </summary>
        public TimeSpan EstimatedTimeRemaining
        {
            get
            {
                // PercentComplete is treated as a fraction from 0 to 1. Example: 0.25 becomes 25,
                // so 75 remains.
                double percentComplete = PercentComplete * 100;
                if (percentComplete <= 0)
                    return TimeSpan.MaxValue;
                double percentRemaining = 100 - percentComplete;
                // Example: 10 minutes elapsed at 25% gives 0.4 minutes per percent, and 75 percent
                // remaining gives 30 minutes.
                double ticksPerPercent = (DateTime.Now - StartTime).Ticks / percentComplete;
                long ticksRemaining = (long)(ticksPerPercent * percentRemaining);
                return TimeSpan.FromTicks(ticksRemaining);
            }
        }
    }

    [DataContract]
    public class BatchTransitionOperation : FieldServerOperation
    {
        public BatchTransitionOperation(System.Guid querySetId, State toState, String commitMessage, String user) : base(user)
        {
            QuerySetId = querySetId;
            ToState = toState;
            CommitMessage = commitMessage;
        }

        [DataMember]
        public String CommitMessage { get; set; }
        [DataMember]
        public State ToState { get; set; }

        /// <summary>
        /// Not really required now. The operation encapsulates the Query Set so it must exist in order to pass it to the method which this operation will call when it is started.
        /// </summary>
        [DataMember]
        public System.Guid QuerySetId { get; set; }
    }

}
