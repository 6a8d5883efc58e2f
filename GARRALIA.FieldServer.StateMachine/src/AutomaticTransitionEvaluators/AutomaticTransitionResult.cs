/*
 * Holds a result made of a flag saying whether to change state (true after construction), the new
 * State and a metadata string.
 */
using GARRALIA.FieldServer.Exceptions;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    public class AutomaticTransitionResult
    {
        public AutomaticTransitionResult()
        {
            this.ChangeState = true;
        }

        public bool ChangeState { get; set; }
        public State NewState { get; set; }
        public string Metadata { get; set; }

    }
}
