/*
 * Holds a code, count and message around a list of AreaVideoPageDatas entries, the fuller video
 * record: player and frame fields, description, logo, thumbnail, three URL strings, length,
 * publish time and view count.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaVideoRageListData
{
	public int code;
	public int count;
	public List<AreaVideoPageDatas> data;
	public string msg;
}
public class AreaVideoPageDatas
{
    public string framePlayer;
    public int frameType;
    public string pubTime;
    public string videoDesc;
    public string videoLength;
    public string videoLogo;
    public string videoNo;
    public string videoThumb;
    public string videoTitle;
    public string videoUrl;
    public string videoUrlLow;
    public string videoUrlMedium;
    public int viewNum;
    public int frameMode;
    public int empowerType;
}
