using System.Collections.Generic;
using MVC.interfaces;

namespace MVC.entrance.gate
{
    /// <summary>
    /// The one entry of the MVC: keeps the registered mediators and delivers each notification to
    /// every mediator whose listReferNotification holds its id, in registration order.
    /// </summary>
    public class Gate : INotifyer
    {
        public static readonly Gate instance = new Gate();

        private readonly List<ViewMediator> mediators = new List<ViewMediator>();

        /// <summary>
        /// A mediator registered under an id already in use replaces the one registered before.
        /// </summary>
        public void registerMediator(ViewMediator mediator)
        {
            removeMediator(mediator.mediatorId);
            mediators.Add(mediator);
        }

        public void removeMediator(uint mediatorId)
        {
            mediators.RemoveAll(m => m.mediatorId == mediatorId);
        }

        /// <summary>
        /// Goes over the mediators registered when the call starts; one removed while the
        /// notification is delivered is skipped, one added then does not get it.
        /// </summary>
        public void sendNotification(uint notifyId, object body = null)
        {
            INotification notification = new Notification(notifyId, body);
            foreach (ViewMediator mediator in mediators.ToArray())
            {
                if (mediators.Contains(mediator) && mediator.listReferNotification().Contains(notifyId))
                {
                    mediator.handleNotification(notification);
                }
            }
        }
    }
}
