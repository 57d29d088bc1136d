/*
 * Drives a gift panel for a live stream. It gathers the panel's slot objects, fetches a gift list
 * over HTTP, and fills each slot with a name, a price, a downloaded icon and a click handler. A
 * click checks the login flag and the stored balance, deducts the cost locally, and posts the gift
 * as JSON. Shared state lives in the VideoDataStorage singleton (login flag, balance, token,
 * tenant, user, LiveNo) and is read at click time. GiftListTransform must run before the gift list
 * response arrives, because the callback indexes GiftItems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using LitJson;
using System;

public class GiftList : MonoBehaviour
{

    /// <summary>
    /// Holds the slot objects in the panel's child order; slot i receives gift i.
    /// </summary>
    private List<GameObject> GiftItems = new List<GameObject>();

    /// <summary>
    /// UpGift and DownGift keep this between 0 and 60 in steps of 5.
    /// </summary>
    int CountGift;

  

    void Start()
    {
        MonoSingleton<URLTools>.Instance.GetPersonalPager();
        GiftListTransform();
        LoadGiftdata();
    }

    void Update() 
    {
    
    }

    public void GiftListTransform() 
    {
        GameObject obj = GameObject.Find("VRUI/Tool");
        // Each child of GiftPanel/Panel becomes one slot; if VRUI/Tool or that path is not found,
        // the null result makes this line throw.
        for (int i = 0; i < obj.transform.Find("GiftPanel/Panel").childCount; i++)
        {
            GameObject gameobject = obj.transform.Find("GiftPanel/Panel").GetChild(i).gameObject;
            GiftItems.Add(gameobject);
            Debug.Log(gameobject.name);
        }
    }
    public void LoadGiftdata() 
    {
        HTTPRequest request = new HTTPRequest(new Uri("https://open.videohub.example/tenant/portal/v1/material/giftList"),
            HTTPMethods.Get,
            (oridinalRequest, response) =>
            {
                // Any other state, such as a failed or timed-out request, leaves the slots
                // untouched.
                if (oridinalRequest.State == HTTPRequestStates.Finished)
                {

                    Debug.Log(response.DataAsText);
                    
                    GiftListData giftlist;
                    // The body is expected to hold a code and a data list of gift entries with
                    // cost, id, imgUrl and name.
                    giftlist = JsonMapper.ToObject<GiftListData>(response.DataAsText);
                    if (giftlist.code == 200)
                    {
                        // Fills up to eight slots, no more than there are panel children and
                        // entries in data.
                        for (int i = 0; i < 8 && i < giftlist.data.Count && i < GiftItems.Count; i++)
                        {
                            ButtonInfo info = new ButtonInfo();
                            info.id = i;
                            // This is declared inside the loop, so each click closure captures its
                            // own gift rather than the last one.
                            GiftPageData giftlistData = giftlist.data[i];

                            GiftItems[i].GetComponentInChildren<Button>().onClick.AddListener(
                            () =>
                            {
                                // recNo is the live stream being watched, the one stored in LiveNo.
                                OnButtonGiftClick(giftlistData.cost, giftlistData.id, giftlistData.imgUrl, giftlistData.name,
                                    MonoSingleton<VideoDataStorage>.Instance.LiveNo,
                                    MonoSingleton<VideoDataStorage>.Instance.userHead, MonoSingleton<VideoDataStorage>.Instance.UserName);

                            });
                            GiftItems[i].transform.Find("Text").GetComponent<Text>().text = giftlistData.name;
                            GiftItems[i].transform.Find("MoneyText").GetComponent<Text>().text = giftlistData.cost + "环视币";

                            // The icon is downloaded into the slot's own Image, not into a child.
                            StartCoroutine(GetImage(giftlistData.imgUrl, GiftItems[i].transform));
                        }
                    }
                }
            });
        request.Send();
    }

    public void UpGift()
    {
        CountGift += 5;
        // Example: 58 + 5 = 63 clamps to 60, and 3 - 5 = -2 clamps to 0.
        CountGift = Mathf.Clamp(CountGift, 0, 60);
    }
    public  void DownGift()
    {
        CountGift -= 5;
        CountGift = Mathf.Clamp(CountGift, 0, 60);
    }



    public void OnClickgivethethumbsup()
    {
        // Posts a like for the stored LiveNo, with the tenant and user as path segments and no
        // body; the reply is only logged.
        HTTPRequest request = new HTTPRequest(new Uri(
             "https://open.videohub.example/" + MonoSingleton<VideoDataStorage>.Instance.tenant_Video + "/" + MonoSingleton<VideoDataStorage>.Instance.user_Video + "/v1/chatroom/liked/live?liveNo=" + MonoSingleton<VideoDataStorage>.Instance.LiveNo),
             HTTPMethods.Post,
             (oridinalRequest, response) =>
             {
                 if (oridinalRequest.State == HTTPRequestStates.Finished)
                 {
                     Debug.Log(MonoSingleton<VideoDataStorage>.Instance.tenant_Video);
                     Debug.Log(MonoSingleton<VideoDataStorage>.Instance.user_Video);
                     Debug.Log(response.DataAsText);
                 }
             });
        request.Send();
    }

    public void OnClickGift()
    {

    }

    /// <summary>
    /// While downloading, the Image is Filled and its fill shows progress. Afterwards it returns to
    /// Simple and gets either the downloaded texture as a centre-pivoted sprite or the fallback
    /// sprite from Resources.
    /// </summary>
    public IEnumerator GetImage(string url, Transform user)
    {
        Image ico = user.GetComponent<Image>();
        // A white tint lets the sprite show in its own colours.
        ico.color = new Color(1.0f, 1f, 1f);
        ico.type = Image.Type.Filled;
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            ico.fillAmount = www.progress;
            yield return null;
        }

        ico.type = Image.Type.Simple;

        if(www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite mySprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(.5f, 0.5f));
            ico.sprite = mySprite;
        }
        else
        {
            ico.sprite = Resources.Load("Image/ImageError", typeof(Sprite)) as Sprite;
        }
    }
    void OnButtonGiftClick(int cost, int id, string imgUrl, string name, string recNo, string userHead, string userName) 
    {
        if (MonoSingleton<VideoDataStorage>.Instance.isLoginbool)
        {
            // The balance is reduced before sending, and the callback only logs the reply.
            if (MonoSingleton<VideoDataStorage>.Instance.balance >= cost)
            {//余额大于礼品金额，可以打赏成功
                MonoSingleton<VideoDataStorage>.Instance.balance -= cost;//更新余额，这里是通过次数的积累计算还剩多少环视币，并不是更新个人账户的余额，这个只更新个人页面的余额
                // This is cleared first so that only this gift's seven fields are sent.
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Clear();
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("cost", cost);
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("id", id);
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("imgUrl", imgUrl);
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("name", name);
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("recNo", recNo);
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("userHead", userHead);
                MonoSingleton<VideoDataStorage>.Instance.giftlists.Add("userName", userName);

                HTTPRequest request = new HTTPRequest(new Uri(
                    "https://open.videohub.example/" + MonoSingleton<VideoDataStorage>.Instance.tenant_Video + "/" + MonoSingleton<VideoDataStorage>.Instance.user_Video + "/v1/m/chatroom/giveGift/live"),
                    HTTPMethods.Post,
                    (oridinalRequest, response) =>
                    {
                        if (oridinalRequest.State == HTTPRequestStates.Finished)
                        {
                            Debug.Log(response.DataAsText);
                        }
                    });
                // The stored token authorizes the post, and the body is the giftlists collection
                // serialized to JSON and UTF-8 encoded.
                request.AddHeader("Authorization", "Bearer " + MonoSingleton<VideoDataStorage>.Instance.token);
                request.AddHeader("Content-Type", "application/json");
                request.RawData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson(MonoSingleton<VideoDataStorage>.Instance.giftlists));
                request.Send();
            }
            else
            {//余额不足
                Debug.Log("余额不足");
            }

        }
        else
        {
            Debug.Log("请先登录");
        }
    }
}
