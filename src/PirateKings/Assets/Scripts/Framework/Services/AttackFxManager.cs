/*
 * Plays the cash-multiplier attack effect by showing one serialized effect object on the FX canvas
 * and returning the effect's completion promise.
 */
using PirateKings;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using RSG;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Services
{
    public class AttackFxManager : MonoBehaviour
    {

        [SerializeField]
        private Transform _fxUiCanvas;
        [SerializeField]
        private CashMultiplierTextEffect _cashMultiplierEffect;

        public IPromise PlayMultipliedAttackEffect(int multiplier)
        {
            // Passing false keeps the effect's local position, rotation and scale, so it is laid
            // out relative to the canvas.
            _cashMultiplierEffect.transform.SetParent(_fxUiCanvas, false);
            _cashMultiplierEffect.gameObject.SetActive(true);
            return _cashMultiplierEffect.PlayAttackMultiplierEffect(multiplier);
        }
    }
}
