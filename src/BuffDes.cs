/*
 * Shows a buff description sprite briefly. init sets the sprite, sizes it, sets its alpha to 0 and
 * starts the timer, and Update hides the object after about two seconds.
 */
using GameSkill;

using UnityEngine;
public class BuffDes : MonoBehaviour
{
    private float spriteShowTime;
    public string spriteName;
    private bool canUpdate;
    public void init()
    {
        transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;
        transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
        transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0;
        spriteShowTime = 0;
        canUpdate = true;
    }
    
	// Update is called once per frame
	void Update () {
        if (canUpdate)
        {
            spriteShowTime += Time.deltaTime;
            // The timer uses Time.deltaTime, so it stops counting while Time.timeScale is 0.
            if (spriteShowTime > 2f)
            {
                spriteShowTime = 0;
                transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0;
                gameObject.SetActive(false);
                canUpdate = false;
            }
        }
	}
}
