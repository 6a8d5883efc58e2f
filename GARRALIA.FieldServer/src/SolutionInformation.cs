using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;


namespace GARRALIA.FieldServer
{
	/// <summary>
	/// A cached solution's summary as shown to clients.
	/// </summary>
	[DataContract]
	public class SolutionInformation
	{
		/// <summary>
		/// the name as defined in the SYSTEM_INFORMATION_METADATA_ table.
		/// </summary>
		[DataMember]
		[Display(Name = "Solution Name")]
		public string SolutionName { get; set; }

		/// <summary>
		/// the name as defined in the SYSTEM_INFORMATION_METADATA_ table.
		/// </summary>
		[Display(Name = "Project / Display Name")]
		[DataMember]
		public string DisplayName { get; set; }

		/// <summary>
		/// the description value of the project instance
		/// </summary>
		[DataMember]
		[Display(Name = "Description")]
		public string Description { get; set; }

		/// <summary>
		/// how many instances for this solution are currently in memory cache
		/// </summary>
		[DataMember]
		[Display(Name = "Number of Instances Cached")]
		public int NumInstancesCached { get; set; }

		/// <summary>
		/// The result of the pass/fail of the validation checks on this solution.
		/// </summary>
		[Display(Name = "Validation Result")]
		[DataMember]
		public ValidationResult ValidationResult { get; set; }

		/// <summary>
		/// Useful for optimizing performance for hot-swapping solutions
		/// </summary>
		/// <returns></returns>
		public SolutionInformation Clone()
		{
			// Shallow: the copy shares the same ValidationResult object.
			return (SolutionInformation)this.MemberwiseClone();
		}
	}
}
