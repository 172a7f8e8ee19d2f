using UnityEngine;

namespace Blaze.UI
{
    /// <summary>
    /// 循环滚动数据提供接口
    /// </summary>
    public interface ILoopScrollDataSource
    {
        /**
           * 提供数据给指定游戏物体（种类可能不一样）
           */
        void ProvideData(Transform transform , int idx);
    }
}
