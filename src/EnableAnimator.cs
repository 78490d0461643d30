/*
 * Disables this object's Animator, then enables the BoxCollider2D on its children Item1 through
 * Item5.
 */
using UnityEngine;

public class EnableAnimator : MonoBehaviour {


	public EnableAnimator() {}

	public void SetBoxCollider() {

		this.transform.GetComponent<Animator> ().enabled = false;

		// If a named child or its collider is absent, this throws and later items stay disabled.
		this.transform.FindChild ("Item1").GetComponent<BoxCollider2D> ().enabled = true;
		this.transform.FindChild ("Item2").GetComponent<BoxCollider2D> ().enabled = true;
		this.transform.FindChild ("Item3").GetComponent<BoxCollider2D> ().enabled = true;
		this.transform.FindChild ("Item4").GetComponent<BoxCollider2D> ().enabled = true;
		this.transform.FindChild ("Item5").GetComponent<BoxCollider2D> ().enabled = true;
	}

}
