/*
 * Pairs a TransactionProduct to be verified with a callback that takes a VerificationResult; the
 * callback property is private, so only this class can read it.
 */
using System;
using JellyTools.Billing.ProductObject;
using JellyTools.Billing.Verification;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Billing
{
	public class VerifyProductRequest
	{
		public VerifyProductRequest(TransactionProduct transactionProduct, Action<VerificationResult> callback)
		{
			Product = transactionProduct;
			Callback = callback;
		}

		public TransactionProduct Product {
			get;
			private set;
		}

		private Action<VerificationResult> Callback{
			get;
			set;
		}
	}
}
