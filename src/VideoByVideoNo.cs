/*
 * Wraps a code, message, user and tenant around one VideoByVideoNoPageData record: ids, frame
 * fields, texts, images, three URL strings, coded size, eachCost with its end-time string, access
 * password and view description. Its status is a bool, while LiveByVideoNoPageData.status is an
 * int.
 */
using UnityEngine;
public class VideoByVideoNo
{
	public int code;
	public string msg;
	public string user;
    public string tenant;
    public VideoByVideoNoPageData video;
}
public class VideoByVideoNoPageData
{
    public int id;
    public string videoNo;
    public int userId;
    public int frameType;
    public int frameMode;
    public string videoTitle;
    public string videoDesc;
    public string videoThumb;
    public string videoLogo;
    public string videoUrl;
    public string videoUrlMedium;
    public string videoUrlLow;
    public int codedWidth;
    public int codedHeight;
    public double eachCost;
    public bool status;
    public string accessPassword;
    public string showViewDesc;
    public string eachCostEndTime;
    public int empowerType;
}
