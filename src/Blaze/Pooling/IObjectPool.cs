namespace Blaze.Pooling
{
    /// <summary>
    /// 通用对象池接口
    /// Generic object pool interface
    /// </summary>
    public interface IObjectPool
    {
        #region API Interface

        /// <summary>
        /// Implementers of IObjectPool&lt;T&gt; must still supply this untyped Get and Put, because
        /// the generic versions hide them rather than replace them.
        /// </summary>
        object Get();

        void Put( object obj );

        #endregion
    }

    /// <summary>
    /// 通用对象池接口
    /// </summary>
    public interface IObjectPool<T> : IObjectPool
        where T : class
    {
        #region API Interface

        /// <summary>
        /// get an object from the pool
        /// </summary>
        new T Get();

        /// <summary>
        /// put an object back into the pool
        /// </summary>
        void Put( T obj );

        #endregion
    }
}
