using UnityEngine;
using System.Collections.Generic;
using JellyTools;

//Singleton script attached to the Wheel Interaction Controller. Handles the opening and closing of the Daily Spin collider and animations. Also assigns the paytable maps to the object.
public class DailySpin : JellySingleton<DailySpin, DailySpin>
{
    public ParticleSystem DustParticles;
    public Renderer Paytable;
    public List<GameObject> ShipInteriorFiller;

    /// <summary>
    /// Shifts the paytable texture by half its width when the player is logged in to Facebook.
    /// </summary>
    public readonly Vector2 FacebookOffset = new Vector2(0.5f, 0);

    void Start()
    {
        // Read once in Start, so a later login does not change the paytable.
        Paytable.material.SetTextureOffset("_MainTex", JellyServiceLocator.PirateKingsFacebook.IsLoggedIn ? FacebookOffset : Vector2.zero);        
    }

    //Lifts the Wheel and its base plane outside of the cabinett and hides the dust particles.
    public void AnimateVisibility(bool isVisible)
    {
        StartCoroutine(AnimationUtil.Play(GetComponent<Animation>(), "ShowDaily", !isVisible));

        SetDustVisibility(isVisible);
		
        if(isVisible)
        {
            // The tutorial close prompt appears only when the wheel is shown.
            TutorialManager.Instance.ShowCloseDailyAnimation();
        }
    }

    //Enables/disables and plays the dust particales that appear under the wheel box.
    public void SetDustVisibility(bool isVisible)
    {
        DustParticles.gameObject.SetActive(isVisible);

        // Play runs only when the dust is shown. Hiding deactivates the object instead.
        if (isVisible)
        {
            DustParticles.Play();
        }
    }

    //Opens the paytable.
    public void OpenPaytable()
    {
        GUIManager.Instance.OpenPaytable();
    }

    public override void Init()
    {
        
    }
}
