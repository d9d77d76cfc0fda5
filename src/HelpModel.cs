/// <summary>
/// Holds one help entry's id, subject and content, filled by HelpView.SetHelp.
/// </summary>
public class HelpModel 
{
	public string help_id { get; set;} 
	public string subject{ get; set;} 
	public string content{ get; set;} 
}
