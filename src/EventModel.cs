using System;

/// <summary>
/// One event as URL_EVENT lists it. event_type "HOT" or "NEW" marks the row.
/// </summary>
public class EventModel
{
    public string event_id { get; set; }
    public string subject { get; set; }
    public string content { get; set; }
    public string event_type { get; set; }
    public DateTime created_time { get; set; }
}
