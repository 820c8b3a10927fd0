#if UNITY_EDITOR
using UnityEditor;
#endif

using System;
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using PirateKings.Framework.Services;
using UnityEngine;
using JellyTools;
using JellyTools.Extensions;

namespace PirateKings.Framework.ScriptableObjectTypes
{
    [Serializable]
    public class FakePowerupsManagerResponseData : ScriptableObject
    {
        #region constants
        private const string POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FILE_PATH = "Assets/Resources/Powerups/FakePowerupsManagerResponseData.asset";
        private const string POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FILE_NAME = "FakePowerupsManagerResponseData.asset";
        private const string POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FILE_NAME_NO_EXT = "FakePowerupsManagerResponseData";
        private const string TARGET_RESOURCE_PATH = "Powerups/" + POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FILE_NAME_NO_EXT;
        private const string POWERUPS_FAKE_MANAGER_RESPONSE_DATA_PARENT_FOLDER = "Assets/Resources";
        private const string POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FILE_FOLDER_NAME = "Powerups";
        private const string POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FOLDER = POWERUPS_FAKE_MANAGER_RESPONSE_DATA_PARENT_FOLDER + "/" + POWERUPS_FAKE_MANAGER_RESPONSE_DATA_FILE_FOLDER_NAME;
        #region Default Values For Premium Items
        private const string CASH_MULTIPLIER_DEFAULT_NAME = "Wheel Cash";
        private const string CASH_MULTIPLIER_DEFAULT_DESCRIPTION = "All cash pricess on the wheel are doubled";
        private const string SPINS_REGENERATION_DEFAULT_NAME = "Faster Spin Regeneration";
        private const string SPINS_REGENERATION_DEFAULT_DSCRIPTION = "Speeding up the spins liquid regeneration by X";
        private const string SPINS_CAP_DEFAULT_NAME = "Enlarge Spin-Bar";
        private const string SPINS_CAP_DEFAULT_DESCRIPTION = "Enlarging the pin-bar's capacity by X";
        private const string FAST_MINERS_DEFAULT_NAME = "Faster Miners";
        private const string FAST_MINERS_DEFAULT_DESCRIPTION = "Speeding up miners";
        private const int DEFAULT_REMAINING_TIME = 180;
        private const int DEFAULT_DURATION = 180;
        #endregion
        #endregion
        #region static fields and properties
        private static FakePowerupsManagerResponseData _instance;
        #endregion
        #region data fields

        #region Cash Multiplier Data

        [SerializeField]
        public bool CashMultiplierActive;
        [SerializeField]
        public string CashMultiplierName;
        [SerializeField]
        public string CashMultiplierDescription;
        [SerializeField]
        public string CashMultiplierIconUrl;
        [SerializeField]
        public string CashMultiplierStoreItemId;
        [SerializeField]
        public int CashMultiplierDiscountAmount;
        [SerializeField]
        public float CashMultiplierOldItemPrice;
        [SerializeField]
        public int CashMultiplierPriceTier;
        [SerializeField]
        public int CashMultiplierMultiplier;
        [SerializeField]
        public int CashMultiplierDurationInSeconds;
        [SerializeField]
        public int CashMultiplierRemainingSeconds;
        [SerializeField]
        public int CashMultiplierLocationAtStore;

        #endregion

        #region Miners Speed Data

        [SerializeField]
        public bool MinersSpeedActive;
        [SerializeField]
        public string MinersSpeedName;
        [SerializeField]
        public string MinersSpeedDescription;
        [SerializeField]
        public string MainersSpeedIconUrl;
        [SerializeField]
        public string MainersSpeedStoreItemId;
        [SerializeField]
        public int MainersSpeedDiscountAmount;
        [SerializeField]
        public float MainersSpeedOldItemPrice;
        [SerializeField]
        public int MainersSpeedPriceTier;
        [SerializeField]
        public float MainersSpeedSpeed;
        [SerializeField]
        public int MainersSpeedDurationInSeconds;

        [SerializeField]
        public int MinersSpeedRemainingSeconds;

        #endregion

        #region Spins Cap Data

        [SerializeField]
        public bool SpinsCapActive;
        [SerializeField]
        public string SpinsCapName;
        [SerializeField]
        public string SpinsCapDescription;
        [SerializeField]
        public string SpinsCapIconUrl;
        [SerializeField]
        public string SpinsCapStoreItemId;
        [SerializeField]
        public int SpinsCapDiscountAmount;
        [SerializeField]
        public float SpinsCapOldItemPrice;
        [SerializeField]
        public int SpinsCapPriceTier;
        [SerializeField]
        public int SpinsCapCap;
        [SerializeField]
        public int SpinsCapDurationInSeconds;
        [SerializeField]
        public int SpinsCapRemainingSeconds;
        [SerializeField]
        public int SpinsCapLocationAtStore;

        #endregion

        #region SpinsRegeneration Data

        [SerializeField]
        public bool SpinsRegenerationActive;
        [SerializeField]
        public string SpinsRegenerationName;
        [SerializeField]
        public string SpinsRegenerationDescription;
        [SerializeField]
        public string SpinsRegenerationIconUrl;
        [SerializeField]
        public string SpinsRegenerationStoreItemId;
        [SerializeField]
        public int SpinsRegenerationDiscountAmount;
        [SerializeField]
        public float SpinsRegenerationOldItemPrice;
        [SerializeField]
        public int SpinsRegenerationPriceTier;
        [SerializeField]
        public int SpinsRegenerationSpinsToAdd;
        [SerializeField]
        public int SpinsRegenerationDurationInSeconds;
        [SerializeField]
        public int SpinsRegenerationRemainingSeconds;
        [SerializeField]
        public int SpinsRegenerationLocationAtStore;

        #endregion




        #endregion
        #region power up timed events and other events

        public event Action<PowerupType, int> TimedPowerupOn;
        public event Action<PowerupType> TimedPowerupOff;

        #endregion

        public static FakePowerupsManagerResponseData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var tmpInstance = Resources.Load<FakePowerupsManagerResponseData>(TARGET_RESOURCE_PATH);
                    _instance = tmpInstance;
                    if (_instance == null)
                    {
                        _instance = ScriptableObject.CreateInstance<FakePowerupsManagerResponseData>();
                        _instance.InitializeDefaults();
                        
                    }
                }
                return _instance;
            }
        
        }

        #region public methods that support debugging
        public void TurnOnTimedPowerup(PowerupType powerupType)
        {
            var powerupManager = JellyServiceLocator.PowerupManager;
            int remainingTime = 0;
            switch (powerupType)
            {
                case PowerupType.CashMultiplier:
                    remainingTime = CashMultiplierRemainingSeconds;
                    break;
                case PowerupType.SpinCap:
                    var newSpinCapPowerup = new SpinCapPowerup(GetFakeSpinCapPowerupServerData());
                    powerupManager.ActivatePowerup(newSpinCapPowerup).Catch(e =>
                        {
                            Debug.Log(e.Message);
                        }).Done(() =>
                            {
                                Debug.Log(">>> SpinCap powerup has been started");
                            });
                    break;
                case PowerupType.SpinRegeneration:
                    var newSpinsRegenerationPowerup = new SpinRegenerationPowerup(GetFakeSpinRegenerationPowerup());
                    powerupManager.ActivatePowerup(newSpinsRegenerationPowerup).Catch(e =>
                        {
                            Debug.Log(e.Message);
                        }).Done(() =>
                            {
                                Debug.Log(">>> SpinRegeneration powerup has been started");
                            });
                    break;
            }
            if (TimedPowerupOn != null)
                TimedPowerupOn(powerupType, remainingTime);
        }

        private SpinCapPowerupServerData GetFakeSpinCapPowerupServerData()
        {
            return new SpinCapPowerupServerData()
            {
                Cap = SpinsCapCap,
                Description = SpinsCapDescription,
                DurationInSeconds = SpinsCapDurationInSeconds,
                IndexAtStore = SpinsCapLocationAtStore,
                PowerupName = SpinsCapName,
                PremiumItemID = SpinsCapStoreItemId,
                RemainingSeconds = SpinsCapRemainingSeconds
            };
        }

        private SpinsRegenerationPowerupServerData GetFakeSpinRegenerationPowerup()
        {
            return new SpinsRegenerationPowerupServerData()
            {
                SpinsToAdd = SpinsRegenerationSpinsToAdd,
                Description = SpinsRegenerationDescription,
                DurationInSeconds = SpinsRegenerationDurationInSeconds,
                IndexAtStore = SpinsRegenerationLocationAtStore,
                PowerupName = SpinsRegenerationName,
                PremiumItemID = SpinsRegenerationStoreItemId,
                RemainingSeconds = SpinsRegenerationRemainingSeconds
            };
        }

        public void TurnOffTimedPowerup(PowerupType powerupType)
        {
        }

        public PowerupsDataResponse GetFakePowerupsDataResponse()
        {
            var powerupsResonse = new PowerupsDataResponse();

            // add available powerups according to their type
            powerupsResonse.CashMultiplierPowerup = new CashMultiplierPowerupServerData()
                {
                    PowerupName = CashMultiplierName,
                    Description = CashMultiplierDescription,
                    PremiumItemID = CashMultiplierStoreItemId,
                    Multiplier = CashMultiplierMultiplier,
                    DurationInSeconds = CashMultiplierDurationInSeconds,
                    IndexAtStore = CashMultiplierLocationAtStore,
                };
            // Remaining seconds is nulled in case the powerup is not active
            powerupsResonse.CashMultiplierPowerup.RemainingSeconds = CashMultiplierActive ?
                CashMultiplierRemainingSeconds : 0;

            powerupsResonse.MinersSpeedPowerup = new MinersSpeedPowerupServerData()
                {
                    IsActive = MinersSpeedActive,
                    PowerupName = MinersSpeedName,
                    Description = MinersSpeedDescription,
                    PremiumItemID = MainersSpeedStoreItemId,
                    Multiplier = MainersSpeedSpeed,
                };

            powerupsResonse.SpinBarCapPowerup = new SpinCapPowerupServerData()
                {
                    PowerupName = SpinsCapName,
                    Description = SpinsCapDescription,
                    PremiumItemID = SpinsCapStoreItemId,
                    Cap = SpinsCapCap,
                    DurationInSeconds = SpinsCapDurationInSeconds,
                    IndexAtStore = SpinsCapLocationAtStore,
                };
            // Remaining seconds is nulled in case the powerup is not active
            powerupsResonse.SpinBarCapPowerup.RemainingSeconds = SpinsCapActive ?
                SpinsCapRemainingSeconds : 0;

            powerupsResonse.SpinsRegenerationPowerup = new SpinsRegenerationPowerupServerData()
                {
                    PowerupName = SpinsRegenerationName,
                    Description = SpinsRegenerationDescription,
                    PremiumItemID = SpinsRegenerationStoreItemId,
                    SpinsToAdd = SpinsRegenerationSpinsToAdd,
                    DurationInSeconds = SpinsRegenerationDurationInSeconds,
                    IndexAtStore = SpinsRegenerationLocationAtStore,
                };
            // Remaining seconds is nulled in case the powerup is not active
            powerupsResonse.SpinsRegenerationPowerup.RemainingSeconds = SpinsRegenerationActive ?
                SpinsRegenerationRemainingSeconds : 0;

            return powerupsResonse;
        }

        public void MakeDebugPurchase(PowerupType powerup, Action<BuyProductResultType> purchaseCallback)
        {
            int remainingSeconds = 0;
            switch (powerup)
            {
                case PowerupType.CashMultiplier:
                    CashMultiplierActive = true;
                    remainingSeconds = CashMultiplierRemainingSeconds;
                    TurnOnTimedPowerup(powerup);
                    break;
                case PowerupType.MinersSpeed:
                    MinersSpeedActive = true;
                    break;
                case PowerupType.SpinCap:
                    SpinsCapActive = true;
                    remainingSeconds = SpinsCapRemainingSeconds;
                    TurnOnTimedPowerup(powerup);
                    break;
                case PowerupType.SpinRegeneration:
                    SpinsRegenerationActive = true;
                    remainingSeconds = SpinsRegenerationRemainingSeconds;
                    TurnOnTimedPowerup(powerup);
                    break;
            }
            purchaseCallback.SafeInvoke(BuyProductResultType.Success);
        }

        public void InitializeDefaults()
        {
            CashMultiplierName = CASH_MULTIPLIER_DEFAULT_NAME;
            CashMultiplierDescription = CASH_MULTIPLIER_DEFAULT_DESCRIPTION;
            CashMultiplierDurationInSeconds = DEFAULT_DURATION;
            CashMultiplierRemainingSeconds = DEFAULT_REMAINING_TIME;
            MinersSpeedName = FAST_MINERS_DEFAULT_NAME;
            MinersSpeedDescription = FAST_MINERS_DEFAULT_DESCRIPTION;
            SpinsCapName = SPINS_CAP_DEFAULT_NAME;
            SpinsCapDescription = SPINS_CAP_DEFAULT_DESCRIPTION;
            SpinsCapDurationInSeconds = DEFAULT_DURATION;
            SpinsCapRemainingSeconds = DEFAULT_REMAINING_TIME;
            SpinsRegenerationName = SPINS_REGENERATION_DEFAULT_NAME;
            SpinsRegenerationDescription = SPINS_REGENERATION_DEFAULT_DSCRIPTION;
            SpinsRegenerationDurationInSeconds = DEFAULT_DURATION;
            SpinsRegenerationRemainingSeconds = DEFAULT_REMAINING_TIME;
        }

        public ClientPremiumPackage CreateFakePowerupPackages()
        {
            var fakePowerupsPackage = new ClientPremiumPackage();
            fakePowerupsPackage.ID = "Fake Powerups Package";
            fakePowerupsPackage.Items = new List<PremiumItem>();

            // add cash multiplier
            var cashMultiplierPremiumItem = new PremiumItem()
                {
                    Amount = 1,
                    ExternalId = CashMultiplierStoreItemId,
                    PriceTier = 3,
                    Type = InAppType.Powerup,
                    ItemAmountFree = 1,
                    ItemDiscountAmount = 20,
                };
            fakePowerupsPackage.Items.Add(cashMultiplierPremiumItem);

            // add spins regeneration
            var spinsRegenerationPremiumItem = new PremiumItem()
                {
                    Amount = 1,
                    ExternalId = SpinsRegenerationStoreItemId,
                    PriceTier = 3,
                    Type = InAppType.Powerup,
                    ItemAmountFree = 1,
                    ItemDiscountAmount = 20,

                };
            fakePowerupsPackage.Items.Add(spinsRegenerationPremiumItem);

            // add spins cap
            var spinsCapPremiumItem = new PremiumItem()
                {
                    Amount = 1,
                    ExternalId = SpinsCapStoreItemId,
                    PriceTier = 3,
                    Type = InAppType.Powerup,
                    ItemAmountFree = 1,
                    ItemDiscountAmount = 20,
                };
            fakePowerupsPackage.Items.Add(spinsCapPremiumItem);

            // add miners speed
            var minersSpeedPremiumItem = new PremiumItem()
                {
                    Amount = 1,
                    ExternalId = MainersSpeedStoreItemId,
                    PriceTier = 3,
                    Type = InAppType.Powerup,
                    ItemAmountFree = 1,
                    ItemDiscountAmount = 20,
                };
            fakePowerupsPackage.Items.Add(minersSpeedPremiumItem);


            return fakePowerupsPackage;
        }

        public void SpinWasDone()
        {
        }

        public void AttackWasDone()
        {
        }
        #endregion

    
    }
}
