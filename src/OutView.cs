/*
 * Exit screen: on start it binds its canvas to the PvrCameraView head camera, and its back button
 * closes the application.
 */
using SimpleFrame;
using UnityEngine;

public class OutView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.OutView;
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

    public void OnBackButton()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
