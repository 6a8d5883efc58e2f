// Plain stand-in for the field application's native engine objects (IxvoMex WndProc, LorreDex GlobalData,
// ZenreRel options, toolbars), which are not installed here: one proxy serves any of their interfaces and
// answers from a table of property values and method bodies (delegates); event handlers are kept there too.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace TalleZa.Example
{
    public class StandIn : RealProxy
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        private StandIn(Type type) : base(type) { }

        /// <summary>An object of interface T; namesAndValues pairs a member name with its value or body.</summary>
        public static T Of<T>(params object[] namesAndValues)
        {
            StandIn standIn = new StandIn(typeof(T));
            for (int i = 0; i < namesAndValues.Length; i += 2)
                standIn.m_values[(string)namesAndValues[i]] = namesAndValues[i + 1];
            return (T)standIn.GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            string name = method.Name;
            object result = null;
            if (name.StartsWith("set_") || name.StartsWith("add_"))
                m_values[name.Substring(4)] = call.Args[0];
            else if (m_values.TryGetValue(name.StartsWith("get_") ? name.Substring(4) : name, out result) && !name.StartsWith("get_"))
                result = ((Delegate)result).DynamicInvoke(call.Args);
            if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);
            return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
        }
    }
}
