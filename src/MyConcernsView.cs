/*
 * Drives a page whose list and pager come from URLTools. On start it binds its canvas to the Head
 * camera of PvrCameraView and, on a later frame, has URLTools fill the list and its pager. On
 * close it strips the paging button listeners and empties the shared AreaItems list, so the next
 * open starts with no old entries.
 */
using BestHTTP;
using SimpleFrame;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MyConcernsView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.MyConcernsView;
    }

    protected override void OnAwake()
    {
    }

    protected override void OnClose()
    {
        ViewManager.Instance.GetView(ViewName.MyConcernsView).transform.Find("right").GetComponentInChildren<Button>().onClick.RemoveAllListeners();

        ViewManager.Instance.GetView(ViewName.MyConcernsView).transform.Find("left").GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        MonoSingleton<URLTools>.Instance.AreaItems.Clear();
    }

    protected override void OnOpen()
    {
    }

    protected override void OnStart()
    {
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();

        StartCoroutine(ViewPassAttribute());
    }

    public IEnumerator ViewPassAttribute()
    {
        // A zero-second wait still suspends until a later frame, so both URLTools calls run after
        // OnStart has returned.
        yield return new WaitForSeconds(0f);
        MonoSingleton<URLTools>.Instance.MyFollowedPageDataListtransform();
        MonoSingleton<URLTools>.Instance.MyFollowedPageDataListtransformPager();
    }

}
