/*
 * Form model for editing an external lookup. It pairs the lookup settings with the form action, a
 * validation message and a list of string key/value pairs.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
	public class ManageLookupViewModel
    {
		public LookupConfigurationViewModel LookupConfig { get; set; }

		public string FormAction { get; set; }

		public string ValidationErrorDescription { get; set; }

		public List<StringKeyValuePair> Values { get; set; }

		public ManageLookupViewModel()
		{
			LookupConfig = new LookupConfigurationViewModel();
		}

		/// <summary>
		/// A null store leaves LookupConfig null, unlike the parameterless form. Both constructors
		/// leave Values null.
		/// </summary>
		public ManageLookupViewModel(LookupConfiguration store)
		{
			if (store != null)
			{
				this.LookupConfig = new LookupConfigurationViewModel(store);
			}
		}
	}
}
