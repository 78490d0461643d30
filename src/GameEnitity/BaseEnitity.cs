using UnityEngine;

namespace GameEnitity
{
    /// <summary>
    /// Entities hold no Unity component themselves; their scene object is reached through the data
    /// returned by GetData.
    /// </summary>
    public abstract class BaseEnitity
    {
        /// <summary>
        /// 创建实体
        /// </summary>
        public abstract void CreateEnitity();
        /// <summary>
        /// 销毁实体
        /// </summary>
        public abstract void DestroyEnitity();
        /// <summary>
        /// 更新实体逻辑
        /// </summary>
        /// <param name="deltaTime"></param>
        public abstract void Update(float deltaTime);
        /// <summary>
        /// 消息传递
        /// </summary>
        /// <param name="message"></param>
        public abstract void Message(GameEvent.EventMessageBase message);
        /// <summary>
        /// 播放实体动作
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isLoop"></param>
        public abstract void Play(EnitityAnim type, bool isLoop = true);
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public abstract BaseEnitityData GetData();
    }
}
