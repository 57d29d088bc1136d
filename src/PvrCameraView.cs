/*
 * Holds the Head camera that every other view assigns as its canvas worldCamera; its own hooks are
 * all empty.
 */
using Pvr_UnitySDKAPI;
using SimpleFrame;
using UnityEngine;

public class PvrCameraView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.PvrCameraView;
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
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
