/*
 * Holds a server host and port and joins them as host:port.
 */
using UnityEngine;

public class ApiServerModel {
	public string host{get;set;}
	public string port{get;set;}
	public string getAddress(){
		return host+":"+port;
	}

}
