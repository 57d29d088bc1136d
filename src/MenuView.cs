/*
 * Main menu that controls the other views. On start it opens OutView, asks URLTools for personal
 * data and the channel list, and picks a first tab from VideoDataStorage.the_scene. Tab changes
 * open one of the video, live or special panels, close the other two, show a loading object for
 * one second, and request that tab's data. The Open navigation methods destroy the menu's group of
 * views and open a full-screen destination. Each paired Off method destroys that destination and
 * reopens the menu, live panel, area and notice views. The avatar button toggles the signed-in
 * panel, which also closes itself after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleFrame;

public class MenuView : BaseView
{

    /// <summary>
    /// Counts avatar clicks. An odd count opens the signed-in panel and an even count closes it;
    /// OffBackUI resets it to 0.
    /// </summary>
    int setInit;
    /// <summary>
    /// Values start at 0, so VRVideo equals 1. The switches compare the tab number against it next
    /// to the literal cases 2 and 3.
    /// </summary>
    public enum ModuleType
    {
        VRLive,
        VRVideo,
        VRSpecial,

    }
    public Button[] Toolsbutton;
    public GameObject[] Toolspanels;
    public GameObject[] Toolspanels_true;
    public Button[] buttons;
    public GameObject Loding_object;
    /// <summary>
    /// Last tab requested; it starts at 0, so the first request for any tab from 1 to 3 passes
    /// OnButtonClick's check.
    /// </summary>
    int Panels_int;
    int ToolsPanels_int;
    public override ViewName GetViewName()
    {
        return ViewName.MenuView;
    }

    protected override void OnAwake()
    {
        Debug.Log("OnAwake");
        URLTools.Instance.isarea = true;
        // Clears both shared URLTools lists before OnStart requests fresh area data.
        URLTools.Instance.AreaItems.Clear();
        URLTools.Instance.VideoItems.Clear();
    }



    protected override void OnClose()
    {
        Debug.Log("OnClose");

        // OutView is opened in OnStart and destroyed here, so it exists only while the menu does.
        ViewManager.Instance.DestroyView(ViewName.OutView);

    }

    protected override void OnOpen()
    {
        Debug.Log("OnOpen");
    }
    protected override void OnStart()
    {
        Debug.Log("OnStart");
        ViewManager.Instance.OpenView(ViewName.OutView);
        GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();

        MonoSingleton<URLTools>.Instance.GetPersonalPager();
        // Called before GetAreaPager, the same reset-then-fetch order ViewPassAttribute uses for
        // each tab.
        MonoSingleton<URLTools>.Instance.AreaItemsRoottransform();

            //获取频道列表
        MonoSingleton<URLTools>.Instance.GetAreaPager();
        URLTools.Instance.isarea = true;
        //上方按钮动效
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene == 1)
        {
            // the_scene 1, 2 and 3 map to the video, live and special tabs; any other value leaves
            // no tab chosen.
            OnButtonClick(1);

        }
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene == 2)
        {
            OnButtonClick(2);

        }
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene == 3)
        {
            OnButtonClick(3);

        }
    }

    /// <summary>
    /// Opens the records screen after a 0.1 s delay.
    /// </summary>
    public IEnumerator OnButtonSpecial()
    {
        yield return new WaitForSeconds(0.1f);
        MyRecordOpen();
    }

    /// <summary>
    /// Tab 1 loads video data and tab 2 loads live data. Tabs 3, 4 and 5 all load special data, and
    /// any other number loads nothing.
    /// </summary>
    public IEnumerator ViewPassAttribute(int i)
    {
        yield return new WaitForSeconds(0);
        switch (i)
        {
            case (int)ModuleType.VRVideo:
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
            case 4:
                MonoSingleton<URLTools>.Instance.SpecialItemsRoottransform();
                MonoSingleton<URLTools>.Instance.GetSpecialPager();
                break;
            case 5:
                MonoSingleton<URLTools>.Instance.SpecialItemsRoottransform();
                MonoSingleton<URLTools>.Instance.GetSpecialPager();
                break;
        }
    }
    /// <summary>
    /// Hides the tool panel at index ToolsPanels_int, which starts at 0.
    /// </summary>
    public void OnOffButtonClick()
    {
        Toolspanels[ToolsPanels_int].SetActive(false);
    }
    public void OnButtonClick(int moduleType)
    {
        if (moduleType != Panels_int)
        {
            StartCoroutine(LodingView(moduleType)); StartCoroutine(ViewPassAttribute(moduleType));
        }
    }
    /// <summary>
    /// Unlike OnButtonClick, this skips the Panels_int check, so it reloads the tab even when it is
    /// already shown.
    /// </summary>
    public void OnOutLoginButton(int moduleType)
    {
        StartCoroutine(LodingView(moduleType)); StartCoroutine(ViewPassAttribute(moduleType));
    }
    public IEnumerator LodingView(int moduleType)
    {
        Panels_int = moduleType;
        Loding_object.SetActive(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            if (moduleType - 1 == i) buttons[i].Select();
            else buttons[i].CancelInvoke();
        }
        // Each tab opens its own panel and closes the other two. A number outside 1 to 3 still
        // updates Panels_int and the buttons but switches no panel.
        switch (moduleType)
        {
            case (int)ModuleType.VRVideo:
                ViewManager.Instance.OpenView(ViewName.Video_PanelView);
                ViewManager.Instance.CloseView(ViewName.Live_PanelView);
                ViewManager.Instance.CloseView(ViewName.Special_PanelView);
                break;
            case 2:
                ViewManager.Instance.OpenView(ViewName.Live_PanelView);
                ViewManager.Instance.CloseView(ViewName.Video_PanelView);
                ViewManager.Instance.CloseView(ViewName.Special_PanelView);
                break;
            case 3:
                ViewManager.Instance.OpenView(ViewName.Special_PanelView);
                ViewManager.Instance.CloseView(ViewName.Video_PanelView);
                ViewManager.Instance.CloseView(ViewName.Live_PanelView);
                break;
        }
        yield return new WaitForSeconds(1f);
        Loding_object.SetActive(false);
    }

    /// <summary>
    /// Opens the concerns screen only when signed in, otherwise the login screen. Either way it
    /// then destroys the menu, the three panels, and the area, notice and out views.
    /// </summary>
    public void MyConcernsOpen()
    {
        if (MonoSingleton<VideoDataStorage>.Instance.isLoginbool)
        {
            ViewManager.Instance.OpenView(ViewName.MyConcernsView);
        }
        else
        {
            ViewManager.Instance.OpenView(ViewName.LoginView);
        }
        ViewManager.Instance.DestroyView(ViewName.MenuView);
        ViewManager.Instance.DestroyView(ViewName.Special_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Video_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Live_PanelView);
        ViewManager.Instance.DestroyView(ViewName.AreaView);
        ViewManager.Instance.DestroyView(ViewName.NoticeView);
        ViewManager.Instance.DestroyView(ViewName.OutView);

    }

    public void MyConcernsOff()
    {
        ViewManager.Instance.DestroyView(ViewName.MyConcernsView);
        ViewManager.Instance.DestroyView(ViewName.HelpView);
        ViewManager.Instance.OpenView(ViewName.MenuView);
        ViewManager.Instance.OpenView(ViewName.Live_PanelView);
        ViewManager.Instance.OpenView(ViewName.AreaView);
        ViewManager.Instance.OpenView(ViewName.NoticeView);
    }
    /// <summary>
    /// Has no sign-in check, and unlike MyConcernsOpen it also destroys the signed-in panel.
    /// </summary>
    public void HelpUIOpen()
    {
        ViewManager.Instance.OpenView(ViewName.HelpView);
        ViewManager.Instance.DestroyView(ViewName.MenuView);
        ViewManager.Instance.DestroyView(ViewName.Special_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Video_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Live_PanelView);
        ViewManager.Instance.DestroyView(ViewName.AreaView);
        ViewManager.Instance.DestroyView(ViewName.NoticeView);
        ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
        ViewManager.Instance.DestroyView(ViewName.OutView);

    }
    public void HelpUIOff()
    {
        ViewManager.Instance.DestroyView(ViewName.HelpView);
        ViewManager.Instance.OpenView(ViewName.MenuView);
        ViewManager.Instance.OpenView(ViewName.Live_PanelView);
        ViewManager.Instance.OpenView(ViewName.AreaView);
        ViewManager.Instance.OpenView(ViewName.NoticeView);
    }
    /// <summary>
    /// Same sign-in gate as MyConcernsOpen, and it also destroys the signed-in panel.
    /// </summary>
    public void MyRecordOpen()
    {
        if (MonoSingleton<VideoDataStorage>.Instance.isLoginbool)
        {
            ViewManager.Instance.OpenView(ViewName.HistoricalRecordsView);
        }
        else
        {
            ViewManager.Instance.OpenView(ViewName.LoginView);
        }
        ViewManager.Instance.DestroyView(ViewName.MenuView);
        ViewManager.Instance.DestroyView(ViewName.Special_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Video_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Live_PanelView);
        ViewManager.Instance.DestroyView(ViewName.AreaView);
        ViewManager.Instance.DestroyView(ViewName.NoticeView);
        ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
        ViewManager.Instance.DestroyView(ViewName.OutView);
    }
    public void MyRecordOff()
    {
        // Reset to 1 so that the reopened menu's OnStart selects tab 1.
        MonoSingleton<VideoDataStorage>.Instance.the_scene = 1;
        ViewManager.Instance.DestroyView(ViewName.HistoricalRecordsView);
        ViewManager.Instance.DestroyView(ViewName.HistoricalLiveView);
        ViewManager.Instance.DestroyView(ViewName.HistoricalVideoView);
        ViewManager.Instance.OpenView(ViewName.MenuView);
        ViewManager.Instance.OpenView(ViewName.Live_PanelView);
        ViewManager.Instance.OpenView(ViewName.AreaView);
        ViewManager.Instance.OpenView(ViewName.NoticeView);
    }
    /// <summary>
    /// When already signed in, this toggles the signed-in panel and returns, leaving the menu open.
    /// </summary>
    public void OnLodinOpne()
    {
        if (MonoSingleton<VideoDataStorage>.Instance.isLoginbool)
        {
            OnbuttonuserLogo();
            return;
        }
        ViewManager.Instance.DestroyView(ViewName.MenuView);
        ViewManager.Instance.DestroyView(ViewName.Special_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Video_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Live_PanelView);
        ViewManager.Instance.DestroyView(ViewName.AreaView);
        ViewManager.Instance.DestroyView(ViewName.NoticeView);
        ViewManager.Instance.DestroyView(ViewName.OutView);
        ViewManager.Instance.OpenView(ViewName.LoginView);
    }
    public void OnLodinOff()
    {
        ViewManager.Instance.DestroyView(ViewName.LoginView);
        ViewManager.Instance.OpenView(ViewName.MenuView);
        ViewManager.Instance.OpenView(ViewName.Live_PanelView);
        ViewManager.Instance.OpenView(ViewName.AreaView);
        ViewManager.Instance.OpenView(ViewName.NoticeView);
        // OnLodinOff is the only return path here that also reopens OutView.
        ViewManager.Instance.OpenView(ViewName.OutView);
    }

    /// <summary>
    /// Unlike the other Open methods, this leaves OutView in place, and OnSearchOff does not reopen
    /// it.
    /// </summary>
    public void OnSearchOpen()
    {
        ViewManager.Instance.OpenView(ViewName.SearchView);
        ViewManager.Instance.DestroyView(ViewName.MenuView);
        ViewManager.Instance.DestroyView(ViewName.Special_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Video_PanelView);
        ViewManager.Instance.DestroyView(ViewName.Live_PanelView);
        ViewManager.Instance.DestroyView(ViewName.AreaView);
        ViewManager.Instance.DestroyView(ViewName.NoticeView);
        ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
    }
    public void OnSearchOff()
    {
        ViewManager.Instance.DestroyView(ViewName.SearchView);
        ViewManager.Instance.OpenView(ViewName.MenuView);
        ViewManager.Instance.OpenView(ViewName.Live_PanelView);
        ViewManager.Instance.OpenView(ViewName.AreaView);
        ViewManager.Instance.OpenView(ViewName.NoticeView);

    }
    /// <summary>
    /// 退出登录
    /// </summary>
    public void OffLoginUI()
    {
        MonoSingleton<URLTools>.Instance.OutLoginButton();
        ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
    }
    /// <summary>
    /// Quits the application only while WifiInterruptView is open; otherwise it does nothing.
    /// </summary>
    public void OffApp()
    {
        if (ViewManager.Instance.IsOpen(ViewName.WifiInterruptView))
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Example: the first click makes setInit 1 (odd), which opens the panel and starts the timer.
    /// A second click makes it 2 (even), which destroys the panel and stops the timer. The
    /// coroutine is started and stopped by its string name, which is what lets StopCoroutine find
    /// it.
    /// </summary>
    public void OnbuttonuserLogo()
    {
        setInit++;

        if (setInit % 2 == 0)
        {
            ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
            StopCoroutine("OffBackUI");
        }
        else
        {
            ViewManager.Instance.OpenView(ViewName.LoginSuccessfulView);
            StartCoroutine("OffBackUI");
        }
    }
    /// <summary>
    /// After 5 s it closes the panel and sets setInit to 0, so the next avatar click counts as 1
    /// and opens the panel again.
    /// </summary>
    public IEnumerator OffBackUI()
    {
        yield return new WaitForSeconds(5f);
        ViewManager.Instance.DestroyView(ViewName.LoginSuccessfulView);
        setInit = 0;
    }


}
