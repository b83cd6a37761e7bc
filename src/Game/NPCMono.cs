/*
 * Unity component that passes a node-finished signal to exactly one of its three assigned targets.
 */
using UnityEngine;

namespace Selnotor.Harvest.Game
{
    public class NPCMono : MonoBehaviour
    {
        public NPC CurrentNPC;
        public Animal CurrentAnimal;
        public Enemy CurrentEnemy;

        /// <summary>
        /// Checks animal, then NPC, then enemy; only the first non-null one is notified, and
        /// nothing happens if all are null.
        /// </summary>
        private void OnNodeFinished()
        {
            if (CurrentAnimal != null)
            {
                CurrentAnimal.OnNodeFinished();
            }
            else if (CurrentNPC != null)
            {
                CurrentNPC.OnNodeFinished();
            }
            else if (CurrentEnemy != null)
            {
                CurrentEnemy.OnNodeFinished();
            }
        }
    }
}
