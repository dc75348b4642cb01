using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Usage: attach this script to a ui.Button
	/// In the editor drag the button to its own OnClick() event, and select this script with one the methods in here
	/// That will select the language before the game starts and the UI will start in that language.
	/// </summary>
	public class Example_ChangeLanguage : MonoBehaviour 
	{
		public void SetLanguage_English() { SetLanguage ("English"); }
		public void SetLanguage_French() { SetLanguage ("French"); }
		public void SetLanguage_Spanish() { SetLanguage ("Spanish"); }

		/// <summary>
		/// Unknown names are ignored. The language changes only if LocalizationManager has it.
		/// </summary>
		public void SetLanguage( string LangName )
		{
			if (LocalizationManager.HasLanguage (LangName))
				LocalizationManager.CurrentLanguage = LangName;
		}
	}
}
