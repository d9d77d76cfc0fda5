using UnityEngine;
using UnityEngine.EventSystems;


public class DragDrop : MonoBehaviour, IDragHandler, IDropHandler
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only drop events are handled here; each drop is written to the error log.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        Debug.LogError(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
