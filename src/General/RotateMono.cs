/*
 * Spins its object at RotateSpeed degrees per second about each enabled axis. Rotation stops while
 * the left mouse button is held.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Selnotor.Harvest.General
{
  public class RotateMono : MonoBehaviour
  {
    public float RotateSpeed;
    public bool RotateX;
    public bool RotateY;
    public bool RotateZ;

    public void Update()
    {
      // Rotation stops only for frames in which the button is down.
      if (Input.GetMouseButton(0))
        return;
      float num1 = 0.0f;
      float num2 = 0.0f;
      float num3 = 0.0f;
      if (this.RotateX)
        num1 = this.RotateSpeed;
      if (this.RotateY)
        num2 = this.RotateSpeed;
      if (this.RotateZ)
        num3 = this.RotateSpeed;
      // Scaled by deltaTime: speed 90 on one axis turns 45 degrees in half a second.
      this.gameObject.transform.Rotate(new Vector3(num1 * Time.deltaTime, num2 * Time.deltaTime, num3 * Time.deltaTime));
    }
  }
}
