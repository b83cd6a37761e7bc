/*
 * Switches the game into and out of the woodcutting minigame. Setup shows its UI and camera, marks
 * the player as lumberjack and hides the battle UI. Update drives the spawners each frame, and
 * Delete undoes these changes and saves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;

namespace Selnotor.Harvest.Game
{
    public class Lumberjack{

        public Lumberjack()
        {

        }

        public void Update()
        {
            // Spawners set these references in their own Start, so either one can still be null
            // during the first frames.
            if(GameManager.GuiReference.WoodCutting.WoodSpawnerScript != null)
            {
                GameManager.GuiReference.WoodCutting.WoodSpawnerScript.CheckSpawn();
            }
            if (GameManager.GuiReference.WoodCutting.AppleSpawnerScript != null)
            {
                GameManager.GuiReference.WoodCutting.AppleSpawnerScript.CheckSpawn();
            }
        }

        public void Setup()
        {
            GameManager.GuiReference.WoodCutting.Show();
            GameManager.GuiReference.WoodcuttingCamera.gameObject.SetActive(true);
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.lumberjack;
            GameManager.GuiReference.BattleUI.Main.SetActive(false);

            // The helper message is shown only when it is not already active in the hierarchy.
            if (!GameManager.GuiReference.BumbleCat.Main.activeInHierarchy)
            {
                GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("890"), 7);
            }
        }

        public void Delete()
        {
            GameManager.GuiReference.WoodcuttingCamera.gameObject.SetActive(false);
            GameManager.GuiReference.WoodCutting.Hide();
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.normal;
            GameManager.GuiReference.BumbleCat.Hide();
            GameManager.GuiReference.BattleUI.Show();

            GameManager.FileManager.UpdateSavegameFile();
        }
    }
}
