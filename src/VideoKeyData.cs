/*
 * Holds a result code, a message and a token string.
 */
using UnityEngine;
public class VideoKeyData
{
    public int code;
    public string msg;
    public string token;
}
