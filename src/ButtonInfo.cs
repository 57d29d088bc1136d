/*
 * Pairs an integer id with a Unity GameObject in one mutable holder.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ButtonInfo{
    public int id;
    public GameObject obj;
}
