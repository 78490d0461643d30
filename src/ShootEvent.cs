/*
 * Event handlers on an enemy's animated child object, where the parent's name is parsed as the
 * enemy id. Shoot and skill events are forwarded as messages to that enemy unless the shared
 * effect data blocks enemy shooting. The other handlers move the animation's offset onto the
 * parent between states and return the parent to the pool.
 */
using UnityEngine;
using AppUtility;
using GameEnitity;

public class ShootEvent : MonoBehaviour {

	
	
	void Shoot(int id)
	{
		if (!Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot)
		{
			return;
		}
		EnitityMessageEnemyShoot message = new EnitityMessageEnemyShoot();
		message.shootId = id;
		// int.Parse throws if the parent's name is not an integer, and an id with no enemy just
		// drops the message.
		int enemyId = int.Parse(transform.parent.name);
		EnemyNormal enemy = Singleton<EnitityMgr>.GetInstance().GetEnemy(enemyId);
		if (enemy != null)
		{
			enemy.Message(message);
		}
	}
	
	void Skill (string parameter)
	{
		if (!Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot)
		{
			return;
		}
		EnitityMessageEnemySkill message = new EnitityMessageEnemySkill();
		message.parameter = parameter;
		int enemyId = int.Parse(transform.parent.name);
		EnemyNormal enemy = Singleton<EnitityMgr>.GetInstance().GetEnemy(enemyId);
		if (enemy != null)
		{
			enemy.Message(message);
		}
	}
	
	void GoInEnd()
	{
		Invoke("In", 0.1f);
	}
	
	void StateEnd()
	{
		Animator anim =  transform.GetComponent<Animator>();
		anim.enabled = false;
		// Copying the child's world position to the parent and zeroing the local offset keeps the
		// enemy where the clip left it before the next state plays.
		transform.parent.position = transform.position;
		transform.localPosition = Vector3.zero;
		anim.Play("state2");
		anim.enabled = true;
	}
	
	void In()
	{
		int enemyId = int.Parse(transform.parent.name);
		EnemyNormal enemy = Singleton<EnitityMgr>.GetInstance().GetEnemy(enemyId);
		if(enemy != null && enemy.GetData().m_Type == EnitityType.ENITITY_BOSS)
		{
			EnemyBoss boss = enemy as EnemyBoss;
			EnitityMessageEnemyGoInEnd gomessage = new EnitityMessageEnemyGoInEnd();
			boss.mBossStatMachine.mState.OnMessage(gomessage,boss);
		}
		Animator anim =  transform.GetComponent<Animator>();
		anim.enabled = false;
		transform.parent.position = transform.position;
		transform.localPosition = Vector3.zero;
		anim.Play("state1");
		anim.enabled = true;
	}
	
	void Destroy()
	{
		Singleton<Pool>.GetInstance().ClosePoolObject(transform.parent);
	}
}
