using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on a worker thread and hands results back to the main thread, where Update runs them.
/// </summary>
public class Loom : MonoSingleton<Loom>
{
    private static readonly List<Action> mainThreadActions = new List<Action>();

    public static void RunAsync(Action action)
    {
        // Made here, on the main thread, so Update is running before anything is queued.
        Loom loom = Instance;
        ThreadPool.QueueUserWorkItem(state =>
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.LogError("Loom::RunAsync - " + ex.Message);
            }
        });
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (mainThreadActions)
        {
            mainThreadActions.Add(action);
        }
    }

    void Update()
    {
        List<Action> actions;
        lock (mainThreadActions)
        {
            actions = new List<Action>(mainThreadActions);
            mainThreadActions.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
