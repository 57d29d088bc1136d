/*
 * Holds a code, count and message around a list of AreaVideoPageData video entries. Here frameType
 * is a bool, unlike the int frameType in AreaLivePageData.
 */
using System.Collections.Generic;
using UnityEngine;
public class AreaRageVideoListData
{
	public int code;
	public int count;
	public List<AreaVideoPageData> data;
	public string msg;
}
public class AreaVideoPageData
{
    public bool frameType;
    public string pubTime;
    public string videoLength;
    public string videoNo;
    public string videoThumb;
    public string videoTitle;
    public int empowerType;
    public int frameMode;
}
