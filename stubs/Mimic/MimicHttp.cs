// Stand-in for the Mimic HTTP library: the game only imports the namespace, so it holds no public type.
namespace Mimic.Net.Http
{
    internal static class MimicHttpNamespace
    {
    }
}
