/*
 * Sends EnitityMgr a message when this bullet's trigger starts and stops touching an object whose
 * parent-name id lies strictly between 30000 and 50000. Both messages carry the bullet id parsed
 * from this object's parent name.
 */
using UnityEngine;
using GameEnitity;

public class ColliderStrikeCheckEnemy : MonoBehaviour {
	void OnTriggerEnter (Collider collider) {
		//戳自己
		int result;
		if (int.TryParse (collider.transform.parent.name, out result)) {
			//戳人
			if (result > 30000 && result < 50000) {
				EnitityMessageBulletCollider message = new EnitityMessageBulletCollider ();
				message.m_DestId = result;
				message.m_BulletId = int.Parse (gameObject.transform.parent.name);
				AppUtility.Singleton<EnitityMgr>.GetInstance ().OnMessage (message);
			}
		}
	}

	void OnTriggerExit(Collider collider) {
		//戳自己
		int result;
		if (int.TryParse (collider.transform.parent.name, out result)) {
			//戳人
			if (result > 30000 && result < 50000) {
				EnitityMessageBulletExitCollider message = new EnitityMessageBulletExitCollider ();
				message.m_DestId = result;
				// int.Parse throws if this object's parent name is not numeric, unlike the
				// TryParse used for the other collider.
				message.m_BulletId = int.Parse (gameObject.transform.parent.name);
				AppUtility.Singleton<EnitityMgr>.GetInstance ().OnMessage (message);
			}
		}
	}
}
