////消息分发
public delegate void DelMessageDelivery(NotificationType eventType, object body);
