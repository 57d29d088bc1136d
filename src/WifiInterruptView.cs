/*
 * Registers as WifiInterruptView and, on start, binds its canvas to the Head camera of
 * PvrCameraView; it has no other behaviour.
 */
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;

public class WifiInterruptView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.WifiInterruptView;
    }

    protected override void OnAwake()
    {
    }

    protected override void OnClose()
    {
    }

    protected override void OnOpen()
    {
    }

    protected override void OnStart()
    {
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
    }
}
