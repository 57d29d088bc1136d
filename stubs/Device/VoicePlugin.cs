// Stand-in for the Android voice-chat plugin com.syrorix.voiceclient.TestClass (outside code): a line-based TCP room client on VOICE_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace com.syrorix.voiceclient
{
    public class TestClass
    {
        readonly object gate = new object();
        readonly List<(string, string)> pending = new List<(string, string)>();
        AndroidJavaProxy callback;
        TcpClient client;

        // Joins the room on VOICE_SERVER (host:port; ip/port are ignored); called while connected it leaves instead and returns false.
        public bool conect(string ip, string port, string user, string room, string pass, int n)
        {
            TcpClient old;
            lock (gate) { old = client; client = null; }
            if (old != null) { old.Close(); return false; }
            string addr = Environment.GetEnvironmentVariable("VOICE_SERVER");
            int colon = addr?.LastIndexOf(':') ?? -1;
            var c = new TcpClient();
            try
            {
                if (colon <= 0) throw new InvalidOperationException("VOICE_SERVER is not set");
                if (!c.ConnectAsync(addr.Substring(0, colon), int.Parse(addr.Substring(colon + 1))).Wait(3000)) throw new TimeoutException("connect timed out");
                var stream = c.GetStream();
                lock (gate) client = c;
                Emit("onConnectSuccess", addr);
                string join = "join " + room + " " + user;
                new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" }.WriteLine(join);
                Emit("onSendMessage", join);
                new Thread(() => Read(c, new StreamReader(stream))) { IsBackground = true }.Start();
                return true;
            }
            catch (Exception e)
            {
                c.Close();
                Emit("onConnectError", e is AggregateException a ? a.InnerException.Message : e.Message);
                return false;
            }
        }

        void Read(TcpClient c, StreamReader reader)
        {
            try { for (string line; (line = reader.ReadLine()) != null;) Emit("onRevMessage", line); }
            catch (Exception) { }
            lock (gate) if (client == c) client = null;
            c.Close();
            Emit("onDisConnect", "");
        }

        // Events so far and from now on go to proxy.Invoke(eventName, {message}) on the main thread.
        public void setmPluginCallback(AndroidJavaProxy proxy)
        {
            lock (gate)
            {
                callback = proxy;
                foreach (var (ev, msg) in pending) Post(proxy, ev, msg);
                pending.Clear();
            }
        }

        void Emit(string ev, string msg)
        {
            lock (gate) { if (callback == null) pending.Add((ev, msg)); else Post(callback, ev, msg); }
        }

        static void Post(AndroidJavaProxy proxy, string ev, string msg) => Engine.Post(() => proxy.Invoke(ev, new object[] { msg }));

        public bool record() { Debug.Log("voice plugin: record"); return true; }
        public bool ShowToast(string text) { Debug.Log("Toast: " + text); return true; }
    }
}
