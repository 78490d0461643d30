using UnityEngine;
using AppUtility;

/// <summary>
/// Closes the parent pooled object after cutTime seconds. A value of 0 or less never closes it.
/// </summary>
public class PlayerCrazyEffect : MonoBehaviour {

	public float cutTime =0.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(cutTime > 0){
			cutTime -= Time.deltaTime;
			if(cutTime <=0){
				Pool.GetInstance().ClosePoolObject(this.transform.parent);
                }
	    }
    }
}
