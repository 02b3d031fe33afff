// Placeholder until the engine stand-in lands: gives the UnityEngine namespace.
namespace UnityEngine
{
    internal static class Namespace
    {
    }
}
