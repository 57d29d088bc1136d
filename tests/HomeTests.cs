/*
 * xUnit tests that drive the app only through the App helpers. Each test starts a fresh device
 * with Start, optionally naming the tab through the_scene, then waits with Until for list slots to
 * show titles. It then acts by typing host commands, "click" on a path or "call" of a view method,
 * and checks the result with Item, Open or the printed output of "show". Item gives null for a
 * hidden or blank slot, so a null slot marks the end of a short page.
 */
using SimpleFrame;
using Xunit;
using static App;

/// <summary>
/// The home page, its lists, the organisation and topic pages (jobs 1-8).
/// </summary>
public class HomeTests
{
    [Fact]
    public void Start_opens_the_home_page_on_the_video_tab()
    {
        Start();
        Assert.True(Open(ViewName.MenuView) && Open(ViewName.AreaView) && Open(ViewName.NoticeView) && Open(ViewName.OutView));
        Assert.True(Open(ViewName.Video_PanelView));
        Assert.False(Open(ViewName.Live_PanelView));
        // The organisation strip fills in after the page opens, so its first title is waited for
        // rather than asserted at once.
        Until(() => Item("AreaView", 0) == "西湖全景影像");
    }

    [Theory]
    [InlineData(2, ViewName.Live_PanelView)]
    [InlineData(3, ViewName.Special_PanelView)]
    public void Start_opens_the_tab_the_scene_names(int scene, ViewName panel)
    {
        Start(scene);
        Assert.True(Open(panel));
        Assert.False(Open(ViewName.Video_PanelView));
    }

    [Fact]
    public void Home_videos_page_on_within_the_count()
    {
        Start();
        Until(() => Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        // Left on the first page must leave the list there, or the right click that follows would
        // not land on the page that starts with this title.
        Type("click Video_PanelView/left");
        Type("click Video_PanelView/right");
        Until(() => Item("Video_PanelView", 0) == "花港观鱼");
        Type("click Video_PanelView/right");
        Until(() => Item("Video_PanelView", 0) == "迎客松航拍");
        // The third page is short, so slot 3 stays empty, and the host's show output must list the
        // right button with no listener left, which is how further paging is stopped.
        Assert.Null(Item("Video_PanelView", 3));
        Assert.Contains("right Button listeners=0", Type("show Video_PanelView"));
        Type("click Video_PanelView/left");
        // Going back must refill the second page down to slot 5, so the short last page leaves no
        // hidden slots behind.
        Until(() => Item("Video_PanelView", 0) == "花港观鱼" && Item("Video_PanelView", 5) != null);
    }

    [Fact]
    public void A_click_on_the_open_tab_reloads_nothing_and_logout_reloads_it()
    {
        Start();
        Until(() => Item("Video_PanelView", 0) != null);
        Type("click Video_PanelView/right");
        Until(() => Item("Video_PanelView", 0) == "花港观鱼");
        // A click on the tab that is already open, followed by 0.3 s of frames, must keep the list
        // on its second page; logging out afterwards must bring it back to the first.
        Type("call MenuView OnButtonClick 1", "wait 0.3");
        Assert.Equal("花港观鱼", Item("Video_PanelView", 0));
        Type("call MenuView OnOutLoginButton 1");
        Until(() => Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
    }

    [Fact]
    public void Home_lives_page_on_and_stop_at_the_last_page()
    {
        Start(2);
        Until(() => Item("Live_PanelView", 0) == "西湖实时全景");
        // The pause lets the first page change run its frames before the second click is typed.
        Type("click Live_PanelView/right", "wait 0.3", "click Live_PanelView/right");
        Until(() => Item("Live_PanelView", 0) == "黄山光明顶直播");
        // The last live page holds two items, so slot 2 is empty and the right button again has no
        // listener.
        Assert.Null(Item("Live_PanelView", 2));
        Assert.Contains("right Button listeners=0", Type("show Live_PanelView"));
    }

    [Fact]
    public void A_topic_opens_the_topic_page_and_back_returns_home()
    {
        Start(3);
        Until(() => Item("Special_PanelView", 0) == "西湖四季");
        Type("click Special_PanelView/Items/Item0");
        Until(() => Item("SpecialDetailsVideoView", 0) == "断桥残雪 8K 全景");
        Assert.False(Open(ViewName.MenuView));
        // A topic opened from the home page keeps the_scene at 3; one opened from the organisation
        // page gives 5, checked further down.
        Assert.Equal(3, Data.the_scene);
        Assert.Contains("SpecialName Text \"西湖四季\"", Type("show SpecialDetails_PanelView"));
        Type("call SpecialDetails_PanelView OnButtonClick 2");
        Until(() => Item("SpecialDetailsLiveView", 0) == "西湖实时全景");
        Type("click SpecialDetailsLiveView/right");
        Until(() => Item("SpecialDetailsLiveView", 0) == "钱塘江观潮");
        Type("call SpecialDetails_PanelView BackHomePage");
        Assert.False(Open(ViewName.SpecialDetails_PanelView));
        Assert.True(Open(ViewName.MenuView) && Open(ViewName.AreaView));
    }

    [Fact]
    public void The_organisation_strip_opens_the_organisation_page_with_its_lists()
    {
        Start();
        Until(() => Item("AreaView", 0) == "西湖全景影像");
        Type("click AreaView/right");
        Until(() => Item("AreaView", 0) == "星空体育");
        Type("click AreaView/left");
        Until(() => Item("AreaView", 0) == "西湖全景影像");
        Type("click AreaView/Items/Item0");
        Until(() => Type("show AreaSpecialView").Contains("Name Text \"西湖全景影像\""));
        Until(() => Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Assert.False(Open(ViewName.MenuView));
        // The follow count must have arrived (at least 1200) and be the number shown in the page's
        // Follow text.
        Assert.True(Data.AreaCollection >= 1200);
        Assert.Contains("Follow Text \"" + Data.AreaCollection + "\"", Type("show AreaSpecialView"));
        Type("click Video_PanelView/right");
        // The organisation's second video page holds two items, so slot 2 must be empty there.
        Until(() => Item("Video_PanelView", 0) == "花港观鱼" && Item("Video_PanelView", 2) == null);
        Type("call AreaSpecialView OnButtonClick 2");
        Until(() => Item("Live_PanelView", 0) == "西湖实时全景");
        Type("call AreaSpecialView OnButtonClick 3");
        Until(() => Item("Special_PanelView", 1) == "西湖音乐节");
        Assert.Null(Item("Special_PanelView", 2));

        // A topic of the organisation page comes back to it.
        Type("click Special_PanelView/Items/Item0");
        Until(() => Open(ViewName.SpecialDetails_PanelView));
        Assert.Equal(5, Data.the_scene);
        Type("call SpecialDetails_PanelView BackHomePage");
        // Back from a topic opened with the_scene 5 must return to the organisation page, with its
        // video list on the first page again.
        Until(() => Open(ViewName.AreaSpecialView) && Item("Video_PanelView", 0) == "断桥残雪 8K 全景");

        Type("call AreaSpecialView BackHomePage");
        Until(() => Open(ViewName.MenuView) && Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Assert.False(Open(ViewName.AreaSpecialView));
        Assert.True(URLTools.Instance.isarea);
    }

    [Fact]
    public void The_notice_shows_the_first_notice_with_its_picture()
    {
        Start();
        // The notice picture counts as loaded once show reports a 4x4 texture; the notice text is
        // then read from the same view.
        Until(() => Type("show NoticeView").Contains("texture=4x4"));
        Assert.Contains("textGG Text \"欢迎来到环视VR！", Type("show NoticeView"));
    }
}
