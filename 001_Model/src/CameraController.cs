/*
 * Runs a photo capture. A B key press or a TakeAPicture call hides the capture controls, shows a
 * three-second countdown and saves a screenshot to disk. It then reads the screen twice, once for
 * upload and once for an on-screen preview. The upload posts the image with the configured state
 * to the configured URL, stores the parsed reply in CStaticValue.QRPicPath and calls LoadQR on the
 * preview panel's TanKuang component. The preview slides in through a reusable tween built in
 * Start, and OnClick later closes it and restores the controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// 处理摄像机相关的操作：拍照与拍照录像
/// </summary>
public class CameraController : MonoBehaviour {

    public GameObject TakePictureButton;
    public GameObject ProgressBar;
    public Image CaptureScreenCountDown;
    public Sprite[] CountDownPic;
    public AudioClip CaptreSound;
    public AudioClip CaptreSoundTimeDown;
    public Image PreViewPicture;
    public RectTransform YULAN;

    public ForegroundBlender m_fgr;

    // 界面元素
    public Text m_tdtext;//下方倒计时F
    public GameObject m_string;
    public GameObject m_go;
    /// <summary>
    /// True while the preview panel is slid in; OnClick decides between opening and closing on this
    /// flag.
    /// </summary>
    bool isIn;
    /// <summary>
    /// Handle of the running PreviewTimeDown, kept so OnClick can stop it when the preview is
    /// closed early.
    /// </summary>
    Coroutine m_countdown;
    /// <summary>
    /// Texture behind the current preview sprite, kept so the next capture can destroy it.
    /// </summary>
    Texture2D m_preview;
    public GameObject m_About;
    /// <summary>
    /// Preview display time in seconds; Start replaces the default 20 with the configured value.
    /// </summary>
    int m_timedown = 20;
    /// <summary>
    /// Cleared when a capture starts and set again only when the preview closes in OnClick, so the
    /// B key cannot start a capture in between.
    /// </summary>
    public bool isac = true;

    void Start () {
        // Configuration is read once here; URL and State are used later by UploadPNG.
        CStaticValue.URL = ToolReadInConfig.ReadInURL();
        CStaticValue.State = ToolReadInConfig.ReadInState();
        m_timedown = ToolReadInConfig.ReadInTime();

        if (ToolReadInConfig.ReadInBanQuan()==1) {
            m_About.SetActive(true);
        } else
        {
            m_About.SetActive(false);
        }

        // The capture button is offered only when ReadInLoadQR is not 2 and the shader scale is
        // exactly 1; OnClick applies the same test when it restores the button.
        if (ToolReadInConfig.ReadInLoadQR() == 2|| ToolReadInConfig.ReadInShaderScale() !=1f)
        {
            TakePictureButton.SetActive(false);
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Without network access the first two children of this object are hidden.
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }

        // The tween slides the preview panel to its local origin over one second. It is kept alive
        // (SetAutoKill false), runs on unscaled time (SetUpdate true) and starts paused, so
        // OnClick can replay it with DOPlayForward and DOPlayBackwards.
        Tweener tween =  YULAN.DOLocalMove (new Vector3(0, 0, 0), 1f);
        tween.SetAutoKill (false);
        tween.SetUpdate (true);
        tween.Pause ();
    }
	
	// Update is called once per frame
	void Update () {
        // The B key starts the same capture as the button, unless one is under way (isac).
        if (Input.GetKeyDown(KeyCode.B) && isac)
        {
            TakeAPicture();
        }
	}
    /// <summary>
    /// 拍照按钮事件
    /// </summary>
    public void TakeAPicture()
    {
        // Clearing isac first stops the B key from starting a second countdown while this one
        // runs.
        isac = false;
        TakePictureButton.SetActive(false);
        ProgressBar.SetActive(false);
        m_string.SetActive(false);
        m_go.SetActive(false);
        StartCoroutine(TimeDown());
    }

    /// <summary>
    /// Shows CountDownPic[0] to [3] one second apart, so the capture starts three seconds after the
    /// sound. CountDownPic needs at least four sprites, and the last one stays shown.
    /// </summary>
    IEnumerator TimeDown() {
        AudioSource.PlayClipAtPoint(CaptreSoundTimeDown, Camera.main.transform.position);
        CaptureScreenCountDown.sprite = CountDownPic[0];
        yield return new WaitForSeconds(1);
        CaptureScreenCountDown.sprite = CountDownPic[1];
        yield return new WaitForSeconds(1);
        CaptureScreenCountDown.sprite = CountDownPic[2];
        yield return new WaitForSeconds(1);
        CaptureScreenCountDown.sprite = CountDownPic[3];
        StartCoroutine(CaptureScreen());
    }

    /// <summary>
    /// 捕获屏幕
    /// </summary>
    /// <returns></returns>
    IEnumerator CaptureScreen()
    {
        // The name carries the time to the second, so two captures within one second get the same
        // path.
        CStaticValue.PicturePath = Application.streamingAssetsPath + "/ArPicture/" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".jpg";
        Application.CaptureScreenshot(CStaticValue.PicturePath);
        // Waiting for end of frame lets rendering finish before pixels are read. UploadPNG runs
        // synchronously up to its first yield, so its ReadPixels happens in this same frame.
        yield return new WaitForEndOfFrame();
        StartCoroutine(UploadPNG());
        AudioSource.PlayClipAtPoint(CaptreSound, Camera.main.transform.position);
        // The preview waits one more end of frame and then reads the screen on its own.
        StartCoroutine(ScreenAdd());
    }

    /// <summary>
    /// 预览
    /// </summary>
    IEnumerator ScreenAdd()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // Full-screen ARGB32 copy without mipmaps; ReadPixels copies from the current render
        // target starting at the bottom-left corner.
        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        // The previous preview's texture is released before this one takes its place.
        if (m_preview != null)
        {
            Destroy(m_preview);
        }
        m_preview = tex;

        // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, width, height), Vector2.zero);
        PreViewPicture.sprite = sprite;
        // OnClick toggles, so this call opens the preview only because isIn is false after the
        // previous close.
        OnClick();
    }

    /// <summary>
    /// 预览窗口开关
    /// </summary>
    public void OnClick()
    {
        
        // Opening starts the countdown that closes the panel again. Closing stops that countdown,
        // so a manual close does not lead to a second toggle.
        if (!isIn)
        {
            
            YULAN.DOPlayForward ();
            isIn = true;
            m_countdown = StartCoroutine(PreviewTimeDown());
        }
        else
        {
            YULAN.DOPlayBackwards ();
            isIn = false;
            StopCoroutine(m_countdown);
            // Restores the controls hidden by TakeAPicture. The capture button uses the same
            // condition as Start, and the two text objects come back only when ReadInIsDanMu is 1.
            TakePictureButton.SetActive(ToolReadInConfig.ReadInLoadQR() != 2 && ToolReadInConfig.ReadInShaderScale() == 1f);
            if (ToolReadInConfig.ReadInIsDanMu() == 1)
            { m_string.SetActive(true);
                m_go.SetActive(true);
            }
            isac = true;
        }
    }
    /// <summary>
    /// Counts from m_timedown down to 0 and shows each number after a one-second wait, so the
    /// preview stays m_timedown + 1 seconds. With 20 it shows 20 after one second and 0 after 21
    /// seconds, then closes.
    /// </summary>
    IEnumerator PreviewTimeDown() {
        for (int i = m_timedown; i >=0; i--)
        {
            yield return new WaitForSeconds(1);
            m_tdtext.text = i.ToString();
        }

        OnClick();
    }

    /// <summary>
    /// 上传照片
    /// </summary>
    IEnumerator UploadPNG()
    {
        int width = Screen.width;
        int height = Screen.height;
        // Reading before the first yield ties this read to the end-of-frame point reached in
        // CaptureScreen.
        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        

        // Landscape screens are turned to portrait before upload.
        if (Screen.width > Screen.height)
        {
            Texture2D tex2 = new Texture2D(height, width, TextureFormat.ARGB32, false);
            for (int i = 0;i< height;i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Destination (i, j) takes source (width - 1 - j, i), a quarter turn
                    // clockwise. On a 1920×1080 screen tex2 is 1080 wide and 1920 tall, and source
                    // pixel (1919, 0) lands at (0, 0).
                    tex2.SetPixel(i, j, tex.GetPixel(Screen.width - 1 - j, i));
                }
            }
            tex2.Apply();

            Debug.Log(2);
            //将图片信息编码为字节信息
            byte[] bytes = tex2.EncodeToJPG(30);
            Destroy(tex);
            Destroy(tex2);
            //创建一个表单页面.用来将输入框的信息提交给服务器
            WWWForm form = new WWWForm();
            //创建一个新的表单项，将图片以二进制的形式放入表单
            form.AddBinaryData("file", bytes, "screenShot.png", "image/png");
            //添加自定义字段
            form.AddField("state", CStaticValue.State);
            //上面设置完毕后,便可以发送请求了
            //将这个表单post到指定的链接上
            Debug.Log(4);
            WWW w = new WWW(CStaticValue.URL, form);
            //等待连接完毕
            yield return w;
            Debug.Log(5);
            if (w.error != null)
            {
                //请求出错,打印错误信息
                Debug.Log(w.error);
                // Only the landscape branch sets readInTime to 5 on a failed upload.
                CStaticValue.readInTime = 5;
            }
            else
            {
                Debug.Log("upload is finish");
                //这里直接处理一下
                CStaticValue.QRPicPath = MessageDeal(w.data);
                YULAN.GetComponent<TanKuang>().LoadQR();
            }
        }
        else
        {
            Debug.Log(2);
            //将图片信息编码为字节信息
            byte[] bytes = tex.EncodeToJPG(50);
            Destroy(tex);
            //创建一个表单页面.用来将输入框的信息提交给服务器
            WWWForm form = new WWWForm();
            //创建一个新的表单项，将图片以二进制的形式放入表单
            form.AddBinaryData("file", bytes, "screenShot.png", "image/png");
            //添加自定义字段
            form.AddField("state", CStaticValue.State);
            //上面设置完毕后,便可以发送请求了
            //将这个表单post到指定的链接上
            Debug.Log(4);
            WWW w = new WWW(CStaticValue.URL, form);
            //等待连接完毕
            yield return w;
            Debug.Log(5);
            if (w.error != null)
            {
                //请求出错,打印错误信息
                Debug.Log(w.error);
            }
            else
            {
                Debug.Log("upload is finish");
                CStaticValue.QRPicPath = MessageDeal(w.data);
                YULAN.GetComponent<TanKuang>().LoadQR();
            }
        }
    }
    /// <summary>
    /// 消息处理
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private string MessageDeal(string message)
    {
        // With share type 0, the reply's second comma-separated piece loses its last two and first
        // seven characters: a piece "url":"abc"} becomes abc. That piece needs at least nine
        // characters. Otherwise the text between the first and second colon of the first piece is
        // taken, so "code:xyz,..." gives xyz.
        if (ToolReadInConfig.ReadInShareType() == 0)
        {
            Debug.Log(message);
            string s = string.Empty;
            string[] ss = message.Split(',');
            s = ss[1];
            s = s.Substring(0, s.Length - 2);
            s = s.Substring(6);
            s = s.Substring(1);
            Debug.Log(s);
            return s;
        }
        else
        {
            Debug.Log(message);
            string s = string.Empty;
            string[] ss = message.Split(',');
            string[] sx = ss[0].Split(':');
            s = sx[1];
            Debug.Log(s);
            return s;
        }
    }
}
