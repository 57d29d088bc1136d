/*
 * Special list panel. On start it binds its canvas to the head camera and toggles the Pvr_UICanvas
 * component off and on. On close it removes the paging button listeners and clears the shared
 * VideoItems list.
 */
using Pvr_UnitySDKAPI;
using SimpleFrame;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Special_PanelView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.Special_PanelView;
    }

    protected override void OnAwake()
    {
        // Only logs; no setup happens in OnAwake.
        Debug.Log("OnAwake");
    }

    protected override void OnClose()
    {
        // Only the first Button under each of "right" and "left" has its listeners removed.
        ViewManager.Instance.GetView(ViewName.Special_PanelView).transform.Find("right").GetComponentInChildren<Button>().onClick.RemoveAllListeners();

        ViewManager.Instance.GetView(ViewName.Special_PanelView).transform.Find("left").GetComponentInChildren<Button>().onClick.RemoveAllListeners();


        MonoSingleton<URLTools>.Instance.VideoItems.Clear();
    }
    /// <summary>
    /// Here Pvr_UICanvas is toggled instead of a BoxCollider: it stays as it was for 0.3 s, is off
    /// for the next 0.3 s, and ends enabled.
    /// </summary>
    public IEnumerator OpenboxCollider()
    {
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.Special_PanelView).GetComponent<Pvr_UICanvas>().enabled = false;//不通过射线碰撞检测
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.Special_PanelView).GetComponent<Pvr_UICanvas>().enabled = true;//通过射线碰撞检测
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
