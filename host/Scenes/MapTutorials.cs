// The tutorials of the map scenes: GameUIController._tutorialPanel, a panel on the map's canvas
// carrying the scene's ITutorialController with the texts and indicators it drives. Each map scene
// holds one, for the first day of the map it serves:
//   - MAP_TUTO (the tutorial entry's map): TutorialController, the first steps (budget, walkers,
//     placing a shop, starting and speeding a day);
//   - MAP_A (E1's first maps, A m0 and A m1): TutorialController_M1, the entrances, their
//     frequency and order;
//   - MAP_C (E1's third map, A m2): TutorialController_M2, the rule walkers follow and capacity;
//   - MAP_MOTM (the map of the moment): TutorialController_ROAD, keeping the shops varied.
// Each text is named after its field (_placeShopText -> "PlaceShopText") and shows the I2 term
// "tuto/" + its name in snake case ("tuto/place_shop"), as a scene's text holds its term and its
// text in the first language.
using System.Reflection;
using System.Text;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    internal static class MapTutorials {
        public static void Build(string sceneName, GameUIController gameUI, GameController gameController, Transform canvas) {
            System.Type type;
            switch (sceneName) {
                case "MAP_TUTO": type = typeof(TutorialController); break;
                case "MAP_A": type = typeof(TutorialController_M1); break;
                case "MAP_C": type = typeof(TutorialController_M2); break;
                case "MAP_MOTM": type = typeof(TutorialController_ROAD); break;
                default: return;
            }
            GameObject panel = Host.Build.UI("Tutorial Panel", canvas);
            Component tutorial = panel.AddComponent(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                string name = field.Name.Substring(1, 1).ToUpperInvariant() + field.Name.Substring(2);
                object part = null;
                if (field.FieldType == typeof(GameController)) {
                    part = gameController;
                } else if (field.FieldType == typeof(TextMeshProUGUI) || field.FieldType == typeof(TextMeshPro)) {
                    part = Text(name, field.FieldType, panel.transform);
                } else if (field.FieldType == typeof(Image)) {
                    part = Hidden(name, panel.transform).AddComponent<Image>();
                } else if (field.FieldType == typeof(SpriteRenderer)) {
                    part = Hidden(name, panel.transform).AddComponent<SpriteRenderer>();
                }
                if (part != null) {
                    field.SetValue(tutorial, part);
                }
            }
            Host.Build.Set(gameUI, "_tutorialPanel", panel);
        }

        /// <summary>A hidden text (on the canvas or in the world) showing its term.</summary>
        private static TMP_Text Text(string name, System.Type type, Transform parent) {
            GameObject go = Hidden(name, parent);
            TMP_Text text = (TMP_Text)go.AddComponent(type);
            string term = "tuto/" + Term(name.Substring(0, name.Length - "Text".Length));
            Host.Build.Add<Localize>(go).Term = term;
            text.text = LocalizationManager.GetTranslation(term);
            return text;
        }

        private static GameObject Hidden(string name, Transform parent) {
            GameObject go = Host.Build.UI(name, parent);
            go.SetActive(false);
            return go;
        }

        /// <summary>"PlaceShop" -> "place_shop".</summary>
        private static string Term(string name) {
            StringBuilder term = new StringBuilder();
            foreach (char c in name) {
                if (char.IsUpper(c) && term.Length > 0) {
                    term.Append('_');
                }
                term.Append(char.ToLowerInvariant(c));
            }
            return term.ToString();
        }
    }
}
