/// <summary>
/// The name the texts show for the IP currency.
/// </summary>
public class ChangeTextIPtoOther
{
    public const string other = "IP";
}
