// Stand-in for Boo's runtime library (Boo.Lang.Runtime), which is not served here. SpawnManager names
// the namespace and calls nothing in it.
namespace Boo.Lang.Runtime
{
}
