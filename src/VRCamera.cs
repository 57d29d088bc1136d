/*
 * Publishes the last VRCamera to run Awake through a static field; OnDestroy clears that field
 * only while it still points to itself.
 */
using UnityEngine;

public class VRCamera : MonoBehaviour {
	public static VRCamera instance;

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        // If another VRCamera has woken since, this check leaves the newer reference in place.
        if (instance == this)
        {
            instance = null;
        }
    }
}
