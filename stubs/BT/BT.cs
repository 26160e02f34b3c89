// Stand-in for the namespace BT, which a file imports and never uses (nothing in it is called).
namespace BT
{
}
