/// <summary>
/// The account-activation SMS: the text to send and the number to send it to.
/// </summary>
public class TempleSMSModel
{
    public string syntax { get; set; }
    public string number { get; set; }
}
