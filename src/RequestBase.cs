/*
 * Serializes a request into an SFSObject by reflection. Each public property of the runtime type,
 * inherited ones included, becomes a key named after the property. Null properties are skipped,
 * while value types are always written, so an unset int goes out as 0. The object[] param property
 * is read as alternating string keys and values.
 */
using System;
using System.Reflection;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

/// <summary>
/// The class model is define common request data for a game.
/// </summary>
public  abstract class RequestBase : IClientRequest {
	protected RequestBase ()
	{
	}


	/// <summary>
	/// Builds a fresh SFSObject on every call, so property changes show up the next time it is
	/// called.
	/// </summary>
	public SFSObject getSFSObject ()
	{
			return GetSFSObject();	
	}

	private SFSObject GetSFSObject ()
	{
		SFSObject obj = SFSObject.NewInstance ();
		// The property order is unspecified, so a param key that matches a property name may or
		// may not overwrite that property's value.
		addProperty (obj, this.GetType ().GetProperties ());
		return obj;
	}

    /// <summary>
    /// Because it is an object[], this property takes the key/value branch below instead of being
    /// sent as a single value.
    /// </summary>
    public virtual object[] param { get; set; }


	/// <summary>
	/// Values are always read from this instance, so propertyInfos must come from this type or one
	/// of its bases.
	/// </summary>
	public void addProperty (SFSObject obj, PropertyInfo[] propertyInfos)
	{
		if(propertyInfos.Length > 0)
		{
			foreach (PropertyInfo pinfo in propertyInfos) {
				string key = pinfo.Name;
				object value = pinfo.GetValue (this, null);
				// A null string, array, SFS object or param leaves its key absent instead of
				// sending a null.
				if(value==null){
					continue;
				}
				if(pinfo.PropertyType == typeof(object[]))
				{
					object[] arr = (object[]) value;
					if (arr.Length == 0)
					{
						continue;
					}
					// arr[i] must be a string key and arr[i+1] its value; for example, { "roomId",
					// 5 } puts the int 5. An odd length, a non-string key or a null value throws.
					for(int i = 0; i < arr.Length; i+= 2)
					{
						string keyData = (string) arr[i];
						object objData = arr[i+1];
						// The exact runtime type selects the Put call; values of any other type,
						// SFSObject included, are skipped without a log.
						if(objData.GetType () == typeof(int) )
						{
							obj.PutInt (keyData, (int)objData);
						}
						else if (objData.GetType () == typeof(int[]))
						{
							obj.PutIntArray (keyData, (int[])objData);
						}
						else if (objData.GetType () == typeof(string))
						{
							obj.PutUtfString (keyData, (string)objData);
						}
						else if (objData.GetType () == typeof(string[]))
						{
							obj.PutUtfStringArray (keyData, (string[])objData);
						}
							
						else if (objData.GetType () == typeof(bool)) {
							obj.PutBool (keyData, (bool)objData);
						}
						else if (objData.GetType () == typeof(bool[])) {
							obj.PutBoolArray (keyData, (bool[])objData);
						}
						else if (objData.GetType () == typeof(float)) {
							obj.PutFloat (keyData, (float)objData);
						}
						else if (objData.GetType () == typeof(float[])) {
							obj.PutFloatArray (keyData, (float[])objData);
						}
						else if (objData.GetType () == typeof(double)) {
							obj.PutDouble (keyData, (double)objData);
						}
						else if (objData.GetType () == typeof(double[])) {
							obj.PutDoubleArray (keyData, (double[])objData);
						}
						else if (objData.GetType () == typeof(short)) {
							obj.PutShort (keyData, (short)objData);
						}
						else if (objData.GetType () == typeof(short[])) {
							obj.PutShortArray (keyData, (short[])objData);
						}
						else if (objData.GetType () == typeof(long)) {
							obj.PutLong (keyData, (long)objData);
						}
						else if (objData.GetType () == typeof(long[])) {
							obj.PutLongArray (keyData, (long[])objData);
						}
						else if (objData.GetType () == typeof(byte)) {
							obj.PutByte (keyData, (byte)objData);
						}
						else if (objData.GetType () == typeof(byte[])) {
							ByteArray byteArr = new ByteArray ((byte[])objData);
							obj.PutByteArray (keyData, byteArr);
						}
						else if (objData.GetType () == typeof(SFSArray)) {
							obj.PutSFSArray (keyData, (SFSArray)objData);
						}
					}
				}

				//set value to SFSObject
				else if (pinfo.PropertyType == typeof(int)) {				
					// From here on, the declared property type picks the Put method; for example,
					// a byte command goes through PutByte.
					obj.PutInt(key, (int)value);
				}
				else if (pinfo.PropertyType == typeof(int[])) {				
					obj.PutIntArray(key, (int[])value);
				}
				else if (pinfo.PropertyType == typeof(string)) {
					obj.PutUtfString (key, (string)value);
				}
				else if (pinfo.PropertyType == typeof(string[])) {
					obj.PutUtfStringArray (key, (string[])value);
				}
				else if (pinfo.PropertyType == typeof(bool)) {
					obj.PutBool (key, (bool)value);
				}
				else if (pinfo.PropertyType == typeof(bool[])) {
					obj.PutBoolArray (key, (bool[])value);
				}
				else if (pinfo.PropertyType == typeof(float)) {
					obj.PutFloat (key, (float)value);
				}
				else if (pinfo.PropertyType == typeof(float[])) {
					obj.PutFloatArray (key, (float[])value);
				}
				else if (pinfo.PropertyType == typeof(double)) {
					obj.PutDouble (key, (double)value);
				}
				else if (pinfo.PropertyType == typeof(double[])) {
					obj.PutDoubleArray (key, (double[])value);
				}
				else if (pinfo.PropertyType == typeof(short)) {
					obj.PutShort (key, (short)value);
				}
				else if (pinfo.PropertyType == typeof(short[])) {
					obj.PutShortArray (key, (short[])value);
				}
				else if (pinfo.PropertyType == typeof(long)) {
					obj.PutLong (key, (long)value);
				}
				else if (pinfo.PropertyType == typeof(long[])) {
					obj.PutLongArray (key, (long[])value);
				}
				else if (pinfo.PropertyType == typeof(byte)) {
					obj.PutByte (key, (byte)value);
				}
				else if (pinfo.PropertyType == typeof(byte[])) {
					ByteArray byteArr = new ByteArray ((byte[])value);
					obj.PutByteArray (key, byteArr);
				}
				else if (pinfo.PropertyType == typeof(SFSArray)) {
					obj.PutSFSArray (key, (SFSArray)value);
				}
				else if (pinfo.PropertyType == typeof(SFSObject)) {
					// Only this property path handles SFSObject, which is how gameConfigs ends up
					// nested in the room requests.
					obj.PutSFSObject (key, (SFSObject)value);
				}
				else {
					// Unsupported types, such as enums or nullable ints, are logged and left out
					// of the object.
					Utility.ShowDebugLog("Key :" + key +", Type :" + pinfo.PropertyType.ToString () + " missing");
				}
				
			}
		}
	}

}
