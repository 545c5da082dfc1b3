// "Credits": three panels that follow over time (the second and third typed by TextDisplayers),
// the version text and the Skip button.
using Unity.VectorGraphics;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    /// <summary>
    /// Builds the credits layout under one UI root. Each part is created and then handed to the
    /// CreditsUIController through Host.Build.Set, under the field name given as a string, so a
    /// renamed field in the controller must be renamed here too.
    /// </summary>
    internal static class CreditsScene {
        public static void Build() {
            GameObject root = Host.Build.UI("Credits");
            CreditsUIController credits = Host.Build.Add<CreditsUIController>(root);

            // The Skip button is created first because the same button is also stored as the
            // controller's first selectable object.
            Button skip = MenuParts.Button("SkipButton", root.transform, credits.OnSkipButtonClick);
            Host.Build.Set(credits, "_firstSelectableGameObject", skip.gameObject);
            Host.Build.Set(credits, "_versionText", Host.Build.Add<Text>(Host.Build.UI("VersionText", root.transform)));

            // Panel1 starts at alpha 1, while panels 2 and 3 start at alpha 0. The helper returns
            // each panel's transform so the texts and the walker can be parented under it.
            Transform panel1 = Panel(credits, "_canvasGroupPanel1", "Panel1", root, 1f);
            MenuParts.Text("TeamText", panel1, "credits/team");
            Transform panel2 = Panel(credits, "_canvasGroupPanel2", "Panel2", root, 0f);
            Typed(credits, "_marketingTextDisplayer", "MarketingText", panel2, "credits/marketing");
            SVGImage walker = Host.Build.Add<SVGImage>(Host.Build.UI("Walker", panel2));
            // White with alpha 0: the walker image starts fully transparent even though it is
            // active.
            walker.color = new Color(1f, 1f, 1f, 0f);
            Host.Build.Set(credits, "_walkerImageBetweenMarketingAndTranslation", walker);
            Typed(credits, "_translationTextDisplayer", "TranslationText", panel2, "credits/translation");
            Transform panel3 = Panel(credits, "_canvasGroupPanel3", "Panel3", root, 0f);
            Typed(credits, "_testersTextDisplayer", "TestersText", panel3, "credits/testers");
        }

        /// <summary>
        /// Creates a child of the root named `name` and puts a CanvasGroup on it at the given
        /// alpha. It stores the group in `field` and returns the group's transform, the parent for
        /// that panel's contents.
        /// </summary>
        private static Transform Panel(CreditsUIController credits, string field, string name, GameObject root, float alpha) {
            CanvasGroup group = Host.Build.Add<CanvasGroup>(Host.Build.UI(name, root.transform));
            group.alpha = alpha;
            Host.Build.Set(credits, field, group);
            return group.transform;
        }

        // A text typed in by a TextDisplayer, which the credits enable when its panel shows.
        private static void Typed(CreditsUIController credits, string field, string name, Transform panel, string term) {
            // The displayer goes on the same object as the text MenuParts.Text returns, and starts
            // disabled before it is stored in `field`.
            TextDisplayer displayer = Host.Build.Add<TextDisplayer>(MenuParts.Text(name, panel, term).gameObject);
            displayer.enabled = false;
            Host.Build.Set(credits, field, displayer);
        }
    }
}
