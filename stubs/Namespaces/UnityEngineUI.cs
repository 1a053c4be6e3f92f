// Stand-in for Unity's UnityEngine.UI: one script imports the namespace and uses nothing in it.
// An empty namespace is seen only inside its own assembly, so Town.csproj compiles this file.
namespace UnityEngine.UI
{
}
