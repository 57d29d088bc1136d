/*
 * Keeps a static map from NotificationType to a multicast DelMessageDelivery delegate, so senders
 * and listeners share it without referencing each other. Listeners subscribe and unsubscribe per
 * type or per list. SendNotification invokes whatever delegate is stored, and ClearAllListener
 * empties the map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件
/// </summary>
public class EventManager
{
    public static Dictionary<NotificationType, DelMessageDelivery> messageDic = new Dictionary<NotificationType, DelMessageDelivery>();

    /// <summary>
    /// 添加监听
    /// </summary>
    public static void AddMessageListener(List<NotificationType> eventTypes, DelMessageDelivery handler)
    {
        if (eventTypes == null || eventTypes.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < eventTypes.Count; i++)
        {
            AddMessageListener(eventTypes[i], handler);
        }
    }


    ///<summary>
    ///添加监听
    ///</summary>
    public static void AddMessageListener(NotificationType eventType, DelMessageDelivery handler)
    {
        if (!messageDic.ContainsKey(eventType))
        {
            // The entry starts as null, since += on null yields just the handler. Adding the same
            // handler twice makes it run twice per send.
            messageDic.Add(eventType, null);
        }
        messageDic[eventType] += handler;
    }

   

    /// <summary>
    /// 移除监听
    /// </summary>
    public static void RemoveMessageListener(NotificationType eventType, DelMessageDelivery handler)
    {
        if (messageDic.ContainsKey(eventType))
        {
            // Removing the last handler leaves the key mapped to null, which is why sending checks
            // for null.
            messageDic[eventType] -= handler;//此处用的是委托的-=
        }
    }

    ///<summary>
    ///删除监听
    ///</summary>
    public static void RemoveMessageListener(List<NotificationType> eventTypes, DelMessageDelivery handler)
    {
        if (eventTypes == null || eventTypes.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < eventTypes.Count; i++)
        {
            RemoveMessageListener(eventTypes[i], handler);
        }
    }
    
    ///<summary>
    ///发送监听
    ///</summary>
    public static void SendNotification(NotificationType eventType, object body = null)
    {
        Debug.Log(string.Format("EventManager::SendEvent - eventName={0}", eventType));
        if (messageDic.ContainsKey(eventType) && messageDic[eventType] != null)
        {
            // Handlers run in subscription order with the type and body, and an exception in one
            // stops the rest.
            messageDic[eventType](eventType, body);//调用通知回调
        }
    }

    /// <summary>
    /// 清除事件，在切换场景的时候执行
    /// </summary>
    public static void ClearAllListener()
    {
        messageDic.Clear();
    }
}
