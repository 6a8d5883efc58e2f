namespace GARRALIA.FieldServer.Setup.ViewModels
{
	/// <summary>
	/// Setup task view model that shows a non-changing state that will always be loaded from the provided status
	/// </summary>
	class ReadonlySetupTaskViewModel : SetupTaskViewModel
	{
		/// <summary>
		/// Status is fixed at construction and never recomputed.
		/// </summary>
		public ReadonlySetupTaskViewModel(string taskName, string taskDescription, bool? taskComplete, string taskStatus)
		{
			TaskName = taskName;
			TaskDescription = taskDescription;
			TaskComplete = taskComplete;
			TaskStatus = taskStatus;
		}

		public override bool SupportsRunTaskSetup
		{
			get { return false;}
		}

		/// <summary>
		/// Left empty so a refresh keeps the values passed to the constructor.
		/// </summary>
		protected override void CheckTaskStatusImp()
		{
			//Intentionally don't check the status. This is a readonly setup task
		}
	}
}
