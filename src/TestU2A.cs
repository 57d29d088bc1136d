/*
 * Connects Unity to an Android voice plugin through an AndroidJavaObject. Start fills in the
 * connection settings, creates the Java object and builds a callback whose handler maps plugin
 * events onto isBegin, the join button's sprite and Log_txt. The join button toggles: from idle it
 * marks the session joined and schedules OnBtnClick 0.01 s later; from joined it resets and calls
 * OnBtnClick directly. OnBtnClick passes the settings to the plugin's "conect" and then registers
 * the callback. Exceptions from Java calls are caught and appended to Log_txt.
 */
using System;
using UnityEngine;
using Assets;
using UnityEngine.UI;

public class TestU2A : MonoBehaviour
{
    public string SyrorixVoiceUserName { get; set; }
    public string SyrorixVoiceRoomName { get; set; }
    public string SyrorixVoiceRoomPass { get; set; }
    public string SyrorixVoiceServerIP { get; set; }
    public int SyrorixVoiceServerPort { get; set; }

    /// <summary>
    /// If construction fails in Start, this stays null and later calls throw into their own catch
    /// blocks.
    /// </summary>
    private AndroidJavaObject _ajc;

    [SerializeField]
    public Text Log_txt;

    [SerializeField]
    public Button joinChannel;

    /// <summary>
    /// Handed to the plugin in OnBtnClick, after "conect" returns.
    /// </summary>
    private TcpVoiceAndroidPluginCallback tcpVoiceAndroidPluginCallback;

    /// <summary>
    /// True while joined or joining. It is set by JoinChannel, OnBtnClick and the plugin events.
    /// </summary>
    public bool isBegin = false;//是否开始语音

    private void Start()
    {
        // Fixed settings, passed to "conect" as strings, with the port converted through ToString.
        SyrorixVoiceRoomName = "380457397";
        SyrorixVoiceRoomPass = "";
        SyrorixVoiceServerIP = "203.0.113.10";
        SyrorixVoiceServerPort = 808;
        SyrorixVoiceUserName = "test";
        isBegin = false;
        try
        {
            _ajc = new AndroidJavaObject("com.syrorix.voiceclient.TestClass");

            string ToStringright = _ajc.ToString() + "!!!!!!";

            Debug.Log(ToStringright);

            Log_txt.text += ToStringright;

            // Connect success marks the session joined. Disconnect and error reset the state and
            // clear the log. Sent and received messages are prepended, so the newest is first:
            // with log "a", message "b" gives "b " + newline + "a". Other event names are ignored.
            tcpVoiceAndroidPluginCallback = new TcpVoiceAndroidPluginCallback((eventName, message) =>
            {
                if (eventName == "onConnectSuccess")
                {
                    isBegin = true;
                    joinChannel.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("djl");
                }
                else if (eventName == "onDisConnect")
                {
                    isBegin = false;
                    Log_txt.GetComponent<Text>().text = "";
                    joinChannel.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("dj");
                }
                else if (eventName == "onConnectError")
                {
                    isBegin = false;
                    Log_txt.GetComponent<Text>().text = "";
                    joinChannel.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("dj");
                }
                else if (eventName == "onSendMessage")
                {
                    if (Log_txt != null)
                    {
                        Log_txt.text = string.Format("{0} {1}", message, System.Environment.NewLine) + Log_txt.text;
                    }
                }
                else if (eventName == "onRevMessage")
                {
                    if (Log_txt != null)
                    {
                        Log_txt.text = string.Format("{0} {1}", message, System.Environment.NewLine) + Log_txt.text;
                    }
                }
            });
        }
        catch (Exception ex)
        {
            Log_txt.text += ex.Message;
        }
        // Added outside the try so the button is wired even when plugin setup failed.
        joinChannel.onClick.AddListener(JoinChannel);
    }

    public void JoinChannel()
    {
        // State and sprite change before the plugin call, which Invoke runs by method name 0.01 s
        // later.
        if (isBegin == false)
        {
            isBegin = true;
            joinChannel.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("djl");
            Invoke("OnBtnClick", 0.01f);
        }
        else
        {
            // Leaving also ends in OnBtnClick, which calls "conect" with the same arguments.
            isBegin = false;
            Log_txt.GetComponent<Text>().text = "";
            joinChannel.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("dj");
            OnBtnClick();
        }
    }
    /// <summary>
    /// Asks the plugin to show a toast and logs only when it returns true.
    /// </summary>
    public void OnBtnClick333()
    {
        try
        {
            if (_ajc.Call<bool>("ShowToast", new object[] { "this is unity" }))
            {
                Debug.Log("当前日志来自OnBtnClick，反射方法success");
                Log_txt.text += "当前日志来自OnBtnClick，反射方法success";
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message + "3###3");
            Log_txt.text += ex.Message + "3###3";
        }
    }

    public void OnBtnClick()
    {
        try
        {
            // Arguments go in the order IP, port, user, room, password, 1. The callback is
            // registered whatever "conect" returns.
            bool connected = _ajc.Call<bool>("conect", new object[] { SyrorixVoiceServerIP, SyrorixVoiceServerPort.ToString(), SyrorixVoiceUserName, SyrorixVoiceRoomName, SyrorixVoiceRoomPass, 1 });
            _ajc.Call("setmPluginCallback", new object[] { tcpVoiceAndroidPluginCallback });
            if (connected)
            {
                Debug.Log("当前日志来自OnBtnClick，反射方法success");
                Log_txt.text += "当前日志来自OnBtnClick，反射方法success";
            }
            else
            {
                // Not connected: back to the state a join starts from.
                isBegin = false;
                joinChannel.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("dj");
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message + "3###3");
            Log_txt.text += ex.Message + "3###3";
        }
    }

    public void OnBtnClick2()
    {
        try
        {
            // Calls the plugin's "record" with no arguments and logs on true.
            if (_ajc.Call<bool>("record"))
            {
                Debug.Log("当前日志来自OnBtnClick2，反射方法success");
                Log_txt.text += "当前日志来自OnBtnClick，反射方法success";
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message + "3###3");
            Log_txt.text += ex.Message + "3###3";
        }
    }

    /// <summary>
    /// Appends the given content to the log after a fixed prefix.
    /// </summary>
    public void FromAndroid(string content)
    {
        Debug.Log("当前日志来自FromAndroid" + content);
        Log_txt.text += "当前日志来自FromAndroid" + content;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
