/*
 * Holds a code, count and message around a list of HistoryLivePageData live entries. Each carries
 * corp name, logo, tenant and user strings alongside the live's number, texts and URLs;
 * showViewNum is an int here, not the bool used in AreaLivePageData.
 */
using System.Collections.Generic;
using UnityEngine;
public class HistoryLivePageListData
{
    public int code;
    public int count;
    public List<HistoryLivePageData> data;
    public string msg;
}
public class HistoryLivePageData
{
    public string corpName;
    public bool frameType;
    public string logoUrl;
    public string tenant;
    public string user;
    public string liveDesc;
    public string liveNo;
    public string liveTitle;
    public string liveLogo;
    public string liveMoblieUrl;
    public string livePcUrl;
    public int status;
    public int frameMode;
    public string rtmpPlayUrl;
    public int showViewNum;
    public string snapshotPlayUrl;
    public int empowerType;
}
