/*
 * Keeps a pile of Coin instances stacked above this object and passes touches to the top one.
 * SetStartingCoins builds the pile, AddCoins grows it, and DestroyCoin removes one coin. _coins is
 * ordered by stack index, so the last element is the top coin. SetCollider resizes the box
 * collider to cover the pile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools;
using UnityEngine;

//Script placed on the Coin Stack colliders. This controls which coin is thrown and handles creation of instances.
public class CoinStacks : MonoBehaviour, ITouchable 
{
	public GameObject CoinPrefab;
	public float CoinHeight = 0.05458069f;
	public float MaxCoinXZRandomness = 0.03f;
	public float CoinFallTime = 0.8f;
	public ParticleSystem AddCoinsEffect;
	
	Coin[] _coins;

	public bool Usable { get; set; }

	void Start()
	{
		
	}
	
	public void SetStartingCoins(int amount)
	{
		_coins = new Coin[amount];
		// With zero coins SetCollider is skipped, because it reads _coins[0].
		if(amount == 0) 
		{
			return;
		}
		
		for(int i = 0; i < _coins.Length; ++i)
		{
			var coinObject = (GameObject)Instantiate(CoinPrefab, CalculateEndCoinPosition(i), Quaternion.identity);
			var coin = coinObject.GetComponent<Coin>();
			
			coin.transform.parent = transform;
			coin.transform.localRotation = Quaternion.identity;
			_coins[i] = coin;
		}
		
		SetCollider();
	}
	
	public IEnumerator AddCoins(long amount)
	{
		// Spawn height is the world point at the top of the screen, placed above the stack in x
		// and z.
		var spawnPosition = Camera.main.ScreenToWorldPoint(Vector3.up * Screen.height);

		spawnPosition.x = transform.position.x;
		spawnPosition.z = transform.position.z;

		// New coins fall and tween into place only while the slot machine view is showing;
		// otherwise they are placed directly at their final positions.
		var showAnimation = TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.SlotMachine;

		if (amount <= 0) 
		{
			Debug.LogError("Invalid coin amount.", gameObject);
			yield break;
		}
		
		// The effect plays at the final top position: 4 existing coins plus 3 new ones gives index
		// 6.
		Instantiate(AddCoinsEffect, CalculateEndCoinPosition(_coins.Length + amount - 1), Quaternion.identity);
		var temp = new Coin[_coins.Length + amount];

	    _coins.CopyTo(temp, 0);
		for(int coinIdx = _coins.Length; coinIdx < temp.Length; ++coinIdx)
		{
		    GameObject coinObject;

			if (showAnimation)
			{
				coinObject = (GameObject)Instantiate(CoinPrefab, spawnPosition, Quaternion.identity);
			}
		    else
		    {
		        coinObject = (GameObject)Instantiate(CoinPrefab, CalculateEndCoinPosition(coinIdx), Quaternion.identity);
		    }

			var coin = coinObject.GetComponent<Coin>();
			temp[coinIdx] = coin;

			coin.transform.parent = transform;
			coin.transform.localRotation = Quaternion.identity;

			if (showAnimation)
			{
				Vector3JellyTween.Play<MoveTween>(coin.gameObject, CalculateEndCoinPosition(coinIdx), CoinFallTime);

				// The 0.1 s gap staggers the falling coins.
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// _coins is replaced only after the loop, so until then GetTopCoin still returns the old
		// top coin.
		_coins = temp;

		if (showAnimation)
		{
			// Example: 3 coins with CoinFallTime 0.8 wait 2.4 s before the collider and button are
			// updated.
			yield return new WaitForSeconds(CoinFallTime * amount);
		}

		SetCollider();

		SlotMachine.Instance.ShowAndUpdateButton();
	}
	
	private Vector3 CalculateEndCoinPosition(long coinIndex)
	{
		var xzPos = UnityEngine.Random.insideUnitCircle * MaxCoinXZRandomness;
		// Height is index × CoinHeight (index 3 gives about 0.164), plus random x/z jitter within
		// MaxCoinXZRandomness.
		return transform.position + (float)coinIndex * Vector3.up * CoinHeight + new Vector3(xzPos.x, 0, xzPos.y);
	}
	
	public void DestroyCoin(Coin coin)
	{		
		int index = 0;
		bool found = false;
		for(int i = 0; i < _coins.Length; ++i)
		{
			if(_coins[i] != coin) continue;
			found = true;
			index = i;
			break;
		}
		
		if(!found)
		{
			Debug.LogError("Tried to remove non-existing coin.", gameObject);
			return;
		}
		
		_coins = _coins.RemoveObjectAtIndex(index);
		Destroy(coin.gameObject);
	}
	
	private void SetCollider()
	{
		BoxCollider boxCollider = (BoxCollider)GetComponent<Collider>();
		// Needs at least one coin and a BoxCollider. With 5 coins the center is coin 2 and the
		// height is 5 × CoinHeight.
		boxCollider.center = _coins[_coins.Length / 2].transform.localPosition;
		Vector3 size = boxCollider.size;
		size.x = _coins[0].transform.localScale.x;
		size.z = _coins[0].transform.localScale.z;
		size.y = CoinHeight * _coins.Length;
		boxCollider.size = size;
	}
	
	public void OnTouch()
	{
		if(Usable)
		{
		    _coins[_coins.Length - 1].OnTouch();
		}
	}
	
	public void OnRelease()
	{ 
		
	}
	
	public Coin GetTopCoin()
	{
		// Requires HasCoins(); an empty array throws here.
		return _coins[_coins.Length - 1];
	}
	
	public float GetTopCoinAnimationLength()
	{
		return _coins[_coins.Length - 1].GetAnimationLength();
	}
	
	public bool HasCoins()
	{
		return _coins.Length > 0;
	}
}
