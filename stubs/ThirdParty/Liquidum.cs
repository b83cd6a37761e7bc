// Stand-in for the Liquidum rain-and-thunder effect asset (GuiReference.Liquidum): the public fields the game
// writes; nothing is emitted.
using UnityEngine;

public class Liquidum : MonoBehaviour
{
    public bool Emit;
    public bool RainEmit;
    public bool ThundersActive;
    public bool UseThunderBolts;
    public bool ThunderEmitNow;
    public float ThundersSoundVolume;
}
