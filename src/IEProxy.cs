namespace MVC.entrance.gate
{
    /// <summary>
    /// Shortcut to the Gate for the recharge screens.
    /// </summary>
    public static class IEProxy
    {
        public static void sendNotification(uint notifyId, object body = null)
        {
            Gate.instance.sendNotification(notifyId, body);
        }
    }
}
