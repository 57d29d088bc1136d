using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts a downloaded picture on an Image through Texture2DPool; a failed download shows
/// Image/ImageError.
/// </summary>
public class AsyncImageDownload : MonoSingleton<AsyncImageDownload>
{
    public void SetAsyncImage(string url, Image image)
    {
        Texture2DPool.Instance.GetTexture2D(url, (imageUrl, texture) =>
        {
            if (image == null)
            {
                return;
            }
            if (texture != null)
            {
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                image.sprite = Resources.Load<Sprite>("Image/ImageError");
            }
        });
    }
}
