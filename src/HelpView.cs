/*
 * A view whose only behaviour is in OnStart: its canvas renders with the Head camera of the
 * registered PvrCameraView rig.
 */
using SimpleFrame;
using UnityEngine;

public class HelpView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.HelpView;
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
