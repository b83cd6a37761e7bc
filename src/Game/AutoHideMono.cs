using System.Runtime.CompilerServices;
using UnityEngine;
namespace Selnotor.Harvest.Game
{
  public class AutoHideMono : MonoBehaviour
  {
    private float HideIn;

    public void Update()
    {
      // Dividing by timeScale counts real seconds, so a popup still hides while the game is
      // slowed; a timeScale of zero makes this divide by zero.
      this.HideIn -= Time.deltaTime / Time.timeScale;
      if ((double) this.HideIn >= 0.0)
      {
          return;
      }
      GameObject obj = this.gameObject;
      obj.SetActive(false);
    }

    /// <summary>
    /// Show(2f) keeps the object active for about two real seconds; calling again restarts the
    /// countdown.
    /// </summary>
    public void Show(float showTime)
    {
      GameObject obj = this.gameObject;
      obj.SetActive(true);
      this.HideIn = showTime;
    }
  }
}
