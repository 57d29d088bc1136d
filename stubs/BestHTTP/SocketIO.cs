// Stand-in for the BestHTTP engine plug-in's socket.io client (BestHTTP.SocketIO): own replacement that hands on to
// NuGet SocketIOClient 4.0.5. Connection events are mapped to the plug-in's event names; every handler runs on the
// main thread (UnityEngine.Engine.Post), as in the plug-in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using PlatformSupport.Collections.ObjectModel;

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
    public delegate void SocketIOAckCallback(Socket socket, Packet originalPacket, params object[] args);
}

namespace BestHTTP.WebSocket
{
    /// <summary>Placeholder: the scripts only import this namespace.</summary>
    public sealed class WebSocket { }
}

namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors { Internal, User, Request }

    public class Error
    {
        public SocketIOErrors Code { get; private set; }
        public string Message { get; private set; }
        public Error(SocketIOErrors code, string message) { Code = code; Message = message; }
        public override string ToString() { return string.Format("Code: {0} Message: \"{1}\"", Code, Message); }
    }

    public class Packet
    {
        /// <summary>The raw socket.io array text, e.g. ["new_msg",{"effect":"liked"}].</summary>
        public string Payload { get; private set; }
        public Packet(string payload) { Payload = payload; }
    }

    public class SocketOptions
    {
        public bool AutoConnect { get; set; } = true;
        public bool Reconnection { get; set; } = true;
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(20);
        public bool QueryParamsOnlyForHandshake { get; set; } = true;
        public ObservableDictionary<string, string> AdditionalQueryParams { get; set; }
    }

    public class SocketManager
    {
        readonly SocketOptions options;
        readonly Uri address;
        readonly string path;
        SocketIOClient.SocketIO io;
        bool everConnected, closed;

        /// <summary>The socket of the "/" namespace.</summary>
        public Socket Socket { get; private set; }

        public SocketManager(Uri uri, SocketOptions options)
        {
            this.options = options ?? new SocketOptions();
            var redirected = new Uri(UnityEngine.Engine.Redirect(uri.ToString()));
            address = new Uri(redirected.GetLeftPart(UriPartial.Authority));
            // The plug-in's address path is the socket.io endpoint ("/socket.io/"); for the client a path names the namespace.
            path = redirected.AbsolutePath == "/" ? "/socket.io" : redirected.AbsolutePath.TrimEnd('/');
            Socket = new Socket();
            if (this.options.AutoConnect) Open();
        }

        public void Open()
        {
            closed = false;
            Socket.Fire("connecting");
            Task.Run(() => Connect(false));
        }

        public void Close()
        {
            closed = true;
            io?.Dispose();
        }

        // Reconnection is done here, on a fresh client per attempt (the client's own reconnection loop was seen to stall).
        async Task Connect(bool reconnecting)
        {
            for (int n = 1; !closed; n++)
            {
                if (reconnecting || n > 1) Socket.Fire("reconnecting");
                io?.Dispose();
                var c = io = NewClient();
                try { await c.ConnectAsync(); return; }
                catch (Exception e)
                {
                    if (TimedOut(e)) Socket.Fire("connect_timeout");
                    else Socket.Fire("error", new Error(SocketIOErrors.Internal, e.Message));
                }
                if (closed || !options.Reconnection) return;
                // Waits 1, 2, 4, then 5 seconds between attempts, with no random spread and no
                // attempt limit; the plug-in's options default to a 1 to 5 second delay randomised
                // by a factor of 0.5.
                await Task.Delay(Math.Min(1000 << Math.Min(n - 1, 3), 5000));
            }
        }

        static bool TimedOut(Exception e)
        {
            for (; e != null; e = e.InnerException)
                if (e is TimeoutException || e is OperationCanceledException) return true;
            return false;
        }

        SocketIOClient.SocketIO NewClient()
        {
            var o = new SocketIOClient.SocketIOOptions { ConnectionTimeout = options.Timeout, Reconnection = false, Path = path };
            if (options.AdditionalQueryParams != null && options.AdditionalQueryParams.Count > 0)
            {
                o.Query = new System.Collections.Specialized.NameValueCollection();
                foreach (var kv in options.AdditionalQueryParams) o.Query.Add(kv.Key, kv.Value);
            }
            var c = new SocketIOClient.SocketIO(address, o);
            c.OnConnected += (s, e) =>
            {
                if (everConnected) Socket.Fire("reconnect");
                everConnected = true;
                Socket.Fire("connect");
            };
            c.OnDisconnected += (s, reason) =>
            {
                Socket.Fire("disconnect", reason);
                bool lost = reason != SocketIOClient.DisconnectReason.IOClientDisconnect && reason != SocketIOClient.DisconnectReason.IOServerDisconnect;
                if (c == io && !closed && options.Reconnection && lost) Task.Run(() => Connect(true));
            };
            c.OnError += (s, message) => Socket.Fire("error", new Error(SocketIOErrors.User, message));
            Socket.Attach(c);
            return c;
        }
    }

    public class Socket
    {
        static readonly HashSet<string> LocalEvents = new HashSet<string> {
            "connecting", "connect", "connect_timeout", "disconnect", "error", "reconnecting", "reconnect", "reconnect_failed" };

        readonly Dictionary<string, List<SocketIOCallback>> handlers = new Dictionary<string, List<SocketIOCallback>>();
        SocketIOClient.SocketIO io;
        Task sending = Task.CompletedTask;

        internal Socket() { }

        public void On(string eventName, SocketIOCallback callback)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(eventName, out var list))
                {
                    handlers[eventName] = list = new List<SocketIOCallback>();
                    if (io != null) Listen(io, eventName);
                }
                list.Add(callback);
            }
        }

        // A new client of the manager: server events go to the handlers registered so far and later.
        internal void Attach(SocketIOClient.SocketIO client)
        {
            lock (handlers)
            {
                io = client;
                foreach (var name in handlers.Keys) Listen(client, name);
            }
        }

        void Listen(SocketIOClient.SocketIO client, string eventName)
        {
            if (LocalEvents.Contains(eventName)) return;
            client.On(eventName, ctx =>
            {
                // Handlers of server events get an empty args array and only the raw text in the
                // packet, whereas the plug-in decodes the event's JSON arguments into args.
                Dispatch(eventName, new Packet(ctx.RawText), new object[0]);
                return Task.CompletedTask;
            });
        }

        public Socket Emit(string eventName, params object[] args)
        {
            return Emit(eventName, (SocketIOAckCallback)null, args);
        }

        public Socket Emit(string eventName, SocketIOAckCallback callback, params object[] args)
        {
            args = args ?? new object[0];
            Func<SocketIOClient.Common.Messages.IDataMessage, Task> ack = null;
            if (callback != null)
                ack = m =>
                {
                    // The ack callback likewise gets no decoded arguments, only the raw text in
                    // the packet, unlike the plug-in, which passes the acknowledged values in
                    // args.
                    Post("ack of " + eventName, () => callback(this, new Packet(m.RawText)));
                    return Task.CompletedTask;
                };
            lock (handlers)   // one after another, in the order emitted
                sending = sending.ContinueWith(async _ =>
                {
                    var io = this.io;
                    try
                    {
                        if (io == null) throw new InvalidOperationException("not open");
                        if (ack != null) await io.EmitAsync(eventName, args, ack);
                        else if (args.Length > 0) await io.EmitAsync(eventName, args);
                        else await io.EmitAsync(eventName);
                    }
                    catch (Exception e) { Console.WriteLine("BestHTTP.SocketIO: could not emit " + eventName + ": " + e.Message); }
                }, TaskScheduler.Default).Unwrap();
            return this;
        }

        internal void Fire(string eventName, params object[] args)
        {
            Dispatch(eventName, new Packet(null), args);
        }

        void Dispatch(string eventName, Packet packet, object[] args)
        {
            Post(eventName, () =>
            {
                SocketIOCallback[] list;
                lock (handlers) list = handlers.TryGetValue(eventName, out var l) ? l.ToArray() : new SocketIOCallback[0];
                foreach (var h in list) h(this, packet, args);
            });
        }

        static void Post(string what, Action a)
        {
            UnityEngine.Engine.Post(() =>
            {
                try { a(); }
                catch (Exception e) { Console.WriteLine("BestHTTP.SocketIO: exception in the handler of " + what + ": " + e); }
            });
        }
    }
}
