// Stand-in for the SelvoDor namespace: the game only imports it, so it holds no public type.
namespace SelvoDor
{
    internal static class SelvoDorNamespace
    {
    }
}
