/*
 * Registers as MyMessageView and, on start, points its canvas at the Camera on the Head child of
 * PvrCameraView; every other hook is empty.
 */
using SimpleFrame;
using UnityEngine;

public class MyMessageView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.MyMessageView;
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
