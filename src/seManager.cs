using UnityEngine;

/// <summary>
/// Lifetime of a one-shot sound object: it removes itself once its clip finishes.
/// </summary>
public class seManager : MonoBehaviour {
    private AudioSource audiosource;
    // Use this for initialization
    void Start () {
        audiosource = this.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        // Checked every frame, so a clip that never starts playing is destroyed on the first frame
        // after Start.
        if (!audiosource.isPlaying) {
            Object.Destroy(this.gameObject);
        }
	}
}
