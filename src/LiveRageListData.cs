/*
 * Holds a code and count with a list of LivePageData live entries, and has no msg field. Each
 * entry has corp, tenant and user strings plus live texts, URLs and codes.
 */
using System.Collections.Generic;
public class LiveRageListData
{
	public int code;
	public int count;
	public List<LivePageData> data;
}
public class LivePageData
{
    public string corpName;
    public bool frameType;
    public string liveDesc;
    public string liveNo;
    public string liveTitle;
    public string logoUrl;
    public string rtmpPlayUrl;
    public string snapshotPlayUrl;
    public string tenant;
    public string user;
    public int viewNum;
    public int status;
    public int frameMode;
    public int empowerType;
}
