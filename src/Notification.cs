using MVC.interfaces;

namespace MVC.entrance.gate
{
    /// <summary>
    /// A notification as the Gate delivers it, and the ids of the recharge, SMS and server-list
    /// notifications. The ids differ from every other notification id in the game.
    /// </summary>
    public class Notification : INotification
    {
        public const uint UPDATE_LIST_METHOD_RECHARGE = 180;
        public const uint START_RECHARGE_VIEW_PAYMENT = 181;
        public const uint OPEN_POPUP_CHARGE = 182;
        public const uint START_RECHARGE_VIEW_CARD = 183;
        public const uint GET_IAP_PRODUCT = 184;
        public const uint HIDE_LOADING = 185;
        public const uint GET_LIST_CARD = 186;
        public const uint GET_SMS_LIST_RECHARGE = 187;
        public const uint START_RECHARGE_CARD_POPUP = 188;
        public const uint START_RECHARGE_SMS_MOBILE_TYPE = 190;
        public const uint UPDATE_LIST_CARD_RECHARGE = 191;
        public const uint SELECT_MOBILE_TYPE_RECHARGE_SMS = 192;
        public const uint SELECT_SERVER_START = 193;

        public Notification(uint notifyId, object body)
        {
            this.notifyId = notifyId;
            this.body = body;
        }

        public uint notifyId { get; private set; }
        public object body { get; private set; }
    }
}
