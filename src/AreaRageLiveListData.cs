/*
 * Holds a code and message around a list of AreaRageLivePageData live entries: titles and short
 * name, mobile and PC URLs, snapshot URLs, notice text, frame type, and paid-access fields whose
 * codes are given inline.
 */
using System.Collections.Generic;
using UnityEngine;
public class AreaRageLiveListData
{
    public int code;
    public List<AreaRageLivePageData> data;
    public string msg;
}
public class AreaRageLivePageData
{
    public int frameType;
    public string liveDesc;
    public string liveMoblieUrl;
    public string liveNo;
    public string liveNotice;
    public string livePcUrl;
    public string liveShortName;
    public string liveTitle;
    public string snapshotLastUrl;
    public string snapshotPlayUrl;
    /// <summary>
    /// 付费类型 0-免费 3-付费
    /// </summary>
    public int empowerType;
    /// <summary>
    /// 付费情况下0-未购买 1-已购买
    /// </summary>
    public int status;
}
