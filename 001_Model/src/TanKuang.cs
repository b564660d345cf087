using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 预览窗口：显示上传后返回的二维码图片
/// </summary>
public class TanKuang : MonoBehaviour {

    public Image QRImage;

    public void LoadQR()
    {
        StartCoroutine(Load(CStaticValue.QRPicPath));
    }

    IEnumerator Load(string path)
    {
        Texture2D tex2d = new Texture2D(512, 512);
        WWW www = new WWW(path);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            www.LoadImageIntoTexture(tex2d);
            QRImage.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);
        }
    }
}
