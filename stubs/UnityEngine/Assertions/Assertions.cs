// Stand-in for the namespace UnityEngine.Assertions, which a file imports and never uses (nothing in it is called).
namespace UnityEngine.Assertions
{
}
