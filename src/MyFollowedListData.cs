/*
 * Holds a code, count and message around a list of FollowedPageData entries. Each is a user id and
 * followed flag with nested details, prefix and stat objects. Those nested classes repeat the
 * fields of UserDetailsDTO, UserDomainPrefixDTO and UserStatDTO but are separate types, so objects
 * cannot be passed between the two lists.
 */
using System.Collections.Generic;

public class MyFollowedListData
{
    public int code;
    public int count;
    public List<FollowedPageData> data;
    public string msg;
}
public class FollowedPageData 
{
    public bool followed;
    public UserMyFollowedDetailsDTO userDetailsDTO;
    public int userId;
    public UserMyFollowedDomainPrefixDTO userDomainPrefixDTO;
    public UserMyFollowedStatDTO userStatDTO;
}
public class UserMyFollowedDetailsDTO
{
    public string corpName;
    public string logoUrl;
    public string shareImage;
    public string shareText;
    public string wxaQrcode;
}
public class UserMyFollowedDomainPrefixDTO
{
    public string tenant;
    public string user;
}
public class UserMyFollowedStatDTO
{
    public int followTotal;
    public int imageTotal;
    public int liveTotal;
    public int videoTotal;
    public int viewTotal;
}
