// Plain stand-in for the app store's billing service: no purchase is ever paid, so every request
// answers unpaid. Only a test's own call sets AnswerPaid.
using System;

namespace PriveLio
{
	public static class Billing
	{
		public static bool AnswerPaid { get; set; }

		public static void Purchase(string sku, Action<bool> onResult) { onResult(AnswerPaid); }
	}
}
