/*
 * Plays a video on a Pico headset and handles headset and controller input around it. Start hides
 * the outer overlay and the VR menu, docks the menu under the camera rig's "Cube", sets the "Head"
 * camera on three canvases and starts the player. Each frame, Update does three things: it polls
 * the proximity sensor to stop or resume the player, it toggles the menu from several inputs
 * through one shared counter, and it groups Escape presses into timed windows. A window with two
 * or more presses runs loadScene, which calls Begin and then loads scene index 1.
 */
using Pvr_UnitySDKAPI;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pico_psensor : MonoBehaviour
{
    /// <summary>
    /// The menu that moves between a docked pose under "Cube" (hidden) and parent_point (shown).
    /// </summary>
    public GameObject VRUI;
    /// <summary>
    /// Only its Canvas camera is set here.
    /// </summary>
    public   GameObject vrui;
    public GameObject Settings;        //设置按钮
    public GameObject Volume;          //音量弹框
    /// <summary>
    /// The parent the menu takes when it is shown.
    /// </summary>
    public GameObject parent_point;
    /// <summary>
    /// Shared press count for all three toggle inputs: odd means shown, even means hidden. The
    /// first press gives 1 and shows the menu; the second gives 2 and hides it.
    /// </summary>
    private int setInit;
    /// <summary>
    /// Seconds of continuous sensor reading 1. It is reset only by a reading of 0 once it has
    /// reached 3.
    /// </summary>
    private float timer;
    [SerializeField]
    private UniversalMediaPlayer _mediaplayer;
    public AsyncOperation async;
    private float downTime;
    private bool isDown;
    public float pressDurationTime = 1f;
    /// <summary>
    /// Seconds since the first Escape press of the current window.
    /// </summary>
    private float clickIntervalTime;
    public float doubleClickIntervalTime = 1f;
    /// <summary>
    /// Escape presses counted in the current window.
    /// </summary>
    private int clickTimes;
    void Start()
    {
        // The sensor must be initialised before Update polls UPvr_GetPsensorState.
        Sensor.UPvr_InitPsensor();
        // With isUIBool false, the menu toggle branches in Update respond.
        MonoSingleton<VideoDataStorage>.Instance.isUIBool = false;
        //获取OutUI的UI显示隐藏
        SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head/OutUI").gameObject.SetActive(false);
        VRUI.SetActive(false);

        // Same docked pose as the hide branch in Update, with the offset and tilt given relative
        // to "Cube".
        VRUI.transform.parent = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Cube").transform;
        VRUI.transform.localPosition = new Vector3(0, -8, 30.3f);
        VRUI.transform.localRotation = Quaternion.Euler(new Vector3(30, 0, 0));

        // Gives these world-space canvases the head camera as their event camera, so pointer
        // raycasts come from the viewer's eye.
        Settings.GetComponent<Canvas>().worldCamera = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        Volume.GetComponent<Canvas>().worldCamera = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        vrui.GetComponent<Canvas>().worldCamera = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        // The player plays the item that URLTools stored before loading this scene.
        _mediaplayer.Path = MonoSingleton<VideoDataStorage>.Instance.Video_Streaming;
        _mediaplayer.Play();
    }
    /// <summary>
    /// Waits 0.3 s, then disables the BoxCollider on whatever scene object is found by the name
    /// "VRUI".
    /// </summary>
    public IEnumerator OpenboxCollider()
    {
        yield return new WaitForSeconds(0.3f);
        GameObject.Find("VRUI").GetComponent<BoxCollider>().enabled = false;

    }
    void Update()
    {
        // While the sensor reads 1, time accumulates. At 8 s the player is stopped once, and the
        // timer keeps counting, so the reading of 0 below plays it again.
        if (Sensor.UPvr_GetPsensorState() == 1)
        {
            timer += Time.deltaTime;
            if (timer >= 8 && _mediaplayer.IsPlaying)
            {
                _mediaplayer.Stop();
            }
        }//视频暂停
        // If the sensor reads 0 after 3 to 8 s, the timer resets and Play is called even though
        // Stop was never reached. Under 3 s, the timer is kept and adds up across separate
        // readings of 1.
        if (Sensor.UPvr_GetPsensorState() == 0 && timer >= 3)
        {
            timer = 0;
            _mediaplayer.Play();
        }//视频开始
        // The three toggle blocks are separate ifs. Two inputs in the same frame add 2 to setInit,
        // so the menu ends in the state it started in.
        if (Input.GetKeyDown(KeyCode.Joystick1Button0) && MonoSingleton<VideoDataStorage>.Instance.isUIBool == false)//控制器按键控制VR界面的显示和隐藏
        {
            setInit++;
            // Even counts re-dock and hide the menu. Odd counts reparent it under parent_point,
            // which keeps its world pose, and show it.
            if (setInit % 2 == 0)
            {
                VRUI.transform.parent = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Cube").transform;
                VRUI.transform.localPosition = new Vector3(0, -8, 30.3f);
                VRUI.transform.localRotation = Quaternion.Euler(new Vector3(30, 0, 0));
                VRUI.SetActive(false);
            }
            else
            {
                VRUI.transform.parent = parent_point.transform;
                VRUI.SetActive(true);
            }
        }
        if (Input.GetKeyDown(KeyCode.A) && MonoSingleton<VideoDataStorage>.Instance.isUIBool == false)//A键控制VR界面的显示和隐藏
        {
            setInit++;
            if (setInit % 2 == 0)
            {
                VRUI.transform.parent = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Cube").transform;
                VRUI.transform.localPosition = new Vector3(0, -8, 30.3f);
                VRUI.transform.localRotation = Quaternion.Euler(new Vector3(30, 0, 0));
                VRUI.SetActive(false);
            }
            else
            {
                VRUI.transform.parent = parent_point.transform;
                VRUI.SetActive(true);
            }
        }

        // Either controller, index 0 or 1, counts.
        if ((Controller.UPvr_GetKeyDown(0, Pvr_KeyCode.TOUCHPAD) || Controller.UPvr_GetKeyDown(1, Pvr_KeyCode.TOUCHPAD) || Controller.UPvr_GetKeyDown(0, Pvr_KeyCode.APP) || Controller.UPvr_GetKeyDown(1, Pvr_KeyCode.APP)) && MonoSingleton<VideoDataStorage>.Instance.isUIBool == false)//app key控制VR界面的显示和隐藏
        {
            setInit++;
            if (setInit % 2 == 0)
            {
                VRUI.transform.parent = SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Cube").transform;
                VRUI.transform.localPosition = new Vector3(0, -8, 30.3f);
                VRUI.transform.localRotation = Quaternion.Euler(new Vector3(30, 0, 0));
                VRUI.SetActive(false);
            }
            else
            {
                VRUI.transform.parent = parent_point.transform;
                VRUI.SetActive(true);
            }
        }

      
        // The overlay appears at once and the press opens or extends the current window.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //点击返回键出现黑色画布
            SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head/OutUI").gameObject.SetActive(true);
            clickTimes++;
        }

        // The window starts at the first press and closes after doubleClickIntervalTime. For
        // example, presses at 0 s and 0.4 s with the default of 1 give clickTimes 2 at 1.0 s, so
        // the scene loads. Either way, the overlay is hidden and both counters reset.
        if (clickTimes >= 1)
        {
            clickIntervalTime += Time.deltaTime;//双击
            if (clickIntervalTime >= doubleClickIntervalTime)
            {
                if (clickTimes>=2)
                {
                    Debug.Log("双击了");
                    OnClickBlackButton();
                    
                }
                else
                {
                    Debug.Log("单击了");

                }
                clickTimes = 0;
                clickIntervalTime = 0;
                SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head/OutUI").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Begin hides the menu and both overlays before scene 1 starts loading. The operation is kept
    /// in async.
    /// </summary>
    IEnumerator loadScene()
    {   
        Begin();
        async = SceneManager.LoadSceneAsync(1);
        yield return async;
    }//加载场景
    public void Begin()
    {
        VRUI.SetActive(false);
        SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head/OutUI").gameObject.SetActive(false);
        SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.GetView(SimpleFrame.ViewName.PvrCameraView).transform.Find("Head/OutVideo").gameObject.SetActive(false);
    }
    /// <summary>
    /// Starts the coroutine so that loading is awaited across frames.
    /// </summary>
    public void OnClickBlackButton()
    {
        StartCoroutine(loadScene());
    }//加载场景

}
