/*
 * Shows the newest notice. OnStart binds the canvas to the PvrCameraView head camera and starts
 * GetNoticePager. After 0.1 seconds it requests a one-entry notice list, and the response callback
 * fills imageGG and textGG.
 */
using BestHTTP;
using LitJson;
using SimpleFrame;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NoticeView : BaseView
{
    public RawImage imageGG;

    public Text textGG;

    public override ViewName GetViewName()
    {
        return ViewName.NoticeView;
    }

    protected override void OnAwake()
    {
    }

    protected override void OnClose()
    {
    }

    protected override void OnOpen()
    {
    }

    public IEnumerator GetNoticePager()
    {
        yield return new WaitForSeconds(0.1f);


        // Requests page 1 with page size 1, so at most the first notice comes back.
        GetNotice("https://apis.vrportal.example/v1/operate/getNoticeList?pageNum=1&pageSize=1");
    }
    public void GetNotice(string url)
    {
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, delegate (HTTPRequest oridinalRequest, HTTPResponse response)
        {
            // Only a finished request is handled; any other final state, and any non-200 code or
            // empty data, leaves the image and text unchanged.
            if (oridinalRequest.State == HTTPRequestStates.Finished)
            {
                Debug.Log(response.DataAsText);
                NoticeData notice = JsonMapper.ToObject<NoticeData>(response.DataAsText);
                if (notice.code == 200 && notice.data.Count > 0)
                {
                    NoticePageData pageData = notice.data[0];


                    Debug.Log(pageData.thumb);
                    // A fixed image-processing query is appended to the thumbnail URL, and
                    // URLTools loads the result onto imageGG.
                    MonoSingleton<URLTools>.Instance.GetGGImage(pageData.thumb + "?imageView2/0/w/675/h/765", imageGG.transform);
                    textGG.text = pageData.content;

                }
            }
        });


        // Send returns at once; the delegate above runs later, when the response arrives.
        request.Send();
    }

    protected override void OnStart()
    {
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
        StartCoroutine(GetNoticePager());
    }
}
