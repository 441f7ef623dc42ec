using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delivers a Message to the handlers observing it. A handler may remove itself or others while a
/// message is being delivered; a removed handler is not called after its removal.
/// </summary>
public class NotificationCenter : SceneSingleton<NotificationCenter>
{
    private Dictionary<Message, List<Action<Notification>>> observerDict = new Dictionary<Message, List<Action<Notification>>>();

    public void AddObserver(Action<Notification> handler, Message message)
    {
        List<Action<Notification>> handlerList;
        if (!observerDict.TryGetValue(message, out handlerList))
        {
            handlerList = new List<Action<Notification>>();
            observerDict.Add(message, handlerList);
        }

        if (!handlerList.Contains(handler))
            handlerList.Add(handler);
    }

    /// <summary>
    /// Removes the handler from every message it observes.
    /// </summary>
    public void RemoveObserver(Action<Notification> handler)
    {
        foreach (List<Action<Notification>> handlerList in observerDict.Values)
        {
            handlerList.Remove(handler);
        }
    }

    public void PostNotification(Message message, Dictionary<string, object> userInfo)
    {
        List<Action<Notification>> handlerList;
        if (!observerDict.TryGetValue(message, out handlerList))
            return;

        Notification notification = new Notification(userInfo);

        // 전달 중 제거될 수 있으므로 사본으로 순회
        foreach (Action<Notification> handler in handlerList.ToArray())
        {
            if (handlerList.Contains(handler))
                handler(notification);
        }
    }
}
