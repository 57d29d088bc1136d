/*
 * Pay-to-watch prompt. On start it shows the per-view cost stored in VideoDataStorage. EnterPay
 * builds the payment request URL from the stored tenant, user, category and video number, and
 * hands it to URLTools.CheckVideoPay. OffVideoKeyView only closes this view.
 */
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;

public class PayToWatchView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.PayToWatchView;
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
        // eachCost is read once, at start; a later change in VideoDataStorage is not shown until
        // the view starts again.
        ViewManager.Instance.GetView(ViewName.PayToWatchView).transform.Find("money").GetComponent<Text>().text = MonoSingleton<VideoDataStorage>.Instance.eachCost.ToString();
    }
    /// <summary>
    /// Despite its name, this closes PayToWatchView and not VideoKeyView.
    /// </summary>
    public void OffVideoKeyView()
    {
        ViewManager.Instance.CloseView(ViewName.PayToWatchView);
    }
    public void EnterPay()
    {

        // The values are joined without escaping, so tenant_Video and user_Video become path
        // segments and category and videoNo become query values exactly as stored.
        MonoSingleton<URLTools>.Instance.CheckVideoPay("https://open.vrportal.example/" + MonoSingleton<VideoDataStorage>.Instance.tenant_Video + "/" + MonoSingleton<VideoDataStorage>.Instance.user_Video + "/v1/m/doPayForVisit?category=" +
            MonoSingleton<VideoDataStorage>.Instance.category
            + "&liveNo=" + MonoSingleton<VideoDataStorage>.Instance.videoNo);
    }

}
