/*
 * One server row: SetData shows the name and highlight, and a click asks to switch to that server
 * unless it is current or has no data.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;
using UnityEngine.UI;


public class ServerGameItem : MonoBehaviour {
	public Text txtName;
	public Image imgSelected;
	ServerGameModel model;



	void Start () {
		gameObject.GetComponent<Button> ().onClick.AddListener(delegate {
			if(model == null){
				UIManager.Instance.ShowMessage("Server Game đang bận. Vui lòng chọn server khác!");
				return;
			}
			if(!model.isCurrent){
				IEProxy.sendNotification(Notification.SELECT_SERVER_START,model);
			}
				
		});
	}

	public void SetData (ServerGameModel data){
		model = data;
		txtName.text = data.serverName;
		// The highlight is only switched on here, never off.
		if (data.isCurrent) {
			imgSelected.gameObject.SetActive(true);
		}
	}
}
