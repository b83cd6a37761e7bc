// Stand-in for the Liquidum rain-and-thunder effect asset (GuiReference.Liquidum): the public fields the game
// writes; a requested thunder strike (ThunderEmitNow) is "emitted" on the next Update and the flag cleared.
using UnityEngine;

public class Liquidum : MonoBehaviour
{
    public bool Emit;
    public bool RainEmit;
    public bool ThundersActive;
    public bool UseThunderBolts;
    public bool ThunderEmitNow;
    public float ThundersSoundVolume;

    void Update()
    {
        if (ThunderEmitNow)
            ThunderEmitNow = false;
    }
}
