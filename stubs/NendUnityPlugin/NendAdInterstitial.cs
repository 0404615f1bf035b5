// Stand-in for the Nend ad SDK (NendUnityPlugin): no ad network here; it logs what it is asked
// and shows no ad.
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdInterstitial
    {
        public static readonly NendAdInterstitial Instance = new NendAdInterstitial();

        public void Load(string apiKey, string spotId) { Debug.Log("NendAdInterstitial.Load " + apiKey + " " + spotId); }

        public void Show() { Debug.Log("NendAdInterstitial.Show (no ad shown)"); }
    }
}
