/*
 * Fills one exchange-history row with its date, its card type and a block of pin, serial and
 * amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryItem : MonoBehaviour
{
    public Text txtDate;
    public Text txtType;
    public Text txtInfo;
	// Use this for initialization
	void Start ()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    public void SetData(string date, string type, string pin, string amount, string serial, string status)
    {
        txtDate.text = date;
        // Any status other than confirm_success, including an empty one, marks the type as not yet
        // confirmed.
        if (!"confirm_success".Equals(status))
        {
            txtType.text = type + " (Chưa xác nhận)";
        }
        else
        {
            txtType.text = type;
        }
        
        txtInfo.text = "Pin: " + pin + "\nSerial: " + serial + "\nMệnh giá: " + amount;
    }
}
