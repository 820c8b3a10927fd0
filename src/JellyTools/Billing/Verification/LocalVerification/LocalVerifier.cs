using System;
using System.Collections.Generic;
using JellyTools.Billing.ProductObject;
using JellyTools.Extensions;
using JellyTools.Billing.Verification.LocalVerification.VerificationHandlers;
using JellyTools.Billing.Verification.Interfaces;
using JellyTools.Utils;
using JellyTools.Billing.Verification.LocalVerification.VerificationHandlers.Interfaces;

namespace JellyTools.Billing.Verification.LocalVerification
{
	public class LocalVerifier : IVerifier
	{
		private readonly ILocalVerificationHandler _localVerificationHandler;

		public LocalVerifier(string googlePublicKey)
		{
			_localVerificationHandler = GetLocalVerifyHandler(googlePublicKey);
		}

		#region IVerifier implementation

		/// <summary>
		/// Verifies a purchased transacted product.
		/// </summary>
		/// <param name="transactionProduct">Purchased transacted product.</param>
		/// <param name="verificationCallback">Callback to be called when the verification is complete.</param>
		public void Verify(TransactionProduct transactionProduct, Action<VerificationResult> verificationCallback)
		{
			var result = _localVerificationHandler.Verify(transactionProduct);
			verificationCallback.SafeInvoke(result);
		}

		/// <summary>
		/// Verifies a list of purchased transacted product.
		/// </summary>
		/// <param name="transactionProduct">List of purchased transacted product.</param>
		/// <param name="verificationCallback">Callback to be called when all products' verifications are complete.</param>
		public void VerifyMultiple(List<TransactionProduct> transactionProduct, Action<List<VerificationResult>> verificationCallback)
		{
			var result = new List<VerificationResult>();

			foreach(var transaction in transactionProduct)
			{
				var localResult = _localVerificationHandler.Verify(transaction);
				result.Add(localResult);
			}

			verificationCallback.SafeInvoke(result);
		}

		#endregion

		private ILocalVerificationHandler GetLocalVerifyHandler(string googlePublicKey)
		{
			var platform = TargetPlatformHelper.CurrentDeploymentPlatform;
			switch (platform)
			{
			case TargetPlatformType.Android:
				return new GoogleLocalVerifierHandler(googlePublicKey);

			default:
				return new FakeLocalVerifierHandler();
			}
		}
	}
}
