/*
 * Facts for the app's smaller parts: the EventManager bus, the CircleImage mesh, Time_Size date
 * comparison, pointer enter and exit in the player, the head-following menu, the VRCamera.instance
 * singleton and the Views open, close and destroy calls. The bus, mesh and date facts build their
 * objects directly, without starting the app. The other facts call Start and drive the app through
 * Type as elsewhere. Timing facts sample state at set offsets, using wait commands or Engine.Run
 * against a stopwatch.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

/// <summary>
/// The event bus, the round picture, dates, pointer hover and head turn, the view framework
/// (jobs 23-26, 28).
/// </summary>
public class PartsTests
{
    /// <summary>
    /// Resolves a hierarchy path such as "MyMouse/BK" through Host. A destroyed object yields null,
    /// which the view-destruction fact relies on.
    /// </summary>
    static GameObject Go(string path) => Host.Lookup(path);

    [Fact]
    public void The_event_bus_delivers_until_a_listener_is_removed_or_all_are_cleared()
    {
        var got = new List<string>();
        DelMessageDelivery listener = (type, body) => got.Add(type + ":" + body);
        var login = NotificationType.LoginCallback_Server;
        var texture = NotificationType.TextureCallback_Server;
        // Trace: 1 reaches the listener for login. After the listener is removed from login, 2 is
        // lost but 3 on texture arrives. Removing it through the list form drops texture, so 4 is
        // lost. The re-added login listener is wiped by ClearAllListener, so 5 is lost. Only 1 and
        // 3 are recorded, each as type name and body.
        EventManager.AddMessageListener(new List<NotificationType> { login, texture }, listener);
        EventManager.SendNotification(login, 1);
        EventManager.RemoveMessageListener(login, listener);
        EventManager.SendNotification(login, 2);
        EventManager.SendNotification(texture, 3);
        EventManager.RemoveMessageListener(new List<NotificationType> { texture }, listener);
        EventManager.SendNotification(texture, 4);
        EventManager.AddMessageListener(login, listener);
        EventManager.ClearAllListener();
        EventManager.SendNotification(login, 5);
        Assert.Equal(new[] { "LoginCallback_Server:1", "TextureCallback_Server:3" }, got);
    }

    [Fact]
    public void A_round_picture_is_a_fan_of_100_triangles_on_102_vertices()
    {
        var mesh = new GameObject("Round").AddComponent<CircleImage>().Rebuild();
        // A disc of 100 segments: a centre vertex 0 plus rim vertices 1 to 101, the rim closed by
        // its extra point, gives 102 vertices. 100 triangles of three indices give 300.
        Assert.Equal(102, mesh.currentVertCount);
        Assert.Equal(300, mesh.currentIndexCount);
        // Triangle i uses indices (i+1, 0, i+2). The first is (1, 0, 2) and the last, i = 99, is
        // (100, 0, 101).
        Assert.Equal(new[] { 1, 0, 2, 100, 0, 101 }, new[] { 0, 1, 2, 297, 298, 299 }.Select(mesh.GetIndex));
    }

    [Fact]
    public void CompanyDate_tells_earlier_equal_and_later()
    {
        var time = new GameObject("Time").AddComponent<Time_Size>();
        string a = "2019-09-01 10:00:00", b = "2019-09-02 10:00:00", msg = null;
        // CompanyDate writes its verdict into msg by ref. The message echoes both times and names
        // one of less, equal or greater, and each ordering is checked once.
        time.CompanyDate(a, b, ref msg);
        Assert.Equal("t1:(" + a + ")小于t2(" + b + ")", msg);
        time.CompanyDate(a, a, ref msg);
        Assert.Equal("t1:(" + a + ")等于t2(" + a + ")", msg);
        time.CompanyDate(b, a, ref msg);
        Assert.Equal("t1:(" + b + ")大于t2(" + a + ")", msg);
    }

    [Fact]
    public void In_the_player_hover_lights_items_the_menu_turns_with_the_head_and_VRCamera_is_set()
    {
        Start();
        Until(() => Item("Video_PanelView", 0) != null);
        Type("click Video_PanelView/Items/Item0");
        Until(() => Scene == 2);

        // Entering the grey controller removes its material override and exiting puts the HS
        // material back, so the highlight is the default material.
        Assert.DoesNotContain("material=", Type("enter Controller_Grey", "show Controller_Grey"));
        Assert.Contains("material=HS", Type("exit Controller_Grey", "show Controller_Grey"));
        Type("exit MyMouse");
        // MyMouse shows its BK child only while the pointer is over it.
        Assert.False(Go("MyMouse/BK").activeSelf);
        Type("enter MyMouse");
        Assert.True(Go("MyMouse/BK").activeSelf);

        // The head turns by pitch 20, yaw 45 and roll 10. A frame later the menu cube must have
        // kept only the yaw: up stays world up and forward equals a pure 45-degree turn about Y.
        Go("PvrCameraView/Head").transform.localRotation = Quaternion.Euler(20, 45, 10);
        Type("wait 0.05");
        Assert.True(Go("PvrCameraView/Cube").transform.rotation * Vector3.up == Vector3.up);
        Assert.True(Go("PvrCameraView/Cube").transform.rotation * Vector3.forward == Quaternion.Euler(0, 45, 0) * Vector3.forward);

        Assert.Same(Go("VRCamera").GetComponent<VRCamera>(), VRCamera.instance);
        var newer = new GameObject("VRCamera2").AddComponent<VRCamera>();
        UnityEngine.Object.DestroyImmediate(Go("VRCamera"));
        // After a second VRCamera is added and the scene's one destroyed, instance must point at
        // the newer one.
        Assert.Same(newer, VRCamera.instance);   // the older one going leaves the newer
        Type("key Escape", "wait 0.2", "key Escape");
        Until(() => Scene == 1);
        // The cast to object makes Assert.Null check a true null reference. A destroyed Unity
        // object only compares equal to null through UnityEngine.Object's overloaded ==.
        Assert.Null((object)VRCamera.instance);
    }

    [Fact]
    public void Views_open_close_and_destroy_by_name()
    {
        Start();
        var videos = Views.GetView(ViewName.Video_PanelView);
        Type("call MenuView OnButtonClick 2");
        Assert.True(Open(ViewName.Live_PanelView) && !Open(ViewName.Video_PanelView));
        // Switching tabs hides one list and shows the other, but GetView keeps returning the same
        // Video_PanelView instance, so a tab change does not rebuild it.
        Assert.Same(videos, Views.GetView(ViewName.Video_PanelView));
        Type("call MenuView OnButtonClick 1");
        Assert.True(Open(ViewName.Video_PanelView) && !Open(ViewName.Live_PanelView));
        Assert.Same(videos, Views.GetView(ViewName.Video_PanelView));

        Type("call MenuView OnOffButtonClick");
        Assert.False(Go("MenuView/Toolspanels").activeSelf);

        // HelpView exists only once opened, and it is named after its ViewName.
        Assert.Null(Views.GetView(ViewName.HelpView));
        Type("call MenuView HelpUIOpen");
        Assert.True(Open(ViewName.HelpView));
        Assert.Equal("HelpView", Views.GetView(ViewName.HelpView).name);
        // Opening HelpView drops MenuView from GetView at once, but the GameObject only leaves the
        // hierarchy after the short wait.
        Assert.True(Views.GetView(ViewName.MenuView) == null && !Open(ViewName.MenuView));
        Type("wait 0.05");
        Assert.Null(Go("MenuView"));
    }

    [Fact]
    public void Closing_a_list_view_removes_its_page_listeners()
    {
        Start();
        // For each list view, listeners on its right and left page buttons, including the dummy
        // added here, must all be gone once CloseView returns.
        foreach (string list in "AreaView Video_PanelView Live_PanelView Special_PanelView MyConcernsView HistoricalVideoView HistoricalLiveView SpecialDetailsVideoView SpecialDetailsLiveView".Split(' '))
        {
            var name = System.Enum.Parse<ViewName>(list);
            var view = Views.OpenView(name);
            var buttons = new[] { view.transform.Find("right").GetComponent<Button>(), view.transform.Find("left").GetComponent<Button>() };
            foreach (var b in buttons) b.onClick.AddListener(() => { });
            Views.CloseView(name);
            Assert.All(buttons, b => Assert.Equal(0, b.onClick.GetListenerCount()));
        }
    }

    [Fact]
    public void A_new_list_view_ignores_the_pointer_from_0_3_to_0_6_s()
    {
        Start();
        // Destroying the video list first makes the next OpenView build a new one, whose pointer
        // timer starts now.
        Views.DestroyView(ViewName.Video_PanelView);
        Type("wait 0.05");
        var canvas = Views.OpenView(ViewName.Video_PanelView).GetComponent<Pvr_UICanvas>();
        var collider = Views.OpenView(ViewName.HistoricalVideoView).GetComponent<BoxCollider>();
        // Cumulative times after opening: at 0.15 s the canvas and collider are enabled, at 0.45 s
        // both are disabled, at 0.8 s both are enabled again. This brackets the 0.3 to 0.6 s
        // window.
        Type("wait 0.15");
        Assert.True(canvas.enabled && collider.enabled);
        Type("wait 0.3");
        Assert.False(canvas.enabled || collider.enabled);
        Type("wait 0.35");
        Assert.True(canvas.enabled && collider.enabled);
    }

    [Fact]
    public void The_login_prompt_goes_after_2_s_and_the_profile_card_after_5_s()
    {
        Start();
        Until(() => Item("Video_PanelView", 2) == "曲院风荷");
        Type("click Video_PanelView/Items/Item2");
        Until(() => Open(ViewName.PromptLogin_View));
        var clock = Stopwatch.StartNew();
        // At runs the engine until t seconds after the prompt appeared, so each check sits at a
        // fixed offset whatever time the Type calls took.
        void At(double t) => Engine.Run((float)(t - clock.Elapsed.TotalSeconds));
        Type("call MenuView OnbuttonuserLogo");
        Assert.True(Open(ViewName.LoginSuccessfulView));
        // The card opened at 0 is closed near 1 s and reopened at once, so its 5 s timer counts
        // from about 1 s.
        At(1);
        Type("call MenuView OnbuttonuserLogo", "wait 0.05");
        Assert.Null(Views.GetView(ViewName.LoginSuccessfulView));
        Type("call MenuView OnbuttonuserLogo");

        // The prompt is still open at 1.8 s and gone by 2.25 s. The card is open at 5.6 s and gone
        // by 6.35 s, about 5 s after its reopen.
        At(1.8);
        Assert.True(Open(ViewName.PromptLogin_View));
        At(2.25);
        Assert.Null(Views.GetView(ViewName.PromptLogin_View));
        At(5.6);
        Assert.True(Open(ViewName.LoginSuccessfulView));
        At(6.35);
        Assert.Null(Views.GetView(ViewName.LoginSuccessfulView));
        Type("call MenuView OnbuttonuserLogo");
        Assert.True(Open(ViewName.LoginSuccessfulView));
    }
}
