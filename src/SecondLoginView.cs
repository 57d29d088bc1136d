/*
 * Registers as SecondLoginView; all of its lifecycle hooks are empty, so it adds no behaviour of
 * its own to BaseView.
 */
using BestHTTP;
using DG.Tweening;
using LitJson;
using SimpleFrame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SecondLoginView : BaseView
{
    public override ViewName GetViewName()
    {
        return ViewName.SecondLoginView;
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
