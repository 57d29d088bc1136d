/*
 * Home-page organisation strip. OnStart makes its canvas render with the Head camera of the
 * PvrCameraView rig. URLTools fills its slots.
 */
using SimpleFrame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The organisation strip of the home page; URLTools fills its items.
/// </summary>
public class AreaView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.AreaView;
    }

    protected override void OnAwake()
    {
    }

    protected override void OnClose()
    {
        // Closing removes the page-button listeners and empties URLTools.AreaItems. A later Pager
        // call then finds no slots listed and collects them from whichever view it fills.
        ViewManager.Instance.GetView(ViewName.AreaView).transform.Find("right").GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        ViewManager.Instance.GetView(ViewName.AreaView).transform.Find("left").GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        MonoSingleton<URLTools>.Instance.AreaItems.Clear();
    }

    protected override void OnOpen()
    {
    }

    protected override void OnStart()
    {
        transform.GetComponent<Canvas>().worldCamera = ViewManager.Instance.GetView(ViewName.PvrCameraView).transform.Find("Head").GetComponent<Camera>();
    }
}
