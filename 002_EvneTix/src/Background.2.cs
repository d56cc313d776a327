using System;
using UnityEngine;


public interface IDraggableUI
{
    void OnStartDrag();
    void OnDrag();
    void OnStopDrag();
    void OnDrop(GameObject dropTarget);
    void OnDropOut();
}

[Serializable]
public struct BackgroundData
{
    public string name;

    public Texture2D texture;

    public Color color1;

    public Color color2;

    public Vector2 scroll;

    public float scale;
}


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


/// <summary>
/// 二维布尔偏好数组接口
/// </summary>
public interface IPlayerPreferenceArray2DBool
{
    event Action<int, int, bool> onchange;
    void addOnChange(Action a);

    bool this[int index1, int index2]
    {
        get;
        set;
    }
}
/// <summary>
/// 二维整数偏好数组接口
/// </summary>
public interface IPlayerPreferenceArray2DInt
{
    event Action<int, int, int> onchange;
    void addOnChange(Action a);

    int this[int index1, int index2]
    {
        get;
        set;
    }
}


/// <summary>
/// 三维布尔偏好数组接口
/// </summary>
public interface IPlayerPreferenceArray3DBool
{
    event Action<int, int, int, bool> onchange;
    void addOnChange(Action a);
    bool this[int index1, int index2, int index3]
    {
        get;
        set;
    }
}

/// <summary>
/// 三维整数偏好数组接口
/// </summary>
public interface IPlayerPreferenceArray3DInt
{
    event Action<int, int, int, int> onchange;
    void addOnChange(Action a);

    int this[int index1, int index2, int index3]
    {
        get;
        set;
    }
}

/// <summary>
/// 布尔偏好数组接口
/// </summary>
public interface IPlayerPreferenceArrayBool
{
    event Action<int, bool> onchange;
    void addOnChange(Action a);
    bool this[int index]
    {
        get;
        set;
    }
}

/// <summary>
/// 时间偏好数组接口
/// </summary>
public interface IPlayerPreferenceArrayDateTime
{
    event Action<int, DateTime> onchange;
    void addOnChange(Action a);
    DateTime this[int index]
    {
        get;
        set;
    }
}

/// <summary>
/// 整数偏好数组接口
/// </summary>
public interface IPlayerPreferenceArrayInt
{
    event Action<int, int> onchange;
    void addOnChange(Action a);
    int this[int index]
    {
        get;
        set;
    }
}



[System.Serializable]
public struct TweenGroup
{
    public string name;
    public TweenUI[] tweens;
}
