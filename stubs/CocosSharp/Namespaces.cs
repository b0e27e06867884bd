// Stand-in of the CocosSharp engine: namespaces the app only imports. A namespace from another assembly exists for
// `using` only if it holds a type, so each holds an internal placeholder.
namespace Microsoft.Xna.Framework
{
    internal static class Placeholder
    {
    }
}

namespace CocosSharp.Extension
{
    internal static class Placeholder
    {
    }
}
