/*
 * Mediator for the advance-search popup. It is built with an AdvanceSearchView and an id, and it
 * reports three notification ids from listReferNotification. handleNotification acts only while
 * its stored view component is an AdvanceSearchView.
 */
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

public class AdvanceSearchMediator : ViewMediator
{
    /// <summary>
    /// Default mediator id; AdvanceSearchView registers its mediator under this value in Awake and
    /// removes it under the same value in OnDestroy.
    /// </summary>
    public const uint NAME_MEDIATOR_ADVANCEVIEW = 10;
    public const uint NOTIFY_GET_BANG_A = 140;
    public const uint NOTIFY_DOI_SOFA = 141;
    public const uint ADVANCE_SEARCH_ROOM = 142;

    public AdvanceSearchMediator(AdvanceSearchView view, uint id = NAME_MEDIATOR_ADVANCEVIEW)
        : base(id, view)
    {
    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            NOTIFY_GET_BANG_A,
            NOTIFY_DOI_SOFA,
            ADVANCE_SEARCH_ROOM
        };
    }

    public override void handleNotification(INotification notification)
    {
        AdvanceSearchView view = (_viewComponent as AdvanceSearchView);
        if (view != null)
        {
            switch (notification.notifyId)
            {
            }
        }
    }
}
