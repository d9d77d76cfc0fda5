/*
 * Holds one SMS package as RechargeSMSView.SetData reads it; templates maps carrier names to
 * message templates.
 */
using System.Collections;

public class RechargeSMSModel
{
    public string template { get; set; }

    public string fee { get; set; }

    public string img { get; set; }

    public string code { get; set; }

    public string gold_value { get; set; }

	public string sms_sample { get; set; }

	public Hashtable templates {get;set;}
}
