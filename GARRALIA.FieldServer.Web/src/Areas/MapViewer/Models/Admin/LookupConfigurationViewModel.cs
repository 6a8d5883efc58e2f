/*
 * Form model for an external lookup: a connection string name, its database type, a static key and
 * the query text, copied from the store entity.
 */
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
	public class LookupConfigurationViewModel
    {
		public string ConnectionStringName { get; set; }
		public ConnectionDbType ConnectionDBType { get; set; }
		public string StaticKey { get; set; }
		public string QueryText { get; set; }

		public LookupConfigurationViewModel()
		{
			ConnectionStringName = "";
			ConnectionDBType = ConnectionDbType.Sql;
			StaticKey = "";
			QueryText = "";
		}
		/// <summary>
		/// A null store leaves the strings null and the type at its default, while the
		/// parameterless form sets empty strings and Sql.
		/// </summary>
		public LookupConfigurationViewModel(LookupConfiguration store)
		{
			if (store != null)
			{
				ConnectionDBType = store.ConnectionDBType;
				ConnectionStringName = store.ConnectionStringName;
				QueryText = store.QueryText;
				StaticKey = store.StaticKey;
			}
		}
    }

}
