/*
 * On a trigger hit, reads the other object's parent name as an id. For ids strictly between 30000
 * and 50000, it sends EnitityMgr a collision message carrying that id and this bullet's
 * parent-name id.
 */
using UnityEngine;
using GameEnitity;

public class ColliderCheckEnemy : MonoBehaviour {
	void OnTriggerEnter (Collider collider) {
		//戳自己
		int result;
		if (int.TryParse (collider.transform.parent.name, out result)) {
			//敌人
			if (result > 30000 && result < 50000) {
				EnitityMessageBulletCollider message = new EnitityMessageBulletCollider ();
				message.m_DestId = result;
				message.m_BulletId = int.Parse (gameObject.transform.parent.name);
				AppUtility.Singleton<EnitityMgr>.GetInstance ().OnMessage (message);
			}
		}
	}
}
