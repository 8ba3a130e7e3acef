using System;
using System.Collections.Generic;
using Microsoft.Phone.Shell;

namespace TubecastUI
{
    /// <summary>
    /// Keeps an object under a key across navigation and tombstoning: in the state dictionary
    /// given, or in the application's PhoneApplicationService state when that is null.
    /// </summary>
    public static class TombstoneState
    {
        private static IDictionary<String, Object> GetState(IDictionary<String, Object> pState)
        {
            return pState ?? PhoneApplicationService.Current.State;
        }

        /// <summary>
        /// bOverwrite replaces an object already stored under the key, else that one is kept.
        /// bSerialize needs no work here: the platform serializes the state when it tombstones.
        /// </summary>
        public static void AddTombstoneObject(IDictionary<String, Object> pState, String pKey, Object pValue, Boolean bSerialize, Boolean bOverwrite)
        {
            IDictionary<String, Object> vState = GetState(pState);
            if (bOverwrite || !vState.ContainsKey(pKey))
                vState[pKey] = pValue;
        }

        public static Boolean IsTombstoneObjectExists(IDictionary<String, Object> pState, String pKey)
        {
            return GetState(pState).ContainsKey(pKey);
        }

        /// <summary>
        /// The object stored under the key, or null.
        /// </summary>
        public static Object GetTombstoneObject(IDictionary<String, Object> pState, String pKey)
        {
            Object vValue;
            GetState(pState).TryGetValue(pKey, out vValue);
            return vValue;
        }

        public static void Clear(IDictionary<String, Object> pState, String pKey)
        {
            GetState(pState).Remove(pKey);
        }
    }
}
