/*
 * Lets option controls request a toggle refresh when the pointer is released, with a click sound.
 * Only the instance flagged as MainWindow applies the request in its Update.
 */
using Selnotor.Harvest.Management;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Selnotor.Harvest.General
{
  public class OptionsMono : MonoBehaviour, IPointerUpHandler
	{
    public bool MainWindow;

    public void Update()
    {
      // The other instances only raise the request flag and never apply it.
      if (!this.MainWindow || !GameManager.GuiReference.Options.ToggleNextFrame)
        return;
      GameManager.GuiReference.Options.UpdateToggle();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      GameManager.MusicMono.PlaySound(GameManager.MusicMono.Click, false);
      GameManager.GuiReference.Options.ToggleNextFrame = true;
    }
  }
}
