// Stand-in for the namespace UnityEngine.Purchasing.Extension (Unity IAP), which Purchaser imports and never uses.
namespace UnityEngine.Purchasing.Extension
{
}
