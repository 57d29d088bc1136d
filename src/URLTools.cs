using BestHTTP;
using LitJson;
using SimpleFrame;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The app's data layer: asks the server for the lists, details, login and payments, and fills the
/// item slots ("Items/Item0".."Items/ItemN-1") and the right/left page buttons of the views.
/// </summary>
public class URLTools : MonoSingleton<URLTools>
{
    const string Open = "https://open.videohub.example";
    const string Apis = "https://apis.vrportal.example";

    /// <summary>
    /// Slots of the open video, live, topic, history or topic-item list.
    /// </summary>
    public List<GameObject> VideoItems = new List<GameObject>();
    /// <summary>
    /// Slots of the organisation strip or of the followed organisations.
    /// </summary>
    public List<GameObject> AreaItems = new List<GameObject>();
    /// <summary>
    /// True on the home page; false on an organisation page, where the video, live and topic lists
    /// ask for that organisation's lists.
    /// </summary>
    public bool isarea = true;

    /// <summary>
    /// One list entry (title, picture, what a click does), and a list reply reduced to what the
    /// slots need (count -1 when the reply has no count).
    /// </summary>
    class Entry { public string title, pic; public Action click; }
    class Reply { public int code, count = -1; public string msg; public List<Entry> items = new List<Entry>(); }

    static VideoDataStorage DataStorage { get { return MonoSingleton<VideoDataStorage>.Instance; } }

    void Awake()
    {
        // The socket connection is opened once, when the data layer is created.
        SocketIOController.Instance.Connect();
    }

    #region requests and paging

    /// <summary>
    /// Sends one request; a request that gets no reply opens WifiInterruptView. The reply text is
    /// handed on on the main thread.
    /// </summary>
    void Request(string url, HTTPMethods method, bool bearer, Action<string> onReply)
    {
        HTTPRequest request = new HTTPRequest(new Uri(url), method, (oridinalRequest, response) =>
        {
            if (oridinalRequest.State != HTTPRequestStates.Finished || response == null)
            {
                Debug.Log("No reply: " + url);
                ViewManager.Instance.OpenView(ViewName.WifiInterruptView);
                return;
            }
            Debug.Log(response.DataAsText);
            try
            {
                onReply(response.DataAsText);
            }
            catch (Exception ex)
            {
                Debug.LogError("URLTools: bad reply from " + url + ": " + ex.Message);
            }
        });
        request.ConnectTimeout = TimeSpan.FromSeconds(5);
        request.Timeout = TimeSpan.FromSeconds(10);
        if (bearer)
        {
            request.AddHeader("Authorization", "Bearer " + DataStorage.token);
        }
        request.Send();
    }

    /// <summary>
    /// Clears the list and collects the first size item slots of the view.
    /// </summary>
    void Slots(List<GameObject> slots, ViewName view, int size)
    {
        slots.Clear();
        BaseView v = ViewManager.Instance.GetView(view);
        if (v == null) return;
        for (int i = 0; i < size; i++)
        {
            slots.Add(v.transform.Find("Items/Item" + i).gameObject);
        }
    }

    /// <summary>
    /// Asks for one page (url ends with "?" or "&amp;", the paging query is added) and fills the slots
    /// of the view, if it is still open; then wires its right/left buttons to the next and previous
    /// page: next only while more exist (from count, or a full page where there is no count).
    /// </summary>
    void Pager(ViewName view, List<GameObject> slots, int size, bool bearer, string url, Func<string, Reply> parse, int page = 1)
    {
        Request(url + "pageNum=" + page + "&pageSize=" + size, HTTPMethods.Get, bearer, text =>
        {
            Reply reply = parse(text);
            if (reply.code != 200) { Debug.Log(reply.msg); return; }
            if (!ViewManager.Instance.IsOpen(view)) return;
            BaseView v = ViewManager.Instance.GetView(view);
            if (slots.Count == 0) Slots(slots, view, size);
            for (int i = 0; i < slots.Count; i++)
            {
                GameObject slot = slots[i];
                if (slot == null) continue;
                slot.SetActive(i < reply.items.Count);
                if (i >= reply.items.Count) continue;
                Entry entry = reply.items[i];
                slot.transform.Find("Text").GetComponent<Text>().text = entry.title;
                GetAreaImages(entry.pic, slot.transform.Find("Image"));
                Button button = slot.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => entry.click());
            }
            Button right = v.transform.Find("right").GetComponentInChildren<Button>();
            Button left = v.transform.Find("left").GetComponentInChildren<Button>();
            right.onClick.RemoveAllListeners();
            left.onClick.RemoveAllListeners();
            bool more = reply.count >= 0 ? page * size < reply.count : reply.items.Count >= size;
            if (more) right.onClick.AddListener(() => Pager(view, slots, size, bearer, url, parse, page + 1));
            if (page > 1) left.onClick.AddListener(() => Pager(view, slots, size, bearer, url, parse, page - 1));
        });
    }

    static Reply Map<T>(int code, string msg, int count, List<T> data, Func<T, Entry> map)
    {
        Reply reply = new Reply { code = code, msg = msg, count = count };
        if (data != null) foreach (T item in data) reply.items.Add(map(item));
        return reply;
    }

    static Entry ListEntry(string title, string pic, Action click) { return new Entry { title = title, pic = pic, click = click }; }

    /// <summary>
    /// An organisation of the strip or of the follows: a click opens its page on the video tab.
    /// </summary>
    Entry Organisation(string name, string logo, string tenant, string user, int followTotal, int viewTotal)
    {
        return ListEntry(name, logo, () => OnButtonAreaSpecialClick(tenant, user, name, followTotal, viewTotal, logo, 1));
    }

    /// <summary>
    /// Base of the stored organisation's own paths.
    /// </summary>
    static string Area(string path) { return Open + "/" + DataStorage.AreaTenant + "/" + DataStorage.AreaUser + path; }

    /// <summary>
    /// Base of the stored topic's paths, with its topic number.
    /// </summary>
    static string Topic(string path)
    {
        return Open + "/" + DataStorage.tenant_special + "/" + DataStorage.user_special + path + "?topicNo=" + DataStorage.topicNo_special + "&";
    }

    #endregion

    #region lists

    public void VideoItemsRoottransform() { Slots(VideoItems, ViewName.Video_PanelView, 6); }
    public void LiveItemsRoottransform() { Slots(VideoItems, ViewName.Live_PanelView, 4); }
    public void SpecialItemsRoottransform() { Slots(VideoItems, ViewName.Special_PanelView, 3); }
    public void AreaItemsRoottransform() { Slots(AreaItems, ViewName.AreaView, 3); }
    public void MyFollowedPageDataListtransform() { Slots(AreaItems, ViewName.MyConcernsView, 3); }
    public void HistoryVideoPageDataListransform() { Slots(VideoItems, ViewName.HistoricalVideoView, 6); }
    public void HistoryLivePageDataListransform() { Slots(VideoItems, ViewName.HistoricalLiveView, 4); }
    public void SpecialDetailsVideoPageDataListransform() { Slots(VideoItems, ViewName.SpecialDetailsVideoView, 6); }
    public void SpecialDetailsLivePageDataListransform() { Slots(VideoItems, ViewName.SpecialDetailsLiveView, 4); }

    /// <summary>
    /// Home videos, or the organisation's videos when isarea is false.
    /// </summary>
    public void GetVideoPager()
    {
        if (isarea)
        {
            Pager(ViewName.Video_PanelView, VideoItems, 6, false, Apis + "/v1/operate/videoList?", text =>
            {
                VideoPageListData r = JsonMapper.ToObject<VideoPageListData>(text);
                return Map(r.code, r.msg, r.count, r.data, v => ListEntry(v.videoTitle, v.videoThumb,
                    () => Play(v.tenant, v.user, v.videoNo, v.videoTitle, v.logoUrl, 1, false)));
            });
            return;
        }
        Pager(ViewName.Video_PanelView, VideoItems, 6, false, Area("/v1/videoList?"), text =>
        {
            AreaVideoRageListData r = JsonMapper.ToObject<AreaVideoRageListData>(text);
            return Map(r.code, r.msg, r.count, r.data, v => ListEntry(v.videoTitle, v.videoThumb,
                () => Play(DataStorage.AreaTenant, DataStorage.AreaUser, v.videoNo, v.videoTitle, DataStorage.AreaLogoUrl, 5, false)));
        });
    }

    /// <summary>
    /// Home lives, or the organisation's lives when isarea is false.
    /// </summary>
    public void GetLivePager()
    {
        if (isarea)
        {
            Pager(ViewName.Live_PanelView, VideoItems, 4, false, Apis + "/v1/operate/liveList?", text =>
            {
                LiveRageListData r = JsonMapper.ToObject<LiveRageListData>(text);
                return Map(r.code, null, r.count, r.data, l => ListEntry(l.liveTitle, l.snapshotPlayUrl,
                    () => Play(l.tenant, l.user, l.liveNo, l.liveTitle, l.logoUrl, 2, true)));
            });
            return;
        }
        Pager(ViewName.Live_PanelView, VideoItems, 4, false, Area("/v1/liveList?"), text =>
        {
            AreaLiveRageListData r = JsonMapper.ToObject<AreaLiveRageListData>(text);
            return Map(r.code, r.msg, r.count, r.data, l => ListEntry(l.liveTitle, l.snapshotPlayUrl,
                () => Play(DataStorage.AreaTenant, DataStorage.AreaUser, l.liveNo, l.liveTitle, DataStorage.AreaLogoUrl, 5, true)));
        });
    }

    /// <summary>
    /// Home topics (a click opens the topic page with scene 3), or the organisation's topics
    /// (scene 5, logo from the topic's logoImage) when isarea is false.
    /// </summary>
    public void GetSpecialPager()
    {
        if (isarea)
        {
            Pager(ViewName.Special_PanelView, VideoItems, 3, false, Apis + "/v1/operate/topicList?", text =>
            {
                SpecialPaneListData r = JsonMapper.ToObject<SpecialPaneListData>(text);
                return Map(r.code, null, r.count, r.data, s => ListEntry(s.title, s.thumbImage,
                    () => OnButtonSpecialClick(s.topicNo, s.tenant, s.user, 3, s.beginTm, s.endTm, s.title, s.logoUrl)));
            });
            return;
        }
        Pager(ViewName.Special_PanelView, VideoItems, 3, false, Area("/v1/topicList?"), text =>
        {
            AreaSpecialRageListData r = JsonMapper.ToObject<AreaSpecialRageListData>(text);
            return Map(r.code, r.msg, r.count, r.data, s => ListEntry(s.title, s.thumbImage,
                () => OnButtonSpecialClick(s.topicNo, DataStorage.AreaTenant, DataStorage.AreaUser, 5, s.beginTm, s.endTm, s.title, s.logoImage)));
        });
    }

    /// <summary>
    /// The organisation strip of the home page.
    /// </summary>
    public void GetAreaPager()
    {
        Pager(ViewName.AreaView, AreaItems, 3, false, Apis + "/v1/operate/tenantList?", text =>
        {
            AreaRageListData r = JsonMapper.ToObject<AreaRageListData>(text);
            return Map(r.code, r.msg, r.count, r.data, a => Organisation(a.userDetailsDTO.corpName, a.userDetailsDTO.logoUrl,
                a.userDomainPrefixDTO.tenant, a.userDomainPrefixDTO.user, a.userStatDTO.followTotal, a.userStatDTO.viewTotal));
        });
    }

    /// <summary>
    /// The organisations the member follows.
    /// </summary>
    public void MyFollowedPageDataListtransformPager()
    {
        Pager(ViewName.MyConcernsView, AreaItems, 3, true, Apis + "/v1/m/followedList?", text =>
        {
            MyFollowedListData r = JsonMapper.ToObject<MyFollowedListData>(text);
            return Map(r.code, r.msg, r.count, r.data, a => Organisation(a.userDetailsDTO.corpName, a.userDetailsDTO.logoUrl,
                a.userDomainPrefixDTO.tenant, a.userDomainPrefixDTO.user, a.userStatDTO.followTotal, a.userStatDTO.viewTotal));
        });
    }

    public void GetHistoryVideoPagerDataList()
    {
        Pager(ViewName.HistoricalVideoView, VideoItems, 6, true, Apis + "/v1/m/history/videoList?", text =>
        {
            HistoryVideoPageListData r = JsonMapper.ToObject<HistoryVideoPageListData>(text);
            return Map(r.code, r.msg, r.count, r.data, v => ListEntry(v.videoTitle, v.videoThumb,
                () => Play(v.tenant, v.user, v.videoNo, v.videoTitle, v.logoUrl, 6, false)));
        });
    }

    public void GetHistoryLivePagerDataList()
    {
        Pager(ViewName.HistoricalLiveView, VideoItems, 4, true, Apis + "/v1/m/history/liveList?", text =>
        {
            HistoryLivePageListData r = JsonMapper.ToObject<HistoryLivePageListData>(text);
            return Map(r.code, r.msg, r.count, r.data, l => ListEntry(l.liveTitle, l.snapshotPlayUrl ?? l.liveLogo,
                () => Play(l.tenant, l.user, l.liveNo, l.liveTitle, l.logoUrl, 6, true)));
        });
    }

    public void SpecialDetailsVideoPagerDataList()
    {
        Pager(ViewName.SpecialDetailsVideoView, VideoItems, 6, false, Topic("/v1/topic/videoList"), text =>
        {
            AreaRageVideoListData r = JsonMapper.ToObject<AreaRageVideoListData>(text);
            return Map(r.code, r.msg, r.count, r.data, v => ListEntry(v.videoTitle, v.videoThumb,
                () => Play(DataStorage.tenant_special, DataStorage.user_special, v.videoNo, v.videoTitle, DataStorage.logourl_special, 4, false)));
        });
    }

    /// <summary>
    /// Topic lives; this reply has no count, so a full page means there may be a next one.
    /// </summary>
    public void SpecialDetailsLivePagerDataList()
    {
        Pager(ViewName.SpecialDetailsLiveView, VideoItems, 4, false, Topic("/v1/topic/liveList"), text =>
        {
            AreaRageLiveListData r = JsonMapper.ToObject<AreaRageLiveListData>(text);
            return Map(r.code, r.msg, -1, r.data, l => ListEntry(l.liveTitle, l.snapshotPlayUrl,
                () => Play(DataStorage.tenant_special, DataStorage.user_special, l.liveNo, l.liveTitle, DataStorage.logourl_special, 4, true)));
        });
    }

    #endregion

    #region clicks

    /// <summary>
    /// Stores the item, fetches its details, then: a password opens VideoKeyView; paid and not bought
    /// opens PayToWatchView (PromptLogin_View when not logged in); else the player scene loads.
    /// scene is the page to come back to (1 home video, 2 home live, 4 topic, 5 organisation, 6 history).
    /// </summary>
    void Play(string tenant, string user, string no, string title, string logo, int scene, bool live)
    {
        VideoDataStorage d = DataStorage;
        d.tenant_Video = tenant;
        d.user_Video = user;
        d.videoNo = no;
        if (live) d.LiveNo = no;
        d.Title = title;
        d.LogoUrl = logo;
        d.category = live ? "live" : "vod";
        d.the_scene = scene;
        // Only the topic page and the history read the_scene2, to reopen the tab that was left.
        if (scene == 4 || scene == 6) d.the_scene2 = live ? 1 : 2;
        string url = Open + "/" + tenant + "/" + user + (live ? "/v1/live/getByLiveNo?liveNo=" : "/v1/video/getByVideoNo?videoNo=") + no;
        Request(url, HTTPMethods.Get, d.isLoginbool, text =>
        {
            string password;
            int empowerType;
            bool bought;
            if (live)
            {
                LiveByVideoNo r = JsonMapper.ToObject<LiveByVideoNo>(text);
                if (r.code != 200 || r.live == null) { Debug.Log(r.msg); return; }
                d.eachCost = r.live.eachCost;
                d.frameType = r.live.frameType;
                d.frameMode = r.live.frameMode;
                d.Video_Streaming = r.live.rtmpPlayUrl;
                password = r.live.accessPassword;
                empowerType = r.live.empowerType;
                bought = r.live.status == 1;
            }
            else
            {
                VideoByVideoNo r = JsonMapper.ToObject<VideoByVideoNo>(text);
                if (r.code != 200 || r.video == null) { Debug.Log(r.msg); return; }
                d.eachCost = r.video.eachCost;
                d.frameType = r.video.frameType;
                d.frameMode = r.video.frameMode;
                d.Video_Streaming = r.video.videoUrl;
                password = r.video.accessPassword;
                empowerType = r.video.empowerType;
                bought = r.video.status;
            }
            if (!string.IsNullOrEmpty(password))
            {
                ViewManager.Instance.OpenView(ViewName.VideoKeyView);
            }
            else if (empowerType == 3 && !bought)
            {
                if (!d.isLoginbool)
                {
                    ViewManager.Instance.OpenView(ViewName.PromptLogin_View);
                    return;
                }
                ViewManager.Instance.OpenView(ViewName.PayToWatchView);
            }
            else
            {
                SceneManager.LoadScene(2);
            }
        });
    }

    /// <summary>
    /// The pages that a topic or organisation page replaces.
    /// </summary>
    static void DestroyHomePage()
    {
        ViewName[] views = { ViewName.MenuView, ViewName.Video_PanelView, ViewName.Live_PanelView, ViewName.Special_PanelView,
            ViewName.AreaView, ViewName.NoticeView, ViewName.OutView, ViewName.LoginSuccessfulView, ViewName.MyConcernsView };
        foreach (ViewName view in views) ViewManager.Instance.DestroyView(view);
    }

    /// <summary>
    /// Opens the topic page; scene is where it was entered from (3 home, 5 organisation page).
    /// </summary>
    public void OnButtonSpecialClick(string topicNo, string tenant, string user, int scene, string beginTm, string endTm, string title, string logo)
    {
        VideoDataStorage d = DataStorage;
        d.topicNo_special = topicNo;
        d.tenant_special = tenant;
        d.user_special = user;
        d.beginTm = beginTm;
        d.endTm = endTm;
        d.title_special = title;
        d.logourl_special = logo;
        d.Bool_special = true;
        d.the_scene = scene;
        DestroyHomePage();
        ViewManager.Instance.DestroyView(ViewName.AreaSpecialView);
        ViewManager.Instance.OpenView(ViewName.SpecialDetails_PanelView);
    }

    /// <summary>
    /// Opens the organisation page on tab (1 video, 2 live, 3 topics), with that organisation's lists.
    /// </summary>
    public void OnButtonAreaSpecialClick(string tenant, string user, string name, int followTotal, int viewTotal, string logo, int tab)
    {
        VideoDataStorage d = DataStorage;
        d.AreaTenant = tenant;
        d.AreaUser = user;
        d.AreaName = name;
        d.AreaCollection = followTotal;
        d.AreaWatch = viewTotal;
        d.AreaLogoUrl = logo;
        d.the_scene = 5;
        isarea = false;
        DestroyHomePage();
        ((AreaSpecialView)ViewManager.Instance.OpenView(ViewName.AreaSpecialView)).tab = tab;
    }

    #endregion

    #region pictures

    /// <summary>
    /// Round picture (the CircleImage on t), and plain picture (the Image on t).
    /// </summary>
    public void GetAreaImage(string url, Transform t) { SetImage(url, t.GetComponent<CircleImage>()); }
    public void GetAreaImages(string url, Transform t) { SetImage(url, t.GetComponent<Image>()); }

    static void SetImage(string url, Image image)
    {
        image.color = new Color(1, 1, 1);
        image.type = Image.Type.Simple;
        AsyncImageDownload.Instance.SetAsyncImage(url, image);
    }

    /// <summary>
    /// The RawImage on t; a failed download leaves it as it was.
    /// </summary>
    public void GetGGImage(string url, Transform t)
    {
        RawImage raw = t.GetComponent<RawImage>();
        Texture2DPool.Instance.GetTexture2D(url, (u, texture) =>
        {
            if (texture != null && raw != null) raw.texture = texture;
        });
    }

    #endregion

    #region member

    /// <summary>
    /// Exchanges VideoDataStorage.keyCode for a token; on success loads the profile and, when the
    /// login screen is open, closes it and reopens the home page. A wrong or used code stays logged out.
    /// </summary>
    public void Getlogin()
    {
        Request(Apis + "/v1/login/miniapp?code=" + DataStorage.keyCode.ToString("D6"), HTTPMethods.Get, false, text =>
        {
            LoginData r = JsonMapper.ToObject<LoginData>(text);
            if (r.code != 200) { Debug.Log(r.msg); return; }
            DataStorage.token = r.token;
            DataStorage.isLoginbool = true;
            GetPersonalPager();
            if (ViewManager.Instance.IsOpen(ViewName.LoginView))
            {
                ViewManager.Instance.DestroyView(ViewName.LoginView);
                ViewManager.Instance.OpenView(ViewName.MenuView);
                ViewManager.Instance.OpenView(ViewName.AreaView);
                ViewManager.Instance.OpenView(ViewName.NoticeView);
                ViewManager.Instance.OpenView(ViewName.OutView);
            }
        });
    }

    /// <summary>
    /// When logged in, loads name, avatar and balance.
    /// </summary>
    public void GetPersonalPager()
    {
        if (!DataStorage.isLoginbool) return;
        Request(Apis + "/v1/m/personal", HTTPMethods.Get, true, text =>
        {
            PersonalListData r = JsonMapper.ToObject<PersonalListData>(text);
            if (r.code != 200 || r.user == null) { Debug.Log(r.msg); return; }
            DataStorage.UserName = r.user.nickname;
            DataStorage.userHead = r.user.avatarUrl;
            DataStorage.balance = r.user.balance;
        });
    }

    /// <summary>
    /// Tells the server (the reply is not waited for), then clears token, login flag and profile.
    /// </summary>
    public void OutLoginButton()
    {
        VideoDataStorage d = DataStorage;
        if (!string.IsNullOrEmpty(d.token))
        {
            Request(Apis + "/v1/m/logout", HTTPMethods.Post, true, text => { });
        }
        d.token = "";
        d.isLoginbool = false;
        d.UserName = "";
        d.userHead = "";
        d.balance = 0;
    }

    /// <summary>
    /// Posts the payment; on success closes PayToWatchView, reloads the balance and loads the player
    /// scene; otherwise logs the server's message and the view stays.
    /// </summary>
    public void CheckVideoPay(string url)
    {
        Request(url, HTTPMethods.Post, true, text =>
        {
            Follow r = JsonMapper.ToObject<Follow>(text);
            if (r.code != 200) { Debug.Log(r.msg); return; }
            ViewManager.Instance.CloseView(ViewName.PayToWatchView);
            GetPersonalPager();
            SceneManager.LoadScene(2);
        });
    }

    #endregion
}
