// Stand-in for the namespace BiriinoTowerData, which a file imports and never uses (nothing in it is called).
namespace BiriinoTowerData
{
}
