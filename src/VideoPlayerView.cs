/*
 * Registers as VideoPlayerView; every lifecycle hook is empty, and it does not even assign a
 * canvas camera.
 */
using DG.Tweening;
using SimpleFrame;
using UnityEngine;

public class VideoPlayerView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.VideoPlayerView;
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

}
