/*
 * Widens a GridLayoutGroup once at start on screens wider than 960:640, scaling cell width, column
 * spacing or both. A ContentSizeFitter then fits the grid to its minimum size when it holds more
 * children than the set limit.
 */
using UnityEngine;

public class AutoResizeGridView : MonoBehaviour
{
    public bool resizeSpace; //thu nhỏ khoảng cách giữa 2 cột
    public bool resizeSize; //thu nhỏ size của cell
    public int so_luong_toi_da_xuat_hien;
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

        // Children are counted only once, in Start, so rows added later do not change the fit
        // mode.
        if(this.gameObject.transform.childCount > so_luong_toi_da_xuat_hien)
        {
            this.gameObject.GetComponent<UnityEngine.UI.ContentSizeFitter>().horizontalFit = UnityEngine.UI.ContentSizeFitter.FitMode.MinSize;
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    void ResizeWidthSpace()
    {
        if (Camera.main.aspect > (float)width / height)
        {
            Vector2 spacing = this.gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing;
            // Spacing grows by the aspect excess itself: at 16:9 (about 1.778) against 1.5, scale
            // is 0.278 and spacing.x is multiplied by 1.278.
            float scale = (Camera.main.aspect - ((float)width / (float)height));
            this.gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing = new Vector2((scale + 1) * spacing.x, spacing.y);
        }

    }

    void ResizeWidthSize()
    {
        if (Camera.main.aspect > (float)width / height)
        {
            Vector2 cellsize = this.gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize;
            // Cell width grows in proportion to the aspect ratio: 0.278 / 1.5 is about 0.185, so
            // at 16:9 the width becomes about 1.185 times its design value.
            float scale = ((Camera.main.aspect - ((float)width / (float)height)) / ((float)width / (float)height));
            this.gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize = new Vector2((scale + 1) * cellsize.x, cellsize.y);
        }
    }
}
