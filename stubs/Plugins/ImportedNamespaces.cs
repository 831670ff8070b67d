// Stand-ins for namespaces that src/ only imports with `using` (Unity modules and assets not here): each needs one
// type to exist. Nothing uses these placeholders.
namespace UnityEngine.SceneManagement
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Audio
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Analytics
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEditor
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DG.Tweening
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace AdPieSDK
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DialogUI
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace RotaryHeart.Lib.SerializableDictionary
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Attributes
{
    internal static class NamespacePlaceholder
    {
    }
}
