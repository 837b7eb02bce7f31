using UnityEngine;

public class AppVersionLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		UILabel versionTxt = this.GetComponent<UILabel> ();
		if (versionTxt != null) {
			// Shows the bundle version, for example "app: " followed by the version.
			versionTxt.text = "app: " + CurrentBundleVersion.version;
		}

	}

	// Update is called once per frame
	void Update () {
	
	}
}
