/*
 * Entity row mapped by CPConfigContext to the configuration table, keyed by ID.
 */
using System;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData
{
	public class CPConfig
	{
		public Guid ID { get; set; }
		public DateTime BACKUP_DATETIME { get; set; }
		public string CONFIG_TYPE { get; set; }
		public string BACKUP_DATA { get; set; }
	}
}
