namespace Selnotor.Heaven.General
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Selnotor.Harvest.Management;
    
    /// <summary>
    /// Is attached to items on the select list
    /// </summary>
    public class SelectListTile : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>
        /// We define an identifier so that we know what item this is
        /// </summary>
        public string Identifier;

        /// <summary>
        /// We put the item into the hand
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Cleared before the hand object is set, because the player editor's tile is hidden by
            // the click and then never receives its exit event, which would leave map clicks
            // blocked.
            GameManager.FlowManager.MouseOverButton = false;

            // The player editor and the level editor each have their own hand object, so the
            // identifier goes only to the editor that is active.
            if (GameManager.LevelEditor.PlayerEditor)
            {
                GameManager.GuiReference.PlayerEditorUI.SetHandObject(Identifier);
                // In the player editor a pick ends the selection, while the level editor list
                // stays open for further picks.
                GameManager.GuiReference.PlayerEditorUI.CloseSelection();
            }
            else
            {
                GameManager.GuiReference.EditorUI.SetHandObject(Identifier);
                // The list stays under the pointer, so the next press is the list's too.
                GameManager.FlowManager.MouseOverButton = true;
            }
        }

        /// <summary>
        /// We mark the mouse as being over a button
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Map tiles check this flag and ignore presses while it is set, so a click on the list
            // does not also place an object on the map behind it.
            GameManager.FlowManager.MouseOverButton = true;
        }

        /// <summary>
        /// We mark the mouse as no longer being over a button
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            GameManager.FlowManager.MouseOverButton = false;
        }
    }
}
