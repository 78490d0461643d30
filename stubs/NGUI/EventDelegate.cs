// Stand-in for NGUI: EventDelegate, a callback in a list (the tweens' onFinished); leaves out targets set by
// name, parameters and one-shot entries.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// Adds the callback unless the list already holds it (LotteryUI adds its step on every step),
    /// and returns its entry.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d.mCallback == callback)
            {
                return d;
            }
        }
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    /// Calls every callback in the list, on a copy so a callback may change the list.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.mCallback != null)
            {
                d.mCallback();
            }
        }
    }
}
