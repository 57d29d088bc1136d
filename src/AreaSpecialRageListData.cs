/*
 * Holds a code, count and message around a list of AreaSpecialPageData topic entries. Each entry
 * has every field of AreaDetailsPageData plus user and tenant strings, which that class lacks.
 */
using System.Collections.Generic;

public class AreaSpecialRageListData
{
	public int code;
	public int count;
	public List<AreaSpecialPageData> data;
	public string msg;
}
public class AreaSpecialPageData
{
    public string adImage;
    public string bannerImage;
    public string beginTm;
    public string endTm;
    public string intro;
    public string logoImage;
    public string shareImage;
    public string sketch;
    public string sponsor;
    public string thumbImage;
    public string title;
    public string topicNo;
    public int viewNum;
    public string user;
    public string tenant;
}
