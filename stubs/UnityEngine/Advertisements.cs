// Stand-in for the Unity engine (the host), written for this project: the result of a shown video ad,
// as Unity's Advertisements package names it.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
