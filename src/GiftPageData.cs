/*
 * One gift entry: an integer id and cost, a name and an image URL.
 */
using UnityEngine;
public class GiftPageData
{
    public int cost;
    public int id;
    public string imgUrl;
    public string name;

}
