// "MenuScene": the map-entry list (a layout element an entry, plus the three the snapping needs),
// the selected entry's title, lock images, play button and completion previews, the previous/next
// buttons, the map-of-the-moment panel, and the left section's buttons (language, music, sound,
// fullscreen, achievements, info, quit).
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Host {
    /// <summary>
    /// Builds the whole menu as one object tree and fills each controller's private fields by name
    /// with Host.Build.Set, so every field name given here has to match the controller's field
    /// exactly.
    /// </summary>
    internal static class MenuScene {
        public static void Build() {
            GameObject root = Host.Build.UI("Menu");
            MenuUIController menu = Host.Build.Add<MenuUIController>(root);

            // Left section
            GameObject buttonPanel = Host.Build.UI("ButtonPanel", root.transform);
            Host.Build.Set(menu, "_buttonPanelTransform", buttonPanel.transform);
            Button language = MenuParts.Button("LanguageButton", buttonPanel.transform, menu.OnLanguageButtonClick);
            // The language button is the first button made, so it is both the first selectable and
            // the top row of the column below.
            Host.Build.Set(menu, "_leftSectionFirstSelectableGameObject", language.gameObject);
            Button music = MenuParts.Button("MusicButton", buttonPanel.transform, menu.OnMusicButtonClick);
            Host.Build.Set(menu, "_musicOffImage", MenuParts.Image("MusicOff", music.transform));
            Button sound = MenuParts.Button("SoundButton", buttonPanel.transform, menu.OnSoundButtonClick);
            Host.Build.Set(menu, "_soundOffImage", MenuParts.Image("SoundOff", sound.transform));
            Host.Build.Set(menu, "_fullscreenButton", MenuParts.Button("FullscreenButton", buttonPanel.transform, menu.OnFullscreenButtonClicked).gameObject);
            Button achievements = MenuParts.Button("AchievementsButton", buttonPanel.transform, menu.OnAchievementsButtonClick);
            Host.Build.Set(menu, "_achievementsButton", achievements.gameObject);
            Host.Build.Set(menu, "_achievementsImage", Host.Build.Add<Image>(achievements.gameObject));
            Host.Build.Set(menu, "_infoButton", MenuParts.Button("InfoButton", buttonPanel.transform, menu.OnInfoButtonClick).gameObject);
            Host.Build.Set(menu, "_quitButton", MenuParts.Button("QuitButton", buttonPanel.transform, menu.OnCloseButtonClicked).gameObject);
            // A column at the left, in the order made: keyboard and pad move up and down it.
            buttonPanel.transform.localPosition = new Vector3(-800f, 0f, 0f);
            // Each direct child of the panel gets a row, in creation order: language, music,
            // sound, fullscreen, achievements, info, quit. Row 0 sits at y 300 and each row is 100
            // lower, so the seven rows run from 300 down to -300. The MusicOff and SoundOff images
            // are children of their buttons, not of the panel, so they get no row.
            int row = 0;
            foreach (Transform button in buttonPanel.transform) {
                button.localPosition = new Vector3(0f, 300f - 100f * row++, 0f);
            }

            // Map of the moment, atop the left section: its timeline announces a new one
            GameObject motmPanel = Host.Build.UI("MapOfTheMomentPanel", root.transform);
            // At x -800 and y 400 the panel lines up with the button column, one step above the
            // language button at 300.
            motmPanel.transform.localPosition = new Vector3(-800f, 400f, 0f);
            PlayableDirector motmDirector = Host.Build.Add<PlayableDirector>(motmPanel);
            // With playOnAwake off, the timeline does not start with the scene and plays only when
            // started from code.
            motmDirector.playOnAwake = false;
            motmDirector.duration = 3f;
            MenuParts.Button("MapOfTheMomentButton", motmPanel.transform, menu.OnMapOfTheMomentButtonClick);
            Host.Build.Set(menu, "_defaultMapOfTheMomentPanel", motmPanel);

            // Map entries
            GameObject listPanel = Host.Build.UI("MapEntryList", root.transform);
            MapEntryListPanelUIController list = Host.Build.Add<MapEntryListPanelUIController>(listPanel);
            Host.Build.Set(menu, "_mapEntryListPanelUIController", list);
            IsDraggingScrollRect scrollRect = Host.Build.Add<IsDraggingScrollRect>(Host.Build.UI("ScrollView", listPanel.transform));
            // The list is told of each change in the scroll position, whether it comes from
            // dragging or from the snapping.
            scrollRect.onValueChanged.AddListener(list.OnScrollValueChanged);
            Host.Build.Set(list, "_scrollRect", scrollRect);
            HorizontalLayoutGroup content = Host.Build.Add<HorizontalLayoutGroup>(Host.Build.UI("Content", scrollRect.transform));
            // There is one layout element for each map entry plus three more: with 5 entries in
            // the library, Item0 to Item7 are made.
            int items = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryIDs().Count + 3;
            for (int i = 0; i < items; i++) {
                Host.Build.Add<LayoutElement>(Host.Build.UI("Item" + i, content.transform));
            }
            // The layout group is handed to the list only after all its items exist.
            Host.Build.Set(list, "_layoutGroup", content);
            MenuParts.Button("PreviousButton", listPanel.transform, list.OnMoveToPreviousButtonClick);
            MenuParts.Button("NextButton", listPanel.transform, list.OnMoveToNextButtonClick);
            Host.Build.Set(list, "_selectedMapEntryPanelUIController", SelectedEntry(menu, listPanel.transform));
        }

        /// <summary>
        /// Builds the panel for the selected entry: its title, vignette, lock and playable images,
        /// the play button and the completion previews. It returns the controller so the list can
        /// hold it.
        /// </summary>
        private static SelectedMapEntryPanelUIController SelectedEntry(MenuUIController menu, Transform parent) {
            GameObject go = Host.Build.UI("SelectedMapEntry", parent);
            SelectedMapEntryPanelUIController selected = Host.Build.Add<SelectedMapEntryPanelUIController>(go);
            Host.Build.Set(selected, "_mapTitle", MenuParts.Text("EntryTitle", go.transform));
            Host.Build.Set(selected, "_vignette", MenuParts.Image("Vignette", go.transform));
            Host.Build.Set(selected, "_lockedImage", MenuParts.Image("Locked", go.transform));
            Host.Build.Set(selected, "_playableImage", MenuParts.Image("Playable", go.transform));

            // Its moves go to the menu (SelectedMapEntrySelectionVisualizer), not to other selectables.
            Button play = MenuParts.Button("PlayButton", go.transform, menu.OnPlayButtonClick);
            play.navigation = new Navigation { mode = Navigation.Mode.None };
            SelectedMapEntrySelectionVisualizer visualizer = Host.Build.Add<SelectedMapEntrySelectionVisualizer>(play.gameObject);
            // The visualizer takes the "SelectionVisualizer" prefab as its template.
            Host.Build.Set(visualizer, "_visualizerPrefab", Engine.Prefab("SelectionVisualizer", null));
            // SelectableGameObject is set as a property rather than through Host.Build.Set. It
            // points at the play button, the one selectable on this panel.
            selected.SelectableGameObject = play.gameObject;

            GameObject completionGo = Host.Build.UI("Completion", go.transform);
            SelectedMapEntryCompletionPanelUIController completion = Host.Build.Add<SelectedMapEntryCompletionPanelUIController>(completionGo);
            Host.Build.Set(completion, "_canvasGroup", Host.Build.Add<CanvasGroup>(completionGo));
            // One preview serves two fields: its GameObject as the additional panel and its
            // controller as the map-of-the-moment preview.
            PreviewMapCompletionPanelUIController motmPreview = Preview("MotMPreview", completionGo.transform);
            Host.Build.Set(completion, "_additionalPreviewMapPanel", motmPreview.gameObject);
            Host.Build.Set(completion, "_mapOfTheMomentPreview", motmPreview);
            List<PreviewMapCompletionPanelUIController> previews = new List<PreviewMapCompletionPanelUIController>();
            // One preview is made for each milestoned map of the entry that has the most. If
            // entries have 2 and 4, Preview1 to Preview4 are made, and an entry with fewer maps
            // uses only some of them.
            for (int i = 0; i < MostMilestonedMaps(); i++) {
                previews.Add(Preview("Preview" + (i + 1), completionGo.transform));
            }
            Host.Build.Set(completion, "_milestonedPreviewMaps", previews);
            Host.Build.Set(selected, "_completionPanelUIController", completion);
            return selected;
        }

        // A map's completion preview: the gauge's height is its completion, and the completed
        // image shows once it is reached.
        private static PreviewMapCompletionPanelUIController Preview(string name, Transform parent) {
            // The preview's background image sits on its own object, while the completed image and
            // the gauge are its children.
            GameObject go = Host.Build.UI(name, parent);
            PreviewMapCompletionPanelUIController preview = Host.Build.Add<PreviewMapCompletionPanelUIController>(go);
            Host.Build.Set(preview, "_bg", Host.Build.Add<Image>(go));
            Host.Build.Set(preview, "_completedImage", MenuParts.Image("Completed", go.transform));
            // The field takes the gauge's transform rather than its Image, because the completion
            // is shown through the gauge's height.
            Host.Build.Set(preview, "_gaugePanel", MenuParts.Image("Gauge", go.transform).transform);
            return preview;
        }

        /// <summary>The most milestoned maps an entry of the data has (the panels a scene needs).</summary>
        internal static int MostMilestonedMaps() {
            // Starts at 0, so with no entries in the library no preview panels are made.
            int most = 0;
            foreach (string id in ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryIDs()) {
                // Takes the largest milestoned-map count over all entry IDs; it gives the same
                // result whatever order the IDs come in.
                most = System.Math.Max(most, ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntry(id).MilestonedMaps.Count);
            }
            return most;
        }
    }
}
