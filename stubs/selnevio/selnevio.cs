// Stand-in for the namespace selnevio, which a file imports and never uses (nothing in it is called).
namespace selnevio
{
}
