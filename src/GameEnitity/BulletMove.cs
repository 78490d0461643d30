/*
 * Holds the per-bullet behaviours for the bullet's StateMachine. Each state is one shared
 * singleton, so all per-bullet values (timers, target ids, contact lists) live on
 * BulletEnitityData. Movement states add m_velocityDelta into m_velocityVec, add m_vec, face the
 * bullet along the result and move it by speed. Collision messages make them send a be-hit message
 * to the enemy or the player and spawn a pooled hit effect. Most hits end in
 * BulletTriggerEffectState, whose Enter reads the bullet's template type from FileMgr and either
 * destroys the bullet or moves it into a follow-up effect state.
 */
using UnityEngine;
using GameEnitity;
using GameEvent;
using AppUtility;
using Model;
using Spine;
using Spine.Unity;
///////////////////////////////////////////////////////////
//
//                     子弹状态机
//
///////////////////////////////////////////////////////////

namespace GameEnitity
{
/// <summary>
/// The default flying state, used for every bullet type that is neither reflect nor strike.
/// </summary>
public class BulletNormalMoveState : AIStatBase// //子弹正常移动状态
{
    private static BulletNormalMoveState m_state;

    /// <summary>
    /// Created on first use and shared by every bullet, so the class must hold no per-bullet
    /// fields.
    /// </summary>
    public static BulletNormalMoveState Instance//单例
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BulletNormalMoveState();
            }
            return m_state;
        }
    }

    /// <summary>
    /// Resets aiDeltaTime, the per-bullet timer that this state's Execute never reads but the
    /// strike and UI states share.
    /// </summary>
    public override void Enter(BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime = 0;
    }

    /// <summary>
    /// A liveTime of -1 means no limit; otherwise liveTime counts down by t and the bullet is
    /// destroyed once it is no longer positive. For example, 0.05 with t = 0.02 gives 0.03, 0.01
    /// and -0.01, then the bullet is destroyed on the fourth call, which returns before moving.
    /// </summary>
    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;
        //如果子弹存活事件不等于-1,计算子弹存活时间
        if (bullet.mBulletData.liveTime != -1)
        {
            if (bullet.mBulletData.liveTime > 0)
            {
                bullet.mBulletData.liveTime -= t;
            }
            else
            {
                Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
                return;
            }
        }

        // For example, m_velocityVec (1, 0) with m_velocityDelta (0, -1) and t = 0.5 becomes (1,
        // -0.5), and m_vec is added to it unchanged.
        bullet.mBulletData.m_velocityVec += bullet.mBulletData.m_velocityDelta * t;
        Vector3 vec = bullet.mBulletData.m_velocityVec + bullet.mBulletData.m_vec;
        // z is zeroed so heading and movement stay in the XY plane.
        vec.z = 0;
        // Vector3.Angle gives only 0 to 180 degrees, and the z of Cross(right, vec) equals vec.y,
        // so it supplies the sign. For example, vec (0, -2) gives 90, then -90.
        Vector3 cross = Vector3.Cross(Vector3.right, vec);
        float angle = Vector3.Angle(Vector3.right, vec);

        if (cross.z < 0)
        {
            angle = -angle;
        }

        bullet.mBulletData.m_GameObjectTran.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        bullet.mBulletData.m_GameObjectTran.position += bullet.mBulletData.speed * vec * t;
        // The bullet is destroyed once it leaves the box from x -50 to 1125 and y -50 to 720.
        if (bullet.mBulletData.m_GameObjectTran.position.x > 1125
            || bullet.mBulletData.m_GameObjectTran.position.x < -50
            || bullet.mBulletData.m_GameObjectTran.position.y > 720
            || bullet.mBulletData.m_GameObjectTran.position.y < -50)
        {
            Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
        }

    }
    public override void Exit(BaseEnitity baseEnitity)
    {

    }
    /// <summary>
    /// Nothing happens here, because this state does all its work in Execute.
    /// </summary>
    public override void Action(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;


    }

    /// <summary>
    /// A repeated collider message for the enemy already recorded in m_curAttackTargetId returns at
    /// once, so touching the same enemy again does no damage until another target has been hit.
    /// </summary>
    public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {
        Bullet bullet = enitity as Bullet;

        switch ((EnitityMessageAction)message.eventMessageAction)
        {
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER:
                {
                    EnitityMessageBulletCollider emb = message as EnitityMessageBulletCollider;
                    if (bullet.mBulletData.m_curAttackTargetId == emb.m_DestId)
                    {
                        return;
                    }
                    // If the enemy is no longer known, no damage is sent, but the effect and the
                    // state change below still happen.
                    EnemyNormal en = Singleton<EnitityMgr>.GetInstance().GetEnemy(emb.m_DestId);
                    if (en != null)
                    {                      
                        bullet.mBulletData.m_curAttackTargetId = emb.m_DestId;
                        EnitityMessageEnemyBeHit messageBeHit = new EnitityMessageEnemyBeHit();
                        messageBeHit.bullet = bullet;
                        en.Message(messageBeHit);                        
                    }
                    if (bullet != null && bullet.mBulletData!= null)
                    {
                        // The effect is found by chaining three lookups: the bullet template from
                        // m_MoudleId, its effectId, then the resource name. The pooled object is
                        // placed at the bullet, plays the "play" animation once on its first child
                        // if that child has a SkeletonAnimation, and is named "sj" plus the bullet
                        // id.
                        BulletDto boDto = Singleton<FileMgr>.GetInstance().GetBulletData(bullet.mBulletData.m_MoudleId);
                        ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(boDto.effectId);
                        GameObject go = Singleton<Pool>.GetInstance().GetPoolObject(resDto.name);
                        go.transform.position = bullet.mBulletData.m_GameObjectTran.position;
                        
                        SkeletonAnimation skeAni = go.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
                        if (skeAni != null)
                        {
                            skeAni.state.SetAnimation(0, "play", false);
                        }

                        go.name ="sj"+ bullet.mBulletData.m_Id.ToString();

                        // From here BulletTriggerEffectState.Enter decides whether the bullet dies
                        // or moves on to another effect state.
                        bullet.mStateMachine.ChangeState(BulletTriggerEffectState.Instance, bullet);
                    }
                    break;
                }
            // Unlike the enemy case, this path does not check m_curAttackTargetId, and the player
            // receives the same be-hit message type that enemies do.
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER_PLAYER:
                {
                    
                    Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
                    if (player != null)
                    {
                        
                        EnitityMessageEnemyBeHit messageBeHit = new EnitityMessageEnemyBeHit();

                        messageBeHit.bullet = bullet;
                        player.Message(messageBeHit);
                    }

                    BulletDto boDto2 = Singleton<FileMgr>.GetInstance().GetBulletData(bullet.mBulletData.m_MoudleId);
                    ResourceDto resDto2 = Singleton<FileMgr>.GetInstance().GetResourceData(boDto2.effectId);
                    GameObject go2 = Singleton<Pool>.GetInstance().GetPoolObject(resDto2.name);
                    go2.transform.position = bullet.mBulletData.m_GameObjectTran.position;

                    SkeletonAnimation skeAni2 = go2.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
                    if (skeAni2 != null)
                    {
                        skeAni2.state.SetAnimation(0, "play", false);
                    }

                    go2.name = "sj" + bullet.mBulletData.m_Id.ToString();
                    bullet.mStateMachine.ChangeState(BulletTriggerEffectState.Instance, bullet);
                }
                break;

        }
    }
    /// <summary>
    /// Reports a move state to code that queries StateMachine.GetState.
    /// </summary>
    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_MOVE;
    }
}

/// <summary>
/// Bounces off the left, top and bottom edges, and is destroyed past the right edge or after its
/// set number of enemy hits.
/// </summary>
public class BulletReflectMoveState : AIStatBase// //弹墙移动状态
{

    private static BulletReflectMoveState m_state;

    public static BulletReflectMoveState Instance//单例
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BulletReflectMoveState();
            }
            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {
    }

    /// <summary>
    /// Moves the same way as the normal state, except that z is not zeroed and liveTime is not
    /// checked.
    /// </summary>
    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;

        bullet.mBulletData.m_velocityVec += bullet.mBulletData.m_velocityDelta * t;
        Vector3 vec = bullet.mBulletData.m_velocityVec + bullet.mBulletData.m_vec;
        
        Vector3 cross = Vector3.Cross(Vector3.right, vec);
        float angle = Vector3.Angle(Vector3.right, vec);

        if (cross.z < 0)
        {
            angle = -angle;
        }

        bullet.mBulletData.m_GameObjectTran.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        bullet.mBulletData.m_GameObjectTran.position += bullet.mBulletData.speed * vec * t;

        // For example, y = 725 calls ChangeVec, which negates m_vec.y. Only m_vec changes sign,
        // and the m_velocityVec part of the motion keeps its direction.
        if (bullet.mBulletData.m_GameObjectTran.position.x < -50
            || bullet.mBulletData.m_GameObjectTran.position.y > 720
            || bullet.mBulletData.m_GameObjectTran.position.y < -50)
        {
             ChangeVec(bullet);
        }
        else if (bullet.mBulletData.m_GameObjectTran.position.x > 1125)
        {
            Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
        }

    }

    public override void Exit(BaseEnitity baseEnitity)
    {

    }
    public override void Action(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;


    }

    public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {
        Bullet bullet = enitity as Bullet;

        switch ((EnitityMessageAction)message.eventMessageAction)
        {
            // The bullet stays in this state after an enemy hit. Each hit uses up one
            // m_skillAttackCount and reverses m_vec.y while any remain, so with a count of 3 the
            // first two hits bounce the bullet and the third destroys it.
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER:
                {
                    EnitityMessageBulletCollider emb = message as EnitityMessageBulletCollider;
                    EnemyNormal en = Singleton<EnitityMgr>.GetInstance().GetEnemy(emb.m_DestId);
                    if (en != null)
                    {
                        bullet.mBulletData.m_curAttackTargetId = emb.m_DestId;
                        EnitityMessageEnemyBeHit messageBeHit = new EnitityMessageEnemyBeHit();
                        messageBeHit.bullet = bullet;
                        en.Message(messageBeHit);
                    }

                    BulletDto boDto = Singleton<FileMgr>.GetInstance().GetBulletData(bullet.mBulletData.m_MoudleId);
                    ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(boDto.effectId);
                    GameObject go = Singleton<Pool>.GetInstance().GetPoolObject(resDto.name);
                    go.transform.position = bullet.mBulletData.m_GameObjectTran.position;

                    SkeletonAnimation skeAni = go.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
                    if (skeAni != null)
                    {
                        skeAni.state.SetAnimation(0, "play", false);
                    }

                    go.name = "sj" + bullet.mBulletData.m_Id.ToString();


                    bullet.mBulletData.m_skillAttackCount--;
                    if(bullet.mBulletData.m_skillAttackCount>0)
                    {
                        bullet.mBulletData.m_vec.y = -bullet.mBulletData.m_vec.y;
                    }
                    else
                    {
                        Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
                    }
                    
                    break;
                }
            // Hitting the player ends the bounce and goes through BulletTriggerEffectState, the
            // same as in the normal state.
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER_PLAYER:
                {
                    Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
                    if (player != null)
                    {
                        EnitityMessageEnemyBeHit messageBeHit = new EnitityMessageEnemyBeHit();
                        messageBeHit.bullet = bullet;
                        player.Message(messageBeHit);
                    }

                    BulletDto boDto = Singleton<FileMgr>.GetInstance().GetBulletData(bullet.mBulletData.m_MoudleId);
                    ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(boDto.effectId);
                    GameObject go = Singleton<Pool>.GetInstance().GetPoolObject(resDto.name);
                    go.transform.position = bullet.mBulletData.m_GameObjectTran.position;

                    SkeletonAnimation skeAni = go.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
                    if (skeAni != null)
                    {
                        skeAni.state.SetAnimation(0, "play", false);
                    }

                    go.name = "sj" + bullet.mBulletData.m_Id.ToString();

                    bullet.mStateMachine.ChangeState(BulletTriggerEffectState.Instance, bullet);
                }
                break;

        }
    }

    public void ChangeVec(Bullet bullet)
    {
        // Only the left edge reflects x, at the same -50 that Execute tests, so a bullet past the top
        // or bottom edge is reflected on y wherever x is. Only one axis flips per call; x wins at a
        // corner.
        if (bullet.mBulletData.m_GameObjectTran.position.x < -50)
        {
            bullet.mBulletData.m_vec.x = -bullet.mBulletData.m_vec.x;
        }
        else if(bullet.mBulletData.m_GameObjectTran.position.y > 640 || bullet.mBulletData.m_GameObjectTran.position.y < 0)
        {
            bullet.mBulletData.m_vec.y = -bullet.mBulletData.m_vec.y;
        }
    }

    /// <summary>
    /// Reports a move state, like the other movement states.
    /// </summary>
    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_MOVE;
    }
}

/// <summary>
/// A strike bullet stays parented to its emitter and repeatedly damages every enemy it is touching,
/// instead of flying away.
/// </summary>
public class BulletStrikeMoveState : AIStatBase// //击打移动状态
{
    private static BulletStrikeMoveState m_state;

    public static BulletStrikeMoveState Instance//单例
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BulletStrikeMoveState();
            }
            return m_state;
        }
    }

    /// <summary>
    /// Here speed is used as the interval between hits. Starting the timer at speed makes the first
    /// Execute with t &gt; 0 hit at once; with speed 0.5 the timer becomes 0.52 after t = 0.02,
    /// damage is dealt and the timer goes back to 0.
    /// </summary>
    public override void Enter(BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;
        baseEnitity.GetData().aiDeltaTime = bullet.mBulletData.speed;
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;
        baseEnitity.GetData().aiDeltaTime +=t;
        if (baseEnitity.GetData().aiDeltaTime > bullet.mBulletData.speed)
        {
            baseEnitity.GetData().aiDeltaTime = 0;
            // The loop walks backwards so that RemoveAt(i) does not skip the next entry. Enemies
            // that are gone or have no data are dropped, and every live one gets an effect at its
            // CREATURE_ROOT child and a be-hit message. m_curAttackTargetId ends as the enemy at
            // index 0.
            for (int i = bullet.mBulletData.m_strikeEnemeyList.Count - 1; i >= 0; i--)
            {
                BaseEnitity enemy = Singleton<EnitityMgr>.GetInstance().GetEnemy(bullet.mBulletData.m_strikeEnemeyList[i]);

                if (enemy != null && enemy.GetData() != null)
                {
                    bullet.mBulletData.m_curAttackTargetId = bullet.mBulletData.m_strikeEnemeyList[i];

                    BulletDto boDto = Singleton<FileMgr>.GetInstance().GetBulletData(bullet.mBulletData.m_MoudleId);
                    ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(boDto.effectId);
                    GameObject go = Singleton<Pool>.GetInstance().GetPoolObject(resDto.name);
                    go.transform.position = enemy.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).position;
                    
                    SkeletonAnimation skeAni = go.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
                    if (skeAni != null)
                    {
                        skeAni.state.SetAnimation(0, "play", false);
                    }

                    go.name = "sj" + bullet.mBulletData.m_Id.ToString();

                    EnitityMessageEnemyBeHit emb = new EnitityMessageEnemyBeHit();
                    emb.bullet = bullet;
                    enemy.Message(emb);
                }
                else
                {
                    bullet.mBulletData.m_strikeEnemeyList.RemoveAt(i);
                    continue;
                }
            }
           
        }
        // The beam child's z scale is set to 1140 minus the bullet's x, so x = 140 gives 1000. The
        // local y then moves 0.1 toward the parent each call, with no scaling by t, so it settles
        // into a swing between about -0.1 and 0.1.
        if(baseEnitity.GetData() != null)
        {
            float disx = 1140 - baseEnitity.GetData().m_GameObjectTran.position.x;

            Transform chilTran = baseEnitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
            chilTran.localScale = new Vector3(chilTran.localScale.x, 1, disx);

            if (baseEnitity.GetData().m_GameObjectTran.localPosition.y > 0)
            {
                baseEnitity.GetData().m_GameObjectTran.localPosition += Vector3.down * 0.1f;
            }
            else
            {
                baseEnitity.GetData().m_GameObjectTran.localPosition += Vector3.up * 0.1f;
            }
        }
    }

    public override void Exit(BaseEnitity baseEnitity)
    {

    }
    public override void Action(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;


    }

    /// <summary>
    /// This only keeps the contact list, adding an existing enemy once on enter and removing it on
    /// exit; damage is dealt on the Execute timer.
    /// </summary>
    public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {
        Bullet bullet = enitity as Bullet;

        switch ((EnitityMessageAction)message.eventMessageAction)
        {
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER:
                {
                    EnitityMessageBulletCollider emb = message as EnitityMessageBulletCollider;
                    EnemyNormal en = Singleton<EnitityMgr>.GetInstance().GetEnemy(emb.m_DestId);
                    if (en != null&&!bullet.mBulletData.m_strikeEnemeyList.Contains(emb.m_DestId))
                    {
                        bullet.mBulletData.m_strikeEnemeyList.Add(emb.m_DestId);
                    }
                    
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_EXIT_COLLIDER:
                {
                    EnitityMessageBulletExitCollider em = message as EnitityMessageBulletExitCollider;
                    if (bullet.mBulletData.m_strikeEnemeyList.Contains(em.m_DestId))
                    {
                        bullet.mBulletData.m_strikeEnemeyList.Remove(em.m_DestId);
                    }
                }
                break;
        }
    }

    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_MOVE;
    }
}


/// <summary>
/// Moves a bullet in fixed time chunks, with no bounds check, no lifetime and no collisions.
/// </summary>
public class BulletUIMoveState : AIStatBase// // UI移动状态
{
    private static BulletUIMoveState m_state;

    public static BulletUIMoveState Instance//单例
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BulletUIMoveState();
            }
            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime = 0;
    }

    /// <summary>
    /// Time builds up until it passes ENITITY_AI_THINK_TIME, and then Action moves the bullet by
    /// the whole amount at once. For example, with a 0.1 threshold and 0.04 frames, the bullet
    /// stays still for two frames, then jumps by 0.12.
    /// </summary>
    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime += t;

        if (baseEnitity.GetData().aiDeltaTime > EnitityCommon.ENITITY_AI_THINK_TIME)
        {
            Action(baseEnitity.GetData().aiDeltaTime, baseEnitity);

            baseEnitity.GetData().aiDeltaTime = 0;
        }

    }
    public override void Exit(BaseEnitity baseEnitity)
    {

    }
    /// <summary>
    /// Uses the same velocity, heading and move steps as the other states, but this state never
    /// destroys the bullet.
    /// </summary>
    public override void Action(float t, BaseEnitity baseEnitity)
    {
        Bullet bullet = baseEnitity as Bullet;

        bullet.mBulletData.m_velocityVec += bullet.mBulletData.m_velocityDelta * t;
        Vector3 vec = bullet.mBulletData.m_velocityVec + bullet.mBulletData.m_vec;

        Vector3 cross = Vector3.Cross(Vector3.right, vec);
        float angle = Vector3.Angle(Vector3.right, vec);

        if (cross.z < 0)
        {
            angle = -angle;
        }

        bullet.mBulletData.m_GameObjectTran.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        bullet.mBulletData.m_GameObjectTran.position += bullet.mBulletData.speed * vec * t;

    }



    /// <summary>
    /// Every message is ignored, so the bullet cannot hit anything in this state.
    /// </summary>
    public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {
        
    }

    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_MOVE;
    }
}

//子弹触发特效状态
public class BulletTriggerEffectState : AIStatBase
{
    /// <summary>
    /// Shared singleton, like the other states; it does its work only on Enter.
    /// </summary>
    private static BulletTriggerEffectState m_state;

    public static BulletTriggerEffectState Instance//单例
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BulletTriggerEffectState();
            }
            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {

        Bullet bullet = baseEnitity as Bullet;
        // The branch uses the template type from FileMgr, not m_bulletType, except in the
        // carry-boom case. When Enter itself calls ChangeState, the machine ends in the follow-up
        // state with this state recorded as mPrevState. Any other type does nothing and stays
        // here, because the empty base Execute runs.
        BulletDto boDto = Singleton<FileMgr>.GetInstance().GetBulletData(bullet.GetData().m_MoudleId);
        //无特效子弹击打到敌人后直接移除
        if (boDto.type == (int)BulletType.BULLET_TYPE_NORMAL)
        {
            Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
        }
        else if (boDto.type == (int)BulletType.BULLET_TYPE_CHAIN)//连锁子弹             
        {
            // The chain bullet's object is hidden while BulletChainEffectState runs.
            bullet.GetData().m_GameObjectTran.active = false;
            bullet.mStateMachine.ChangeState(BulletChainEffectState.Instance,bullet);
        }
        else if(boDto.type == (int)BulletType.BULLET_TYPE_CARRY_REFLECT)//弹墙子弹             
        {
            bullet.mStateMachine.ChangeState(BulletReflectEffectState.Instance, bullet);
        }
        else if(boDto.type == (int)BulletType.BULLET_TYPE_CARRAY_BOOM)
        {
            // A carry-boom bullet moves into the boom effect unless its own runtime type is
            // already BOOM, in which case it is destroyed.
            if (bullet.mBulletData.m_bulletType != BulletType.BULLET_TYPE_BOOM)
            {
                bullet.mStateMachine.ChangeState(BulletBoomEffectState.Instance, bullet);
            }
            else
            {
                Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
            }
        }
        
    }   
    
    /// <summary>
    /// Reports a destroy state to code that queries StateMachine.GetState.
    /// </summary>
    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_DESTROY;
    }
}

}
