namespace MVC.interfaces
{
    /// <summary>
    /// What a mediator receives: the notification's id and its payload (may be null).
    /// </summary>
    public interface INotification
    {
        uint notifyId { get; }
        object body { get; }
    }
}
