/*
 * Scrolls three background layers sideways every frame by shifting each UITexture's uvRect.x. Each
 * layer moves at its own speed multiplied by the shared sceneSpeedScale, which gives the layers
 * different apparent depths. Start must find the children Far, Mindle and Near before Update runs.
 */
using Model;
using UnityEngine;

public class CopyMoveScene : MonoBehaviour
{
    public float m_SpeekFar;
    public float m_SpeekMindle;
    public float m_SpeekNear;

    private UITexture m_TexFar;
    private UITexture m_TexMindle;
    private UITexture m_TexNear;
    // Use this for initialization
    void Start()
    {
        m_TexFar = gameObject.transform.FindChild("Far").GetComponent<UITexture>();
        m_TexMindle = gameObject.transform.FindChild("Mindle").GetComponent<UITexture>();
        m_TexNear = gameObject.transform.FindChild("Near").GetComponent<UITexture>();
    }

    // Update is called once per frame
    void Update()
    {
        Rect rect = m_TexFar.uvRect;
        rect.x += Time.deltaTime * m_SpeekFar * GameDataCenter.GetInstance().sceneSpeedScale;
        // Wraps the offset so it does not grow without bound. For example, 1.02 becomes 0.02.
        if (rect.x > 1)
        {
            rect.x--;
        }
        m_TexFar.uvRect = rect;

        rect = m_TexMindle.uvRect;
        rect.x += Time.deltaTime * m_SpeekMindle * GameDataCenter.GetInstance().sceneSpeedScale;
        if (rect.x > 1)
        {
            rect.x--;
        }
        m_TexMindle.uvRect = rect;

        rect = m_TexNear.uvRect;
        rect.x += Time.deltaTime * m_SpeekNear * GameDataCenter.GetInstance().sceneSpeedScale;
        if (rect.x > 1)
        {
            rect.x--;
        }
        m_TexNear.uvRect = rect;
    }
}
