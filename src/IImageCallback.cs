/// <summary>
/// Callback interface with one method that takes an image url string.
/// </summary>
public interface IImageCallback
{
    void OnLoadImage(string url);
}
