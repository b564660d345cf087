/*
 * Binds a settings panel to the stored user settings. Start copies values from
 * UserSettingManager.Instance.USM into sliders, text fields, toggles and a color swatch, and wires
 * the sliders to live labels. Save validates the window size fields, writes the controls back into
 * the same model and serializes it through XMLUtil. It then reports the result in a message box
 * that its button closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scipts.Model;

public class SilderSet : MonoBehaviour {

	public Text ShowFontSize;
	public Slider FontSizeSlider;

	public Text ShowFontSpeed;
	public Slider FontSpeedSlider;

	public InputField FontContent;

	public Button SaveBtn;
	public Image ShowIMG;

	public InputField WinWidthIF;
	public InputField WinHeightIF;

	public Toggle WithoutBorder;
	public Toggle TopMost;

	private UserSettingModel USM;

	public GameObject MessageBox;
	public Button MessageBoxBtn;
	public Text MessageBoxContent;

	public InputField backIF;

	// Use this for initialization
	void Start () {
	
		MessageBox.SetActive(false);

		//取得配置数据
		USM = UserSettingManager.Instance.USM;

		//设置数值
		ShowFontSize.text = USM.FontSet.FontScale.ToString();
		// The sliders get the stored values too, before their listeners are added; Save stores the
		// slider values.
		ShowFontSpeed.text = USM.FontSet.FontFlowSpeed.ToString();
		FontSizeSlider.value = USM.FontSet.FontScale;
		FontSpeedSlider.value = USM.FontSet.FontFlowSpeed;

		//文本滑动条设置
		FontSizeSlider.onValueChanged.AddListener(p => 
              
      		{
				ShowFontSize.text = p.ToString();
	    	}
		);

		//文本速度滑动条设置
		FontSpeedSlider.onValueChanged.AddListener(p => 
            
			{
				ShowFontSpeed.text = p.ToString();
			}
		);

		//警告框设置
		MessageBoxBtn.onClick.AddListener(() => 
            
      		{
				MessageBox.SetActive(false);
	    	}
		);

		FontContent.text = USM.FontSet.FontContent;
		// The swatch color carries the font color from Start to Save; alpha is 1.
		ShowIMG.color = new Color(USM.FontSet.FontColor.R,USM.FontSet.FontColor.G,USM.FontSet.FontColor.B);

		SaveBtn.onClick.AddListener(Save);

		//主题样式选项设置
		WithoutBorder.isOn = USM.WindowsTpye.NoBorder;
		TopMost.isOn = USM.WindowsTpye.TopMost;

		WinWidthIF.text = USM.WindowsSize.Width.ToString();
		WinHeightIF.text = USM.WindowsSize.Height.ToString();
		backIF.text = USM.ImageSpeed.ToString();
	}

	// Update is called once per frame
	void Update () {
	
	}

	//保存
	private void Save()
	{
		// An empty width or height shows a warning and saves nothing.
		if(string.IsNullOrEmpty(WinWidthIF.text))
		{
			MessageBoxContent.text = "窗口宽度设置不能为空";
			MessageBox.SetActive(true);
		}
		else if(string.IsNullOrEmpty(WinHeightIF.text))
		{
			MessageBoxContent.text = "窗口高度设置不能为空";
			MessageBox.SetActive(true);
		}
		else
		{
			// The casts truncate, so a slider value of 12.7 is stored as 12.
			USM.FontSet.FontScale = (int)FontSizeSlider.value;
			USM.FontSet.FontFlowSpeed = (int)FontSpeedSlider.value;
			USM.FontSet.FontContent = FontContent.text;
			USM.FontSet.FontColor = new FontColor(){ R = ShowIMG.color.r, G = ShowIMG.color.g, B = ShowIMG.color.b};

			// The same width and height go to both WindowsResolution and WindowsSize.
			// Convert.ToInt32 throws on text that is not an integer, and by then the font settings
			// above are already assigned.
			USM.WindowsResolution = new WindowsResolution(){ X = System.Convert.ToInt32(WinWidthIF.text), Y = System.Convert.ToInt32(WinHeightIF.text)};
			USM.WindowsSize = new WindowsSize(){ Width = System.Convert.ToInt32(WinWidthIF.text),Height = System.Convert.ToInt32(WinHeightIF.text)};

			USM.WindowsTpye.NoBorder = WithoutBorder.isOn;
			USM.WindowsTpye.TopMost = TopMost.isOn;

			// An empty image speed field falls back to 0.5.
			if(string.IsNullOrEmpty(backIF.text))
			{
				USM.ImageSpeed = 0.5f;
			}
			else
			{
				USM.ImageSpeed = System.Convert.ToSingle(backIF.text);
			}
			
			//写入配置文件
			bool saved = XMLUtil.SerialUserSettingModel(USM);

			//弹框提示设置成功，写入失败时提示设置失败
			MessageBoxContent.text = saved ? "设置成功" : "设置失败";
			MessageBox.SetActive(true);
		}
	}
}
