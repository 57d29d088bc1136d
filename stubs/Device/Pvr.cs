// Stand-in for the Pico headset SDK (Pvr_UnitySDKAPI, Pvr_UICanvas), the UniversalMediaPlayer plug-in and DG.Tweening: device state that the host sets.
using UnityEngine;

namespace Pvr_UnitySDKAPI
{
    public enum Pvr_KeyCode { APP, TOUCHPAD }

    public static class Sensor
    {
        public static int State;   // host: proximity 1 = headset off the head, 0 = worn
        static Sensor() { Engine.Resetting += () => State = 0; }
        public static int UPvr_InitPsensor() => 0;
        public static int UPvr_GetPsensorState() => State;
    }

    public static class Controller
    {
        public static void Press(int hand, Pvr_KeyCode key) => Engine.Press((hand, key));   // host: down during the next Frame()
        public static bool UPvr_GetKeyDown(int hand, Pvr_KeyCode key) => Engine.Down((hand, key));
    }

    public static class System
    {
        public static string UPvr_GetDeviceSN()
        {
            string sn = global::System.Environment.GetEnvironmentVariable("DEVICE_SN");
            return string.IsNullOrEmpty(sn) ? global::System.Environment.MachineName : sn;
        }
    }
}

public class Pvr_UICanvas : MonoBehaviour { }

public class UniversalMediaPlayer : MonoBehaviour
{
    public bool IsPlaying;
    public string Path;   // the stream address the scene gives the player
    public void Play() { IsPlaying = true; Debug.Log("UniversalMediaPlayer: Play " + Path); }
    public void Stop() { IsPlaying = false; Debug.Log("UniversalMediaPlayer: Stop"); }
}

namespace DG.Tweening
{
    internal sealed class Placeholder { }
}
