/*
 * Holds a code, count and message whose data is a single AreaDetailsPageData object rather than a
 * list, carrying one topic's images, title, intro, sponsor and begin and end strings.
 */
using UnityEngine;
public class AreaRageDetailsListData
{
    public int code;
    public int count;
    public AreaDetailsPageData data;
    public string msg;
}
public class AreaDetailsPageData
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
}
