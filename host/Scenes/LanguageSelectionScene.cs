// "LanguageSelectionScene": one checkable button a language of the terms file, named by the
// language, and the Back button.
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    internal static class LanguageSelectionScene {
        /// <summary>
        /// Builds one checkable button for each language LocalizationManager.GetAllLanguages
        /// returns, in that order, then the Back button. With no languages, only Back is built and
        /// the stored list is empty.
        /// </summary>
        public static void Build() {
            GameObject root = Host.Build.UI("Language Selection");
            LanguageSelectionSceneUIController controller = Host.Build.Add<LanguageSelectionSceneUIController>(root);

            List<CheckableButtonUIController> buttons = new List<CheckableButtonUIController>();
            foreach (string language in LocalizationManager.GetAllLanguages()) {
                // A foreach variable is fresh on each pass, so each lambda reports its own
                // button's language.
                Button button = MenuParts.Button(language, root.transform, () => controller.OnLanguageChanged(language));
                CheckableButtonUIController checkable = Host.Build.Add<CheckableButtonUIController>(button.gameObject);
                Host.Build.Set(checkable, "_BGImage", Host.Build.Add<Image>(button.gameObject));
                Host.Build.Set(checkable, "_checkImage", MenuParts.Image("Check", button.transform));
                // The id is the language name, the same string the click passes to
                // OnLanguageChanged.
                Host.Build.Set(checkable, "_id", language);
                buttons.Add(checkable);
            }
            // Stored after the loop, with the buttons in creation order.
            Host.Build.Set(controller, "_languageButtons", buttons);

            MenuParts.Button("BackButton", root.transform, controller.OnBackButtonClick);
        }
    }
}
