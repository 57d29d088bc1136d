/*
 * Registers as SearchView and, on start, binds its canvas to the Head camera of PvrCameraView; no
 * search logic runs in this class.
 */
using BestHTTP;
using LitJson;
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;

public class SearchView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.SearchView;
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


    protected override void OnStart()
    {
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
    }
}
