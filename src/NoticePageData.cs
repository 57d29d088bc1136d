/*
 * One notice entry: an integer id, text content and a thumbnail string.
 */
using UnityEngine;
public class NoticePageData
{
    public string content;
    public int id;
    public string thumb;
}
