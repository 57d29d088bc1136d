/*
 * On scene start, reopens the pages that match the_scene, a value held in VideoDataStorage. Values
 * up to 3 open the menu, area, notice and out views. A value of 4 reopens a topic page and 5 an
 * area page, both through URLTools using the details saved in storage, and 6 opens the history
 * view. Other values open nothing.
 */
using UnityEngine;
using SimpleFrame;

public class OpenMenuView : MonoBehaviour
{
    void Start()
    {
        // The checks are separate ifs, but their ranges don't overlap, so at most one branch runs.
        if(MonoSingleton<VideoDataStorage>.Instance.the_scene <= 3)
        {
            SimpleFrame.MonoSingleton<ViewManager>.Instance.OpenView(ViewName.MenuView);
            SimpleFrame.MonoSingleton<ViewManager>.Instance.OpenView(ViewName.AreaView);
            SimpleFrame.MonoSingleton<ViewManager>.Instance.OpenView(ViewName.NoticeView);
            SimpleFrame.MonoSingleton<ViewManager>.Instance.OpenView(ViewName.OutView);
        }
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene == 4)
        {
            MonoSingleton<URLTools>.Instance.OnButtonSpecialClick(MonoSingleton<VideoDataStorage>.Instance.topicNo_special, MonoSingleton<VideoDataStorage>.Instance.tenant_special, MonoSingleton<VideoDataStorage>.Instance.user_special, 3,
                MonoSingleton<VideoDataStorage>.Instance.beginTm, MonoSingleton<VideoDataStorage>.Instance.endTm, MonoSingleton<VideoDataStorage>.Instance.title_special, MonoSingleton<VideoDataStorage>.Instance.logourl_special);
            Debug.Log("从专题视频跳回来的，打开专题页面");
        }
        if(MonoSingleton<VideoDataStorage>.Instance.the_scene == 5)
        {
            // The area details saved in storage are passed back unchanged, plus the literal 1.
            MonoSingleton<URLTools>.Instance.OnButtonAreaSpecialClick(MonoSingleton<VideoDataStorage>.Instance.AreaTenant, MonoSingleton<VideoDataStorage>.Instance.AreaUser, MonoSingleton<VideoDataStorage>.Instance.AreaName, MonoSingleton<VideoDataStorage>.Instance.AreaCollection,
                 MonoSingleton<VideoDataStorage>.Instance.AreaWatch, MonoSingleton<VideoDataStorage>.Instance.AreaLogoUrl, 1);
            Debug.Log("从专区视频跳回来的，打开专区页面");
        }
        if (MonoSingleton<VideoDataStorage>.Instance.the_scene == 6)
        {
            SimpleFrame.MonoSingleton<ViewManager>.Instance.OpenView(ViewName.HistoricalRecordsView);
            Debug.Log("从历史纪录视频跳回来的，打开历史记录页面");
        }

    }

    void Update()
    {
    }

}
