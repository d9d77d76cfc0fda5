/*
 * Routes buddy notifications for BuddyView: the three request ids call BuddyManager, and the two
 * response ids hand the lists BuddyManager sends back to the view. Gate delivers only the ids
 * listed in listReferNotification.
 */
using System.Collections;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

/// <summary>
/// Registered by BuddyView under id 26. Requests 240 (send a friend request to the user name in the
/// body), 241 (requests received) and 242 (friend list) go to BuddyManager; the lists come back as
/// 243 and 244.
/// </summary>
public class BuddyMediator : ViewMediator
{
    public const uint ADD_FRIEND = 240;
    public const uint GET_REQUEST_FRIEND = 241;
    public const uint GET_FRIEND = 242;
    public const uint RESPONSE_REQUEST_FRIEND = 243;
    public const uint RESPONSE_FRIEND = 244;

    /// <summary>
    /// Gate keeps one mediator per id, so registering another under 26 replaces this one.
    /// </summary>
    public BuddyMediator(BuddyView view, uint id = 26u) : base(id, view) { }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            ADD_FRIEND,
            GET_REQUEST_FRIEND,
            GET_FRIEND,
            RESPONSE_REQUEST_FRIEND,
            RESPONSE_FRIEND
        };
    }

    public override void handleNotification(INotification notification)
    {
        // Notifications are dropped when the view component is not a BuddyView.
        BuddyView view = _viewComponent as BuddyView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case ADD_FRIEND:
                    // The body must be a string or null; no onAdded is passed, so unlike a tap in
                    // BuddyItem this does not refresh the request list.
                    ManagerSingleton<BuddyManager>.Instance.AddFriend((string)notification.body);
                    break;
                case GET_REQUEST_FRIEND:
                    ManagerSingleton<BuddyManager>.Instance.GetRequestFriend();
                    break;
                case GET_FRIEND:
                    ManagerSingleton<BuddyManager>.Instance.GetFriend();
                    break;
                case RESPONSE_REQUEST_FRIEND:
                    // The body is null when the reply's data was not a list; the cast lets null
                    // through to the view.
                    view.SetRequestFriendList((ArrayList)notification.body);
                    break;
                case RESPONSE_FRIEND:
                    view.SetFriendList((ArrayList)notification.body);
                    break;
            }
        }
    }
}
