/*
 * Puts the translated name of a colour into the {PLAYER_COLOR} placeholder of the translation
 * being applied, and leaves null or empty translations alone.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace I2.Loc
{
    public class CallbackNotification : MonoBehaviour
    {
        public void OnModifyLocalization ()
        {
            if (string.IsNullOrEmpty (Localize.MainTranslation))
                return;

            var playerColor = LocalizationManager.GetTranslation ("Color/Red");

            Localize.MainTranslation = Localize.MainTranslation.Replace ("{PLAYER_COLOR}", playerColor);
        }
    }
}
