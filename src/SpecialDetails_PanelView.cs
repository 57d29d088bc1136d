/*
 * Container for a special's details, with two tabs: module 1 opens SpecialDetailsVideoView and
 * module 2 opens SpecialDetailsLiveView. OnStart picks the first tab from
 * VideoDataStorage.the_scene2 and fills the header from stored special data. A tab click starts
 * two coroutines. LodingView swaps the child views and highlights the button; ViewPassAttribute
 * then has URLTools load that tab's list. BackHomePage destroys all three views and returns either
 * to an area page or to the menu views.
 */
using SimpleFrame;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpecialDetails_PanelView : BaseView
{
    /// <summary>
    /// The module currently shown. It starts at 0, so the first click on tab 1 or 2 is never
    /// ignored; LodingView updates it.
    /// </summary>
    private int Panels_int;

    public Button[] buttons;

    public GameObject videogang;

    public GameObject livegang;

    public override ViewName GetViewName()
    {
        return ViewName.SpecialDetails_PanelView;
    }

    protected override void OnAwake()
    {
    }

    protected override void OnClose()
    {
        MonoSingleton<URLTools>.Instance.VideoItems.Clear();
    }

    protected override void OnOpen()
    {
    }

    public void OnButtonClick(int moduleType)
    {
        // Clicking the tab that is already shown does nothing, which avoids reopening views and
        // reloading lists.
        if (moduleType != Panels_int)
        {
            // LodingView runs at once up to its first yield, so the tab's view is already open
            // when ViewPassAttribute resumes on a later frame and fills it.
            StartCoroutine(LodingView(moduleType));
            StartCoroutine(ViewPassAttribute(moduleType));
        }
    }
    public IEnumerator ViewPassAttribute(int i)
    {
        // The wait lets the view opened by LodingView finish its own start before URLTools fills
        // its list.
        yield return new WaitForSeconds(0f);
        // Values other than 1 and 2 load nothing.
        switch (i)
        {
            case 1:
                MonoSingleton<URLTools>.Instance.SpecialDetailsVideoPageDataListransform();
                MonoSingleton<URLTools>.Instance.SpecialDetailsVideoPagerDataList();
                break;
            case 2:
                MonoSingleton<URLTools>.Instance.SpecialDetailsLivePageDataListransform();
                MonoSingleton<URLTools>.Instance.SpecialDetailsLivePagerDataList();
                break;
        }
    }



    public IEnumerator LodingView(int moduleType)
    {

        Panels_int = moduleType;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons are zero-based while modules start at 1; for example, module 2 selects
            // buttons[1].
            if (moduleType - 1 == i)
            {
                buttons[i].Select();
            }
            else
            {
                buttons[i].CancelInvoke();
            }
        }
        // Each case opens one child view, closes the other, and shows only the matching object, so
        // exactly one tab is visible.
        switch (moduleType)
        {
            case 1:
                //打开3DUI
                ViewManager.Instance.OpenView(ViewName.SpecialDetailsVideoView);
                ViewManager.Instance.CloseView(ViewName.SpecialDetailsLiveView);

                videogang.SetActive(true);
                livegang.SetActive(false);

                break;
            case 2:
                //打开3DUI
                ViewManager.Instance.OpenView(ViewName.SpecialDetailsLiveView);
                ViewManager.Instance.CloseView(ViewName.SpecialDetailsVideoView);

                videogang.SetActive(false);
                livegang.SetActive(true);
                break;
        }
        // The one-second wait comes after all the work and delays nothing else.
        yield return new WaitForSeconds(1f);
    }

    protected override void OnStart()
    {

        // the_scene2 value 2 maps to the video tab and value 1 to the live tab; any other value
        // opens neither, and Panels_int stays 0.
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene2 == 2)
        {
            OnButtonClick(1);
        }
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene2 == 1)
        {
            OnButtonClick(2);
        }
        // The header fields come from VideoDataStorage and must be set there before this view
        // starts.
        MonoSingleton<URLTools>.Instance.GetAreaImages(MonoSingleton<VideoDataStorage>.Instance.logourl_special, ViewManager.Instance.GetView(ViewName.SpecialDetails_PanelView).transform.Find("Information/Portrait").transform);
        ViewManager.Instance.GetView(ViewName.SpecialDetails_PanelView).transform.Find("Information/SpecialName").GetComponent<Text>().text = MonoSingleton<VideoDataStorage>.Instance.title_special;
        ViewManager.Instance.GetView(ViewName.SpecialDetails_PanelView).transform.Find("Information/beginTm").GetComponent<Text>().text = MonoSingleton<VideoDataStorage>.Instance.beginTm;
        ViewManager.Instance.GetView(ViewName.SpecialDetails_PanelView).transform.Find("Information/endTm").GetComponent<Text>().text = MonoSingleton<VideoDataStorage>.Instance.endTm;
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
    }

    public void BackHomePage()
    {
        // Resetting the_scene2 to 2 makes the next open of this panel start on the video tab.
        MonoSingleton<VideoDataStorage>.Instance.the_scene2 = 2;
        //关闭3DUI
        ViewManager.Instance.DestroyView(ViewName.SpecialDetails_PanelView);
        ViewManager.Instance.DestroyView(ViewName.SpecialDetailsVideoView);
        ViewManager.Instance.DestroyView(ViewName.SpecialDetailsLiveView);

        // A the_scene value of 5 sends the user back to the stored area through URLTools; any
        // other value reopens the menu, area and notice views.
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene == 5)
        {
            //专区
            MonoSingleton<URLTools>.Instance.OnButtonAreaSpecialClick(
                MonoSingleton<VideoDataStorage>.Instance.AreaTenant,
                MonoSingleton<VideoDataStorage>.Instance.AreaUser,
                MonoSingleton<VideoDataStorage>.Instance.AreaName,
                MonoSingleton<VideoDataStorage>.Instance.AreaCollection,
                MonoSingleton<VideoDataStorage>.Instance.AreaWatch,
                MonoSingleton<VideoDataStorage>.Instance.AreaLogoUrl,
                1);
        }
        else
        {
            //打开3DUI
            ViewManager.Instance.OpenView(ViewName.MenuView);
            ViewManager.Instance.OpenView(ViewName.AreaView);
            ViewManager.Instance.OpenView(ViewName.NoticeView);
            MonoSingleton<VideoDataStorage>.Instance.Bool_special = false;
        }
    }
}
