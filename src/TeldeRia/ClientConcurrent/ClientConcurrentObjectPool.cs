namespace TeldeRia.ClientConcurrent
{
    /// <summary>
    /// It takes no arguments and returns nothing, so any data must come from captured state.
    /// </summary>
    public delegate void MyClientThreadEventDelegate();
    /// <summary>
    /// The pool that IClientConcurrentPoolAllocatedObject objects are handed through InitPool; nothing in
    /// the game allocates from one, so it has no members of its own yet.
    /// </summary>
    public class ClientConcurrentObjectPool<T> where T : IClientConcurrentPoolAllocatedObject<T>, new()
    {
    }
    /// <summary>
    /// 这是一个泛型对象池
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IClientConcurrentPoolAllocatedObject<T>
       where T : IClientConcurrentPoolAllocatedObject<T>, new()
    {

        /// <summary>
        /// 初始化该对象的对象池
        /// </summary>
        /// <param name="pool"></param>
        void InitPool(ClientConcurrentObjectPool<T> pool);

        /// <summary>
        /// 一个装箱操作，将其转换为对象池中的对象类型
        /// </summary>
        /// <returns></returns>
        T Downcast();
    }
}
