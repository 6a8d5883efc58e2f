using System.Collections.Generic;

namespace GARRALIA.DataInterchange.Base 
{
	/// <summary>
	/// Arguments that can be passed to the transfer export.
	/// </summary>
	public class TransferDefMergeArguments
	{
		public GARRALIA.Project.ProjectModel Project { get; set; }
		
		public bool IsPostProcessMerge { get; set; }

		private List<FullyQualifiedAttributeValue> _constantMergeValues;

		public TransferDefMergeArguments()
		{
		}

		/// <summary>
		/// Null until assigned, because the constructor sets nothing.
		/// </summary>
		public List<FullyQualifiedAttributeValue> ConstantMergeValues
		{
			get { return _constantMergeValues; }
			set { _constantMergeValues = value; }
		}
	}
}//namespace
