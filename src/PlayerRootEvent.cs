/*
 * Handles the player's collisions with enemies. When a trigger is entered, the name of the
 * collider's parent must parse as an integer strictly between 30000 and 50000, which is then
 * looked up as an enemy id. While the player is protected the hit is ignored. Otherwise the player
 * is sent the enemy's blood and type, and the enemy is sent the player's blood, with negative
 * values raised to zero.
 */
using UnityEngine;
using GameEnitity;
using GameEvent;
using AppUtility;
using Model;

public class PlayerRootEvent : MonoBehaviour
{



    //player triggle
    void OnTriggerEnter(Collider collider)
    {
        int id;
        // A parent named "30001" passes; "50000" and non-numeric names do not.
        if (collider.transform.parent != null && int.TryParse(collider.transform.parent.name, out id) && id > 30000 && id < 50000)
        {
            GameEnitity.Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
            GameEnitity.EnemyNormal enemy = Singleton<EnitityMgr>.GetInstance().GetEnemy(id);
            EnitityMessageEnemeyColliderPlayer msgToPlayer = new EnitityMessageEnemeyColliderPlayer();
            EnitityMessageEnemeyColliderPlayer msgToEnemy = new EnitityMessageEnemeyColliderPlayer();
            // Any protection time left makes the collision have no effect on either side.
            if (player.mPlayerData.m_beProtectTime > 0)
                return;
            if (enemy != null)
            {
                msgToPlayer.blood = enemy.mBlood;
                msgToPlayer.type = enemy.mEnemyType;
                msgToEnemy.type = enemy.mEnemyType;
                msgToEnemy.blood = player.mBlood;
                if (player.mBlood < 0.0f)
                {
                    msgToEnemy.blood = 0.0f;
                }
                player.Message(msgToPlayer);
                enemy.Message(msgToEnemy);
            }
        }
    }
}
