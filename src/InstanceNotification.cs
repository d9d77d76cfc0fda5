namespace MVC.releaseCollection.gate
{
    /// <summary>
    /// Log-in screen notifications. LOGIN_REGISTER_ID is also LoginView's mediator id and
    /// LOGIN_AUTO_REGISTER_ID (1) RegisterView's, whose mediator registers under the default id 1.
    /// </summary>
    public static class InstanceNotification
    {
        public const uint LOGIN_AUTO_REGISTER_ID = 1;
        public const uint LOGIN_REGISTER_ID = 3;
        public const uint LOGIN_GOOGLE_ID = 4;
        public const uint LOGIN_FACEBOOK_ID = 5;
        public const uint PUSH_REG_ID = 7;
        public const uint CONFIRM_FORM_LOGIN = 8;
    }
}
