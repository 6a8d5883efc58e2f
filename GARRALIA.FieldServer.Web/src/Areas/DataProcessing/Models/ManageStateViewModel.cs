namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using GARRALIA.FieldServer.StateMachine;
    using System.Web.Mvc;

    /// <summary>
    /// Holds variables that describe a state
    /// </summary>
    public class ManageStateViewModel
    {
        /// <summary>
        /// Initializes a new instance of the ManageStateViewModel class.
        /// </summary>
        public ManageStateViewModel()
        {
            // A new empty State is used for creating a state. The constructor below keeps the
            // passed State by reference.
            this.State = new State();
        }

        /// <summary>
        /// Initializes a new instance of the ManageStateViewModel class.
        /// </summary>
        public ManageStateViewModel(State s)
        {
            this.State = s;
        }

        /// <summary>
        /// Gets or sets a reference to the State
        /// </summary>
        public State State { get; set; }

        /// <summary>
        /// Gets or sets which form action being executed
        /// </summary>
        public string FormAction { get; set; }
    }
}
