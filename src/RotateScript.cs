using UnityEngine;

public class RotateScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
 void Update () {
     // Spins about -Z at 5 degrees per second, independent of frame rate.
     transform.Rotate (-Vector3.forward * 5f * Time.deltaTime);
 }
}
