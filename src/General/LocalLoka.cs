/*
 * Keeps a UI Text showing the localized string for ID and refreshes it when the language changes.
 * Start fills the text, records the original font and size, and subscribes to language changes,
 * while OnDestroy unsubscribes.
 */
using UnityEngine;
using Selnotor.Harvest.Management;
using UnityEngine.UI;

namespace Selnotor.Harvest.General{
    public class LocalLoka : MonoBehaviour 
    {
        private Text label;
        public string ID;
        private int fontSizeStartValue;
        private Font startfont;
    
    // Use this for initialization
    private void Awake ()
    {
        label = gameObject.GetComponent<Text>();
    }
    private void Start()
    {
        if(label != null)
        {
            label.text = GoogleDocRetriever.GetLocalizedText(ID);
        }
        else{
            Debug.LogWarning("("+gameObject.name+") LocalLoka-Error - no text-object attached! Name: "+GoogleDocRetriever.GetLocalizedText(ID));
            return;
        }
        // Captured once so CheckFont shrinks from the original size instead of compounding; a
        // start size of 36 becomes 26 on every Russian switch.
        fontSizeStartValue = label.fontSize;
        startfont = label.font;
        GoogleDocRetriever.Instance.OnLanguageChanged += new LokaEventHandler(Instance_OnLanguageChanged);
        CheckFont();
    }
    private void CheckFont()
    {
         if(label == null)
         {
             label = gameObject.GetComponent<Text>();
         }
        if(GameManager.PrefabManager != null)
        {
        if(GoogleDocRetriever.Instance.CurrentLanguage == Languages.Russian)
        {           
            label.font = GameManager.PrefabManager.FontRussian;
            // Sizes below 30 are left alone. The check reads the current size, but the new size
            // comes from the stored start value.
            if(label.fontSize >= 30)
            {
                label.fontSize = fontSizeStartValue-10;
            }            
        }
        else{   
            label.font = startfont;   
            label.fontSize = fontSizeStartValue;       
        }
        }
    }
    private void Instance_OnLanguageChanged ()
    {
        label.text = GoogleDocRetriever.GetLocalizedText(ID);
        CheckFont();
    }
    private void OnDestroy()
    {
// A fresh delegate still removes the handler, because delegates compare equal by target and
// method.
GoogleDocRetriever.Instance.OnLanguageChanged -= new LokaEventHandler(Instance_OnLanguageChanged);
    }

    }
}
