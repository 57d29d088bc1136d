/// <summary>
/// 处理通知接口
/// </summary>
public interface IReceiveEventHandler
{
    /// <summary>
    /// 获取关注的消息列表
    /// </summary>
    System.Collections.Generic.List<NotificationType> GetNotificationList();

    /// <summary>
    /// 消息处理方法
    /// </summary>
    void HandlerNotification(NotificationType type, object body);
}
