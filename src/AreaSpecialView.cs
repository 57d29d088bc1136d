using SimpleFrame;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The organisation page that URLTools.OnButtonAreaSpecialClick opens: name, logo, follow and view
/// counts, and tabs that open the home panels filled with that organisation's lists.
/// </summary>
public class AreaSpecialView : BaseView
{
    public Button[] buttons;
    public GameObject Loding_object;
    /// <summary>
    /// Tab opened on start (1 video, 2 live, 3 topics); set by URLTools.OnButtonAreaSpecialClick.
    /// </summary>
    public int tab = 1;
    /// <summary>
    /// Open tab; starts at 0 so the first OnButtonClick always runs.
    /// </summary>
    int Panels_int;

    public override ViewName GetViewName()
    {
        return ViewName.AreaSpecialView;
    }

    protected override void OnAwake() { }

    protected override void OnClose() { }

    protected override void OnOpen() { }

    protected override void OnStart()
    {
        GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        VideoDataStorage data = MonoSingleton<VideoDataStorage>.Instance;
        transform.Find("Information/Name").GetComponent<Text>().text = data.AreaName;
        transform.Find("Information/Follow").GetComponent<Text>().text = data.AreaCollection.ToString();
        transform.Find("Information/Watch").GetComponent<Text>().text = data.AreaWatch.ToString();
        MonoSingleton<URLTools>.Instance.GetAreaImage(data.AreaLogoUrl, transform.Find("Information/Portrait"));
        OnButtonClick(tab);
    }

    /// <summary>
    /// A click on the tab already shown reloads nothing.
    /// </summary>
    public void OnButtonClick(int moduleType)
    {
        if (moduleType != Panels_int)
        {
            StartCoroutine(LodingView(moduleType)); StartCoroutine(ViewPassAttribute(moduleType));
        }
    }

    /// <summary>
    /// On a later frame, fills the opened panel with the organisation's list (URLTools.isarea is false).
    /// </summary>
    public IEnumerator ViewPassAttribute(int i)
    {
        yield return new WaitForSeconds(0);
        switch (i)
        {
            case 1:
                MonoSingleton<URLTools>.Instance.VideoItemsRoottransform();
                MonoSingleton<URLTools>.Instance.GetVideoPager();
                break;
            case 2:
                MonoSingleton<URLTools>.Instance.LiveItemsRoottransform();
                MonoSingleton<URLTools>.Instance.GetLivePager();
                break;
            case 3:
                MonoSingleton<URLTools>.Instance.SpecialItemsRoottransform();
                MonoSingleton<URLTools>.Instance.GetSpecialPager();
                break;
        }
    }

    public IEnumerator LodingView(int moduleType)
    {
        Panels_int = moduleType;
        Loding_object.SetActive(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Button i selects tab i + 1: video, live, topics.
            if (moduleType - 1 == i) buttons[i].Select();
            else buttons[i].CancelInvoke();
        }
        ViewName[] panels = { ViewName.Video_PanelView, ViewName.Live_PanelView, ViewName.Special_PanelView };
        for (int i = 0; i < panels.Length; i++)
        {
            if (moduleType - 1 != i) ViewManager.Instance.CloseView(panels[i]);
        }
        if (moduleType >= 1 && moduleType <= 3) ViewManager.Instance.OpenView(panels[moduleType - 1]);
        yield return new WaitForSeconds(1f);
        Loding_object.SetActive(false);
    }

    /// <summary>
    /// Back to the home page on the video tab.
    /// </summary>
    public void BackHomePage()
    {
        MonoSingleton<VideoDataStorage>.Instance.the_scene = 1;
        MonoSingleton<URLTools>.Instance.isarea = true;
        ViewManager.Instance.DestroyView(ViewName.AreaSpecialView);
        ViewManager.Instance.DestroyView(ViewName.Video_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Live_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Special_PanelView);
        ViewManager.Instance.OpenView(ViewName.MenuView);
        ViewManager.Instance.OpenView(ViewName.AreaView);
        ViewManager.Instance.OpenView(ViewName.NoticeView);
        ViewManager.Instance.OpenView(ViewName.OutView);
    }
}
