// Stand-in for DOTween: the game only imports the namespace, so it holds no public type.
namespace DG.Tweening
{
    internal static class DOTweenNamespace
    {
    }
}
