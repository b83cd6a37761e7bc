using System.Runtime.CompilerServices;
using UnityEngine;
namespace Selnotor.Harvest.Game
{
  public class AutoHideMono : MonoBehaviour
  {
    private float HideIn;

    public void Update()
    {
      // Real seconds, so a popup still hides while the game is slowed or paused.
      this.HideIn -= Time.unscaledDeltaTime;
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
