/*
 * Fetches the picture at the address held in CStaticValue.QRPicPath in a coroutine and shows it on
 * QRImage. A failed request changes nothing. A successful one replaces the previous picture and
 * destroys the texture kept in m_qr.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 预览窗口：显示上传后返回的二维码图片
/// </summary>
public class TanKuang : MonoBehaviour {

    public Image QRImage;
    Texture2D m_qr;

    public void LoadQR()
    {
        StartCoroutine(Load(CStaticValue.QRPicPath));
    }

    IEnumerator Load(string path)
    {
        WWW www = new WWW(path);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            // The 512x512 size is only a starting size, because LoadImageIntoTexture resizes the
            // texture to the downloaded image.
            Texture2D tex2d = new Texture2D(512, 512);
            www.LoadImageIntoTexture(tex2d);
            // The previous QR picture's texture is released before this one takes its place.
            if (m_qr != null)
            {
                Destroy(m_qr);
            }
            m_qr = tex2d;
            // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
            QRImage.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);
        }
    }
}
