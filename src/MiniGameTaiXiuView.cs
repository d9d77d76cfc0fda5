/*
 * Drives a Unity panel for a two-sided dice betting mini game played in a SmartFox room, with two
 * currencies, IP and XU. Server messages reach the view through the mediator registered in Awake,
 * which calls the public Hand* methods to update pot totals, the player's own bets, the dice
 * animation, the result strip and the countdown. Player input goes the other way: a side button
 * picks Tai or Xiu, chip buttons add to moneySend, and the Yes button sends the bet and resets the
 * input. Totals for both currencies are kept in parallel fields, and HandBet and
 * ShowInforWhenMoveMoney draw only the selected currency's values into the shared labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MiniGameTaiXiuView : MonoBehaviour
{
	public Transform bgGame;
	/// <summary>
	/// Dice shown by RotateDice; the code addresses entries 0 to 2 directly, so at least three are
	/// needed.
	/// </summary>
	public List<GameObject> lstDice3D;
	public Button btnYes, btnNo;
	public Button btnTop;
	public Button btnHistory, btnHelp;
	public Button btnInputTai, btnInputXiu, btnClose, btnNapThe, btnCloseHelp;
	public Image imgTai, imgXiu;
	public GameObject inputField;
	public GameObject objHelp;
	public GameObject objGameState;
	public Text txtNumberHumanTai, txtMoneyTai, txtNumberHumanXiu, txtMoneyXiu;
	public Text txtTime, txtMyMoneyTai, txtMyMoneyXiu;
	public Text txtMoneyExchange;
	/// <summary>
	/// Chip button templates cloned into gridBtnMoney; the cycling index in the builders reaches
	/// entries 0 to 7, so at least eight are needed.
	/// </summary>
	public List<Button> lstBtnMoney;
	private List<BtnMoneyScripts> lstBtnScripMoney;
	public Image imgResultTai, imgResultXiu;
	public Transform gridResult, gridBtnMoney;
	public ScrollRect scrResults;
	/// <summary>
	/// Last state seen from the server; ShowTimeStart only reacts when a new state differs from it,
	/// and HandChangeState also writes it.
	/// </summary>
	private byte currentGameState = 0;
	/// <summary>
	/// IP round figures: number* are player counts per pot, money* the pot totals, myMoney* this
	/// player's own bets, and moneySend the amount being built up for the next bet.
	/// </summary>
	long numberTai = 0, numberXiu = 0, moneyTai = 0, moneyXiu = 0, moneySend = 0, myMoneyTai = 0, myMoneyXiu = 0;
	long numberTaiXu = 0, numberXiuXu = 0, moneyTaiXu = 0, moneyXiuXu = 0, myMoneyTaiXu = 0, myMoneyXiuXu = 0;
	public Text txtmyMoney;
	public Image imgCurrency;
	/// <summary>
	/// True when the pending bet goes to Tai (pot 0), false for Xiu (pot 1).
	/// </summary>
	private bool isTai = true;
	/// <summary>
	/// Either "IP" or "XU"; it selects which totals are drawn and which currency a bet is sent in.
	/// </summary>
	private string currency = "IP";
	public long timeId = 0;
	long[] bettingXu;
	long[] bettingIP;
	private List<GameObject> lstResult = new List<GameObject>();
	private GameObject currentResult;
	private TopTaiXiuView topView;
	void Awake()
	{
		Utility.ChangeFontInObject(gameObject);
		// The panel survives scene loads, so its mediator and room messages keep working after the
		// scene changes.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		CleaseWhenFinish();
		// Mediator id 33u must match the id removed in OnDestroy.
		MVC.entrance.gate.Gate.instance.registerMediator(new MiniGameTaiXiuMediator(this, 33u));
	}

	void OnDestroy()
	{
		// Leaves the game room only if the manager still holds one.
		if (GamePlayBase<MiniGameTaiXiuManager>.Instance.room != null)
			NetworkEngine.SendMessage(new Sfs2X.Requests.LeaveRoomRequest(GamePlayBase<MiniGameTaiXiuManager>.Instance.room));
		UIManager.Instance.closeWindow("ui_MiniGame_TaiXiu", true);
		MVC.entrance.gate.Gate.instance.removeMediator(33u);
	}

	void Start()
	{
		btnYes.onClick.AddListener(() =>
		{
			HandSendBetting();
		});
		btnNo.onClick.AddListener(() =>
		{
			inputField.SetActive(false);
		});
		btnInputTai.onClick.AddListener(() =>
		{
			SetBetTai();
		});
		btnInputXiu.onClick.AddListener(() =>
		{
			SetBetXiu();
		});
		btnClose.onClick.AddListener(() =>
		{
			OnClose();
		});
		btnNapThe.onClick.AddListener(() =>
		{
			OnCheckCurrency();
		});
		btnTop.onClick.AddListener(() =>
		{
			GamePlayBase<MiniGameTaiXiuManager>.Instance.GetTop(DateTime.Now.AddDays(-1));
		});
		btnHelp.onClick.AddListener(() =>
		{
			ShowHelp(true);
		});
		btnHistory.onClick.AddListener(() =>
		{
			ShowHistory();
		});
		btnCloseHelp.onClick.AddListener(() =>
		{
			ShowHelp(false);
		});
		// Starts hidden: OnClose shrinks the panel to zero scale and stops the ping loop.
		OnClose();
		txtmyMoney.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);

	}

	void OnCheckCurrency()
	{
		// Old chip buttons are removed before the other currency's set is built.
		DestroyAllChildren(gridBtnMoney.gameObject);
		if (currency.Equals("IP"))
		{
			currency = "XU";
			txtmyMoney.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.xu);
			btnNapThe.transform.FindChild("Image").gameObject.SetActive(true);
			imgCurrency.enabled = false;
			imgCurrency.transform.FindChild("Image").gameObject.SetActive(true);

			// The index is advanced before use, so chip values map to templates 1, 2, ..., 7, then
			// 0, 1, and so on.
			int i = 0;
			// bettingXu is only assigned by SetValueButtonMoney, which must have run with a
			// non-empty XU list before the first switch.
			for (int j = 0; j < bettingXu.Length; j++)
			{
				if (i < 7)
				{
					i++;
				}
				else
				{
					i = 0;
				}
				GameObject obj = Instantiate(lstBtnMoney[i].gameObject, Vector3.zero, Quaternion.identity);
				obj.SetActive(true);
				obj.transform.SetParent(gridBtnMoney);
				obj.transform.localScale = Vector3.one;
				obj.GetComponent<BtnMoneyScripts>().SetData(bettingXu[j]);
			}
		}
		else
		{
			currency = "IP";
			txtmyMoney.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);
			btnNapThe.transform.FindChild("Image").gameObject.SetActive(false);
			imgCurrency.enabled = true;
			imgCurrency.transform.FindChild("Image").gameObject.SetActive(false);
			int i = 0;
			for (int j = 0; j < bettingIP.Length; j++)
			{
				if (i < 7)
				{
					i++;
				}
				else
				{
					i = 0;
				}
				GameObject obj = Instantiate(lstBtnMoney[i].gameObject, Vector3.zero, Quaternion.identity);
				obj.SetActive(true);
				obj.transform.SetParent(gridBtnMoney);
				obj.transform.localScale = Vector3.one;
				obj.GetComponent<BtnMoneyScripts>().SetData(bettingIP[j]);
			}
		}
		// Redraws pot and own-bet labels from the stored figures of the newly selected currency.
		ShowInforWhenMoveMoney();
	}

	private void DestroyAllChildren(GameObject obj)
	{
		// Destroy takes effect at the end of the frame, so childCount stays fixed and the loop
		// reaches every child.
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			Destroy(obj.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Applies a balance update only when it is for the selected currency and the logged-in user.
	/// </summary>
	public void updateMoney(long money, string _currency, string username)
	{
		if (currency.Equals(_currency) && Singleton<GameManager>.Instance.userInfo.username.Equals(username))
		{
			txtmyMoney.text = Utility.Convert.Chip(money);
		}

	}

	void HandSendBetting()
	{
		// Pot index sent to the server: 0 for Tai, 1 for Xiu.
		byte index = 0;
		if (!isTai)
		{
			index = 1;
		}
		NetworkEngine.SendMiniGameExtensionRequest(EGame.TaiXiu.ToString(), new PlayerBetTaiXiu(moneySend, index, currency), GamePlayBase<MiniGameTaiXiuManager>.Instance.room);
		// Clears the input right after sending; the player's own totals change only when
		// HandPlayerBet echoes the bet back.
		ResetWhenBet();
	}

	/// <summary>
	/// result holds one face index per die and must have at least lstDice3D.Count entries.
	/// </summary>
	public void RotateDice(byte[] result)
	{
		for (int i = 0; i < lstDice3D.Count; i++)
		{
			// Spin and move tweens run about 1.6 s; the second scale tween starts at 0.95 s and
			// lasts 0.7 s, so it ends near 1.65 s, after the spin, and its callback sets the final
			// face.
			iTween.RotateBy(lstDice3D[i], iTween.Hash("x", UnityEngine.Random.Range(6f, 10f), "time", 1.6f, "easetype", "linear"));
			iTween.RotateBy(lstDice3D[i], iTween.Hash("y", 2f, "time", 1.6f, "easetype", "linear"));
			iTween.RotateBy(lstDice3D[i], iTween.Hash("z", 2f, "time", 1.6f, "easetype", "linear"));

			iTween.MoveTo(lstDice3D[0], iTween.Hash("position", new Vector3(-90f, 22f, -90f), "time", 0.5f, "islocal", true));
			iTween.MoveTo(lstDice3D[1], iTween.Hash("position", new Vector3(-12f, -80f, -90f), "time", 0.5f, "islocal", true));
			iTween.MoveTo(lstDice3D[2], iTween.Hash("position", new Vector3(80f, 22f, -90f), "time", 0.5f, "islocal", true));

			iTween.MoveTo(lstDice3D[0], iTween.Hash("position", new Vector3(-35f, 22f, -90f), "delay", 1f, "islocal", true, "time", 1.5f));
			iTween.MoveTo(lstDice3D[1], iTween.Hash("position", new Vector3(1f, -50f, -90f), "delay", 1f, "islocal", true, "time", 1.5f));
			iTween.MoveTo(lstDice3D[2], iTween.Hash("position", new Vector3(42f, 10f, -90f), "delay", 1f, "islocal", true, "time", 1.5f));
			iTween.ScaleTo(lstDice3D[i], iTween.Hash("scale", new Vector3(20f, 20f, 20f), "time", 0.8f));
			// ShowResultDice receives the die's result byte and the die object through
			// oncompleteparams.
			iTween.ScaleTo(lstDice3D[i], iTween.Hash("scale", new Vector3(10f, 10f, 10f), "time", 0.7f,
				"delay", 0.95f, "oncomplete", "ShowResultDice", "oncompletetarget", this.gameObject, "oncompleteparams", new object[] { result[i], lstDice3D[i] }));
		}
	}

	void ResetWhenBet()
	{
		btnInputTai.GetComponentInChildren<Text>().text = "0";
		btnInputXiu.GetComponentInChildren<Text>().text = "0";
		inputField.SetActive(false);
		moneySend = 0;
	}
	/// <summary>
	/// Resets both currencies' pot and own-bet figures and the labels, for the start of a new
	/// betting phase.
	/// </summary>
	void CleaseWhenFinish()
	{
		ResetWhenBet();
		numberTai = numberXiu = moneyTai = moneyXiu = moneySend = myMoneyTai = myMoneyXiu = 0;
		numberTaiXu = numberXiuXu = moneyTaiXu = moneyXiuXu = moneySend = myMoneyTaiXu = myMoneyXiuXu = 0;
		txtNumberHumanTai.text = "(0)";
		txtMoneyTai.text = "0";
		txtNumberHumanXiu.text = "(0)";
		txtMoneyXiu.text = "0";
		txtMyMoneyTai.text = "0";
		txtMyMoneyXiu.text = "0";
		txtMoneyExchange.gameObject.SetActive(false);
	}

	public void OpentMiniGameTaiXiu()
	{
		bgGame.localScale = new Vector3(1, 1, 1);
		// Started by name so OnClose can stop it by name; 60 makes the ping interval 30 seconds.
		StartCoroutine("PingTaiXiu", 60);
	}


	/// <summary>
	/// Face indexes 0 to 5 each map to a fixed rotation; any other value leaves the die where the
	/// spin stopped.
	/// </summary>
	void ShowResultDice(object[] obj)
	{
		GameObject item = (GameObject)obj[1];
		byte result = (byte)obj[0];

		switch (result)
		{
			case 0:
				item.transform.eulerAngles = new Vector3(90, 10, 0);
				break;
			case 1:
				item.transform.eulerAngles = new Vector3(0, 10, 20);
				break;
			case 2:
				item.transform.eulerAngles = new Vector3(70, -90, 10);
				break;
			case 3:
				item.transform.eulerAngles = new Vector3(-15, 90, 10);
				break;
			case 4:
				item.transform.eulerAngles = new Vector3(10, 180, -5);
				break;
			case 5:
				item.transform.eulerAngles = new Vector3(-90, 10, 0);
				break;
			default:
				break;
		}
	}

	IEnumerator ShowEfectResult(byte potWin, long moneyExchange, long moneyExchangeXu)
	{
		txtMoneyExchange.gameObject.SetActive(true);
		string lblShowFinish = string.Empty;
		// Builds a label such as "+" then the formatted 500 then " IP  " then the formatted -20
		// then " Xu"; a zero amount leaves its part out, so both zero gives an empty label.
		if (moneyExchange != 0)
		{
			lblShowFinish = (moneyExchange > 0 ? "+" : string.Empty) + Utility.Convert.Chip(moneyExchange) + " IP  ";
		}
		if (moneyExchangeXu != 0)
		{
			lblShowFinish += (moneyExchangeXu > 0 ? "+" : string.Empty) + Utility.Convert.Chip(moneyExchangeXu) + " Xu";
		}
		txtMoneyExchange.text = lblShowFinish;

		iTween.MoveTo(txtMoneyExchange.gameObject, iTween.Hash("y", 150f, "time", 1f, "islocal", true));

		// Pot 0 flashes the Tai image; any other value flashes Xiu.
		GameObject obj = imgXiu.gameObject;
		if (potWin == 0)
		{
			obj = imgTai.gameObject;
		}
		// Twelve on/off cycles of 0.8 s flash the winning side for 9.6 s. The round state is
		// cleared when the next betting phase opens (HandChangeState), which may be sooner.
		for (int i = 0; i < 12; i++)
		{
			obj.SetActive(true);
			yield return new WaitForSeconds(0.4f);
			obj.SetActive(false);
			yield return new WaitForSeconds(0.4f);
		}
		// Puts the label back at its start height so the next round's MoveTo rises from the same
		// place.
		txtMoneyExchange.transform.localPosition = new Vector3(0f, 75f, 0f);
		txtMoneyExchange.gameObject.SetActive(false);
	}

	void ShowResult(byte result)
	{
		// Only the newest result icon keeps its child marker visible.
		if (currentResult != null)
		{
			currentResult.transform.GetChild(0).gameObject.SetActive(false);
		}
		GameObject obj = imgResultTai.gameObject;
		// Result 1 adds a Xiu icon; any other value adds a Tai icon.
		if (result == 1)
		{
			obj = imgResultXiu.gameObject;
		}
		GameObject item = Instantiate(obj, Vector3.zero, Quaternion.identity);
		item.SetActive(true);
		item.transform.SetParent(gridResult);
		item.transform.localScale = Vector3.one;
		currentResult = item;
		currentResult.transform.GetChild(0).gameObject.SetActive(true);
		lstResult.Add(item);
		// Scrolls the strip to its (0, 0) corner after each new result.
		scrResults.normalizedPosition = new Vector2(0, 0);
	}

	void Update()
	{

	}

	public void HandOnclikButtonMoney(long money)
	{
		// Chip clicks add up: 100 then 500 gives moneySend 600, shown on the side isTai picks.
		moneySend += money;
		if (isTai)
		{
			btnInputTai.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySend);
		}
		else
		{
			btnInputXiu.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySend);
		}
	}
	public void HandBet(PotsTaiXiuModel[] model)
	{
		// Entries with zero money leave the stored figures for that pot unchanged.
		for (int i = 0; i < model.Length; i++)
		{
			if (model[i].currency.Equals("IP"))
			{
				//update tổng tiền và số lượng người chơi tài
				if (model[i].pot == 0 && model[i].money > 0)
				{
					numberTai = model[i].size;
					moneyTai = model[i].money;
				}
				//update tổng tiền và số lượng người chơi xỉu
				if (model[i].pot == 1 && model[i].money > 0)
				{
					numberXiu = model[i].size;
					moneyXiu = model[i].money;
				}
			}
			else if (model[i].currency.Equals("XU"))
			{
				if (model[i].pot == 0 && model[i].money > 0)
				{
					numberTaiXu = model[i].size;
					moneyTaiXu = model[i].money;
				}
				if (model[i].pot == 1 && model[i].money > 0)
				{
					numberXiuXu = model[i].size;
					moneyXiuXu = model[i].money;
				}
			}
		}
		// Both currencies are stored but only the selected one is drawn; the other appears when
		// OnCheckCurrency switches.
		if (currency.Equals("IP"))
		{
			txtNumberHumanTai.text = "(" + numberTai + ")";
			txtMoneyTai.text = Utility.Convert.Chip(moneyTai);
			txtNumberHumanXiu.text = "(" + numberXiu + ")";
			txtMoneyXiu.text = Utility.Convert.Chip(moneyXiu);
		}
		else if (currency.Equals("XU"))
		{
			txtNumberHumanXiu.text = "(" + numberXiuXu + ")";
			txtMoneyXiu.text = Utility.Convert.Chip(moneyXiuXu);
			txtNumberHumanTai.text = "(" + numberTaiXu + ")";
			txtMoneyTai.text = Utility.Convert.Chip(moneyTaiXu);
		}
	}
	public void ShowInforWhenMoveMoney()
	{
		if (currency.Equals("IP"))
		{
			txtNumberHumanTai.text = "(" + numberTai + ")";
			txtMoneyTai.text = Utility.Convert.Chip(moneyTai);
			txtNumberHumanXiu.text = "(" + numberXiu + ")";
			txtMoneyXiu.text = Utility.Convert.Chip(moneyXiu);
			txtMyMoneyTai.text = Utility.Convert.Chip(myMoneyTai);
			txtMyMoneyXiu.text = Utility.Convert.Chip(myMoneyXiu);
		}
		else if (currency.Equals("XU"))
		{
			txtNumberHumanXiu.text = "(" + numberXiuXu + ")";
			txtMoneyXiu.text = Utility.Convert.Chip(moneyXiuXu);
			txtNumberHumanTai.text = "(" + numberTaiXu + ")";
			txtMoneyTai.text = Utility.Convert.Chip(moneyTaiXu);
			txtMyMoneyXiu.text = Utility.Convert.Chip(myMoneyXiuXu);
			txtMyMoneyTai.text = Utility.Convert.Chip(myMoneyTaiXu);
		}
	}

	public void SetBetTai()
	{
		inputField.SetActive(true);
		isTai = true;
		// Choosing a side discards any amount already built up and zeroes both labels.
		moneySend = 0;
		btnInputTai.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySend);
		btnInputXiu.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySend);
	}

	public void SetBetXiu()
	{
		inputField.SetActive(true);
		isTai = false;
		moneySend = 0;
		btnInputXiu.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySend);
		btnInputTai.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySend);
	}

	public void HandPlayerBet(PlayerBetTaiXiuModel model)
	{
		// Only the logged-in user's bets count; pot 0 adds to Tai, any other pot value to Xiu.
		if (model.userName == Singleton<GameManager>.Instance.userInfo.username)
		{
			if (model.currency.Equals("IP"))
			{
				if (model.pot == 0)
				{
					myMoneyTai += model.money;
					txtMyMoneyTai.text = Utility.Convert.Chip(myMoneyTai);
				}
				else
				{
					myMoneyXiu += model.money;
					txtMyMoneyXiu.text = Utility.Convert.Chip(myMoneyXiu);
				}
			}
			else if (model.currency.Equals("XU"))
			{
				if (model.pot == 0)
				{
					myMoneyTaiXu += model.money;
					txtMyMoneyTai.text = Utility.Convert.Chip(myMoneyTaiXu);
				}
				else
				{
					myMoneyXiuXu += model.money;
					txtMyMoneyXiu.text = Utility.Convert.Chip(myMoneyXiuXu);
				}
			}
		}
	}
	public void SetValueButtonMoney(BettingValue bettingValue)
	{
		// An empty list keeps the previously received values.
		if (bettingValue.IP.Length > 0)
		{
			bettingIP = bettingValue.IP;
		}
		if (bettingValue.XU.Length > 0)
		{
			bettingXu = bettingValue.XU;
		}
		// Builds IP chip buttons, matching the initial currency; OnCheckCurrency rebuilds them on
		// a switch.
		int j = 0;
		for (int i = 0; i < bettingIP.Length; i++)
		{
			if (j < 7)
			{
				j++;
			}
			else
			{
				j = 0;
			}
			GameObject obj = Instantiate(lstBtnMoney[j].gameObject, Vector3.zero, Quaternion.identity);
			obj.SetActive(true);
			obj.transform.SetParent(gridBtnMoney);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<BtnMoneyScripts>().SetData(bettingIP[i]);
		}
	}

	public void HandFinishGame(FinishTaiXiuModel model)
	{
		// Only the IP pot totals are cleared here. The Xu totals and the player's own bets stay
		// until CleaseWhenFinish runs when the next betting phase opens.
		numberTai = numberXiu = moneyXiu = moneyTai = 0;
		// The first byte of potWin is the winning pot, 0 Tai and 1 Xiu.
		ShowResult(model.potWin.Bytes[0]);
		long exchangeIP = 0;
		long exchangeXu = 0;
		if (model.player != null)
		{
			// Exchange amounts count only when the entry belongs to the logged-in user; otherwise
			// they stay 0.
			if (model.player.IP != null && model.player.IP.userName.Equals(Singleton<GameManager>.Instance.userInfo.username))
			{
				exchangeIP = model.player.IP.moneyExchange;
			}
			if (model.player.XU != null && model.player.XU.userName.Equals(Singleton<GameManager>.Instance.userInfo.username))
			{
				exchangeXu = model.player.XU.moneyExchange;
			}
		}
		// One history row is added per currency the player bet in: sequence number, time, pot
		// names, winner, own bets and exchange.
		if (myMoneyTai > 0 || myMoneyXiu > 0)
		{
			string[] result = new string[6];
			result[0] = GamePlayBase<MiniGameTaiXiuManager>.Instance.results.Count + 1 + "";
			result[1] = Utility.Convert.TimeToStringShort(DateTime.Now);
			result[2] = "Tài\nXỉu";
			result[3] = model.potWin.Bytes[0] == 0 ? "Tài" : "Xỉu";
			result[4] = myMoneyTai + " " + ChangeTextIPtoOther.other + "\n" + myMoneyXiu + " " + ChangeTextIPtoOther.other;
			result[5] = Utility.Convert.Chip(exchangeIP) + " " + ChangeTextIPtoOther.other;
			GamePlayBase<MiniGameTaiXiuManager>.Instance.results.Add(result);
		}
		if (myMoneyTaiXu > 0 || myMoneyXiuXu > 0)
		{
			string[] result = new string[6];
			result[0] = GamePlayBase<MiniGameTaiXiuManager>.Instance.results.Count + 1 + "";
			result[1] = Utility.Convert.TimeToStringShort(DateTime.Now);
			result[2] = "Tài\nXỉu";
			result[3] = model.potWin.Bytes[0] == 0 ? "Tài" : "Xỉu";
			result[4] = myMoneyTaiXu + " XU\n" + myMoneyXiuXu + "XU";
			result[5] = Utility.Convert.Chip(exchangeXu) + "XU";
			GamePlayBase<MiniGameTaiXiuManager>.Instance.results.Add(result);
		}
		// Drops the oldest rows while the shared list exceeds 215 entries.
		while (GamePlayBase<MiniGameTaiXiuManager>.Instance.results.Count > 215)
		{
			GamePlayBase<MiniGameTaiXiuManager>.Instance.results.RemoveAt(0);
		}
		StartCoroutine(ShowEfectResult(model.potWin.Bytes[0], exchangeIP, exchangeXu));
		// 9000 ms gives 9, so the countdown shows 08 down to 00 during the result display.
		StartCoroutine(ShowTime(TimeSpan.FromMilliseconds(9000).Seconds));
	}

	/// <summary>
	/// Counts down once per second: for time 9 it shows 08, 07, ..., 00, padding values under 10
	/// with a zero and sending each text as notification 271u.
	/// </summary>
	public IEnumerator ShowTime(long time)
	{
		long timer = time;
		for (int i = 0; i < time; i++)
		{
			timer--;
			txtTime.text = timer > 9 ? timer.ToString() : "0" + timer;
			MVC.entrance.gate.Gate.instance.sendNotification(271u, txtTime.text);
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Starts the countdown only on a change of state; text is set for states 2 and 4.
	/// </summary>
	public void ShowTimeStart(long time, byte state)
	{
		if (currentGameState != state)
		{
			switch (state)
			{
				case 1:
					break;
				case 2:
					objGameState.SetActive(true);					
					ShowTextState("Người chơi đặt cửa!");
					break;
				case 3:
					break;
				case 4:
					objGameState.SetActive(true);					
					ShowTextState("Tính tiền!");
					break;
				case 5:
					break;
				case 6:
					break;
				default:
					break;
			}
			currentGameState = state;
			// TimeSpan.Seconds is the seconds part, 0 to 59: 65000 ms gives 5.
			StartCoroutine(ShowTime(TimeSpan.FromMilliseconds(time).Seconds));
		}
	}

	public void HandChangeState(GameStateModel model)
	{
		currentGameState = model.gameState;
		// State 1 rolls the dice and disables the side buttons. State 2 clears the last round,
		// opens betting again and starts the countdown.
		switch (model.gameState)
		{
			case 1:
				ShowTextState("Tính tiền!");
				RotateDice(model.dices.Bytes);
				btnInputTai.enabled = false;
				btnInputXiu.enabled = false;
				break;
			case 2:
				CleaseWhenFinish();
				ShowTextState("Người chơi đặt cửa!");
				// One millisecond is taken off first: 30000 gives 29999 ms, 29 seconds, so the
				// display runs 28 down to 00.
				StartCoroutine(ShowTime(TimeSpan.FromMilliseconds(model.time - 1).Seconds));
				btnInputTai.enabled = true;
				btnInputXiu.enabled = true;
				break;
			case 3:
				break;
			case 4:
				ShowTextState("Tính tiền!");
				break;
			case 5:
				break;
			case 6:
				break;
			default:
				break;
		}
	}

	public void ShowHelp(bool isShow)
	{
		objHelp.SetActive(isShow);
	}

	public void ShowHistory()
	{
		UIManager.Instance.openWindow("ui_history_taixiu");
	}

	public void ShowTop()
	{
		// The top list view is looked up by object name after opening the window and cached for
		// later calls.
		if (topView == null)
		{
			UIManager.Instance.openWindow("ui_top_taixiu");
			GameObject objTop = GameObject.Find("ui_top_taixiu");
			if (objTop != null)
			{
				topView = objTop.GetComponent<TopTaiXiuView>();
			}
		}
		topView.ShowTop(currency);
	}
	protected void ShowTextState(string text)
	{
		if (!objGameState.activeSelf)
		{
			objGameState.SetActive(true);
		}
		objGameState.GetComponentInChildren<Text>().text = text;
	}

	public IEnumerator PingTaiXiu(long _time)
	{
		while (true)
		{
			Utility.ShowDebugLog("ping tai xiu----------------------------");
			NetworkEngine.SendMiniGameExtensionRequest(EGame.TaiXiu.ToString(), new ActionBase() { command = ECommand.BOARD, action = EAction.PING }, GamePlayBase<MiniGameTaiXiuManager>.Instance.room);
			// _time is a long, so the halving is integer division before the wait: 60 gives 30
			// seconds.
			yield return new WaitForSeconds(_time / 2);
		}
	}
	public void OnClose()
	{
		// Hides by zero scale instead of deactivating, so the object stays active to handle server
		// messages.
		bgGame.localScale = new Vector3(0, 0, 0);
		StopCoroutine("PingTaiXiu");
	}
}
