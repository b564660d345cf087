/*
 * An empty MonoBehaviour, which the photo screen attaches to the main camera.
 */
using UnityEngine;

public class ForegroundBlender : MonoBehaviour {
}
