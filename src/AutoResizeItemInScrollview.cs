using UnityEngine;

/// <summary>
/// Replaces grid spacing and cell size with fixed inspector values only when Screen.width exceeds
/// 960 pixels. Otherwise the prefab's values stay.
/// </summary>
public class AutoResizeItemInScrollview : MonoBehaviour
{
    public bool resizeSpace; //thu nhỏ khoảng cách giữa 2 cột
    public bool resizeSize; //thu nhỏ size của cell
    public int widthSpace; 
    public int heightSpare;
    public int widthSize;
    public int heightSize;
    private int width = 960;
    private int height = 640;
	// Use this for initialization
	void Start ()
    {
        if (resizeSize)
        {
            ResizeWidthSize();
        }
        if (resizeSpace)
        {
            ResizeWidthSpace();
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    void ResizeWidthSpace()
    {
        if (Screen.width > width)
        {
            this.gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing = new Vector2(widthSpace, heightSpare);
        }
    }

    void ResizeWidthSize()
    {
        if (Screen.width > width)
        {
            this.gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize = new Vector2(widthSize, heightSize);
        }
    }
}
