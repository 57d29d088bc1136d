/*
 * Holds a result code and message with a followed flag and a private message total.
 */
using UnityEngine;
public class GetFollowStatus
{
	public string msg;
	public int code;
	public int privateMsgTotal;
    public bool isFollowed;
}
