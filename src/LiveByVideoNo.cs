/*
 * Wraps a code, message, user and tenant around one LiveByVideoNoPageData record. That record is
 * the detailed live entry: ids, frame fields, texts, images, an RTMP play URL, coded size,
 * eachCost, status, access password and paid-access code.
 */
using UnityEngine;
public class LiveByVideoNo
{
    public int code;
    public string msg;
    public string user;
    public string tenant;
    public LiveByVideoNoPageData live;
}
public class LiveByVideoNoPageData
{
    public int id;
    public string liveNo;
    public int userId;
    public int frameType;
    public int frameMode;
    public string liveTitle;
    public string liveDesc;
    public string liveThumb;
    public string liveLogo;
    public string rtmpPlayUrl;
    public int codedWidth;
    public int codedHeight;
    public double eachCost;
    public int status;
    public string accessPassword;
    public int empowerType;
}
