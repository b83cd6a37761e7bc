using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The developer level editor: the list of SelectListTile entries under Main and the
    /// coordinate label. It also makes the hand object, the preview that follows the pointer.
    /// </summary>
    public class EditorUI : MonoBehaviour
    {
        public GameObject Main;
        /// <summary>Written by SetMapTile in both editors.</summary>
        public Text Koordinaten;

        /// <summary>
        /// Starts with a hand object, because a right click turns it without a check.
        /// </summary>
        public void Show()
        {
            this.Main.SetActive(true);
            this.SetHandObject("basicFloor");
        }

        public void Hide()
        {
            this.Main.SetActive(false);
            // Leaving the editor leaves the editor scene, so the menu gets its input again.
            GameManager.CurrentGameScene = GameManager.GameScene.Menu;
            GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
        }

        /// <summary>
        /// Puts the object with this LevelEditor.SetMapTile id into the hand. The preview sits at
        /// the scene root, at the origin, where LevelEditor.Reset does not clear it, and has no
        /// colliders, so the pointer still reaches the raster tiles beneath it.
        /// </summary>
        public void SetHandObject(string id)
        {
            GameManager.LevelEditor.HandObject = id;
            if (GameManager.LevelEditor.HandObjectGO != null)
            {
                Object.Destroy(GameManager.LevelEditor.HandObjectGO);
            }
            GameManager.LevelEditor.HandObjectRotation = 0;

            GameObject prefab = this.GetPrefab(id);
            if (prefab == null)
            {
                GameManager.LevelEditor.HandObjectGO = new GameObject();
                return;
            }
            GameManager.LevelEditor.HandObjectGO = Object.Instantiate(prefab);
            foreach (Collider collider in GameManager.LevelEditor.HandObjectGO.GetComponentsInChildren<Collider>(true))
            {
                Object.Destroy(collider);
            }
        }

        GameObject GetPrefab(string id)
        {
            PrefabManager prefabs = GameManager.PrefabManager;
            switch (id)
            {
                case "basicFloor": return prefabs.BasicFloor[0];
                case "boden": return prefabs.Boden;
                case "path": return prefabs.Path2Way;
                case "feld": return prefabs.Feld;
                case "water": return prefabs.Water;
                case "waterBorder": return prefabs.WasserRand;
                case "waterEdge": return prefabs.WasserEcke;
                case "waterEdge2": return prefabs.WasserEcke2;
                case "trees": return prefabs.Tree[0];
                case "scarecrow": return prefabs.Scarecrow;
                case "signBuild": return prefabs.Sign_Build;
                case "plants": return prefabs.Plants[0];
                case "stones": return prefabs.Stones[0];
                case "waterDecoration": return prefabs.WaterDecoration[0];
                case "bed": return prefabs.Bed;
                case "lumber": return prefabs.Lumber;
                case "forestEntrance": return prefabs.ForestEntrance;
                case "goldchest": return prefabs.Goldchest[0];
                case "futtermaschine": return prefabs.Futtermaschine;
                case "zeichentisch": return prefabs.Zeichentisch;
                case "wassertrog": return prefabs.WasserTrog;
                case "laden": return prefabs.Laden;
                case "lager": return prefabs.Lager;
                case "generator": return prefabs.Generator;
                case "gluecksrad": return prefabs.Gluecksrad;
                case "spawn": return prefabs.Spawn;
                case "strauchBeeren": return prefabs.Strauch_Beeren;
                case "zaun": return prefabs.Zaun[0];
                case "zaunecke": return prefabs.ZaunEcke;
                case "zauntor": return prefabs.ZaunTor[0];
                case "playerHouse1": return prefabs.PlayerHouse1;
                case "laterne": return prefabs.Laterne;
                case "huehnerstall": return prefabs.Huehnerstall;
                case "wolf": return prefabs.Wolf[0];
                case "bear": return prefabs.Bear[0];
                case "pig": return prefabs.AnimalPig;
                case "cow": return prefabs.AnimalCow[0];
                case "chicken": return prefabs.AnimalChicken[0];
                // "delete" has no object of its own; its hand object is empty.
                default: return null;
            }
        }
    }
}
