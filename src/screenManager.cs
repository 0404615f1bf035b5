using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;

/// <summary>
/// Placeholder component; every method here is empty, so attaching it has no effect.
/// </summary>
public class screenManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Does nothing with the prefab name it receives.
    /// </summary>
    public void changeScreen(string prefab) {
    }
}
