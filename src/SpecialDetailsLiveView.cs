/*
 * Live tab of the special-details panel. On start it binds its canvas to the head camera and
 * briefly switches its BoxCollider off and back on. On close it removes the paging button
 * listeners and clears the VideoItems list it shares with the other video panels.
 */
using BestHTTP;
using LitJson;
using SimpleFrame;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpecialDetailsLiveView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.SpecialDetailsLiveView;
    }

    protected override void OnAwake()
    {
    }

    /// <summary>
    /// The view is looked up through ViewManager by name rather than through this, so it must still
    /// be registered there when closing.
    /// </summary>
    protected override void OnClose()
    {
        ViewManager.Instance.GetView(ViewName.SpecialDetailsLiveView).transform.Find("right").GetComponentInChildren<Button>().onClick.RemoveAllListeners();

        ViewManager.Instance.GetView(ViewName.SpecialDetailsLiveView).transform.Find("left").GetComponentInChildren<Button>().onClick.RemoveAllListeners();

        MonoSingleton<URLTools>.Instance.VideoItems.Clear();
    }

    /// <summary>
    /// Leaves the collider as it was for 0.3 s, then disables it for 0.3 s; about 0.6 s after start
    /// the collider is always enabled again.
    /// </summary>
    public IEnumerator OpenboxCollider()
    {
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.SpecialDetailsLiveView).GetComponent<BoxCollider>().enabled = false;//不通过射线碰撞检测
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.SpecialDetailsLiveView).GetComponent<BoxCollider>().enabled = true;//通过射线碰撞检测
    }
    protected override void OnOpen()
    {
    }

    protected override void OnStart()
    {
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        StartCoroutine(OpenboxCollider());
    }
}
