/*
 * Reports this bullet's trigger entry and exit with objects whose parent-name id is below 20000 to
 * EnitityMgr. Every tenth of a second it also turns the collider off while the bullet is more than
 * 50 units left or right of the player.
 */
using UnityEngine;
using GameEnitity;

public class ColliderCheckFriend : MonoBehaviour {

	float deltaTime = 0;

	void OnTriggerEnter (Collider collider) {
		//戳自己
		int result;
		if (int.TryParse (collider.transform.parent.name, out result)) {
			//戳人
			if (result < 20000) {
				// The enter message carries only the bullet id; the exit message below also sets
				// m_DestId.
				EnitityMessageBulletColliderPlayer message = new EnitityMessageBulletColliderPlayer ();
				message.m_BulletId = int.Parse (gameObject.transform.parent.name);
				AppUtility.Singleton<EnitityMgr>.GetInstance ().OnMessage (message);
			}
		}
	}

	void OnTriggerExit(Collider collider) {
		int result;
		if (int.TryParse (collider.transform.parent.name, out result)) {
			if (result < 20000) {
				EnitityMessageBulletExitCollider message = new EnitityMessageBulletExitCollider ();
				message.m_DestId = result;
				message.m_BulletId = int.Parse (gameObject.transform.parent.name);
				AppUtility.Singleton<EnitityMgr>.GetInstance ().OnMessage (message);
			}
		}
	}

	void Update() {
		deltaTime += Time.deltaTime;
		if (deltaTime > 0.1f) {
			deltaTime = 0;
			Player player = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetPlayer ();
			float offerX = transform.position.x - player.GetData ().m_GameObjectTran.position.x;

			//比屏幕宽的话则没有碰撞盒
			if (Mathf.Abs (offerX) > 50) {
				collider.enabled = false;
			} else {
				collider.enabled = true;
			}
		}
	}
}
