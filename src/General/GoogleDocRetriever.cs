/*
 * Turns underscore-separated text assets from Resources into lookup tables of per-language text,
 * and returns the text for the currently selected language. Awake lets only the first retriever
 * become the instance and fill the four static dictionaries. Start then registers that component
 * on GameManager. DocObject holds one row. GetLocalizedText and GetDialogue read
 * instance.CurrentLanguage, while DocObject.GetText1 and ChangeLanguage go through
 * GameManager.GoogleDocRetriever. The two name loaders are static and fill lists on FlowManager
 * instead of a dictionary.
 */
namespace Selnotor.Harvest.General
{
	using Selnotor.Harvest.Management;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// Object used to pass information about the text in a doc
	/// </summary>
	public class DocObject
	{
		/// <summary>
		/// One text per supported language, filled from the four text columns of a row; GetText1
		/// picks among them by the current language.
		/// </summary>
		public string Text1EN;
		public string Text1DE;
		public string Text1RU;
		public string Text1FR;

		/// <summary>
		/// Extra columns that only the newspaper rows carry; the four-argument constructor leaves
		/// them null.
		/// </summary>
		public string Bonus1;
		public string Bonus2;

		public DocObject(string en, string de, string ru, string fr)
		{
			Text1EN = en;
			Text1DE = de;
			Text1RU = ru;
			Text1FR = fr;
		}

		public DocObject(string en, string de, string ru, string fr, string bonus1, string bonus2)
		{
			Text1EN = en;
			Text1DE = de;
			Text1RU = ru;
			Text1FR = fr;
			Bonus1 = bonus1;
			Bonus2 = bonus2;
		}

		/// <summary>
		/// Reads the language through the GameManager reference, which is assigned in Start, so
		/// this depends on that Start having run; any language outside the four cases falls back to
		/// English.
		/// </summary>
		public string GetText1()
		{
			switch (GameManager.GoogleDocRetriever.CurrentLanguage)
			{
				case Languages.English:
					{
						return Text1EN;
					}
				case Languages.German:
					{
						return Text1DE;
					}
				case Languages.Russian:
					{
						return Text1RU;
					}
				case Languages.French:
					{
						return Text1FR;
					}
				default:
					{
						return Text1EN;
					}
			}
		}

		public string GetBonus1()
		{
			return Bonus1;
		}

		public string GetBonus2()
		{
			return Bonus2;
		}
	}

	/// <summary>
	/// Loads the localized texts
	/// </summary>
	public class GoogleDocRetriever : MonoBehaviour
	{

		/// <summary>
		/// Language has changed
		/// </summary>
		public event LokaEventHandler OnLanguageChanged;

		/// <summary>
		/// Current language selected
		/// </summary>
		public Languages CurrentLanguage = Languages.German;

		/// <summary>
		/// General in-game texts
		/// </summary>
		public static Dictionary<string, DocObject> GeneralTexts;

		/// <summary>
		/// Newspaper texts
		/// </summary>
		public static Dictionary<string, DocObject> Newspapers;

		/// <summary>
		/// male dialogues
		/// </summary>
		public static Dictionary<string, DocObject> DialoguesMale;

		/// <summary>
		/// female dialogues
		/// </summary>
		public static Dictionary<string, DocObject> DialoguesFemale;
		
		/// <summary>
		/// Item instance
		/// </summary>
		private static GoogleDocRetriever instance = null;

		/// <summary>
		/// gets the item Instance
		/// </summary>
		public static GoogleDocRetriever Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Change the language
		/// </summary>
		/// <param name="_newLanguage"></param>
		/// <param name="force"></param>
		public void ChangeLanguage(Languages _newLanguage, bool force)
		{
			// Without force, choosing the language that is already current does nothing; with
			// force the event fires anyway.
			if (GameManager.GoogleDocRetriever.CurrentLanguage != _newLanguage || force)
			{
				GameManager.GoogleDocRetriever.CurrentLanguage = _newLanguage;
				// With no listener attached there is nothing to tell.
				this.OnLanguageChanged?.Invoke();
			}
		}

		/// <summary>
		/// Awake method
		/// </summary>
		void Awake()
		{
			// Only the first retriever to wake becomes the instance and loads the tables; later
			// ones return here and leave the static dictionaries as they are.
			if (instance != null)
			{
				return;
			}

			instance = this;

			// All four tables are loaded in Awake, so objects whose Start runs after this can
			// already query them.
			SetupGeneralTexts();

			SetupNewspapers();

			SetupDialogueMaleTexts();

			SetupDialogueFemaleTexts();
		}
		
		/// <summary>
		/// Each line holds a name and a Russian name separated by an underscore; the two columns go
		/// into separate lists on FlowManager, which are recreated on each call.
		/// </summary>
		public static void SetupNames_Male()
		{

			try
			{
				TextAsset item = Resources.Load<TextAsset>("Loka/names_male");

				// The separator is the last character of Environment.NewLine, which is the line
				// feed for both \n and \r\n, so a file with CRLF endings leaves a trailing \r on
				// the last column of each line.
				string[] array = item.text.Split(System.Environment.NewLine[System.Environment.NewLine.Length - 1]);

				GameManager.FlowManager.Names_Male = new List<string>();
				GameManager.FlowManager.Names_Male_Russian = new List<string>();

				for (int j = 0; j < array.Count(); j++)
				{
					string[] array2 = array[j].Split('_');

					// Lines with fewer than two parts or an empty first part are skipped, such as
					// the empty piece after a final line break.
					if (array2.Length < 2 || array2[0].Count() == 0)
					{
						continue;
					}

					// A literal /n in the file becomes a line break, so A/nB turns into A and B on
					// two lines.
					array2[0] = array2[0].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[1] = array2[1].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());

					// EMPTY is checked per column, so a line like Name_EMPTY adds to the first
					// list only, and the two lists can differ in length.
					if (!array2[0].Equals("EMPTY"))
					{
						GameManager.FlowManager.Names_Male.Add(array2[0]);
					}

					// The Russian column is last on the line, so any \r left by the split is
					// trimmed for the comparison only.
					if (!array2[1].TrimEnd('\r').Equals("EMPTY"))
					{
						GameManager.FlowManager.Names_Male_Russian.Add(array2[1]);
					}
				}

				// The asset is unloaded only after a full pass; an exception skips this and goes
				// to the log.
				Resources.UnloadAsset(item);
			}
			catch (System.Exception e)
			{
				Debug.LogError("\n error reading names_male : " + e);
			}
		}

		/// <summary>
		/// Same format and rules as SetupNames_Male, writing the female lists.
		/// </summary>
		public static void SetupNames_Female()
		{

			try
			{
				TextAsset item = Resources.Load<TextAsset>("Loka/names_female");

				string[] array = item.text.Split(System.Environment.NewLine[System.Environment.NewLine.Length - 1]);

				GameManager.FlowManager.Names_Female = new List<string>();
				GameManager.FlowManager.Names_Female_Russian = new List<string>();

				for (int j = 0; j < array.Count(); j++)
				{
					string[] array2 = array[j].Split('_');

					if (array2.Length < 2 || array2[0].Count() == 0)
					{
						continue;
					}

					array2[0] = array2[0].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[1] = array2[1].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());

					if (!array2[0].Equals("EMPTY"))
					{
						GameManager.FlowManager.Names_Female.Add(array2[0]);
					}

					if (!array2[1].TrimEnd('\r').Equals("EMPTY"))
					{
						GameManager.FlowManager.Names_Female_Russian.Add(array2[1]);
					}

				}

				Resources.UnloadAsset(item);
			}
			catch (System.Exception e)
			{
				Debug.LogError("\n error reading names_female : " + e);
			}
		}

		/// <summary>
		/// Loads the CSV doc and splits it up
		/// </summary>
		public void SetupGeneralTexts()
		{

			try
			{
				// Each row is key_en_de_ru_fr split on underscores; the key indexes GeneralTexts,
				// which GetLocalizedText reads.
				TextAsset item = Resources.Load<TextAsset>("Loka/general");

				string[] array = item.text.Split(System.Environment.NewLine[System.Environment.NewLine.Length - 1]);

				// The dictionary is replaced only after the asset has been read and split, so a
				// failed load leaves the previous value, which is null on the first call.
				GeneralTexts = new Dictionary<string, DocObject>();

				for (int j = 0; j < array.Count(); j++)
				{
					string[] array2 = array[j].Split('_');

					// Rows need the key plus four texts; parts past the fifth are ignored, and an
					// underscore inside a text shifts every column after it.
					if (array2.Length < 5 || array2[0].Count() == 0)
					{
						continue;
					}

					array2[1] = array2[1].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[2] = array2[2].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[3] = array2[3].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[4] = array2[4].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());

					DocObject newDocObject = new DocObject(array2[1], array2[2], array2[3], array2[4]);

					// Add throws on a repeated key; the catch then logs it, the rows after it are
					// not loaded, and the earlier ones stay in the dictionary.
					GeneralTexts.Add(array2[0], newDocObject);
				}

				Resources.UnloadAsset(item);
			}
			catch (System.Exception e)
			{
				Debug.LogError("\n error reading generaltexts : " + e);
			}
		}

		/// <summary>
		/// Loads the CSV doc and splits it up
		/// </summary>
		public void SetupNewspapers()
		{
			try
			{
				// Newspaper rows carry seven parts: a key, four texts and two bonus values.
				TextAsset item = Resources.Load<TextAsset>("Loka/newspapers");

				string[] array = item.text.Split(System.Environment.NewLine[System.Environment.NewLine.Length - 1]);

				Newspapers = new Dictionary<string, DocObject>();

				for (int j = 0; j < array.Count(); j++)
				{
					string[] array2 = array[j].Split('_');

					if (array2.Length < 7 || array2[0].Count() == 0)
					{
						continue;
					}

					array2[1] = array2[1].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[2] = array2[2].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[3] = array2[3].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[4] = array2[4].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());

					// Column four is passed as the Russian text and column three as French, the
					// reverse of the other tables; the two bonus columns are stored without the /n
					// substitution.
					DocObject newDocObject = new DocObject(array2[1], array2[2], array2[4], array2[3], array2[5], array2[6]);

					Newspapers.Add(array2[0], newDocObject);
				}

				Resources.UnloadAsset(item);
			}
			catch (System.Exception e)
			{
				Debug.LogError("\n error reading newspapers : " + e);
			}
		}

		/// <summary>
		/// Loads the CSV doc and splits it up
		/// </summary>
		public void SetupDialogueMaleTexts()
		{
			try
			{
				// Same row layout as the general texts; these texts may contain a <name>
				// placeholder that GetDialogue fills in.
				TextAsset item = Resources.Load<TextAsset>("Loka/dialoguesMale");

				string[] array = item.text.Split(System.Environment.NewLine[System.Environment.NewLine.Length - 1]);

				DialoguesMale = new Dictionary<string, DocObject>();

				for (int j = 0; j < array.Count(); j++)
				{
					string[] array2 = array[j].Split('_');

					if (array2.Length < 5 || array2[0].Count() == 0)
					{
						continue;
					}

					array2[1] = array2[1].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[2] = array2[2].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[3] = array2[3].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[4] = array2[4].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());

					DocObject newDocObject = new DocObject(array2[1], array2[2], array2[3], array2[4]);

					DialoguesMale.Add(array2[0], newDocObject);
				}

				Resources.UnloadAsset(item);
			}
			catch (System.Exception e)
			{
				Debug.LogError("\n error reading dialoguesMale : " + e);
			}
		}

		/// <summary>
		/// Loads the CSV doc and splits it up
		/// </summary>
		public void SetupDialogueFemaleTexts()
		{
			try
			{
				// Mirrors SetupDialogueMaleTexts for the female table.
				TextAsset item = Resources.Load<TextAsset>("Loka/dialoguesFemale");

				string[] array = item.text.Split(System.Environment.NewLine[System.Environment.NewLine.Length - 1]);

				DialoguesFemale = new Dictionary<string, DocObject>();

				for (int j = 0; j < array.Count(); j++)
				{
					string[] array2 = array[j].Split('_');

					if (array2.Length < 5 || array2[0].Count() == 0)
					{
						continue;
					}

					array2[1] = array2[1].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[2] = array2[2].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[3] = array2[3].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());
					array2[4] = array2[4].Replace("/n", System.Environment.NewLine[System.Environment.NewLine.Length - 1].ToString());

					DocObject newDocObject = new DocObject(array2[1], array2[2], array2[3], array2[4]);

					DialoguesFemale.Add(array2[0], newDocObject);
				}

				Resources.UnloadAsset(item);
			}
			catch (System.Exception e)
			{
				Debug.LogError("\n error reading dialoguesFemale : " + e);
			}
		}

		/// <summary>
		/// Start method
		/// </summary>
		void Start()
		{
			// The GameManager reference is set here, after Awake, so DocObject.GetText1 and
			// ChangeLanguage rely on Start having run, while the static getters use instance from
			// Awake.
			GameManager.GoogleDocRetriever = this;
		}

		/// <summary>
		/// Retrieves a string from the generaltexts doc
		/// </summary>
		public static string GetLocalizedText(string _id)
		{
			// An unknown id returns INVALID- followed by the id, for example INVALID-menu_start,
			// so missing keys show up as text rather than throwing.
			if (!GeneralTexts.ContainsKey(_id))
			{
				return "INVALID-" + _id;
			}

			// The language comes from instance, which is set in Awake; values outside the four
			// cases fall back to English.
			switch (instance.CurrentLanguage)
			{
				case Languages.English:
					{
						return GeneralTexts[_id].Text1EN;
					}
				case Languages.German:
					{
						return GeneralTexts[_id].Text1DE;
					}
				case Languages.Russian:
					{
						return GeneralTexts[_id].Text1RU;
					}
				case Languages.French:
					{
						return GeneralTexts[_id].Text1FR;
					}
				default:
					{
						return GeneralTexts[_id].Text1EN;
					}
			}
		}

		/// <summary>
		/// Retrieves a dialogue line with the player name filled in
		/// </summary>
		public static string GetDialogue(string _id, bool male)
		{
			// The flag only picks which table is read; the chosen text then has every <name>
			// replaced with the current save's player name, so Hello <name> for a player named P
			// becomes Hello P.
			if (male)
			{
				if (!DialoguesMale.ContainsKey(_id))
				{
					return "INVALID-" + _id;
				}

				switch (instance.CurrentLanguage)
				{
					case Languages.English:
						{
							return DialoguesMale[_id].Text1EN.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					case Languages.German:
						{
							return DialoguesMale[_id].Text1DE.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					case Languages.Russian:
						{
							return DialoguesMale[_id].Text1RU.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					case Languages.French:
						{
							return DialoguesMale[_id].Text1FR.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					default:
						{
							return DialoguesMale[_id].Text1EN.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
				}
			}
			else
			{
				if (!DialoguesFemale.ContainsKey(_id))
				{
					return "INVALID-" + _id;
				}

				switch (instance.CurrentLanguage)
				{
					case Languages.English:
						{
							return DialoguesFemale[_id].Text1EN.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					case Languages.German:
						{
							return DialoguesFemale[_id].Text1DE.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					case Languages.Russian:
						{
							return DialoguesFemale[_id].Text1RU.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					case Languages.French:
						{
							return DialoguesFemale[_id].Text1FR.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
					default:
						{
							return DialoguesFemale[_id].Text1EN.Replace("<name>", GameManager.FlowManager.CurrentSaveGame.PlayerName);
						}
				}
			}
		}

		/// <summary>
		/// Returns the newspaper texts
		/// </summary>
		public static Dictionary<string, DocObject> GetNewsPapers()
		{
			// Returns the static dictionary itself, so changes made by a caller are seen by every
			// other reader.
			return Newspapers;
		}
	}
}
