/*
 * Sub-view for the live tab of the menu. It is built like the history video view, except that on
 * start it briefly disables and re-enables its Pvr_UICanvas component instead of a BoxCollider. On
 * close it strips the listeners from its right and left buttons and clears the shared video list.
 */
using SimpleFrame;

using UnityEngine;

public class Live_PanelView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.Live_PanelView;

    }

    protected override void OnAwake()
    {
        Debug.Log("OnAwake");
    }
    /// <summary>
    /// Pvr_UICanvas is off from about 0.3 s to 0.6 s after start, then on again.
    /// </summary>
    public System.Collections.IEnumerator OpenboxCollider()
    {
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.Live_PanelView).GetComponent<Pvr_UICanvas>().enabled = false;
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.Live_PanelView).GetComponent<Pvr_UICanvas>().enabled = true;

    }
    protected override void OnClose()
    {
        Debug.Log("OnClose");
        //1取消前后按钮的监听
        ViewManager.Instance.GetView(ViewName.Live_PanelView).transform.Find("right").GetComponentInChildren<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        ViewManager.Instance.GetView(ViewName.Live_PanelView).transform.Find("left").GetComponentInChildren<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        //2干掉左右视频
        URLTools.Instance.VideoItems.Clear();
    }

    protected override void OnOpen()
    {

    }

    protected override void OnStart()
    {
        GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        StartCoroutine(OpenboxCollider());
    }
}
