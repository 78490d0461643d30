using UnityEngine;
using System.Collections.Generic;
using GameEnitity;

public class BaseEmitter : MonoBehaviour
{

    /// <summary>
    /// 发送者是否开始发射子弹
    /// </summary>
    protected bool m_isActivity;
    public int m_ownnerId = 0;
    /// <summary>
    /// 发送总数量
    /// </summary>
    public int m_count;
    public float m_attack;
    /// <summary>
    /// 子弹是否跟随发射器
    /// </summary>
    public bool m_isFollow = false;
    /// <summary>
    /// 发送是否结束
    /// </summary>
    protected bool m_isFollowEnd;
    protected int m_curCount;
    /// <summary>
    /// 发送间隔
    /// </summary>
    public float m_deltaTime;
    /// <summary>
    /// 发送前延时
    /// </summary>
    public float m_delyTime;
    protected float m_curDeltaTime;
    /// <summary>
    /// 子弹图片名
    /// </summary>
    public string m_modelPath;
    /// <summary>
    /// 子弹Id
    /// </summary>
    public int m_bulletId;
    /// <summary>
    /// 子弹缩放
    /// </summary>
    public float bulletScale;

    public bool m_isLoop;
    /// <summary>
    /// 循环发送时间
    /// </summary>
    public float m_loopTime;
    protected float m_curLoopTime;

    /// <summary>
    /// 子弹速度
    /// </summary>
    public float m_speed;
    /// <summary>
    /// 子弹角度变化速度
    /// </summary>
    public float m_angleSpeed;
    //子弹初始角度
    public float m_fromAngle;
    public float m_toAngle;

    /// <summary>
    /// 手动发射
    /// </summary>
    public bool m_shoot;

    public bool m_isCircle;
    public List<Bullet> bulletList = new List<Bullet>();
    public GameObject SimBullet;
    /// <summary>
    /// 子弹存活时间
    /// </summary>
    public float m_liveTime = -1;

    public bool m_Simulate;
    public bool m_endCall;
    //伤害百分比
    public float m_attackPercent;
    public float GetAttack()
    {
        // A percent outside (0, 1] counts as full damage; for example 0, 1.5 or -0.2 all give the
        // whole m_attack, while 0.4 with attack 50 gives 20.
        float attackPer = (m_attackPercent > 1 || m_attackPercent <= 0) ? 1 : m_attackPercent;
        return attackPer * m_attack;
    }

    public float m_rotateSpeed;

    public virtual void DestroyAllBullet()
    {
        // Walks backwards so the loop stays valid if destroying a bullet removes it from this
        // list.
        for (int i = bulletList.Count - 1; i >= 0; i--)
        {
            bulletList[i].SetNullDestroy();
        }
    }
    /// <summary>
    /// 发射子弹
    /// </summary>
    /// <returns></returns>
    public virtual void Shoot()
    {
        // Only an exact zero delay starts at once; any other value, negative included, goes
        // through Invoke.
        if (m_delyTime == 0)
        {
            SetStart();
        }
        else
        {
            // Invoke finds the method by name, so renaming SetStart would silently stop delayed
            // shooting.
            Invoke("SetStart", m_delyTime);
        }
    }

    /// <summary>
    /// 停止发射子弹
    /// </summary>
    /// <returns></returns>
    public virtual void Stop()
    {
       
        m_isActivity = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    public virtual void Init()
    {
        m_shoot = false;
        
    }
    public void SetStart()
    {
        
        m_isActivity = true;
        // Filling the interval counter to a full interval lets the first shot come without waiting
        // one interval.
        m_curDeltaTime = m_deltaTime;
    }

}
