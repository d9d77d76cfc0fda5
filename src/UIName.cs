/// <summary>
/// Window names: the prefab UIManager.openWindow loads, and the name of the opened window.
/// </summary>
public class UIName
{
    public const string UI_CREATE_ROOM = "ui_create_room";
    public const string UI_EXCHANGE_IP_TO_XU = "ui_exchange_ip_to_xu";
}
