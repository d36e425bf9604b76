using UnityEngine;

public class SpecialEffectsScript : MonoBehaviour {
	public static SpecialEffectsScript Instance;

	void Awake () {
		Instance = this;
	}

	// The glitter goes off at pos and is removed 2 s later.
	public void Explosion (Vector3 pos) {
		Object obj = Resources.Load("Playing/Particle/glitter_21");
		Destroy(Instantiate(obj, pos, Quaternion.identity), 2.0f);
	}
}
