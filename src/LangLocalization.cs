/*
 * Sets start-screen texts from the device's system language. For each of sixteen listed languages,
 * a string array fills the logo, exit prompt and yes/no labels, and the localized logo and Play
 * button are shown; any other language keeps the main logo.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangLocalization : MonoBehaviour
{
	public GameObject MainLogo, LocalLogo,PlayBtn,Exittxt,yesbtntxt,nobtntxt;
	public string[] French,Spanish,Chinese,Japanese,Korean,German,Italian,Portuguese,Danish,Greek,Indonesian,Norwegian,Russian,Swedish,Turkish,Vietnamese;// 0 - Logo text, 1- Exit txt,2- yesbtntxt,3- nobtntxt


void Start()
	{
		// The language enum is matched by its name string, so each case label must equal the
		// SystemLanguage member name exactly.
		switch (Application.systemLanguage.ToString ()) {
		case "French"	:		Localize (French);	break;
		case "Spanish"	:		Localize (Spanish);	break;
		case "Chinese"	:		Localize (Chinese);	break;
		case "Japanese"	:		Localize (Japanese);break;
		case "Korean"	:		Localize (Korean);	break;
		case "German"	:		Localize (German);	break;
		case "Italian"	:		Localize (Italian);	break;
		case "Portuguese"	:	Localize (Portuguese);	break;
		case "Danish"	:		Localize (Danish);	break;
		case "Greek"	:		Localize (Greek);	break;
		case "Indonesian"	:	Localize (Indonesian);break;
		case "Norwegian"	:	Localize (Norwegian);break;
		case "Russian"	:		Localize (Russian);	break;
		case "Swedish"	:		Localize (Swedish);	break;
		case "Turkish"	:		Localize (Turkish);	break;
		case "Vietnamese"	:	Localize (Vietnamese);break;
		// PlayBtn is left untouched on this path; only Localize activates it.
		default					:		LocalLogo.SetActive(false); MainLogo.SetActive (true);break; 
		}

	}

	/// <summary>
	/// Each array needs at least four entries; a shorter one throws at its first missing index.
	/// </summary>
	void Localize(string[] LangArray)
	{ 
		PlayBtn.SetActive (true);
		PlayBtn.GetComponent<Animator> ().enabled = true;
		LocalLogo.SetActive(true);
		MainLogo.SetActive (false);
		LocalLogo.GetComponent<Text> ().text = LangArray [0];
		Exittxt.GetComponent<Text> ().text = LangArray [1];
		yesbtntxt.GetComponent<Text> ().text = LangArray [2];
		nobtntxt.GetComponent<Text> ().text = LangArray [3];

	}

}
