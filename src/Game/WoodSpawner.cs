/*
 * Spawns wood at a random spawn point after each random interval; Lumberjack.Update drives it
 * through the reference this registers in Start.
 */
using System;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
    public class WoodSpawner : MonoBehaviour
    {
        public GameObject woodPrefab;

        public Transform[] spawnPoints;
        private float cd; //countdown for spawn

        void Start()
        {
            Management.GameManager.GuiReference.WoodCutting.WoodSpawnerScript = this;
        }


        public void CheckSpawn()
        {
            // The countdown pauses while the spawner is inactive; because it starts at zero, the
            // first active call spawns at once.
            if (!gameObject.activeInHierarchy)
                return;
            cd -= Time.deltaTime;
            if (cd < 0)
            {
                cd = UnityEngine.Random.Range(0.7f, 1.2f);
                
                int index = UnityEngine.Random.Range(0, spawnPoints.Length);
                Transform t = spawnPoints[index];

                GameObject g = Instantiate(woodPrefab, t.position, Quaternion.Euler(0, 0, 0));
                // A pitch near -90 turns the forward axis upward, which is the direction Wood
                // launches along; the yaw is random.
                g.transform.localRotation = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-80, -100), UnityEngine.Random.Range(0, 360), 0));
                Destroy(g, 5);
            }
        }
    }
}
