using System.Collections;
using UnityEngine;

/// <summary>
/// Answer of a web API call: isDone is false when the request failed or the reply is not a JSON
/// object; json is the decoded reply (empty then).
/// </summary>
public delegate void CallBackResponse(bool isDone, WWW response, IDictionary json);
