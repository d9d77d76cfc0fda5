/*
 * Holds one scrolling message for RunningMessageView: its text, its tap target, its pass count and
 * whether it is in-game.
 */
using Commons;
using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

public class RunningMessageModel {
    public string targetId { get; set; }
    public string content { get; set; }
    public string target { get; set; }
    public string messageType { get; set; }
    public string displayType { get; set; }
    public int number { get; set; }
    public bool isIngame { get; set; }
}
