// Stand-in for NGUI: UIPlaySound, the button click sound; leaves out the clip and audio output (Play() plays nothing).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public void Play()
    {
    }
}
