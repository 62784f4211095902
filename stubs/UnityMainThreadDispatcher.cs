// Stand-in for the UnityMainThreadDispatcher helper: work queued from any thread runs on the main thread at the start of the next Engine.Frame.
using System.Collections;
using System.Collections.Generic;

public class UnityMainThreadDispatcher
{
    private static readonly UnityMainThreadDispatcher instance = new UnityMainThreadDispatcher();
    private static readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        return instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
        }
    }

    /// <summary>Runs each queued enumerator to its end; work queued meanwhile waits for the next frame.</summary>
    public static void Drain()
    {
        IEnumerator[] due;
        lock (queue)
        {
            due = queue.ToArray();
            queue.Clear();
        }
        foreach (var action in due)
        {
            while (action.MoveNext())
            {
            }
        }
    }
}
