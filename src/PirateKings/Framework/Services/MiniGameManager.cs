/*
 * Tracks whether a mini game or its teaser is running, and starts each one by dispatching a
 * signal. The matching end signal clears the flag again. Starting sets the running flag, registers
 * OnMiniGameFinished or OnTeaserFinished on the end signal, and then dispatches the start signal.
 * Pick-until-fail data from the request is bound cross-context into the injector before the start
 * signal, so listeners can receive it. Scene loading and unloading run as coroutines on the
 * injected coroutine service, and each reports completion through a returned promise.
 */
using System;
using System.Collections;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames;
using PirateKings.Framework.Commands;
using PirateKings.Framework.Commands.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.Models;
using PirateKings.Framework.Signals.MiniGames;
using RSG;
using strange.extensions.injector.api;
using UnityEngine.SceneManagement;

namespace PirateKings.Framework.Services
{
	public class MiniGameManager : IMiniGameManager, IDisposable
	{
		// Dependencies.

		[Inject]
		public ICoroutineService CoroutineService { get; set; }

		[Inject]
		public StartMiniGamePickUntilFailSignal StartPickUntilFailMiniGameSignal { get; set; }

		[Inject]
		public EndMiniGamePickUntilFailSignal EndMiniGamePickUntilFailSignal { get; set; }

		[Inject]
		public StartTeaseMiniGamePickUntilFailSignal StartTeaseMiniGamePickUntilFailSignal { get; set; }

		[Inject]
		public EndTeaseMiniGamePickUntilFailSignal EndTeaseMiniGamePickUntilFailSignal { get; set; }

		[Inject]
		public StartMiniGameAfterPurchase3ChestsSignal StartMiniGameAfterPurchase3ChestsSignal { get; set; }

		[Inject]
		public EndMiniGameAfterPurchase3ChestsSignal EndMiniGameAfterPurchase3ChestsSignal { get; set; }

		private ICrossContextInjectionBinder InjectionBinder { get; set; }

		/// <summary>
		/// Set true by StartMiniGame and cleared only by OnMiniGameFinished when one of the two end
		/// signals dispatches.
		/// </summary>
		public bool IsMiniGameRunning { get; private set; }
		public bool IsMiniGameTeaserRunning { get; private set; }
		/// <summary>
		/// Neither read nor written inside this class, so its value depends entirely on callers.
		/// </summary>
		public bool IsMiniGameInProgress { get; set; }

		// Constructor.

		[Construct]
		public MiniGameManager(ICrossContextInjectionBinder injectionBinder)
		{
			InjectionBinder = injectionBinder;
			IsMiniGameRunning = false;
			IsMiniGameTeaserRunning = false;
		}

		// IDisposable.

		public void Dispose()
		{
			// The signals are property-injected rather than set in the constructor, so this relies
			// on injection having completed.
			EndMiniGamePickUntilFailSignal.RemoveListener(OnMiniGameFinished);
			EndMiniGameAfterPurchase3ChestsSignal.RemoveListener(OnMiniGameFinished);
			EndTeaseMiniGamePickUntilFailSignal.RemoveListener(OnTeaserFinished);
		}

		// Callbacks.

		private void OnMiniGameFinished()
		{
			IsMiniGameRunning = false;
		}

		private void OnTeaserFinished()
		{
			IsMiniGameTeaserRunning = false;
		}

		// IMiniGameManager.

		public void PlayMiniGameTeaser(MiniGameNameType miniGameType)
		{
			switch (miniGameType)
			{
				case MiniGameNameType.PickUntilFail:
					IsMiniGameTeaserRunning = true;
					// Removing before adding keeps a single registration when the teaser is played
					// repeatedly, so OnTeaserFinished runs once per end dispatch.
					EndTeaseMiniGamePickUntilFailSignal.RemoveListener(OnTeaserFinished);
					EndTeaseMiniGamePickUntilFailSignal.AddListener(OnTeaserFinished);
					StartTeaseMiniGamePickUntilFailSignal.Dispatch();
					break;
			}
		}

		public void StartMiniGame(StartMiniGameRequest request)
		{
			// A type with no case here leaves the flags and listeners untouched and dispatches
			// nothing.
			switch (request.Type)
			{
				case MiniGameNameType.PickUntilFail:
					IsMiniGameRunning = true;
					StartPickUntilFailRequest pickUntilFailRequest = request as StartPickUntilFailRequest;

					// Bind mini game data if there is some or unbind & bind null.
					InjectionBinder.Unbind<MiniGamePickUntilFailData>();
					// Unbinding first makes this request's data replace any value bound by an
					// earlier start.
					InjectionBinder.Bind<MiniGamePickUntilFailData>().ToValue(pickUntilFailRequest.Data).CrossContext();

					// Same remove-then-add pattern as the teaser, so repeated starts do not stack
					// listeners on the end signal.
					EndMiniGamePickUntilFailSignal.RemoveListener(OnMiniGameFinished);
					EndMiniGamePickUntilFailSignal.AddListener(OnMiniGameFinished);
					StartPickUntilFailMiniGameSignal.Dispatch();
					break;
				// No data is bound for this type; only the flag, the listener and the start signal
				// are involved.
				case MiniGameNameType.GiftAfterPurchase3Chests:
					IsMiniGameRunning = true;
					EndMiniGameAfterPurchase3ChestsSignal.RemoveListener(OnMiniGameFinished);
					EndMiniGameAfterPurchase3ChestsSignal.AddListener(OnMiniGameFinished);
					StartMiniGameAfterPurchase3ChestsSignal.Dispatch();
					break;
			}
		}

		public IPromise LoadMiniGame(MiniGameNameType miniGameType)
		{
			// The promise is returned before the scene finishes loading, and for an unknown type
			// it is already rejected on return.
			Promise promise = new Promise();

			switch (miniGameType)
			{
				case MiniGameNameType.PickUntilFail:

					// Loading is additive, so the scenes already open stay loaded alongside this
					// one.
					this.CoroutineService.StartCoroutine(LoadSceneAsync(6, LoadSceneMode.Additive, promise));

					break;

				case MiniGameNameType.GiftAfterPurchase3Chests:

					this.CoroutineService.StartCoroutine(LoadSceneAsync(7, LoadSceneMode.Additive, promise));

					break;

				default:

					promise.Reject(new Exception("Failed to load mini game scene, unknown type: " + miniGameType));
					break;
			}

			return promise;
		}

		public IPromise UnloadMiniGame(MiniGameNameType miniGameType)
		{
			Promise promise = new Promise();

			switch (miniGameType)
			{
				case MiniGameNameType.PickUntilFail:

					// Unloads by the same build index that LoadMiniGame used for this type.
					this.CoroutineService.StartCoroutine(UnloadSceneAsync(6, promise));

					break;

				case MiniGameNameType.GiftAfterPurchase3Chests:

					this.CoroutineService.StartCoroutine(UnloadSceneAsync(7, promise));

					break;

				default:

					promise.Reject(new Exception("Failed to unload mini game scene, unknown type: " + miniGameType));
					break;
			}

			return promise;
		}

		// Private.

		private IEnumerator LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode, Promise completedPromise)
		{
			// Yielding the AsyncOperation suspends the coroutine until Unity reports the load
			// done, after which the promise resolves.
			var asyncOperation = SceneManager.LoadSceneAsync(sceneBuildIndex, mode);
			yield return asyncOperation;
			completedPromise.Resolve();
		}

		private IEnumerator UnloadSceneAsync(int sceneBuildIndex, Promise completedPromise)
		{
			var asyncOperation = SceneManager.UnloadSceneAsync(sceneBuildIndex);
			yield return asyncOperation;
			completedPromise.Resolve();
		}
	}
}
