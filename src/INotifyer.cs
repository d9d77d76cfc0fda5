namespace MVC.interfaces
{
    /// <summary>
    /// Anything that sends notifications to the registered mediators (the Gate).
    /// </summary>
    public interface INotifyer
    {
        void sendNotification(uint notifyId, object body = null);
    }
}
