/*
 * Connects the app to a Socket.IO server with BestHTTP, logs connection lifecycle events and
 * reacts to pushed messages. Connect builds the manager with auto-connect off, registers every
 * handler, then opens the connection. Once connected, the connect handler emits a "login" event
 * with device identifiers through this singleton's own Send. Incoming "new_msg" packets go through
 * GetDataFromPayload, are parsed with LitJson and dispatched on their "effect" field, some cases
 * calling into other singletons. Errors reach any SocketIOErrorEvent subscribers, and the file
 * also declares two serializable token DTOs.
 */
using System;
using UnityEngine;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using BestHTTP.WebSocket;
using System.Collections.Generic;
using PlatformSupport.Collections.ObjectModel;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using LitJson;

/// <summary>
/// Response envelope holding a token payload and a numeric error code; [Serializable] lets Unity
/// serializers fill its public fields.
/// </summary>
[Serializable]
public class GetTokenResponseDTO
{
    public GetTokenDTO data;
    public int errorCode;

}
[Serializable]
public class GetTokenDTO
{
    public string socketUrl;
    public string token;
}




public class SocketIOController : SimpleFrame.Singleton<SocketIOController>
{
    static string address = "http://ws.socket-server.example:12120";

    /// <summary>
    /// Events, delegates
    /// </summary>
    public System.Action<Error> SocketIOErrorEvent;

    /// <summary>
    /// SocketManager object for connecting to a socket.io server
    /// </summary>
    public SocketManager Manager { get; private set; }

    /// <summary>
    /// Returns the text after the first comma, minus the final character, trimmed. For
    /// ["new_msg",{"effect":"liked"}] (length 30) the comma is at 10, so Substring(11, 18) gives
    /// {"effect":"liked"}. Null or empty input returns an empty string; with no comma endPos is -1
    /// and the result is everything but the last character.
    /// </summary>
    public static string GetDataFromPayload(string payload)
    {
        if (string.IsNullOrEmpty(payload))
            return string.Empty;

        int startPos = 1;
        int endPos = payload.IndexOf(",");

        return payload.Substring(endPos + startPos, payload.Length - endPos - startPos - 1).Trim();
    }

    private SocketIOController()
    {
    }


    void OnRequsetFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        Debug.Log("request Finished! text received:" + response.DataAsText);
    }
    /// <summary>
    /// Accepts a server certificate only when the TLS check reported no policy errors at all.
    /// </summary>
    static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain,
    SslPolicyErrors errors)
    {
        return errors == SslPolicyErrors.None;
    }

    public void Connect()
    {
        SocketOptions options = new SocketOptions();
        // Auto-connect is off so that all handlers below are registered before Open starts the
        // connection, and none of the early events are missed.
        options.AutoConnect = false;
        options.Reconnection = true;

        // Set connection timeout
        options.Timeout = TimeSpan.FromMilliseconds(5000);
        
        // With this false, the additional query parameters go with every request, not just the
        // handshake; the dictionary starts empty.
        options.QueryParamsOnlyForHandshake = false;
        options.AdditionalQueryParams = new ObservableDictionary<string, string>();
        // Create manager and do not connect right away
        Manager = new SocketManager(new Uri(address), options);


        Manager.Socket.On("connecting", OnSocketConnecting); //连接中 
        Manager.Socket.On("connect", OnSocketIOConnect); //连接成功 
        Manager.Socket.On("connect_timeout", OnSocketIOConnectTimeout); //连接超时 
        Manager.Socket.On("reconnecting", OnSocketReconnecting); //重连中 
        Manager.Socket.On("reconnect", OnSocketReconnect); //重连成功 
        Manager.Socket.On("reconnect_failed", OnSocketReconnectFailed); //重连失败 
        Manager.Socket.On("disconnect", OnSocketDisconnect); //连接断开 
        Manager.Socket.On("error", OnSocketIOError); //连接异常 

        Manager.Socket.On("update_online_count", OnSocketOnlineCount);
        Manager.Socket.On("new_msg", OnHandle);

        // Must come after the handler registrations above.
        Manager.Open();
    }

 

    private void OnHandle(Socket socket, Packet packet, object[] args)
    {

        // Strips the event name and outer brackets, leaving only the JSON object.
        string message = GetDataFromPayload(packet.Payload);

        JsonData jd = JsonMapper.ToObject(message);
        // Messages without an "effect" key are ignored; unknown effect values fall through every
        // branch and do nothing.
        if (jd.Keys.Contains("effect"))
        {
            string str= (string)jd["effect"];
            if (str == "liked")
            {
                Debug.Log("有人点赞了");
            }
            else if(str == "gift")
            {
                Debug.Log(message);
                Debug.Log("有人送礼物了");
            }
            else if (str == "miniapplogout")
            {

                Debug.Log("账号被小程序解绑了");

                MonoSingleton<URLTools>.Instance.OutLoginButton();

            }else if (str == "miniapplogin")
            {

                Debug.Log("小程序发来了登录指令");

                // The full message is parsed again into a typed object so its "extra" field can be
                // read; int.Parse throws if extra is not an integer string.
                SecondaryLoginData slogin = JsonMapper.ToObject<SecondaryLoginData>(message);
                Debug.Log(slogin.extra);
                // The key code is stored before Getlogin is called.
                MonoSingleton<VideoDataStorage>.Instance.keyCode = int.Parse(slogin.extra);
                MonoSingleton<URLTools>.Instance.Getlogin();
            }
        }
            	

    }
          

    private void OnSocketOnlineCount(Socket socket, Packet packet, object[] args)
    {
        // Each lifecycle handler wraps its body in an empty catch, so any exception inside it is
        // swallowed and never reaches the socket library.
        try
        {
            string data = GetDataFromPayload(packet.Payload);
            Debug.Log("SocketIOController::OnSocketIOConnect - SocketIO Callback!" + data);
        }
        catch { }

    }

    private void OnSocketConnecting(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketConnecting - SocketIO Connecting!");
            

        }
        catch { }
      
    }

    private void OnSocketIOConnect(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketIOConnect - SocketIO Connect!");


            // Login payload sent once per successful connection; the device serial number fills
            // both "rec_no" and "ua".
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("channel_type", 31);
            dict.Add("rec_no",Pvr_UnitySDKAPI.System.UPvr_GetDeviceSN());
            dict.Add("device", 4);
            dict.Add("ua", Pvr_UnitySDKAPI.System.UPvr_GetDeviceSN());
            dict.Add("version", 1);
            dict.Add("reg_id", "demo_user888");
            SocketIOController.Instance.Send("login", dict);
            

        }
        catch { }

    }
    private void OnSocketIOConnectTimeout(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketIOConnectTimeout - SocketIO Connect Timeout!");
            

        }
        catch { }

    }
    private void OnSocketReconnecting(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketReconnecting - SocketIO Reconnecting!");

        }
        catch { }

    }
    private void OnSocketReconnect(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketReconnect - SocketIO Reconnect!");

        }
        catch { }

    }
    private void OnSocketReconnectFailed(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketReconnectFailed - SocketIO Reconnect Failed!");

        }
        catch { }

    }
    private void OnSocketDisconnect(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            Debug.Log("SocketIOController::OnSocketDisconnect - SocketIO Disconnect!");

        }
        catch { }

    }
    /// <summary>
    /// Called when an error occured while seting up the connection
    /// </summary>
    private void OnSocketIOError(Socket socket, Packet packet, params object[] args)
    {
        try
        {
            // The library passes the error as the first argument; if it is not an Error,
            // error.ToString() throws and the empty catch swallows it, so subscribers are not
            // notified.
            Error error = args[0] as Error;
            Debug.Log(string.Format("SocketIOController::OnSocketIOError - SocketIO Error:{0}", error.ToString()));

            switch (error.Code)
            {
                case SocketIOErrors.User:
                    break;
                case SocketIOErrors.Internal:
                    break;
                case SocketIOErrors.Request:
                    break;
                default:
                    break;
            }
            // Forwards the error to whoever subscribed; with no subscribers nothing happens.
            if (SocketIOErrorEvent != null) SocketIOErrorEvent(error);
        }
        catch { }

    }

    public void Send(string evtName)
    {
        // Guards only against a missing manager or socket, so calling any Send before Connect logs
        // an error instead of throwing.
        if (Manager != null && Manager.Socket != null)
        {
            Manager.Socket.Emit(evtName);
        }
        else
        {
            Debug.LogError("SocketIOController::Send - Socket is Null or not Connected!!!");
        }
    }

    public void Send(string evtName, object data)
    {
        if (Manager != null && Manager.Socket != null)
        {
            Manager.Socket.Emit(evtName, data);
        }
        else
        {
            Debug.LogError("SocketIOController::Send - Socket is Null or not Connected!!!");
        }
    }


    public void Send(string evtName, string data, SocketIOAckCallback ack)
    {
        if (Manager != null && Manager.Socket != null)
        {
            // The acknowledgement callback goes before the data here, matching the Emit overload
            // that takes the callback followed by the arguments.
            Manager.Socket.Emit(evtName, ack, data);
        }
        else
        {
            Debug.LogError("SocketIOController::Send - Socket is Null or not Connected!!!");
        }
    }

    public void OnApplicationQuit()
    {
        
    }


}
