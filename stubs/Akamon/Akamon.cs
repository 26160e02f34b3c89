// Stand-in for the namespace Akamon, which a file imports and never uses (nothing in it is called).
namespace Akamon
{
}
