// A stand-in of the effect caster of an outside effects package that is not served: FireTheGun1
// only switches it on, so it is a script with nothing more.
using UnityEngine;

public class MGE_effectCaster : MonoBehaviour
{
}
