// Stand-in for the Windows Net.Tcp Port Sharing Service, which Mono lacks: Mono's net.tcp listener
// binds its port alone, so the three hosts on Settings.ServiceUrl could not share it. Under Mono
// each host listens on a free loopback port, and one router on the shared port hands every
// connection to the host named by the path of the Via in the client's framing preamble.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service
{
    internal static class NetTcpPortSharing
    {
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;
        private static readonly Dictionary<int, TcpListener> Routers = new Dictionary<int, TcpListener>();
        private static readonly Dictionary<string, int> Routes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The URI the host of baseAddress/path listens on: that address itself where the system
        /// shares ports, otherwise a private loopback port that the router on the shared port feeds.
        /// </summary>
        public static Uri ListenUri(Uri baseAddress, string path)
        {
            var shared = new Uri(baseAddress.AbsoluteUri.TrimEnd('/') + "/" + path);
            if (!IsMono)
                return shared;

            lock (Routes)
            {
                int backendPort;
                if (!Routes.TryGetValue(shared.AbsolutePath, out backendPort))
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    backendPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    Routes[shared.AbsolutePath] = backendPort;
                }
                if (!Routers.ContainsKey(shared.Port))
                {
                    var router = new TcpListener(IPAddress.Any, shared.Port);
                    router.Start();
                    Routers[shared.Port] = router;
                    new Thread(() => AcceptLoop(router)) { IsBackground = true, Name = "net.tcp port sharing " + shared.Port }.Start();
                }
                return new Uri("net.tcp://127.0.0.1:" + backendPort + shared.AbsolutePath);
            }
        }

        private static void AcceptLoop(TcpListener router)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = router.AcceptTcpClient();
                }
                catch (Exception e)
                {
                    Logger.LogError("Port sharing router stopped.", e);
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Route(client));
            }
        }

        /// <summary>
        /// Reads the version (00 major minor), mode (01 mode) and via (02 length uri) records,
        /// then connects to the host of the via's path, replays them and pumps both ways.
        /// </summary>
        private static void Route(TcpClient client)
        {
            try
            {
                var input = client.GetStream();
                var preamble = new MemoryStream();
                Func<int> next = () =>
                {
                    int b = input.ReadByte();
                    if (b < 0)
                        throw new EndOfStreamException();
                    preamble.WriteByte((byte)b);
                    return b;
                };
                if (next() != 0x00) throw new InvalidDataException("No version record.");
                next(); next();
                if (next() != 0x01) throw new InvalidDataException("No mode record.");
                next();
                if (next() != 0x02) throw new InvalidDataException("No via record.");
                int length = 0;
                for (int shift = 0, b = 0x80; (b & 0x80) != 0; shift += 7)
                {
                    b = next();
                    length |= (b & 0x7F) << shift;
                }
                var via = new byte[length];
                for (int i = 0; i < length; i++)
                    via[i] = (byte)next();

                var path = new Uri(Encoding.UTF8.GetString(via)).AbsolutePath;
                int backendPort;
                lock (Routes)
                {
                    if (!Routes.TryGetValue(path, out backendPort))
                        throw new InvalidDataException("No service listens on " + path + ".");
                }

                var backend = new TcpClient("127.0.0.1", backendPort);
                var output = backend.GetStream();
                preamble.WriteTo(output);
                Task.WhenAny(input.CopyToAsync(output), output.CopyToAsync(input)).ContinueWith(t =>
                {
                    backend.Close();
                    client.Close();
                });
            }
            catch (Exception e)
            {
                Logger.LogWarning("Port sharing router refused a connection: " + e.Message);
                client.Close();
            }
        }

        /// <summary>
        /// Mono's net.tcp listener (TcpChannelListener) can drop a connection unanswered, so that its
        /// client hangs in channel open: (1) its accept finds the queue of accepted sockets empty and
        /// only then adds its wait handle, so a socket queued in between is signalled to nobody
        /// until the next connection; (2) it throws away a new socket whose remote end equals that
        /// of a session it still lists, and throws on a listed session whose socket is closed -
        /// behind the router every remote end is 127.0.0.1 with reused ports. This gives each
        /// listener a handle list that sets a handle added while a socket is queued, and a session
        /// list that keeps nothing (the dispatcher tracks and closes the sessions itself).
        /// </summary>
        internal sealed class AcceptWakeUp : IServiceBehavior
        {
            public void Validate(ServiceDescription description, ServiceHostBase host) { }
            public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }
            public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
            {
                var flags = BindingFlags.Instance | BindingFlags.NonPublic;
                foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
                {
                    // The tcp listener sits inside Mono's transaction listener.
                    object listener = dispatcher.Listener;
                    var inner = listener.GetType().GetField("inner_listener", flags);
                    if (inner != null)
                        listener = inner.GetValue(listener);
                    var handles = listener.GetType().GetField("accept_handles", flags);
                    var queue = listener.GetType().GetField("accepted_clients", flags);
                    var sessions = listener.GetType().GetField("accepted_channels", flags);
                    if (handles != null && queue != null && sessions != null)
                    {
                        handles.SetValue(listener, new WakingHandles((ICollection)queue.GetValue(listener)));
                        sessions.SetValue(listener, Activator.CreateInstance(typeof(Unlisted<>).MakeGenericType(sessions.FieldType.GetGenericArguments())));
                    }
                }
            }
        }

        private sealed class WakingHandles : SynchronizedCollection<ManualResetEvent>
        {
            private readonly ICollection _queue;
            public WakingHandles(ICollection queue) { _queue = queue; }

            protected override void InsertItem(int index, ManualResetEvent item)
            {
                base.InsertItem(index, item);
                if (_queue.Count > 0)
                    item.Set();
            }
        }

        private sealed class Unlisted<T> : SynchronizedCollection<T>
        {
            protected override void InsertItem(int index, T item) { }
        }
    }
}
