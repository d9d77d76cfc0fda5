using Commons;
using UnityEngine;

/// <summary>
/// Applies Utility.ChangeFontInObject when it wakes and has no other behaviour.
/// </summary>
public class FeebBackView : MonoBehaviour 
{
	#region BUILD_IN_FUNCTION
	void Awake() 
	{
		Utility.ChangeFontInObject(gameObject);
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion //BUILD_IN_FUNCTION
}
