/*
 * Holds a code, count and message around a list of HistoryVideoPageData video entries: tenant and
 * user strings, logo, description, title, thumbnail, three URL fields, coded width and height,
 * plus frame and paid-access codes.
 */
using System.Collections.Generic;
using UnityEngine;
public class HistoryVideoPageListData
{
    public int code;
    public int count;
    public List<HistoryVideoPageData> data;
    public string msg;
}
public class HistoryVideoPageData
{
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
    public int frameMode;
    public int codedHeight;
    public int codedWidth;
    public int empowerType;
}
