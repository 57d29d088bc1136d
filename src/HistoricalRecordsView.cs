/*
 * Switches a history screen between two tabs, video (1) and live (2), by opening one sub-view,
 * closing the other and toggling two marker objects. OnStart points the canvas at the head camera
 * and then picks the first tab from VideoDataStorage.the_scene2: value 2 gives tab 1 and value 1
 * gives tab 2. Each tab change runs LodingView, which updates the buttons and views, and
 * ViewPassAttribute, which asks URLTools to reset and load the matching history page. The shared
 * URLTools video list is cleared on awake and on close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleFrame;

public class HistoricalRecordsView : BaseView
{
    /// <summary>
    /// Last tab requested. It starts at 0, so the first request for tab 1 or 2 always passes the
    /// check in OnButtonClick.
    /// </summary>
    int Panels_int;
    public Button[] buttons;
    public GameObject videogang;
    public GameObject livegang;
    public override ViewName GetViewName()
    {
        return ViewName.HistoricalRecordsView;
    }

    protected override void OnAwake()
    {
        URLTools.Instance.VideoItems.Clear();
    }



    protected override void OnClose()
    {
        //2干掉左右视频
        URLTools.Instance.VideoItems.Clear();
    }

    protected override void OnOpen()
    {

    }
    public void OnButtonClick(int moduleType)
    {
        if (moduleType != Panels_int)
        {
            // LodingView opens the views before its first yield. ViewPassAttribute waits zero
            // seconds, which still defers its URLTools calls to a later frame.
            StartCoroutine(LodingView(moduleType)); StartCoroutine(ViewPassAttribute(moduleType));
        }
    }

    protected override void OnStart()
    {
        GetComponent<Canvas>().worldCamera = MonoSingleton<ViewManager>.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        //上方按钮动效
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene2 == 2)
        {
            OnButtonClick(1);
        }
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene2 == 1)
        {
            OnButtonClick(2);
        }
    }


    public IEnumerator ViewPassAttribute(int i)
    {

        yield return new WaitForSeconds(0);
        switch (i)
        {
            case 1:
                MonoSingleton<URLTools>.Instance.HistoryVideoPageDataListransform();
                MonoSingleton<URLTools>.Instance.GetHistoryVideoPagerDataList();
                break;
            case 2:
                MonoSingleton<URLTools>.Instance.HistoryLivePageDataListransform();
                MonoSingleton<URLTools>.Instance.GetHistoryLivePagerDataList();
                break;
        }
    }
    public IEnumerator LodingView(int moduleType)
    {
        Panels_int = moduleType;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Button index is the tab number minus one, so tab 1 selects buttons[0].
            if (moduleType - 1 == i) buttons[i].Select();
            else buttons[i].CancelInvoke();
        }
        switch (moduleType)
        {
            case 1:
                ViewManager.Instance.OpenView(ViewName.HistoricalVideoView);
                ViewManager.Instance.CloseView(ViewName.HistoricalLiveView);
                videogang.SetActive(true);
                livegang.SetActive(false);
                break;
            case 2:
                ViewManager.Instance.OpenView(ViewName.HistoricalLiveView);
                ViewManager.Instance.CloseView(ViewName.HistoricalVideoView);
                videogang.SetActive(false);
                livegang.SetActive(true);
                break;
        }
        yield return new WaitForSeconds(1f);
    }
}
