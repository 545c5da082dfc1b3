// "MapEntryScene": the selected entry's title, a panel a milestoned map (days, money goal,
// completion, best score, play button), the additional map panel (the map of the moment), the
// leaderboard panel (closed) and the Back button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    internal static class MapEntryScene {
        /// <summary>
        /// Builds the map entry layout under one root and hands every part to
        /// MapEntrySceneUIController by field name. Panels are laid out left to right, and the Back
        /// button sits at the top left.
        /// </summary>
        public static void Build() {
            GameObject root = Host.Build.UI("Map Entry");
            MapEntrySceneUIController controller = Host.Build.Add<MapEntrySceneUIController>(root);
            Host.Build.Set(controller, "_mapEntryTitle", MenuParts.Text("EntryTitle", root.transform));
            Host.Build.Set(controller, "_influencerPanelUIController", Host.Build.Add<EntryInfluencerPanelUIController>(Host.Build.UI("InfluencerPanel", root.transform)));

            List<EntryMapPanelUIController> maps = new List<EntryMapPanelUIController>();
            // MenuScene.MostMilestonedMaps() is called again on every loop test, and sets how many
            // milestoned panels are built. With zero, the list is empty and the additional panel
            // sits at x -600.
            for (int i = 0; i < MenuScene.MostMilestonedMaps(); i++) {
                // `index` copies `i` because a `for` variable is shared by all iterations. A
                // lambda capturing `i` would pass the final count, not its own panel's index.
                int index = i;
                // Panels are named Map1, Map2 and so on from 1, while the index passed to the play
                // handler counts from 0.
                maps.Add(MapPanel("Map" + (i + 1), root.transform, () => controller.OnPlayMilestonedMapButtonClick(index)));
                // In a row, the additional map after them: keyboard and pad move along it.
                maps[i].transform.localPosition = new Vector3(-600f + 400f * i, 0f, 0f);
            }
            Host.Build.Set(controller, "_milestonedEntryMaps", maps);

            GameObject additional = Host.Build.UI("AdditionalMapPanel", root.transform);
            // Placed right after the last milestoned panel using maps.Count. For example, with
            // three maps at x -600, -200 and 200, the additional panel lands at 600.
            additional.transform.localPosition = new Vector3(-600f + 400f * maps.Count, 0f, 0f);
            Host.Build.Set(controller, "_additionalMapPanelUIController", Host.Build.Add<EntryAdditionalMapPanelUIController>(additional));
            // The MotM panel is a child of the additional panel, so it sits at that panel's
            // origin. Its play button calls the additional-map handler rather than an indexed one.
            Host.Build.Set(controller, "_additionalEntryMap", MapPanel("MotM", additional.transform, controller.OnPlayAdditionnalMapButtonClick));

            GameObject lbPanel = Host.Build.UI("LBPanel", root.transform);
            // The leaderboard panel is fully wired, including its own Back button, before it is
            // deactivated.
            LBPanelUIController lb = Host.Build.Add<LBPanelUIController>(lbPanel);
            Host.Build.Set(lb, "_scoresText", MenuParts.Text("LBScores", lbPanel.transform));
            MenuParts.Button("BackFromLBButton", lbPanel.transform, controller.OnBackFromLBButtonClick);
            lbPanel.SetActive(false);
            Host.Build.Set(controller, "_lbPanelUIController", lb);

            // At (-800, 450), the same top-left spot the map canvas uses for its back button.
            MenuParts.Button("BackButton", root.transform, controller.OnBackButtonClick).transform.localPosition = new Vector3(-800f, 450f, 0f);
        }

        // Texts and buttons are named after the panel (Map1Days, PlayMap1Button, ...) so that
        // `show` and `click` tell the maps apart.
        private static EntryMapPanelUIController MapPanel(string name, Transform parent, UnityEngine.Events.UnityAction onPlay) {
            // Builds one map panel. All child names start with `name`, so two panels never share a
            // text or button name. For example, name "Map1" gives Map1Days, Map1Goal and
            // PlayMap1Button.
            GameObject go = Host.Build.UI(name, parent);
            EntryMapPanelUIController panel = Host.Build.Add<EntryMapPanelUIController>(go);
            Host.Build.Set(panel, "_bg", Host.Build.Add<Image>(go));
            Host.Build.Set(panel, "_totalDaysText", MenuParts.Text(name + "Days", go.transform));
            GameObject moneyGoal = Host.Build.UI(name + "MoneyGoal", go.transform);
            Host.Build.Set(panel, "_moneyGoalPanel", moneyGoal);
            Host.Build.Set(panel, "_totalMoneyText", MenuParts.Text(name + "Goal", moneyGoal.transform));
            GameObject bestScore = Host.Build.UI(name + "BestScore", go.transform);
            // The best score group starts inactive, while days, money goal and completion start
            // active.
            bestScore.SetActive(false);
            Host.Build.Set(panel, "_bestScorePanel", bestScore);
            Host.Build.Set(panel, "_bestScoreText", MenuParts.Text(name + "Best", bestScore.transform));

            // The play button's animator sits under the button, which is what navigation selects.
            Button play = MenuParts.Button("Play" + name + "Button", go.transform, onPlay);
            // The animator is added on a child object named with the PlayAnimator suffix, not on
            // the button object itself.
            Host.Build.Set(panel, "_playButtonAnimator", Host.Build.Add<Animator>(Host.Build.UI(name + "PlayAnimator", play.transform)));

            GameObject completionGo = Host.Build.UI(name + "Completion", go.transform);
            // The completion part, with its gauge and percent text, and the completed part are
            // separate child objects, each with its own controller stored on the panel.
            SavedMapCompletionPanelUIController completion = Host.Build.Add<SavedMapCompletionPanelUIController>(completionGo);
            Host.Build.Set(completion, "_gaugeImage", Host.Build.Add<CustomMaterialImage>(Host.Build.UI(name + "Gauge", completionGo.transform)));
            Host.Build.Set(completion, "_percentTextField", MenuParts.Text(name + "Percent", completionGo.transform));
            Host.Build.Set(panel, "_completionPanelUIController", completion);
            Host.Build.Set(panel, "_completedPanelUIController", Host.Build.Add<SavedMapCompletedPanelUIController>(Host.Build.UI(name + "Completed", go.transform)));
            return panel;
        }
    }
}
