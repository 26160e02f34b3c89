// Stand-in for the namespace Pvp, which a file imports and never uses (nothing in it is called).
namespace Pvp
{
}
