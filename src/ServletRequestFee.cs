/// <summary>
/// Notification ids of the transfer (fee) and IP to XU exchange windows.
/// </summary>
public class ServletRequestFee
{
    public const uint GET_FEE = 260;
    public const uint HANDLE_GET_FEE = 261;
    public const uint CHECK_EXCHANGE_USER = 262;
    public const uint HANDLE_EXCHANGE_USER = 263;
    public const uint GET_TYLE_IP_TO_XU = 264;
    public const uint HANDLE_GET_TYLE_IP_TO_XU = 265;
    public const uint EXCHANGE_XU = 266;
    public const uint HANDLE_EXCHANGE_XU = 267;
}
