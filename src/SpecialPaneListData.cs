/*
 * Holds a code and count, with no message, around a list of SpecialPageData topics. Each topic has
 * corp, tenant, user, title, image and begin and end strings, plus its own list of
 * SpecialvideosData video summaries, which stays null until assigned.
 */
using System.Collections.Generic;

public class SpecialPaneListData
{
	public int code;
	public int count;
	public List<SpecialPageData> data;
}
public class SpecialPageData
{
    public string corpName;
    public string logoUrl;
    public string tenant;
    public string thumbImage;
    public string title;
    public string topicNo;
    public string user;
    public string beginTm;
    public string endTm;
    public List<SpecialvideosData> videos;
}
public class SpecialvideosData
{
    public bool frameType;
    public string pubTime;
    public string videoLength;
    public string videoNo;
    public string videoThumb;
    public string videoTitle;
}
