using System;

/// <summary>
/// One letter. content is filled when the letter is opened.
/// </summary>
public class MessageModel
{
    public string msgid { get; set; }
    public string from { get; set; }
    public string to { get; set; }
    public string subject { get; set; }
    public string content { get; set; }
    public DateTime created_time { get; set; }
    public bool isRead { get; set; }
}
