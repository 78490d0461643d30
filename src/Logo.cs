using UnityEngine;

public class Logo : MonoBehaviour {

	private UITexture logoTexture;
	// Use this for initialization
	void Start () {
		logoTexture = GetComponent<UITexture> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha drops by 0.05 each frame, so the logo is gone after about 20 frames. The speed
		// depends on the frame rate.
		logoTexture.color-=Color.black*0.05f;

		if (logoTexture.color.a <= 0) {
			Destroy(gameObject);
		}
	}
}
