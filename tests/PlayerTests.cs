/*
 * Facts for the player scene, each calling Start directly or through Play and driving the app with
 * Type. They cover returning to the page playback came from, gifts and likes against the stub's
 * balance, the tool buttons and panels, the headset sensor, and voice over TCP. They also cover
 * the picture loader's shared downloads, disk cache, resizing and masks. Tool finds the VR menu in
 * either of its two places, since the menu keys move it. ServerBalance reads the member's balance
 * straight from the stub. Unique gives every picture address a fresh query, so no earlier download
 * or cache file can answer for it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

/// <summary>
/// The player scene: back to the page left, gifts and likes, tools, headset, pictures, voice
/// (jobs 11, 18-22).
/// </summary>
public class PlayerTests
{
    static readonly HttpClient http = new HttpClient();

    // Plays the first (free) home video.
    static void Play()
    {
        Start();
        Until(() => Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Type("click Video_PanelView/Items/Item0");
        Until(() => Scene == 2);
    }

    static GameObject Go(string path) => Host.Lookup(path);
    /// <summary>
    /// The cube path is tried first, and the sensor anchor path only when the first yields null.
    /// </summary>
    static GameObject Tool(string path) => Go("PvrCameraView/Cube/VRUI/Tool/" + path) ?? Go("Pico_psensor/parent_point/VRUI/Tool/" + path);
    /// <summary>
    /// A missing object counts as not shown.
    /// </summary>
    static bool On(string path) => Go(path)?.activeSelf == true;
    /// <summary>
    /// Null when the Image has no sprite. The facts compare it with sprite names such as
    /// ImageError, dj and djl.
    /// </summary>
    static string Sprite(GameObject g) => g.GetComponent<Image>().sprite?.name;
    static double ServerBalance()
    {
        // Reads the balance the stub holds for the current token, independent of Data.balance,
        // with a blocking request that Until can poll.
        var ask = new HttpRequestMessage(HttpMethod.Get, Stub + "/v1/m/personal") { Headers = { { "Authorization", "Bearer " + Data.token } } };
        // The regex takes the digits after "balance": so a reply containing "balance":18 gives 18.
        return double.Parse(Regex.Match(http.Send(ask).Content.ReadAsStringAsync().Result, "\"balance\":(\\d+)").Groups[1].Value);
    }
    /// <summary>
    /// A new GUID per call makes each address unseen before, while the path part still picks which
    /// stub picture is served, as the cache fact's comparison with live.png shows.
    /// </summary>
    static string Unique(string pic) => "https://img.vrportal.example/img/" + pic + ".png?u=" + Guid.NewGuid().ToString("N");

    // 11 back from the player

    [Fact]
    public void One_back_press_only_flashes_OutUI_and_two_return_to_the_home_video_tab()
    {
        Play();
        Type("key Escape", "wait 0.1");
        // The first Escape only flashes OutUI on the head. Once it hides, the scene is still 2, so
        // one press never leaves the player.
        Assert.True(On("PvrCameraView/Head/OutUI"));
        Until(() => !On("PvrCameraView/Head/OutUI"));
        Type("wait 0.2");
        Assert.Equal(2, Scene);

        // Two presses close together leave the player and return home with the video tab selected,
        // not the live tab.
        Type("key Escape", "wait 0.3", "key Escape");
        Until(() => Scene == 1 && Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Assert.True(Open(ViewName.Video_PanelView) && !Open(ViewName.Live_PanelView));
    }

    [Fact]
    public void Back_from_a_video_of_an_organisation_page_reopens_that_page()
    {
        Start();
        Until(() => Item("AreaView", 0) == "西湖全景影像");
        Type("click AreaView/Items/Item0");
        Until(() => Type("show AreaSpecialView").Contains("Name Text \"西湖全景影像\""));
        Until(() => Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Type("click Video_PanelView/Items/Item0");
        Until(() => Scene == 2);
        // Launched from an organisation page, the_scene is 5.
        Assert.Equal(5, Data.the_scene);
        Type("key Escape", "wait 0.2", "key Escape");
        // Back returns to that AreaSpecialView with its own video list, not to the home menu.
        Until(() => Scene == 1 && Open(ViewName.AreaSpecialView) && Item("Video_PanelView", 0) == "断桥残雪 8K 全景");
        Assert.Contains("Name Text \"西湖全景影像\"", Type("show AreaSpecialView"));
        Assert.False(Open(ViewName.MenuView));
    }

    [Fact]
    public void A_topic_opened_after_a_home_live_starts_on_its_video_tab()
    {
        Start(2);
        Until(() => Item("Live_PanelView", 0) == "西湖实时全景");
        Type("click Live_PanelView/Items/Item0");
        Until(() => Scene == 2);
        Type("key Escape", "wait 0.2", "key Escape");
        Until(() => Scene == 1 && Item("Live_PanelView", 0) == "西湖实时全景");
        // After returning from a home live, a topic opened from the topic tab must still start on
        // its video tab and not on the live one.
        Type("call MenuView OnButtonClick 3");
        Until(() => Item("Special_PanelView", 0) == "西湖四季");
        Type("click Special_PanelView/Items/Item0");
        Until(() => Item("SpecialDetailsVideoView", 0) == "断桥残雪 8K 全景");
        Assert.False(Open(ViewName.SpecialDetailsLiveView));
    }

    // 18 gifts and likes

    [Fact]
    public void Eight_gifts_show_and_a_gift_and_a_like_reach_the_live_room()
    {
        Start(2);
        LogIn(20);
        Until(() => Item("Live_PanelView", 0) == "西湖实时全景");
        Type("click Live_PanelView/Items/Item0");
        Until(() => Scene == 2);
        // Names and prices of the eight gift slots in order. Slot i is checked against names[i]
        // and costs[i] once its 4x4 icon has loaded.
        string[] names = "鲜花 点赞棒 棒棒糖 咖啡 蛋糕 奖杯 皇冠 跑车".Split(' '), costs = "1 2 5 10 20 30 50 66".Split(' ');
        for (int i = 0; i < 8; i++)
        {
            string slot = "";
            // slot is reassigned inside the lambda so the asserts read the last dump that was
            // polled.
            Until(() => (slot = Type("show PvrCameraView/Cube/VRUI/Tool/GiftPanel/Panel/Gift" + i)).Contains("sprite=4x4"));
            Assert.Contains("Text Text \"" + names[i] + "\"", slot);
            Assert.Contains("MoneyText Text \"" + costs[i] + "环视币\"", slot);
        }
        // The like is sent to the live room, which echoes it back into the log.
        Type("call GiftList OnClickgivethethumbsup");
        Until(() => Logged("有人点赞了"));

        // Key A moves the menu under the sensor anchor, so the 2-coin second gift is clicked
        // there. From 20 coins the local balance drops to 18 at once, and the stub's own balance
        // must follow.
        Type("key A", "wait 0.05", "call ToolMouse OnGift", "click Pico_psensor/parent_point/VRUI/Tool/GiftPanel/Panel/Gift1");
        Assert.Equal(18, Data.balance);
        Until(() => ServerBalance() == 18 && Logged("有人送礼物了"));
        Assert.True(Logged("\"recNo\":\"LV0001\""));   // to this live, which stays the one liked
        Assert.Equal("LV0001", Data.LiveNo);
    }

    [Fact]
    public void A_gift_needs_a_login_and_enough_coins()
    {
        Play();
        string gift = "PvrCameraView/Cube/VRUI/Tool/GiftPanel/Panel/Gift";
        // Waiting for slot 3's price text ensures the panel has filled. A guest clicking slot 0 is
        // then told to log in first.
        Until(() => Type("show " + gift + "3").Contains("10环视币"));
        Type("click " + gift + "0");
        Assert.True(Logged("请先登录"));

        LogIn(10);
        // With 10 coins, the 10-coin slot 3 leaves 0 both locally and on the stub.
        Type("click " + gift + "3");
        Assert.Equal(0, Data.balance);
        Until(() => ServerBalance() == 0);
        Type("click " + gift + "0");
        // Even the 1-coin slot 0 is then refused with the insufficient-balance line, and the
        // balance stays 0.
        Assert.True(Logged("余额不足"));
        Assert.Equal(0, Data.balance);
    }

    // 19 player tools

    [Fact]
    public void The_tools_show_title_and_logo_and_switch_play_and_the_video_mode()
    {
        Play();
        Assert.Equal("断桥残雪 8K 全景", Tool("Title").GetComponent<Text>().text);
        // The title comes from the played item, while the logo loads later, so the wait is for its
        // 4-pixel-wide stub picture.
        Until(() => Tool("imageLogo").GetComponent<Image>().sprite?.texture.width == 4);

        Type("call ToolMouse OnPlayerVideo");
        // After play only the stop button shows, and after stop only the play button shows.
        Assert.True(Tool("OpenStopVider").activeSelf && !Tool("OpenPlyerVider").activeSelf);
        Type("call ToolMouse OnStopVideo");
        Assert.True(Tool("OpenPlyerVider").activeSelf && !Tool("OpenStopVider").activeSelf);

        string[] modes = { "360", "180", "1803D", "PM" }, videos = { "video360", "video180", "Video1803D", "videoPM" };
        // The modes are visited out of list order, so each switch turns off a different previous
        // mode.
        foreach (string mode in new[] { "180", "PM", "1803D", "360" })
        {
            Type("call ToolMouse Open" + mode);
            for (int j = 0; j < 4; j++)
            {
                var tint = Tool("but" + modes[j]).GetComponent<Image>().color;
                // Only the chosen mode's button is tinted (75, 199, 255) and only its video object
                // is active. Every other button is white and every other video object inactive.
                Assert.True(modes[j] == mode ? tint == new Color(75 / 255f, 199 / 255f, 1) : tint == Color.white, mode);
                Assert.Equal(modes[j] == mode, Tool(videos[j]).activeSelf);
            }
        }
    }

    [Fact]
    public void Opening_a_panel_closes_the_others_and_each_opens_again_on_its_next_press()
    {
        Play();
        string[] panels = { "SetUp", "Volume", "Gift", "FovView" };
        Type("call ToolMouse OnSetUp", "call ToolMouse OnSetUp");   // all closed
        // Each pair names the press and the panel expected open after it. Another panel's button
        // switches to that panel, and pressing the open panel's own button closes it, as the last
        // step shows.
        var steps = new[] { ("OnSetUp", "SetUp"), ("OnVolume", "Volume"), ("OnSetUp", "SetUp"), ("OnGift", "Gift"),
            ("OnFOV", "FovView"), ("OnGift", "Gift"), ("OnFOV", "FovView"), ("OnVolume", "Volume"), ("OnFOV", "FovView"),
            ("OnVolume", "Volume"), ("OnSetUp", "SetUp"), ("OnSetUp", "") };
        var wrong = new List<string>();
        for (int i = 0; i < steps.Length; i++)
        {
            Type("call ToolMouse " + steps[i].Item1);
            string open = string.Join("+", panels.Where(p => Tool(p).activeSelf));
            // Mismatches are collected rather than asserted at once, so one run reports every
            // wrong step.
            if (open != steps[i].Item2) wrong.Add($"step {i + 1} {steps[i].Item1}: open '{open}', expected '{steps[i].Item2}'");
        }
        Assert.Empty(wrong);
    }

    // 20 headset

    [Fact]
    public void Headset_off_8s_stops_the_player_and_on_after_3s_plays_it()
    {
        Play();
        var player = Go("Pico_psensor/_mediaplayer").GetComponent<UniversalMediaPlayer>();
        // Off for 3.2 s, well under 8 s, so the player keeps playing.
        Type("psensor 1", "wait 3.2", "psensor 0", "wait 0.05");
        Assert.True(player.IsPlaying);
        // Off again: still playing at 7.5 s, and it must stop within the next 1.5 s, by about 9 s.
        Type("psensor 1", "wait 7.5");
        Assert.True(player.IsPlaying);
        Until(() => !player.IsPlaying, 1.5f);
        Type("wait 0.5", "psensor 0", "wait 0.05");   // on again about 9 s after it was taken off
        Assert.True(player.IsPlaying);
    }

    [Fact]
    public void Each_menu_key_toggles_the_VR_menu_unless_isUIBool()
    {
        Play();
        bool shown = false;
        foreach (string press in new[] { "key A", "key Joystick1Button0", "pvrkey 0 TOUCHPAD", "pvrkey 1 TOUCHPAD", "pvrkey 0 APP", "pvrkey 1 APP" })
        {
            // Every press flips the menu. When shown it is active under the sensor anchor.
            Type(press, "wait 0.05");
            shown = !shown;
            Assert.Equal(shown, On("Pico_psensor/parent_point/VRUI"));
            var parked = Go("PvrCameraView/Cube/VRUI");
            // When hidden, the cube's copy is inactive and parked at (0, -8, 30.3).
            Assert.Equal(!shown, parked != null && !parked.activeSelf && parked.transform.localPosition == new Vector3(0, -8, 30.3f));
        }
        // With isUIBool set, further menu-key presses must leave the menu hidden.
        Data.isUIBool = true;
        Type("key A", "pvrkey 0 APP", "wait 0.05");
        Assert.False(On("Pico_psensor/parent_point/VRUI"));
    }

    // 21 pictures

    [Fact]
    public void Equal_picture_requests_share_one_download_and_later_ones_come_from_the_disk_cache()
    {
        Start();
        string url = Unique("live");   // a picture the home page does not load meanwhile
        var images = new[] { 0, 1, 2 }.Select(i => new GameObject("Pic" + i).AddComponent<Image>()).ToArray();
        var before = Directory.GetFiles(CacheDir);
        URLTools.Instance.GetAreaImages(url, images[0].transform);
        URLTools.Instance.GetAreaImages(url, images[1].transform);
        Until(() => images[0].sprite != null && images[1].sprite != null);
        // Two requests for one address, made before either finished, must end with the same
        // Texture2D, so they shared one download.
        Assert.Same(images[0].sprite.texture, images[1].sprite.texture);

        byte[] live = http.GetByteArrayAsync(Stub + "/img/live.png").Result;
        string file = null;
        // The new cache file is the one not present before. It counts as found once its bytes
        // equal the stub's picture, meaning the write has finished.
        Until(() => (file = Directory.GetFiles(CacheDir).Except(before).FirstOrDefault()) != null && File.ReadAllBytes(file).SequenceEqual(live));
        // Overwriting the cached file with the gift picture shows the third request reads from
        // disk: its first pixel has the gift colour (0xe6, 0xbe, 0x28).
        File.WriteAllBytes(file, http.GetByteArrayAsync(Stub + "/img/gift.png").Result);
        URLTools.Instance.GetAreaImages(url, images[2].transform);
        Until(() => images[2].sprite != null);
        Assert.True(images[2].sprite.texture.GetPixel(0, 0) == new Color(0xe6 / 255f, 0xbe / 255f, 0x28 / 255f));

        // A cached file that is no picture is refused and removed.
        File.WriteAllBytes(file, Encoding.UTF8.GetBytes("not a picture"));
        // A cached file that is no picture makes the callback receive null, and the file is
        // deleted.
        Texture2D got = null; bool done = false;
        Texture2DPool.Instance.GetTexture2D(url, (u, t) => { got = t; done = true; });
        Until(() => done);
        Assert.Null(got);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void Pictures_cached_in_one_start_are_read_from_disk_in_the_next()
    {
        Start();
        // Emptying the cache first means any file found later was written by the separate process.
        foreach (string f in Directory.GetFiles(CacheDir)) File.Delete(f);
        // The first start: the example host in a process of its own, on the same per-user folder.
        var first = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true });
        // The child host reads its script from stdin, waits 4 s and quits. Reading its output to
        // the end keeps it from blocking on a full pipe before WaitForExit.
        first.StandardInput.Write("wait 4\nquit\n");
        first.StandardInput.Close();
        first.StandardOutput.ReadToEnd();
        first.WaitForExit();
        byte[] gift = http.GetByteArrayAsync(Stub + "/img/gift.png").Result;
        // Every cached file now holds the gift picture, so a home thumbnail in the gift colour can
        // only have come from disk.
        foreach (string f in Directory.GetFiles(CacheDir)) File.WriteAllBytes(f, gift);

        Start();
        Until(() => Go("Video_PanelView/Items/Item0/Image").GetComponent<Image>().sprite?.texture.GetPixel(0, 0) == new Color(0xe6 / 255f, 0xbe / 255f, 0x28 / 255f));
    }

    [Fact]
    public void Pictures_are_shrunk_to_the_width_asked_and_masked()
    {
        Start();
        var mask = new Texture2D(2, 2);
        // A 2x2 mask of white at alpha 0.25. The masked result keeps the picture's colour and
        // takes the mask's alpha.
        mask.SetPixels(Enumerable.Repeat(new Color(1, 1, 1, 0.25f), 4).ToArray());
        string[] urls = { Unique("video"), Unique("video"), Unique("video") };
        for (int round = 0; round < 2; round++)   // the second round reads the files the first cached
        {
            var got = new Texture2D[3];
            // Against the 4x4 source: asking width 2 shrinks it to 2x2, asking 8 leaves it at 4x4
            // with no enlargement, and -1 keeps the size while the "quarter" mask is applied.
            Texture2DPool.Instance.GetTexture2D(urls[0], (u, t) => got[0] = t, 2);
            Texture2DPool.Instance.GetTexture2D(urls[1], (u, t) => got[1] = t, 8);
            Texture2DPool.Instance.GetTexture2D(urls[2], (u, t) => got[2] = t, -1, maskKey: "quarter", mask: mask);
            Until(() => got.All(t => t is not null));
            Assert.Equal("2x2 4x4 4x4", string.Join(" ", got.Select(t => t.width + "x" + t.height)));
            var green = new Color(0x28 / 255f, 0xa0 / 255f, 0x50 / 255f);
            Assert.All(got[0].GetPixels().Concat(got[1].GetPixels()), c => Assert.True(c == green));
            Assert.All(got[2].GetPixels(), c => Assert.True(c == new Color(green.r, green.g, green.b, 0.25f)));
            // The pause lets the first round's files reach the disk before the second round asks
            // again.
            Type("wait 0.3");
        }
    }

    [Fact]
    public void No_picture_gives_no_texture_and_a_failed_download_shows_ImageError()
    {
        Play();
        var got = new List<Texture2D>();
        // With no address, the callback has already run with a null texture by the time the call
        // returns.
        Texture2DPool.Instance.GetTexture2D("", (u, t) => got.Add(t));
        Assert.Single(got);   // at once
        // An address whose reply is no picture also yields null, but only after the download
        // finishes.
        Texture2DPool.Instance.GetTexture2D("https://apis.vrportal.example/v1/operate/getNoticeList?u=" + Guid.NewGuid(), (u, t) => got.Add(t));
        Until(() => got.Count == 2);
        Assert.All(got, t => Assert.Null(t));

        string missing = Unique("missing");
        Until(() => Tool("imageLogo").GetComponent<Image>().sprite != null);
        // A failed download on an Image that already shows its logo replaces the logo with the
        // ImageError sprite.
        URLTools.Instance.GetAreaImages(missing, Tool("imageLogo").transform);
        Until(() => Sprite(Tool("imageLogo")) == "ImageError");

        var slot = Tool("GiftPanel/Panel/Gift0");
        Until(() => slot.GetComponent<Image>().sprite != null);
        var gifts = Go("GiftList").GetComponent<GiftList>();
        // GiftList's own loader shows ImageError on failure as well.
        gifts.StartCoroutine(gifts.GetImage(missing, slot.transform));
        Until(() => Sprite(slot) == "ImageError");
    }

    [Fact]
    public void The_disk_cache_keeps_the_newest_100_files()
    {
        Directory.CreateDirectory(CacheDir);
        var mine = Enumerable.Range(0, 110).Select(i => Path.Combine(CacheDir, "t_old" + i + ".png")).ToList();
        try
        {
            // 110 files aged from 200 hours (index 0) to 91 hours (index 109).
            for (int i = 0; i < 110; i++)
            {
                File.WriteAllText(mine[i], "x");
                File.SetLastWriteTime(mine[i], DateTime.Now.AddHours(i - 200));
            }
            Start();
            // At start the cache is trimmed to the newest 100, so the oldest goes and the newest
            // stays. The finally deletes whatever is left.
            Until(() => Directory.GetFiles(CacheDir).Length == 100);
            Assert.False(File.Exists(mine[0]));
            Assert.True(File.Exists(mine[109]));
        }
        finally { mine.ForEach(File.Delete); }
    }

    [Fact]
    public void The_delayed_queue_loads_in_order_and_drops_what_is_cleared()
    {
        Start();
        var urls = "12345".Select(i => Unique("video")).ToArray();
        var loaded = new List<string>();
        var pool = Texture2DPool.Instance;
        // Five delayed requests under the keys a, b, b, a, c, queued in that order.
        for (int i = 0; i < 5; i++) pool.GetTexture2DWithDelayTime(0.05f, "abbac"[i] + "", urls[i], (u, t) => loaded.Add(u));
        // Clearing b drops the second and third requests, so the first two loads are the a
        // requests in order. Clearing with null then drops the rest.
        pool.ClearDownLoadItem("b");
        Until(() => loaded.Count == 2);
        pool.ClearDownLoadItem(null);
        Type("wait 0.4");
        Assert.Equal(new[] { urls[0], urls[3] }, loaded);   // "c" was dropped
    }

    // 22 voice

    [Fact]
    public void The_voice_button_joins_the_room_leaves_it_and_resets_when_it_cannot_be_reached()
    {
        Play();
        string room = Environment.GetEnvironmentVariable("VOICE_SERVER");
        // VOICE_SERVER is host:port. The test connects as a peer that writes lines the app shows
        // in its log.
        using var peer = new TcpClient(room.Split(':')[0], int.Parse(room.Split(':')[1]));
        var say = new StreamWriter(peer.GetStream()) { AutoFlush = true };
        var log = Go("TestU2A/Log_txt").GetComponent<Text>();
        var button = Go("TestU2A/joinChannel");
        Type("click TestU2A/joinChannel");
        // Joining switches the button to djl at once. The log then shows the join line with the
        // channel and name, and a line written by the peer appears after it.
        Assert.Equal("djl", Sprite(button));
        Until(() => log.text.Contains("join 380457397 test"));
        say.Write("hello from the room\n");
        Until(() => log.text.Contains("hello from the room"));

        Type("click TestU2A/joinChannel");
        // Leaving clears the log and restores dj, and lines the peer sends afterwards are no
        // longer shown.
        Assert.Equal("", log.text);
        Assert.Equal("dj", Sprite(button));
        say.Write("after leaving\n");
        Type("wait 0.5");
        Assert.DoesNotContain("after leaving", log.text);

        try
        {
            // With no listener on this port the join fails, which resets the button to dj. The
            // finally restores the address.
            Environment.SetEnvironmentVariable("VOICE_SERVER", "127.0.0.1:1");
            Type("click TestU2A/joinChannel");
            Until(() => Sprite(button) == "dj");
        }
        finally { Environment.SetEnvironmentVariable("VOICE_SERVER", room); }
        Type("click TestU2A/joinChannel");   // joins again: the failure reset the state
        Assert.Equal("djl", Sprite(button));
        Until(() => log.text.Contains("join 380457397 test"));
        // The last click leaves the room again.
        Type("click TestU2A/joinChannel");
    }
}
