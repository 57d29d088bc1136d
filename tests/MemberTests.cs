/*
 * xUnit facts that drive the running app through the static App helpers. Each fact calls Start,
 * logs in with LogIn when it needs a member, sends scripted commands through Type and waits on
 * conditions with Until. It then asserts on the open views, the shared Data fields, the current
 * Scene and logged lines. Server-side events such as a coin top-up or a mini-program login or
 * logout are triggered with Post on stub routes that carry the {sn} placeholder. Two facts point
 * STUB_SERVER at a local address with nothing behind it to force a network failure, and restore it
 * in finally so later facts reach the stub again.
 */
using System;
using BestHTTP.SocketIO;
using SimpleFrame;
using UnityEngine;
using Xunit;
using static App;

/// <summary>
/// Playing and paying, logging in and out, follows, history, help, no network, the socket
/// (jobs 9, 10, 12-17, 27).
/// </summary>
public class MemberTests
{
    [Fact]
    public void A_free_video_plays_in_the_player_scene()
    {
        Start();
        // The list fills asynchronously, so the click waits until Item0 shows the free video's
        // title.
        Until(() => Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Type("click Video_PanelView/Items/Item0");
        // Scene 1 is the home scene and 2 the player. videoNo and category must already hold the
        // clicked item once the switch is seen.
        Until(() => Scene == 2);
        Assert.Equal("VD0001", Data.videoNo);
        Assert.Equal("vod", Data.category);
        // The player's log line carries a stream address built from the category and video number,
        // so the values asserted above are the ones that reach playback.
        Until(() => Logged("UniversalMediaPlayer: Play https://media.vrportal.example/vod/VD0001.m3u8"));
        // the_scene records where playback was started from. A home video-tab launch leaves 1,
        // while an organisation page leaves 5 and live history leaves 6 in the other facts.
        Assert.Equal(1, Data.the_scene);
    }

    [Fact]
    public void A_paid_item_asks_to_log_in_then_to_pay_and_a_password_asks_for_it()
    {
        Start();
        Until(() => Item("Video_PanelView", 2) == "曲院风荷");
        // Item2 is paid. A guest who clicks it gets the login prompt instead of the player.
        Type("click Video_PanelView/Items/Item2");
        Until(() => Open(ViewName.PromptLogin_View));
        Type("wait 2.2");
        // After 2.2 s the prompt has removed itself: GetView returns null, so it was not merely
        // hidden, and the scene is still the home scene.
        Assert.Null(Views.GetView(ViewName.PromptLogin_View));
        Assert.Equal(1, Scene);

        // Item4 carries a password, so a guest clicking it is shown the key view rather than the
        // login prompt.
        Type("click Video_PanelView/Items/Item4");
        Until(() => Open(ViewName.VideoKeyView));
        Type("call VideoKeyView OffVideoKeyView");
        Assert.False(Open(ViewName.VideoKeyView));

        LogIn();
        // Once logged in, the same paid item opens the pay view instead of the login prompt.
        Type("click Video_PanelView/Items/Item2");
        Until(() => Open(ViewName.PayToWatchView));
        Type("wait 0.1");
        // The short wait lets the price text fill in before the view is dumped with show.
        Assert.Contains("money Text \"10\"", Type("show PayToWatchView"));
        Type("call PayToWatchView OffVideoKeyView");
        Assert.False(Open(ViewName.PayToWatchView));
    }

    [Fact]
    public void Paying_needs_coins_that_only_the_coin_shop_adds()
    {
        Start();
        LogIn();
        Until(() => Item("Video_PanelView", 2) == "曲院风荷");
        Type("click Video_PanelView/Items/Item2");
        Until(() => Open(ViewName.PayToWatchView));
        Type("call PayToWatchView EnterPay");
        // With the starting balance, EnterPay fails with the insufficient-balance log line. It
        // leaves both the pay view and the home scene in place.
        Until(() => Logged("余额不足"));
        Assert.True(Open(ViewName.PayToWatchView));
        Assert.Equal(1, Scene);

        // The stub top-up is the only way coins are added. 25 coins minus the price of 10 gives
        // the balance of 15 expected after the second EnterPay.
        Post("/stub/topup?rec_no={sn}&amount=25");
        Type("call PayToWatchView EnterPay");
        // Waiting on both conditions means the player opened and the client's balance was reduced
        // by the charge.
        Until(() => Scene == 2 && Data.balance == 15);
        Assert.False(Open(ViewName.PayToWatchView));
    }

    [Fact]
    public void The_mini_program_logs_in_once_per_code()
    {
        Start();
        Type("call MenuView OnLodinOpne");
        // OnLodinOpne replaces the home menu with the login view: MenuView is destroyed, not
        // hidden.
        Assert.True(Open(ViewName.LoginView));
        Assert.Null(Views.GetView(ViewName.MenuView));
        LogIn();
        Assert.Null(Views.GetView(ViewName.LoginView));
        // After login the menu and area views come back.
        Until(() => Open(ViewName.MenuView) && Open(ViewName.AreaView));
        // The user name is "Viewer " plus the last four characters of Sn. A serial ending in 1234
        // gives "Viewer 1234".
        Assert.Equal("Viewer " + Sn.Substring(Sn.Length - 4), Data.UserName);

        // The code was used: logged out, the same code does not log in again.
        Type("call URLTools OutLoginButton", "call URLTools Getlogin");
        // The stub rejects the reused code, and the client stays logged out with an empty token
        // rather than the previous one.
        Until(() => Logged("登录码无效或已使用"));
        Assert.False(Data.isLoginbool);
        Assert.Equal("", Data.token);
    }

    [Fact]
    public void The_login_screen_closes_back_to_home()
    {
        Start();
        // OnLodinOff returns to the home page with its live panel and OutView open as well as the
        // menu.
        Type("call MenuView OnLodinOpne", "wait 0.1", "call MenuView OnLodinOff");
        Assert.Null(Views.GetView(ViewName.LoginView));
        Assert.True(Open(ViewName.MenuView) && Open(ViewName.Live_PanelView) && Open(ViewName.OutView));
    }

    [Fact]
    public void The_profile_card_shows_the_member_and_logs_out()
    {
        Start();
        // The argument is the starting coin count, which the card's Assets field must show as 7.
        LogIn(7);
        Type("call MenuView OnbuttonuserLogo");
        // The avatar loads asynchronously, so the card is polled until its round image holds the
        // 4x4 sprite before its texts are read.
        Until(() => Type("show LoginSuccessfulView").Contains("touxiang CircleImage sprite=4x4"));
        string card = Type("show LoginSuccessfulView");
        Assert.Contains("Name Text \"" + Data.UserName + "\"", card);
        Assert.Contains("Assets Text \"7\"", card);
        // A second press on the user logo toggles the card closed and destroys it.
        Type("call MenuView OnbuttonuserLogo");
        Assert.Null(Views.GetView(ViewName.LoginSuccessfulView));

        // The card's own OffLoginUI logs the member out and closes the card. The menu's OffLoginUI
        // afterwards logs out from the home page.
        Type("call MenuView OnbuttonuserLogo", "wait 0.1", "call LoginSuccessfulView OffLoginUI");
        Assert.False(Data.isLoginbool);
        Assert.Null(Views.GetView(ViewName.LoginSuccessfulView));

        LogIn();
        Type("call MenuView OffLoginUI");
        Assert.False(Data.isLoginbool);
    }

    [Fact]
    public void The_mini_program_logs_the_member_out_through_the_socket()
    {
        Start();
        LogIn();
        // The logout is started on the stub side and pushed to the client over the socket, which
        // clears the login flag and the user name.
        Post("/stub/miniapp/logout?rec_no={sn}");
        Until(() => !Data.isLoginbool);
        Assert.Equal("", Data.UserName);
    }

    [Fact]
    public void Follows_and_history_ask_to_log_in_first()
    {
        Start();
        // Without a login, both MyConcernsOpen and MyRecordOpen open the login view instead of
        // their own list.
        Type("call MenuView MyConcernsOpen");
        Assert.True(Open(ViewName.LoginView));
        Assert.False(Open(ViewName.MyConcernsView));
        // The login view is closed between the two checks so the second open starts from the home
        // page again.
        Type("call MenuView OnLodinOff", "wait 0.1", "call MenuView MyRecordOpen");
        Assert.True(Open(ViewName.LoginView));
        Assert.False(Open(ViewName.HistoricalRecordsView));
    }

    [Fact]
    public void Followed_organisations_open_their_page()
    {
        Start();
        LogIn();
        Type("call MenuView MyConcernsOpen");
        // Follows load asynchronously. Waiting on Item1 ensures the list is filled, and a null
        // Item2 shows the member follows exactly two organisations.
        Until(() => Item("MyConcernsView", 1) == "故宫数字文化");
        Assert.Equal("西湖全景影像", Item("MyConcernsView", 0));
        Assert.Null(Item("MyConcernsView", 2));
        // Clicking a followed organisation opens its AreaSpecialView under that name and destroys
        // the follows list.
        Type("click MyConcernsView/Items/Item1");
        Until(() => Type("show AreaSpecialView").Contains("Name Text \"故宫数字文化\""));
        Assert.Null(Views.GetView(ViewName.MyConcernsView));

        // BackHomePage returns to the menu. Reopening and then closing the follows list must land
        // on the menu plus the area view.
        Type("call AreaSpecialView BackHomePage", "wait 0.1", "call MenuView MyConcernsOpen", "wait 0.1", "call MenuView MyConcernsOff");
        Assert.Null(Views.GetView(ViewName.MyConcernsView));
        Assert.True(Open(ViewName.MenuView) && Open(ViewName.AreaView));
    }

    [Fact]
    public void History_lists_what_this_member_watched_and_plays_it()
    {
        Start();
        LogIn();
        Type("call MenuView MyRecordOpen");
        Until(() => Open(ViewName.HistoricalVideoView));
        Type("wait 0.5");
        // After the half-second wait, a null Item0 shows this member has no watched videos yet.
        Assert.Null(Item("HistoricalVideoView", 0));

        // OnButtonClick 2 switches the home page to its live tab.
        Type("call MenuView MyRecordOff", "wait 0.1", "call MenuView OnButtonClick 2");
        Until(() => Item("Live_PanelView", 0) == "西湖实时全景");
        Type("click Live_PanelView/Items/Item0");
        Until(() => Scene == 2);
        Assert.Equal("live", Data.category);
        Assert.Equal("LV0001", Data.LiveNo);

        // The first Escape only flashes OutUI and the second leaves the player. The 1.2 s wait
        // covers the return to scene 1.
        Type("key Escape", "wait 0.1", "key Escape", "wait 1.2");
        Until(() => Scene == 1 && Open(ViewName.Live_PanelView));
        Type("call MenuView MyRecordOpen");
        Until(() => Open(ViewName.HistoricalVideoView));   // a home live leaves no tab to come back to
        // Tab 2 of the history view is the live history, and switching to it hides the video
        // history.
        Type("call HistoricalRecordsView OnButtonClick 2");
        Until(() => Item("HistoricalLiveView", 0) == "西湖实时全景");
        Assert.False(Open(ViewName.HistoricalVideoView));
        Type("click HistoricalLiveView/Items/Item0");
        Until(() => Scene == 2);
        // A playback started from live history records 6, which sends the back presses to the
        // history live tab rather than to the home page.
        Assert.Equal(6, Data.the_scene);
        Type("key Escape", "wait 0.2", "key Escape");
        Until(() => Scene == 1 && Item("HistoricalLiveView", 0) == "西湖实时全景");
        Assert.False(Open(ViewName.HistoricalVideoView));
    }

    [Fact]
    public void Help_and_search_screens_replace_the_home_page()
    {
        Start();
        Type("call MenuView HelpUIOpen");
        Assert.True(Open(ViewName.HelpView));
        Assert.Null(Views.GetView(ViewName.MenuView));
        Type("call MenuView HelpUIOff");
        Assert.Null(Views.GetView(ViewName.HelpView));
        Assert.True(Open(ViewName.MenuView));
        Type("wait 0.1", "call MenuView OnSearchOpen");
        Assert.True(Open(ViewName.SearchView));
        Assert.Null(Views.GetView(ViewName.MenuView));
        Type("call MenuView OnSearchOff");
        Assert.Null(Views.GetView(ViewName.SearchView));
        Assert.True(Open(ViewName.MenuView) && Open(ViewName.NoticeView));
    }

    [Fact]
    public void Without_a_reply_the_network_screen_opens_and_only_then_the_app_quits()
    {
        Start();
        // While the network answers, OffApp does not quit. Quitting is allowed only once the
        // network screen is showing.
        Type("call MenuView OffApp");
        Assert.False(Engine.QuitRequested);
        string stub = Environment.GetEnvironmentVariable("STUB_SERVER");
        try
        {
            // With nothing listening at this address, OnOutLoginButton's request gets no reply,
            // which opens WifiInterruptView.
            Environment.SetEnvironmentVariable("STUB_SERVER", "http://127.0.0.1:9");
            Type("call MenuView OnOutLoginButton 1");
            Until(() => Open(ViewName.WifiInterruptView));
        }
        finally
        {
            Environment.SetEnvironmentVariable("STUB_SERVER", stub);
        }
        Type("call MenuView OffApp");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void The_back_button_quits()
    {
        Start();
        Type("call OutView OnBackButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void The_socket_sends_in_its_three_forms_and_reports_errors()
    {
        Start();
        LogIn();
        Error error = null;
        string acked = null;
        // Send is used in its three forms: event only, event with a dictionary body, and event
        // with a JSON string plus an acknowledgement callback whose payload Until waits for.
        SocketIOController.Instance.Send("ping");
        SocketIOController.Instance.Send("login", new System.Collections.Generic.Dictionary<string, object> { { "rec_no", Sn } });
        SocketIOController.Instance.Send("login", "{\"rec_no\":\"" + Sn + "\"}", (socket, packet, args) => acked = packet.Payload);
        Until(() => acked != null);
        // The stub's login route reports delivered 1, meaning the push reached the socket this
        // client registered under Sn.
        Assert.Contains("\"delivered\":1", Post("/stub/miniapp/login?rec_no={sn}"));

        string stub = Environment.GetEnvironmentVariable("STUB_SERVER");
        try
        {
            Environment.SetEnvironmentVariable("STUB_SERVER", "http://127.0.0.1:9");
            // Connecting to the unreachable address must raise SocketIOErrorEvent.
            SocketIOController.Instance.SocketIOErrorEvent = e => error = e;
            SocketIOController.Instance.Connect();
            Until(() => error != null);
        }
        finally
        {
            // The finally restores the address, removes the handler and closes the manager so the
            // failing connection does not outlive the fact.
            Environment.SetEnvironmentVariable("STUB_SERVER", stub);
            SocketIOController.Instance.SocketIOErrorEvent = null;
            SocketIOController.Instance.Manager.Close();
        }
    }
}
