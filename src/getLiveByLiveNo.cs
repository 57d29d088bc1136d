/*
 * Wraps a code and message around a getLiveOffOn object that holds one integer status.
 */
using UnityEngine;
public class getLiveByLiveNo
{
    public string msg;
    public int code;
    public getLiveOffOn live;
}
public class getLiveOffOn
{
    public int status;
}
