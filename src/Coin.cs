/*
 * Turns a quick tap on a coin into an insertion request to the slot machine and spins the model
 * while the coin is untouched. OnTouch records when the touch began; Update acts on the mouse-up,
 * either starting InsertCoin or showing a popup. ResetState rewinds the insert animation.
 */
using UnityEngine;
using System.Collections;
using JellyTools;

//A Script placed onto a coin object that lets this specific coin rotate and be moved as an input token into the slot machine and become realized.
public class Coin: MonoBehaviour, ITouchable 
{
	public GameObject Model;
	public string AnimationName = "Coin";
	public float RotateSpeed = 200.0f;
	public bool Rotating = false;
	public float MaxTouchTime = 1.0f;
	
	bool _touched = false;
	float _touchTime = 0;
	AnimationClip _animationClip;
	
	void Start()
	{
		_touched = false;
	}
	
	void Update()
	{
		if(_touched) 
		{ 
			if(Input.GetMouseButtonUp(0)) 
			{
				_touched = false;
				// Example: touched at 10.0 s and released at 10.4 s gives 0.4 < 1.0, so insertion
				// is tried; a hold of 1.0 s or longer only clears the touch.
				if(Time.time - _touchTime < MaxTouchTime)
				{
					if(SlotMachine.Instance.TryInsertCoin(this))
					{
						StartCoroutine(InsertCoin());
					}
					else
					{
						GUIManager.Instance.ShowSimpleTextPopup(SimpleTextPopup.MessageTextType.CoinAlreadyInserted);
					}
				}
			}
		}
		
		if(!_touched && Rotating) 
		{
			Model.transform.Rotate(0.0f, RotateSpeed * Time.deltaTime, 0.0f); 
		}
	}
	
	public void OnTouch()
	{ 
		_touched = true;
		_touchTime = Time.time;
	}
	
	public void OnRelease()
	{ 
		
	}
	
	public IEnumerator InsertCoin()
	{
		Model.GetComponent<Animation>().Play(AnimationName);
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.DailySlotCoinFly);	// Play 'flying coin' sound
		// Waits for the named clip's length so the insert sound plays when the flight animation
		// ends.
		yield return new WaitForSeconds(Model.GetComponent<Animation>()[AnimationName].length);
		SlotMachine.Instance.PlayInsertCoinSound();
	}
	
	public float GetAnimationLength()
	{
		return Model.GetComponent<Animation>().clip.length;
	}
	
	public void ResetState()
	{
		// Samples frame 0 of the insert clip to put the model back at its start pose.
		Model.GetComponent<Animation>().GetClip(AnimationName).SampleAnimation(Model, 0);
		_touched = false;
	}	
}
