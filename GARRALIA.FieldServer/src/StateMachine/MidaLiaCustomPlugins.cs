/*
 * Decodes a bit-mask code into the Plugin values it enables.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace GARRALIA.FieldServer.StateMachine
{
    public class MidaLiaCustomPlugins
    {
        /// <summary>
        /// With code 5 (binary 101), the values 1 and 4 are returned and 2 is not, in
        /// Enum.GetValues order.
        /// </summary>
        public static IEnumerable<Plugin> GetEnabledPlugins(uint plugInCode)
        {
            List<Plugin> plugins = new List<Plugin>();

            foreach(Plugin plugin in Enum.GetValues(typeof(Plugin)))
            {
                if(GetIsPluginEnabled(plugin, plugInCode))
                {
                    plugins.Add(plugin);
                }
            }

            return plugins;
        }

        public static bool GetIsPluginEnabled(Plugin plugin, uint plugInCode)
        {
            // Any shared bit counts, so a value of 0 is never enabled.
            return ((uint)plugin & plugInCode) != 0;
        }
       
    }
}
