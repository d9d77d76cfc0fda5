// Stand-in for the analytics plug-in's component: the game only holds a reference to it.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
}
