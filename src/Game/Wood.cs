/*
 * Flying log or apple in the woodcutting minigame: it launches itself when spawned, and when a
 * trigger tagged Blade touches it, it leaves a sliced copy, plays a sound and reports the cut.
 */
using System;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
    public class Wood : MonoBehaviour
    {
        public GameObject fruitSlicedPrefab;
        public bool isApple;

        Rigidbody rb;

        void Start()
        {
            rb = GetComponent<Rigidbody>();

            // Applies an impulse of 210 to 269 along the object's forward axis, which WoodSpawner
            // tilts to point roughly upward.
            rb.AddForce(transform.forward * UnityEngine.Random.Range(210, 270), ForceMode.Impulse);
        }

        void OnTriggerEnter(Collider col)
        {
            
            if (col.tag == "Blade")
            {
                Vector3 direction = (col.transform.position - transform.position).normalized;
                Quaternion rotation = Quaternion.LookRotation(direction);
                // The sliced copy is turned to face from this object toward the blade.
                GameObject fruitSliced = Instantiate(fruitSlicedPrefab, transform.position, rotation);

                if (isApple)
                {
                    Management.GameManager.MusicMono.PlaySound(Management.GameManager.MusicMono.ChopApple);
                }
                else
                {
                    Management.GameManager.MusicMono.PlaySound(Management.GameManager.MusicMono.ChopLog);
                }
                Destroy(fruitSliced, 3);
                // Destroy takes effect only at the end of the frame, so the reporting calls below
                // still run.
                Destroy(gameObject);

                if (isApple)
                {
                    Management.GameManager.GuiReference.WoodCutting.CutApple();
                }
                else
                {
                    Management.GameManager.GuiReference.WoodCutting.Cut();
                }
            }
        }
    }
}
