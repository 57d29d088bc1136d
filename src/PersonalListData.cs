/*
 * Wraps a code and message around one PersonalPageData user record: member number, nickname,
 * avatar, a double balance and two openid strings.
 */
using UnityEngine;
public class PersonalListData
{
    public int code;
    public PersonalPageData user;
    public string msg;
}
public class PersonalPageData
{
    public string memberNo;
    public string nickname;
    public string avatarUrl;
    public double balance;
    public string weixinOpenid;
    public string weixinOpenidMp;
}
