/// <summary>
/// A named list of tweens; Scenes.Animations makes one per tween, named by its class.
/// </summary>
[System.Serializable]
public struct TweenGroup
{
    public string name;
    public TweenUI[] tweens;
}
