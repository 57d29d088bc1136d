/*
 * Panel for a signed-in user. On start it fills the "Name" and "Assets" texts and the "touxiang"
 * avatar from VideoDataStorage. OffLoginUI signs out through URLTools and then destroys this
 * panel.
 */
using UnityEngine;


using SimpleFrame;

using UnityEngine.UI;
public class LoginSuccessfulView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.LoginSuccessfulView;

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
    public void OffLoginUI()
    {
        MonoSingleton<URLTools>.Instance.OutLoginButton();
        ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
    }

    protected override void OnStart()
    {
        GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        ViewManager.Instance.GetView(ViewName.LoginSuccessfulView).transform.Find("Name").GetComponent<Text>().text = MonoSingleton<VideoDataStorage>.Instance.UserName;
        // Appending "" turns the balance into its string form for the Text component.
        ViewManager.Instance.GetView(ViewName.LoginSuccessfulView).transform.Find("Assets").GetComponent<Text>().text = MonoSingleton<VideoDataStorage>.Instance.balance + "";
        // URLTools.GetAreaImage receives the stored userHead value and the "touxiang" transform to
        // place the image under.
        MonoSingleton<URLTools>.Instance.GetAreaImage(MonoSingleton<VideoDataStorage>.Instance.userHead, ViewManager.Instance.GetView(ViewName.LoginSuccessfulView).transform.Find("touxiang").transform);
    }

}
