/*
 * Copies a parameter sequence into new provider parameters so the same values can be bound to
 * another command.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.Timers;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
   public static class DbExtensions
   {
      /// <summary>
      /// Only DbType, name and value are copied, and other settings such as direction and size keep
      /// the factory's defaults. An empty input gives an empty array.
      /// </summary>
      public static DbParameter[] GetCopy(this IEnumerable<DbParameter> coll, DbProviderFactory factory)
      {
         var l = new List<DbParameter>();
         foreach (var p in coll)
         {
            var copy = factory.CreateParameter();
            copy.DbType = p.DbType;
            copy.ParameterName = p.ParameterName;
            copy.Value = p.Value;
            l.Add(copy);
         }
         return l.ToArray();
      }
   }
}
