/*
 * Panel for entering a video key. On start it binds its canvas to the PvrCameraView head camera,
 * and OffVideoKeyView hides it again.
 */
using BestHTTP;
using LitJson;
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;

public class VideoKeyView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.VideoKeyView;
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
    /// <summary>
    /// CloseView is used rather than DestroyView, so the view can be opened again later.
    /// </summary>
    public void OffVideoKeyView()
    {
        //关闭输入密钥的UI
        ViewManager.Instance.CloseView(ViewName.VideoKeyView);
    }
}
