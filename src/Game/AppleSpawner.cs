/*
 * Spawns apple objects at random spawn points on a random 1 to 3 second countdown, and destroys
 * each apple five seconds after it appears. Start registers the instance with the wood-cutting
 * GUI, which holds the reference used to call CheckSpawn; each call takes the frame's delta time
 * off the countdown.
 */
using UnityEngine;
using System;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.GUI;
using Selnotor.Harvest.GUI.MainMenu;
using Selnotor.Harvest.Extensions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


namespace Selnotor.Harvest.Game
{
    public class AppleSpawner : MonoBehaviour {



        public GameObject applePrefab;
        public Transform[] spawnPoints;
        /// <summary>
        /// Countdown in seconds. Starting at 0 makes the first active call spawn at once.
        /// </summary>
        private float cd = 0;

        void Start()
        {
            GameManager.GuiReference.WoodCutting.AppleSpawnerScript = this;
        }

        public void CheckSpawn()
        {
            // While the object is inactive, the countdown is frozen, not just the spawning.
            if (!gameObject.activeInHierarchy) return;

            cd -= Time.deltaTime;
            if (cd < 0)
            {
                cd = UnityEngine.Random.Range(1f, 3f);

                int random = UnityEngine.Random.Range(0, spawnPoints.Length);
                Transform transform = spawnPoints[random];
                GameObject Apple = Instantiate(applePrefab, transform.position, Quaternion.Euler(0, 0, 0));


                // The rotation is set after Instantiate, so each apple gets its own random tilt
                // and spin.
                Apple.transform.localRotation = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-80, -100), UnityEngine.Random.Range(0, 360), 0));

                Destroy(Apple, 5);
            }
        }


    }
}
