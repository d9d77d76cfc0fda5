/*
 * Routes the four XU exchange notifications between ExchangeIpToXu and ExchangeIpToXuManager. Rate
 * requests and exchanges go to the manager, and their results come back to the view as calls to
 * SetValue and RefreshData. The default id 37 is the one the view removes on destroy. A
 * notification does nothing if the view component is not an ExchangeIpToXu.
 */
using UnityEngine;
using System.Collections;
using MVC.entrance.gate;
using System.Collections.Generic;
using MVC.interfaces;

public class ExchangeIpToXuMediator : ViewMediator
{
    #region Public Methods
    public ExchangeIpToXuMediator(ExchangeIpToXu view, uint id = 37) : base(id, view)
    {

    }

    public override System.Collections.Generic.IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            ServletRequestFee.GET_TYLE_IP_TO_XU,
            ServletRequestFee.HANDLE_GET_TYLE_IP_TO_XU,
            ServletRequestFee.EXCHANGE_XU,
            ServletRequestFee.HANDLE_EXCHANGE_XU
        };
    }

    public override void handleNotification(INotification notification)
    {
        ExchangeIpToXu view = viewComponent as ExchangeIpToXu;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case ServletRequestFee.GET_TYLE_IP_TO_XU://request get rate IP to XU
                    ExchangeIpToXuManager.Instance.GetRate();
                    break;

                case ServletRequestFee.HANDLE_GET_TYLE_IP_TO_XU:
                    // The body must be a boxed float, as OnHandlerRate sends it.
                    view.SetValue((float)notification.body);
                    break;

                case ServletRequestFee.EXCHANGE_XU:
                    // The body is the boxed long moneySelect from OnClickOk, so the cast needs
                    // exactly long.
                    ExchangeIpToXuManager.Instance.SendExchangeIpToXu((long)notification.body);
                    break;

                case ServletRequestFee.HANDLE_EXCHANGE_XU:
                    view.RefreshData();
                    break;
            }
        }
    }

    #endregion
}
