// Stand-in for the PlayMaker visual-scripting component: the game only switches it on and off (Behaviour.enabled),
// so it is an empty MonoBehaviour that runs no state machine.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
}
