/*
 * Moves a physics body after the mouse while the left button is held and leaves a trail object
 * behind it. Its BoxCollider is on only while the pointer moves faster than 40 world units per
 * second, and the chopping sound plays once per press. Each press calls StartCutting, which also
 * tells the wood-cutting GUI a new cut began. Each release calls StopCutting, which lets the trail
 * fade out on its own.
 */
using UnityEngine;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.GUI;
using Selnotor.Harvest.GUI.MainMenu;
using Selnotor.Harvest.Extensions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Selnotor.Harvest.Game
{
    public class Blade : MonoBehaviour
    {
        public GameObject bladeTrailPrefab;

        bool isCutting = false;

        Vector2 previousPosition;

        GameObject currentBladeTrail;

        Rigidbody rb;

        public Camera cam;

        BoxCollider boxCollider;

        /// <summary>
        /// Reset on each press, so at most one chopping sound plays per press.
        /// </summary>
        bool soundPlayed;
        // Start is called before the first frame update
        void Start()
        {
            rb = GetComponent<Rigidbody>();
            boxCollider = GetComponent<BoxCollider>();
        }


        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                soundPlayed = false;
                StartCutting();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                StopCutting();
            }

            if (isCutting)
            {
                UpdateCut();
            }
        }

        void UpdateCut()
        {
            // ScreenToWorldPoint returns a Vector3; storing it as a Vector2 drops the depth.
            Vector2 newPosition = cam.ScreenToWorldPoint(Input.mousePosition);

            rb.position = newPosition;

            // Pointer speed in world units per second. For example, 0.5 units in a 0.01 s frame
            // gives 50, which is above 40, so the collider is enabled.
            float velocity = (newPosition - previousPosition).magnitude / Time.deltaTime;

            if (velocity > 40)
            {
                if (!soundPlayed)
                {
                    soundPlayed = true;
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.Chopping, false);
                }

                
                boxCollider.enabled = true;
            }
            else
            {
                boxCollider.enabled = false;
            }

            previousPosition = newPosition;
        }

        void StartCutting()
        {
            isCutting = true;
            currentBladeTrail = Instantiate(bladeTrailPrefab, transform);
            // Seeding the position at the press means the first speed check measures from here,
            // not from where the last cut ended.
            previousPosition = cam.ScreenToWorldPoint(Input.mousePosition);
            // The collider stays off until the first fast movement, so pressing on an object
            // without moving does not hit it.
            boxCollider.enabled = false;
            GameManager.GuiReference.WoodCutting.NewCut();
        }

        void StopCutting()
        {
            isCutting = false;
            if (currentBladeTrail != null)
            {
                // The trail is detached first so it stays where it is and fades out, instead of
                // following or being destroyed with the blade.
                currentBladeTrail.transform.SetParent(null);
                Destroy(currentBladeTrail, 2f);
            }
            boxCollider.enabled = false;

        }

       
    }
}
