/*
 * Custom query named WonSlice. When a Wheel exists, it returns one result for it. The data always
 * holds IsSpinning, and once the wheel's private _result field is set, it also holds one entry
 * whose key is the last result segment's economy type and whose value is that segment's
 * Parameter1. The object found by FindObjectOfType serves only as the result's GameObject, while
 * all data is read from Wheel.Instance.
 */
using System.Collections.Generic;
using System.Reflection;
using JaldeLia.TestingAutomation.Queries.Extended;
using UMM.Models;

namespace PirateKings.Assets.UnityTestingAutomation.GameSpecific {
    public class WonSliceExtendedQueryHandler : ExtendedQueryHandler {
        private const BindingFlags BINDING_FLAGS_FIELD
            = BindingFlags.Instance
              | BindingFlags.Static
              | BindingFlags.NonPublic
              | BindingFlags.Public;

        /// <summary>
        /// InvokeMember needs InvokeMethod together with NonPublic and Instance to call a private
        /// instance method.
        /// </summary>
        private const BindingFlags BINDING_FLAGS_METHOD
             = BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance;

        public override string Name {
            get { return "WonSlice"; }
        }
        public WonSliceExtendedQueryHandler () {
        }

        public override ExtendedQueryResult[] GetResults () {
            var wheelView = UnityEngine.Object.FindObjectOfType<Wheel>();
            if (wheelView == null) {
                return new ExtendedQueryResult[0];
            }
            var extraData = GetExtraData();
            var result = new ExtendedQueryResult(wheelView.gameObject, extraData);
            return new[] { result };
            }
            private object GetWheelResultlFieldValue()
            {
                var fieldInfo = typeof(Wheel).GetField("_result", BINDING_FLAGS_FIELD);
                // Yields null both when the field does not exist and when Wheel.Instance's field
                // holds no result.
                var fieldValue = fieldInfo?.GetValue(Wheel.Instance);
                return fieldValue;
            }

        private Dictionary<string, string> GetExtraData () {
            var wheel = new Dictionary<string, string>();
            // The method is called only after _result is set, so a last result segment is
            // available.
            if(GetWheelResultlFieldValue() != null)
            {
                var economy = (WheelSegmentEconomy)typeof(Wheel).InvokeMember("GetLastResultSegmentEconomy", BINDING_FLAGS_METHOD, null, Wheel.Instance, null);
                // If EconomyType prints as X and Parameter1 as 5, the entry is X → "5". A later
                // segment with the same type would overwrite it, but only one is added per call.
                wheel[economy.EconomyType.ToString()] = economy.Parameter1.ToString();
            }
            wheel["IsSpinning"] = Wheel.Instance.IsSpinning.ToString();

            return wheel;
        }
    }
}
