// Stand-in for Unity IAP's IAPSecurityException: a receipt that did not validate.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
	}
}
