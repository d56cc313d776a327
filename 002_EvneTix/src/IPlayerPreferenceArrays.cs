/*
 * Declares indexer contracts for preference arrays of bools, ints and DateTimes in one, two or
 * three dimensions. Each contract has an onchange event whose arguments are the indices followed
 * by the value, and an addOnChange method that takes a listener with no parameters. The
 * implementations decide when either of them fires.
 */
using System;

/// <summary>
/// 二维布尔偏好数组接口
/// </summary>
public interface IPlayerPreferenceArray2DBool
{
    /// <summary>
    /// Arguments follow the indexer's order, with the value last.
    /// </summary>
    event Action<int, int, bool> onchange;
    /// <summary>
    /// The listener has no parameters, so it cannot learn which element changed or its new value.
    /// </summary>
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
    /// <summary>
    /// Three index arguments come before the value, in the same order the indexer takes them.
    /// </summary>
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
