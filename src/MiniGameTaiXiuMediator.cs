/*
 * Turns the Tai Xiu notifications into calls on MiniGameTaiXiuView. Each id in
 * listReferNotification maps to exactly one view method. The body is cast to the type its sender
 * put in, so a sender must pass that exact type.
 */
using MVC.entrance.gate;
using System.Collections.Generic;
using MVC.interfaces;

/// <summary>
/// Mediator id 33 (MiniGameTaiXiuView registers and removes it). MiniGameTaiXiuManager sends the
/// server's Tai Xiu messages here as models; the chips send CHOOSE_CHIP with their value.
/// </summary>
public class MiniGameTaiXiuMediator : ViewMediator
{
    /// <summary>
    /// Ids 430 to 438 come in the same order as the switch cases below. BETTING_VALUE to SHOW_TOP
    /// come from MiniGameTaiXiuManager; CHOOSE_CHIP comes from the chips.
    /// </summary>
    public const uint BETTING_VALUE = 430;
    public const uint CHANGE_STATE = 431;
    public const uint TIME_START = 432;
    public const uint POTS = 433;
    public const uint PLAYER_BET = 434;
    public const uint FINISH = 435;
    public const uint UPDATE_MONEY = 436;
    public const uint SHOW_TOP = 437;
    public const uint CHOOSE_CHIP = 438;

    public MiniGameTaiXiuMediator(MiniGameTaiXiuView view, uint id = 33) : base(id, view)
    {
    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            BETTING_VALUE, CHANGE_STATE, TIME_START, POTS, PLAYER_BET, FINISH, UPDATE_MONEY, SHOW_TOP, CHOOSE_CHIP,
        };
    }

    public override void handleNotification(INotification notification)
    {
        MiniGameTaiXiuView view = viewComponent as MiniGameTaiXiuView;
        // A notification that arrives after the view is gone, or while the component is not a
        // MiniGameTaiXiuView, is dropped without any effect.
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case BETTING_VALUE:
                    view.SetValueButtonMoney((BettingValue)notification.body);
                    break;
                case CHANGE_STATE:
                    view.HandChangeState((GameStateModel)notification.body);
                    break;
                // The body is the same GameStateModel that CHANGE_STATE carries. Only its time and
                // gameState are passed, and they go to ShowTimeStart instead of HandChangeState.
                case TIME_START:
                    GameStateModel state = (GameStateModel)notification.body;
                    view.ShowTimeStart(state.time, state.gameState);
                    break;
                case POTS:
                    view.HandBet((PotsTaiXiuModel[])notification.body);
                    break;
                case PLAYER_BET:
                    view.HandPlayerBet((PlayerBetTaiXiuModel)notification.body);
                    break;
                case FINISH:
                    view.HandFinishGame((FinishTaiXiuModel)notification.body);
                    break;
                // The manager sends this for any player's balance message, not only the local
                // user's. The user name is therefore passed on with the amount and currency.
                case UPDATE_MONEY:
                    PlayerBetTaiXiuModel money = (PlayerBetTaiXiuModel)notification.body;
                    view.updateMoney(money.money, money.currency, money.userName);
                    break;
                case SHOW_TOP:
                    view.ShowTop();
                    break;
                // The body is unboxed as long, so the chip must send a boxed long. A boxed int,
                // for example 1000 rather than 1000L, would throw InvalidCastException.
                case CHOOSE_CHIP:
                    view.HandOnclikButtonMoney((long)notification.body);
                    break;
            }
        }
    }
}
