using System;
using System.Collections.Generic;

/// <summary>
/// Actions the world puts off to later frames: each frame at most a given number of them run, in
/// the order they were queued.
/// </summary>
public class ClientDelayActionProcessor
{
    private readonly Queue<Action> actions = new Queue<Action>();

    public void HandleActions(int maxCount)
    {
        for (int i = 0; i < maxCount && actions.Count > 0; i++)
        {
            actions.Dequeue()();
        }
    }
}
