using UnityEngine;

/// <summary>
/// Both callbacks are empty, so attaching this component has no effect.
/// </summary>
public class RankView : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
