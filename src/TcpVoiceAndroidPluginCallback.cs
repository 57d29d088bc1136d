using System;
using UnityEngine;

namespace Assets
{
    /// <summary>
    /// Passes each event of the voice plugin on to the (eventName, message) action it was made with.
    /// </summary>
    public class TcpVoiceAndroidPluginCallback : AndroidJavaProxy
    {
        private readonly Action<string, string> callback;

        public TcpVoiceAndroidPluginCallback(Action<string, string> callback) : base("com.syrorix.voiceclient.PluginCallback")
        {
            this.callback = callback;
        }

        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            callback(methodName, args != null && args.Length > 0 ? args[0] as string : null);
            return null;
        }
    }
}
