/*
 * Wraps a code, count and message around a list of AreaPageData entries. Each entry pairs a user
 * id and followed flag with three nested objects: display details (name, logo, share and QR image
 * strings), a tenant and user prefix, and totals for follows, images, lives, videos and views.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaRageListData
{
    public int code;
    public int count;
    public List<AreaPageData> data;
    public string msg;
}
public class AreaPageData
{
    public bool followed;
    /// <summary>
    /// The nested objects are plain fields with no initializer, so each is null until assigned.
    /// </summary>
    public UserDetailsDTO userDetailsDTO;
    public int userId;
    public UserDomainPrefixDTO userDomainPrefixDTO;
    public UserStatDTO userStatDTO;
}
public class UserDetailsDTO
{
    public string corpName;
    public string logoUrl;
    public string shareImage;
    public string shareText;
    public string wxaQrcode;
}
public class UserDomainPrefixDTO
{
    public string tenant;
    public string user;
}
public class UserStatDTO
{
    public int followTotal;
    public int imageTotal;
    public int liveTotal;
    public int videoTotal;
    public int viewTotal;
}
