// Stand-in for Unity's UnityEngine.Advertisements, written for this project: only the result of a
// shown video, which the game's rewarded-video callbacks take.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
