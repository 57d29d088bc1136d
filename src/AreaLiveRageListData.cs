/*
 * Two plain field holders: a result code, count and message wrapping a list of AreaLivePageData
 * entries, each carrying one live item's titles, links, time strings, cost and view fields.
 */
using System.Collections.Generic;
public class AreaLiveRageListData
{
	public int code;
	public int count;
	/// <summary>
	/// No constructor fills this list, so it stays null until assigned.
	/// </summary>
	public List<AreaLivePageData> data;
	public string msg;
}
public class AreaLivePageData
{
    public double eachCost;
    public int status;
    public string framePlayer;
    public int frameType;
    public string liveBtm;
    public string liveDesc;
    public string liveEtm;
    public string liveLogo;
    public string liveNo;
    public string liveTitle;
    public string snapshotPlayUrl;
    public bool showViewNum;
    public string topicNo;
    public int viewNum;
    public int empowerType;
}
