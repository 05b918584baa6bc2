/// <summary>
/// 消息管理器（MessageBoxObjReferePoolling）对象池管理器。
/// </summary>
public class MessageBoxObjectPoolManager
{
    #region 对象池
    /// <summary>
    /// Created lazily by the Instance getter on first access, which does no locking.
    /// </summary>
    private static MessageBoxObjectPoolManager s_Instance;
    /// <summary>
    /// poolling 包装类对象池。只有它是操作对象池的接口。
    /// </summary>
    private MimeRio.ObjectPool.ObjectPool _ObjectPool;
    /// <summary>
    /// 对象池根结点
    /// </summary>
    private UnityEngine.Transform _Root;
    /// <summary>
    /// 构造函数
    /// </summary>
    private MessageBoxObjectPoolManager()
    {
        // The pool must exist before InitRoot is called; the root transform it creates is then
        // cached as the parent for recycled objects.
        _ObjectPool = new MimeRio.ObjectPool.ObjectPool();
        //创建根结点
        _ObjectPool.InitRoot("MessageBoxPool");
        _Root = _ObjectPool.m_Root;
    }
    /// <summary>
    /// 单例
    /// </summary>
    public static MessageBoxObjectPoolManager Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new MessageBoxObjectPoolManager();
            return s_Instance;
        }
    }
    /// <summary>
    /// 生产一个可用消息框（消息框，聊天气泡，战斗飘字。）
    /// </summary>
    /// <param name="go">可用的游戏对象</param>
    public bool Spwaner(out UnityEngine.GameObject go)
    {
        // The object is activated whenever it is non-null, regardless of the returned flag.
        bool bResult = _ObjectPool.Spwaner(out go);
        if (null != go)
            go.SetActive(true);
        return bResult;
    }
    /// <summary>
    /// 回收一个消息框
    /// </summary>
    /// <param name="obj">回收一个消息框</param>
    public void Recycle(UnityEngine.GameObject obj)
    {
        // A null object is ignored rather than passed to the pool.
        if (null != obj)
        {
            // Deactivating and reparenting under the pool root before handing the object back
            // keeps pooled boxes hidden and grouped in one place.
            obj.SetActive(false);
            obj.transform.SetParent(_Root);
            _ObjectPool.Recycle(obj);
        }
    }
    #endregion
}
