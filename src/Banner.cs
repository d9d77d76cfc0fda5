/// <summary>
/// Hall banners: image URLs and the links they open, index by index.
/// </summary>
[System.Serializable]
public class Banner
{
    public string[] images;
    public string[] urls;
}
