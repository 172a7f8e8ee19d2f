using System;

namespace Blaze
{
    public class SingletonAttribute : Attribute
    {
        /// <summary>
        ///     是否创建成DontDestroyOnLoad Object
        /// </summary>
        public bool DontDestroyOnLoad
        {
            // True exactly when CreateByManual is false, so only objects that are not created
            // manually persist across scene loads.
            get { return !CreateByManual; }
        }

        /// <summary>
        ///     是否Lazy load
        /// </summary>
        public bool CreateByManual { get; set; }

        /// <summary>
        ///     Hierarchy中的位置
        /// </summary>
        public string Hierarchy { get; set; }

        /// <summary>
        ///     空物体prefab路径
        /// </summary>
        public string PrefabPath { get; set; }
    }
}
