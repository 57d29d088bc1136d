/*
 * Holds a code, count and message around a list of VideoPageData entries: corp, tenant and user
 * strings, video texts, three URL fields, coded width and height, and status, frame and
 * paid-access codes, with frameType as a bool.
 */
using System.Collections.Generic;
using UnityEngine;
public class VideoPageListData
{
    public int code;
    public int count;
    public List<VideoPageData> data;
    public string msg;
}
public class VideoPageData
{
    public string corpName;
    public bool frameType;
    public string logoUrl;
    public string tenant;
    public string user;
    public string videoDesc;
    public string videoNo;
    public string videoThumb;
    public string videoTitle;
    public string videoUrl;
    public string videoUrlLow;
    public string vodeoUrlMedium;
    public int status;
    public int frameMode;
    public int codedHeight;
    public int codedWidth;
    public int empowerType;
}
