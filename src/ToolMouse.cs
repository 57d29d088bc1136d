/*
 * Controls a video menu's popup panels and its projection-mode buttons. The settings, volume, gift
 * and field-of-view panels each open on an odd press count and close on an even one. Opening the
 * volume, field-of-view or gift panel closes the others and zeroes their counters, so the next
 * press on any of them opens it. The four Open methods highlight one mode button and show the
 * matching video object. Start fills the title from VideoDataStorage and requests the logo through
 * URLTools.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolMouse : MonoBehaviour {
    public Button but360;
    public Button but180;
    public Button but1803D;
    public Button butPM;

    public GameObject video360;
    public GameObject video180;
    public GameObject Video1803D;
    public GameObject videoPM;
 
    public GameObject SetUp;              //设置按钮
    public GameObject Volume;             //音量
    public GameObject Gift;               //礼物
    public GameObject OpenPlyerVider;      //打开暂停
    public GameObject OpenStopVider;       //打开播放
    public GameObject FovView;            //兴趣视野
    public Text Title;
    public GameObject imageLogo;
    /// <summary>
    /// Settings press count. OnVolume, OnFOV and OnGift also reset it to 0.
    /// </summary>
    int setInit;
    /// <summary>
    /// These two only drive printed parity. They are zeroed when settings close or another panel
    /// opens.
    /// </summary>
    private int ViewingModeInt=0;
    private int ResolvingPowerInt=0;
    private int VolumeInt=0;
    private int GiftInt=0;
    private int FovInt = 0;
    void Start ()
    {
        Title.text = MonoSingleton<VideoDataStorage>.Instance.Title;
        if (imageLogo != null)
        {
            // The logo is loaded only when a target object is assigned.
            MonoSingleton<URLTools>.Instance.GetAreaImages(MonoSingleton<VideoDataStorage>.Instance.LogoUrl, imageLogo.transform);
        }
    }
	
	// Update is called once per frame
	void Update () { 
        
    }
    //打开设置
    public void OnSetUp()
    {
        // For example, with settings open (1), a volume press sets setInit to 0, so the next
        // settings press gives 1 and opens the panel again.
        setInit++;
        if (setInit % 2 == 0)
        {
            print("被2整除"+setInit);
            SetUp.SetActive(false);
            FovView.SetActive(false);
            ViewingModeInt = 0;
            ResolvingPowerInt = 0;
            
        }
        else
        {
            SetUp.SetActive(true);
            Volume.SetActive(false);
            Gift.SetActive(false);
            FovView.SetActive(false);

            VolumeInt = 0;
            GiftInt = 0;
            FovInt = 0;
            print("没有被2整除" + setInit);
        }
    }
    //观看模式
    public void OnViewingMode()
    {
        // Only the parity is printed; no objects change.
        ViewingModeInt++;
        if (ViewingModeInt % 2 == 0)
        {
            print("被2整除" + ViewingModeInt);

        }
        else
        {
            print("没有被2整除" + ViewingModeInt);
        }
    }
    //分辨率
    public void OnResolvingPower()
    {
        ResolvingPowerInt++;
        if (ResolvingPowerInt % 2 == 0)
        {
            print("被2整除"+ ResolvingPowerInt);

        }
        else
        {
            print("没有被2整除" + ResolvingPowerInt);
        }
 
    }
    //打开声音
    public void OnVolume()
    {
        // Odd opens volume and zeroes every other counter; even only closes volume.
        VolumeInt++;
        if (VolumeInt % 2 == 0)
        {
            Volume.SetActive(false);
            print("被2整除" + VolumeInt);

        }
        else
        {
            Volume.SetActive(true);
            SetUp.SetActive(false);
            Gift.SetActive(false);
            FovView.SetActive(false);
            FovInt = 0;
            ViewingModeInt = 0;
            ResolvingPowerInt = 0;
            setInit = 0;
            GiftInt = 0;
            print("没有被2整除" + VolumeInt);
        }
    }

    //兴趣视野
    public void OnFOV()
    {
        // Odd opens the field-of-view panel and closes the other three panels.
        FovInt++;
        if (FovInt % 2 == 0)
        {
            FovView.SetActive(false);
            print("被2整除" + FovView);

        }
        else
        {
            FovView.SetActive(true);
            Volume.SetActive(false);
            SetUp.SetActive(false);
            Gift.SetActive(false);
            VolumeInt = 0;
            ViewingModeInt = 0;
            ResolvingPowerInt = 0;
            setInit = 0;
            GiftInt = 0;
            print("没有被2整除" + FovView);
        }
    }

    //打开礼物
    public void OnGift()
    {
        // Even only closes the gift panel.
        GiftInt++;
        if (GiftInt % 2 == 0)
        {
            Gift.SetActive(false);
            print("被2整除" + GiftInt);

        }
        else
        {
            // Opening gifts closes the others and zeroes their counters.
            Gift.SetActive(true);
            Volume.SetActive(false);
            SetUp.SetActive(false);
            FovView.SetActive(false);
            FovInt = 0;
            ViewingModeInt = 0;
            ResolvingPowerInt = 0;
            VolumeInt = 0;
            setInit = 0;
            print("没有被2整除" + VolumeInt);
        }
    }

    //打开播放并打开暂停
    public void OnPlayerVideo()
    {
        // The two controls swap, so one of the pair is visible after each call.
        OpenStopVider.SetActive(true);
        OpenPlyerVider.SetActive(false);
    }
    //关闭播放
    public void OnStopVideo()
    {
        OpenPlyerVider.SetActive(true);
        OpenStopVider.SetActive(false);
    }

    /// <summary>
    /// Needs a CircleImage on user. The image is set to white and Simple type before the
    /// asynchronous download fills it.
    /// </summary>
    public void GetAreaImage(string url, Transform user)
    {
        Image niceImage = user.GetComponent<CircleImage>();
        niceImage.color = new Color(1, 1, 1);
        niceImage.type = Image.Type.Filled;
        niceImage.type = Image.Type.Simple;
        AsyncImageDownload.Instance.SetAsyncImage(url, niceImage);
    }
    public void Open360()
    {
        // The selected button gets the highlight color (75, 199, 255)/255 and the rest go white.
        // Only the matching video object stays active.
        but360.GetComponent<Image>().color= new Color(75 / 255f, 199 / 255f, 1, 1);
        but180.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        but1803D.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        butPM.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        video360.SetActive(true);
        video180.SetActive(false);
        videoPM.SetActive(false);
        Video1803D.SetActive(false);
    }
    public void Open180()
    {
        but180.GetComponent<Image>().color = new Color(75 / 255f, 199 / 255f, 1, 1);
        but360.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        but1803D.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        butPM.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        video180.SetActive(true);
        video360.SetActive(false);
        videoPM.SetActive(false);
        Video1803D.SetActive(false);
    }
    public void Open1803D()
    {
        but1803D.GetComponent<Image>().color = new Color(75 / 255f, 199 / 255f, 1, 1);
        but180.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        but360.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        butPM.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        Video1803D.SetActive(true);
        video180.SetActive(false);
        video360.SetActive(false);
        videoPM.SetActive(false);
    }
    public void OpenPM()
    {
        butPM.GetComponent<Image>().color = new Color(75 / 255f, 199 / 255f, 1, 1);
        but180.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        but1803D.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        but360.GetComponent<Image>().color = new Color(1, 1, 1, 1);


        videoPM.SetActive(true);
        video180.SetActive(false);
        video360.SetActive(false);
        Video1803D.SetActive(false);
    }
}
