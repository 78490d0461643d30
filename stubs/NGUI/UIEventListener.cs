// Stand-in for NGUI: UIEventListener as this project modified it: a click calls onClick, locks the
// listener and, 0.25 s of game time later, calls onPlay once (after the button's click animation);
// isLock holds further clicks until a handler clears it. The host sends clicks, presses and drags by
// calling OnClick(), OnPress(bool) and OnDrag(Vector2). Leaves out the other NGUI events (hover, select,
// scroll, drop, key, tooltip) and the UICamera that would send them.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    /// GameUICommon.ANIM_BUTTON_EVENT_TIME (Game assembly, not visible here): the click animation's length.
    const float PLAY_DELAY = 0.25f;

    public VoidDelegate onClick;
    public VoidDelegate onPlay;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    /// Set by a click when onPlay has handlers; while set, clicks are ignored. The game's handlers clear it.
    public bool isLock;

    bool mPlayPending;
    float mPlayTime;

    /// The listener of the object, added if it has none.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// A click. The lock and the pending onPlay are set before onClick runs, so an onClick handler
    /// that calls OnPlay() at once (UIBass, while time is paused) replaces the pending one.
    public void OnClick()
    {
        if (isLock)
        {
            return;
        }
        if (onPlay != null)
        {
            isLock = true;
            mPlayPending = true;
            mPlayTime = 0f;
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    /// Fires onPlay now and cancels the pending one.
    public void OnPlay()
    {
        mPlayPending = false;
        if (onPlay != null)
        {
            onPlay(gameObject);
        }
    }

    public void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    void Update()
    {
        if (!mPlayPending)
        {
            return;
        }
        mPlayTime += Time.deltaTime;
        // A small margin so that steps adding up to the delay in float (e.g. 5 x 0.05) count as reaching it.
        if (mPlayTime >= PLAY_DELAY - 0.0001f)
        {
            OnPlay();
        }
    }
}
