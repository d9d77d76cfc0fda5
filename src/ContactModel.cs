/// <summary>
/// The platform's contact details from the hall data, shown on the log-in and help screens.
/// </summary>
public class ContactModel
{
    public string address;
    public string email;
    public string mobile;
}
