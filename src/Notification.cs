using System.Collections.Generic;

/// <summary>
/// What an observer receives: the values the sender put in userInfo, by name.
/// </summary>
public class Notification
{
    public Dictionary<string, object> userInfo;

    public Notification(Dictionary<string, object> userInfo)
    {
        this.userInfo = userInfo;
    }
}
