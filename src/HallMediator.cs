using System.Collections;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

/// <summary>
/// Registered by HallView under id 2, which HallView.OnDestroy removes. HallRoom sends the hall
/// data, the mini-game list, the banners and balance changes here; HallView sends the banner
/// request (22) and the quit button (6), and MessageView 270 when the mail window closes.
/// </summary>
public class HallMediator : ViewMediator
{
    public const uint UPDATE_HALL_DATA = 280;
    public const uint UPDATE_MINI_GAME = 281;
    public const uint UPDATE_MONEY = 282;
    public const uint RESPONSE_BANNER = 283;
    private const uint NOTIFY_SHOW_EXIT_GAME = 6;
    private const uint NOTIFY_GET_HALL_BANNER = 22;
    public const uint NOTIFY_MAIL_CLOSED = 270;

    public HallMediator(HallView view, uint id = 2) : base(id, view)
    {
        view.UpdateMoney();
    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            UPDATE_HALL_DATA,
            UPDATE_MINI_GAME,
            UPDATE_MONEY,
            RESPONSE_BANNER,
            NOTIFY_SHOW_EXIT_GAME,
            NOTIFY_GET_HALL_BANNER,
            NOTIFY_MAIL_CLOSED
        };
    }

    public override void handleNotification(INotification notification)
    {
        HallView view = _viewComponent as HallView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case UPDATE_HALL_DATA:
                    foreach (HallRoomModel model in GameManager.Instance.hallRooms)
                    {
                        view.AddGame(model);
                    }
                    // The body says whether the feature string changed; the buttons and games are
                    // then shown again from it.
                    if ((bool)notification.body)
                    {
                        view.StartCoroutine(view.KhoiTaoLaiEF());
                    }
                    break;
                case UPDATE_MINI_GAME:
                    view.ShowVongQuay();
                    break;
                case UPDATE_MONEY:
                    view.UpdateMoney();
                    break;
                case NOTIFY_GET_HALL_BANNER:
                    ManagerSingleton<HallRoom>.Instance.GetBanner();
                    break;
                case RESPONSE_BANNER:
                    view.AddBanner((ArrayList)notification.body);
                    break;
                case NOTIFY_SHOW_EXIT_GAME:
                    UIManager.Instance.ShowConfirm(eDialogSureType.eQuit, "Bạn có muốn thoát khỏi game?");
                    break;
                case NOTIFY_MAIL_CLOSED:
                    view.ShowNotificationNewMail();
                    break;
            }
        }
    }
}
