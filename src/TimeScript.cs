/*
 * An empty script; Scenes.Ride adds one object holding it to every ride scene.
 */
using UnityEngine;

public class TimeScript : MonoBehaviour {

}
