using UnityEngine;

/// <summary>
/// Scrolls the main texture by m_rect units per second.
/// </summary>
public class StrickBulletEffect : MonoBehaviour {

    public Vector2 m_rect;
    private Vector2 m_offset;
	// Use this for initialization
	void Start () {
        // The offset accumulates without bound. It wraps only if the texture repeats.
        m_offset = new Vector2();
	}
	
	// Update is called once per frame
	void Update () {
        m_offset += m_rect * Time.deltaTime;
        this.renderer.material.SetTextureOffset ("_MainTex",m_offset);
	}
}
