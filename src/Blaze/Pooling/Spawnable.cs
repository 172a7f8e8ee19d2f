namespace Blaze.Pooling
{
    /// <summary>
    /// Indicates if the assets could be able to pooled.
    /// 
    /// <code>
    /// --- 使用示例 (C#)
    /// 
    /// public class Rocket : MonoBehaviour, IPoolable, IReusable
    /// {
    ///     // Your code goes here
    /// }
    /// 
    /// </code>
    /// </summary>
    public interface IPoolable
    {
        /// <summary>
        /// OnGet and OnPut are paired hooks, one for taking an object from a pool and one for
        /// returning it.
        /// </summary>
        void OnGet();
        void OnPut();
    }
}
