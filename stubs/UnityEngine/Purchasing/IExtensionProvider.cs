// Stand-in for Unity IAP's IExtensionProvider and IAppleExtensions. There is no Apple store here, so no
// extension is provided (GetExtension gives null).
using System;

namespace UnityEngine.Purchasing
{
	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}
}
