/*
 * Names the PlayerPrefs keys for saved log-in details, the cached avatar list and current avatar,
 * the IAP check list and ongoing messages.
 */
namespace Fields
{
    /// <summary>
    /// PlayerPrefs keys.
    /// </summary>
    public class Cache
    {
        public const string SAVE_USERNAME = "save_username";
        public const string SAVE_PASSWORD = "save_password";
        public const string SAVE_LOGIN_TYPE = "save_login_type";
        public const string ONGOING_MESSAGE = "ongoing_message_";
        public const string IAP_CHECK_LIST = "iap_check_list";
        public const string LIST_AVATAR = "list_avatar";
        public const string CURRENT_AVATAR = "current_avatar";
    }
}
