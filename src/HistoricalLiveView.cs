/*
 * History list of lives. On start, its canvas uses the rig's Head camera, and its BoxCollider is
 * switched off and back on over about 0.6 seconds. On close, its right and left page buttons lose
 * their listeners and URLTools.VideoItems is emptied, so the next Pager call collects slots
 * afresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleFrame;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HistoricalLiveView : BaseView
{

    public override ViewName GetViewName()
    {
        return ViewName.HistoricalLiveView;
    }

    protected override void OnAwake()
    {

    }

    protected override void OnClose()
    {
        //1取消前后按钮的监听
        ViewManager.Instance.GetView(ViewName.HistoricalLiveView).transform.Find("right").GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        ViewManager.Instance.GetView(ViewName.HistoricalLiveView).transform.Find("left").GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        //2干掉左右视频
        URLTools.Instance.VideoItems.Clear();
    }
    /// <summary>
    /// The view is looked up through the ViewManager rather than this object, so the collider
    /// toggled is the one on the registered HistoricalLiveView.
    /// </summary>
    public IEnumerator OpenboxCollider()
    {


        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.HistoricalLiveView).GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(0.3f);
        ViewManager.Instance.GetView(ViewName.HistoricalLiveView).GetComponent<BoxCollider>().enabled = true;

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
