/*
 * Holds one card type's catalogue data; it is also used for an issued card's id, pin, serial and
 * expiry.
 */
using System;
using System.Collections;

public class MobileCardModel
{
    public string card_id { get; set; }
    public string type { get; set; }
    public string url { get; set; }
    public ArrayList amounts { get; set; }
    public string seri { get; set; }
    public string pin { get; set; }
    public DateTime expiredate { get; set; }
    public double exchange_rate { get; set; }
}
