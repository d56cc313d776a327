public interface IObservable<T>
{
    /// <summary>
    /// 获取该值
    /// </summary>
    /// <returns></returns>
    T Get();

    /// <summary>
    /// 添加监听事件
    /// </summary>
    /// <param name="act"></param>
    void addObserver(System.Action<T> act);

    /// <summary>
    /// 移除监听事件
    /// </summary>
    /// <param name="act"></param>
    void removeObserver(System.Action<T> act);
}
