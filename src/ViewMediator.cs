using System.Collections.Generic;
using MVC.interfaces;

namespace MVC.entrance.gate
{
    /// <summary>
    /// Base of the mediators: binds a view to the notification ids it listens to. The Gate keys
    /// mediators by mediatorId, which the view also uses to remove its mediator.
    /// </summary>
    public abstract class ViewMediator
    {
        public uint mediatorId { get; private set; }
        protected object _viewComponent;

        public ViewMediator(uint id, object view)
        {
            mediatorId = id;
            _viewComponent = view;
        }

        public object viewComponent
        {
            get { return _viewComponent; }
        }

        public abstract IList<uint> listReferNotification();

        public abstract void handleNotification(INotification notification);
    }
}
