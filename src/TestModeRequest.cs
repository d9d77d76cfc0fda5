using Sfs2X.Entities.Data;
using Sfs2X.Util;

public class TestModeRequest : RequestBase {

	/// <summary>
	/// This is not an ActionBase, so command and action are declared here to produce the same keys.
	/// hands must not be null, and an empty array sends an empty "handsOrdered".
	/// </summary>
	public TestModeRequest(HandOrderCard[] hands){
		command = ECommand.BOARD;
		action = 2;

		// Each hand becomes an object holding "userName" and "cards". HandOrderCard itself is
		// never serialized by reflection.
		SFSArray arrObject = new SFSArray ();
		foreach (HandOrderCard hand in hands) {
			SFSObject dataObject = new SFSObject ();
			dataObject.PutUtfString ("userName", hand.username);
			dataObject.PutUtfString ("cards", hand.cards);
			arrObject.AddSFSObject (dataObject);
		}
		handsOrdered = arrObject;
	}

	public byte command {
		get;
		set;
	}

	public byte action {
		get;
		set;
	}

	public SFSArray handsOrdered {
		get;
		set;
	}
}

public class HandOrderCard
{
	public HandOrderCard(){}
	/// <summary>
	/// username
	/// </summary>
	/// <value>The username.</value>
	public string username{
		get;
		set;
	}

	/// <summary>
	/// card's file order. Sample: "0000111122223"
	/// </summary>
	/// <value>The cards.</value>
	public string cards{
		get;
		set;
	}
}
