using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared state for the current video, stream, topic and login, read and written across scenes
/// through the singleton.
/// </summary>
public class VideoDataStorage : MonoSingleton<VideoDataStorage> {
    #region base field
    public int versionCode=1;
    public string category = "vod";    
    #endregion


    #region local field

    /// <summary>
    /// The 4K and 8K pixel sizes used for 360 playback; here the H value (3840) is twice the W
    /// value (1920).
    /// </summary>
    public int VR3604KH=3840;
    public int VR3604KW=1920;
    public int VR3608KH=7680;
    public int VR3608KW=3840;
    /// <summary>
    /// 媒体类型
    /// </summary>
    public string Video_Streaming;
    /// <summary>
    /// 是否是专题类型
    /// </summary>
    public bool Bool_special;
    /// <summary>
    /// 专题的tenant
    /// </summary>
    public string tenant_special;
    /// <summary>
    /// 专题的user
    /// </summary>
    public string user_special;
    /// <summary>
    /// Topic number, title and logo for the topic being entered, kept beside the tenant and user
    /// above.
    /// </summary>
    public string topicNo_special;
    public string title_special;
    public string logourl_special;
    /// <summary>
    /// 视频的tenant
    /// </summary>
    public string tenant_Video;
    public string user_Video;
    /// <summary>
    /// 视频号
    /// </summary>
    public string videoNo;
    /// <summary>
    /// Live stream number, kept separate from videoNo so a video and a stream can each be tracked.
    /// </summary>
    public string LiveNo;
    /// <summary>
    /// 键值csrf-token
    /// </summary>
    public string token;
    /// <summary>
    /// 登录人余额
    /// </summary>
    public double balance;
    /// <summary>
    /// 可否观看视频
    /// </summary>
    public int keyCode;
    /// <summary>
    /// A second playback gate kept alongside keyCode; the two are set and read on their own.
    /// </summary>
    public int VideoKey;
    public bool isLoginbool;
    /// <summary>
    /// 登录人头像
    /// </summary>
    public string userHead;
    /// <summary>
    /// 登录人昵称
    /// </summary>
    public string UserName;
    /// <summary>
    /// 专题进来的 tenant;
    /// </summary>
    public string AreaTenant;
    /// <summary>
    /// 专题进来的 user;
    /// </summary>
    public string AreaUser;
    /// <summary>
    /// 专题名字
    /// </summary>
    public string AreaName;
    /// <summary>
    /// 专题进来的机构logo
    /// </summary>
    public string AreaLogoUrl;
    /// <summary>
    /// 专题收藏数量
    /// </summary>
    public int AreaCollection;
    /// <summary>
    /// 专题观看数量
    /// </summary>
    public int AreaWatch;
    /// <summary>
    /// 播放器左下角 公司logo
    /// </summary>
    public string PRIDEVELLogo;
    /// <summary>
    /// 视频直播标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 视频直播机构logo
    /// </summary>
    public string LogoUrl;
    /// <summary>
    /// Frame type of the current item; list replies send this as an int or as a bool, depending on
    /// the reply.
    /// </summary>
    public int frameType;
    /// <summary>
    /// 视频格式 2D,3D,FLAT
    /// </summary>
    public int frameMode;
    /// <summary>
    /// Scene indexes start at 1 and 2; they are plain ints, so any change must match the build's
    /// scene order.
    /// </summary>
    public int the_scene=1;
    public int the_scene2=2;
    /// <summary>
    /// 付费单价
    /// </summary>
    public double eachCost;
    /// <summary>
    /// 礼物集合
    /// </summary>
    public Dictionary<string, object> giftlists = new Dictionary<string, object>();
    /// <summary>
    /// 判断主页要不要打开
    /// </summary>
    public bool isUIBool = false;
    /// <summary>
    /// 专题的相对时间
    /// </summary>
    public string beginTm;
    /// <summary>
    /// 专题的相对时间
    /// </summary>
    public string endTm;
    #endregion

    /// <summary>
    /// The private constructor keeps other code from calling new here, so access goes through
    /// MonoSingleton.
    /// </summary>
    private VideoDataStorage() { }
}
