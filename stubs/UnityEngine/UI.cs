// Stand-in for the UnityEngine.UI namespace (uGUI): src/ names the namespace and uses none of its types.
namespace UnityEngine.UI
{
	internal static class Namespace { }
}
