/*
 * Login screen whose only work is aiming its canvas at PvrCameraView's head camera on start; every
 * other lifecycle hook is empty.
 */
using UnityEngine;

using SimpleFrame;
public class LoginView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.LoginView;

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
        GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
    }

}
