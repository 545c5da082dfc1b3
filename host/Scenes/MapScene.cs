// Every map scene: "MAP_TUTO" (named in the code) and each MapConfigSO.SceneName of the data. One
// layout serves them all, since GameController takes its map from the session's selection. The
// layout, in world units (the camera looks at the origin and sees x -8.9..8.9, y -5..5):
//   - the emitter at (-8, -1); its path runs right along y = -1 to (6, -1), then down to (6, -4.5);
//   - shop placeholders at (-3, 1) and (3, 1), their entry points on the path below them;
//   - the influencer placeholder at (1, -3), radius 3: the path enters its area at x -1.24 and
//     leaves it at x 3.24, so the second shop stands in it and the first does not.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using static Host.MenuParts;

namespace Host {
    /// <summary>
    /// Builds each map scene from the fixed layout constants below. The scene is created in this
    /// order: camera and background sprites, pools, shop and influencer placeholders, the emitter
    /// with its path, the UI canvas, the `game` object with its controllers, and finally the
    /// tutorial and extras. Entry points, path distances and influencer crossings are all computed
    /// from these constants, so moving a shop or the influencer moves its links with it.
    /// </summary>
    internal static class MapScene {
        /// <summary>
        /// Equal to PathPositions[0], the first point of the emitter's path. The two are separate
        /// values.
        /// </summary>
        private static readonly Vector2 EmitterPosition = new Vector2(-8f, -1f);
        /// <summary>
        /// Both shops stand at y 1, two units above the path's first segment at y -1. Their entry
        /// points are placed on that segment.
        /// </summary>
        private static readonly Vector2[] ShopPositions = { new Vector2(-3f, 1f), new Vector2(3f, 1f) };
        private static readonly Vector2 InfluencerPosition = new Vector2(1f, -3f);
        private const float InfluencerRadius = 3f;
        /// <summary>
        /// Three points give two segments. The first runs 14 units to the right, from x -8 to 6.
        /// The second runs 3.5 units down, from y -1 to -4.5.
        /// </summary>
        private static readonly Vector2[] PathPositions = { new Vector2(-8f, -1f), new Vector2(6f, -1f), new Vector2(6f, -4.5f) };

        /// <summary>The daily emissions, one a day for the most days of the maps sharing a scene: MAP_A serves A and B, and
        /// the day index carries over from A to B in their Continue chain.</summary>
        private const int EmissionDays = 8;

        /// <summary>
        /// `sceneName` is only compared with "MAP_TUTO" and passed on to MapTutorials and
        /// MapExtras. Every other name builds the same layout.
        /// </summary>
        public static void Build(string sceneName) {
            // The gradient sprite is a child of the camera. It comes back through the out
            // parameter because it is wired to the background controller later.
            Camera camera = BuildCamera(out SpriteRenderer gradient);
            SpriteRenderer map = Prefabs.Sprite("Map", null);
            GameObject weatherParent = Host.Build.Obj("Weather");

            // The pools start before the game, whose setup hides the emitters' trails through them.
            WalkerPool walkerPool = Host.Build.Add<WalkerPool>(Host.Build.Obj("Walker Pool"));
            // Ten walkers are pooled up front, and WillGrow lets the pool go past that count. The
            // pool's own transform serves as its container.
            walkerPool.WalkerPrefab = Prefabs.Walker();
            walkerPool.PooledAmount = 10;
            walkerPool.WillGrow = true;
            Host.Build.Set(walkerPool, "_poolContainer", walkerPool.transform);
            PathTrailMarkerPool markerPool = Host.Build.Add<PathTrailMarkerPool>(Host.Build.Obj("Path Trail Marker Pool"));
            Host.Build.Set(markerPool, "_pathTrailMarkerPrefab", Prefabs.PathTrailMarker());
            Host.Build.Set(markerPool, "_poolContainer", markerPool.transform);
            // Twenty markers, set by field name here, while the walker pool's amount is assigned
            // directly.
            Host.Build.Set(markerPool, "PooledAmount", 20);

            List<ShopPlaceHolderController> shopPlaceHolders = new List<ShopPlaceHolderController>();
            for (int i = 0; i < ShopPositions.Length; i++) {
                // Ids count from 1, so the shops are "Shop Place Holder 1" at (-3, 1) and "Shop
                // Place Holder 2" at (3, 1).
                shopPlaceHolders.Add(ShopPlaceHolder(i + 1, ShopPositions[i]));
            }
            InfluencerPlaceHolderController influencerPlaceHolder = InfluencerPlaceHolder(1, InfluencerPosition, InfluencerRadius);
            // The emitter needs the shops and the influencer already built, because its path links
            // point at their objects. The tutorial flag only changes the walkers' speed.
            WalkerEmitterController emitter = Emitter(shopPlaceHolders, influencerPlaceHolder, sceneName == "MAP_TUTO");

            // Built before the `game` object so GameUIController can be given the canvas as soon
            // as it is added.
            MapUICanvasController canvas = Canvas(sceneName == "MAP_TUTO");

            // GameUIController first: its Awake must run before GameController's.
            GameObject game = Host.Build.Obj("game");
            GameUIController gameUI = Host.Build.Add<GameUIController>(game);
            Host.Build.Set(gameUI, "_mapUICanvasController", canvas);
            GameController gameController = Host.Build.Add<GameController>(game);
            // The placeholder and emitter lists are assigned directly. The influencer and emitter
            // lists each hold one element.
            gameController.ShopPlaceHolders = shopPlaceHolders;
            gameController.InfluencerPlaceHolders = new List<InfluencerPlaceHolderController> { influencerPlaceHolder };
            gameController.WalkerEmitters = new List<WalkerEmitterController> { emitter };
            GameViewController view = Host.Build.Add<GameViewController>(game);
            Host.Build.Set(view, "_camera", camera);
            GameViewBackgroundController background = Host.Build.Add<GameViewBackgroundController>(game);
            // The map sprite and the camera's gradient sprite both go to the background
            // controller.
            Host.Build.Set(background, "_mapSpriteRenderer", map);
            Host.Build.Set(background, "_gradientSpriteRenderer", gradient);
            WeatherController weather = Host.Build.Add<WeatherController>(game);
            Host.Build.Set(weather, "_parentTransform", weatherParent.transform);
            Host.Build.Add<CutsceneManager>(game);
            // Tutorial and extras come last because they take the gameUI, the gameController and
            // the canvas transform built above.
            MapTutorials.Build(sceneName, gameUI, gameController, canvas.transform);
            MapExtras.Build(sceneName, gameUI, canvas.transform);
        }

        private static Camera BuildCamera(out SpriteRenderer gradient) {
            GameObject go = Host.Build.Obj("Main Camera");
            // The "MainCamera" tag lets Unity's Camera.main find this camera.
            go.tag = "MainCamera";
            // Placed at z -10 so objects at z 0 lie in front of it.
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = Host.Build.Add<Camera>(go);
            camera.orthographicSize = 5f;
            gradient = Prefabs.Sprite("Gradient Background", go.transform);
            return camera;
        }

        //## Gameplay objects

        private static ShopPlaceHolderController ShopPlaceHolder(int id, Vector2 position) {
            // Each shop object is a root object at its world position, with the background, arrow,
            // stats and entry point as children.
            GameObject go = Prefabs.At("Shop Place Holder " + id, null, position.x, position.y);
            ShopPlaceHolderController placeHolder = Host.Build.Add<ShopPlaceHolderController>(go);
            Host.Build.Set(placeHolder, "_id", id);
            Host.Build.Set(placeHolder, "_bg", Prefabs.Sprite("Background", go.transform).gameObject);
            GameObject arrow = Prefabs.Hidden("Arrow", go.transform, 0f, 1.5f);
            // The arrow starts both inactive and at zero scale, 1.5 units above the shop.
            arrow.transform.localScale = Vector3.zero;
            Host.Build.Set(placeHolder, "_arrow", arrow);

            // The end-of-day stats, one kind at a time, under the shop.
            GameObject stats = Prefabs.Hidden("Stat Data", go.transform, 0f, -1.3f);
            // Zero scale as well as hidden, 1.3 units below the shop.
            stats.transform.localScale = Vector3.zero;
            Host.Build.Set(placeHolder, "_statData", stats);
            GameObject revenue = Prefabs.At("Revenue", stats.transform);
            Host.Build.Set(placeHolder, "_revenueStatData", revenue);
            // Text names end in the shop id, for example ShopRevenue1 and ShopRefused2, so the two
            // shops' stats can be told apart.
            Host.Build.Set(placeHolder, "_revenueTextField", Prefabs.Text("ShopRevenue" + id, revenue.transform));
            GameObject refused = Prefabs.At("Refused", stats.transform);
            Host.Build.Set(placeHolder, "_refusedStatData", refused);
            Host.Build.Set(placeHolder, "_refusedTextField", Prefabs.Text("ShopRefused" + id, refused.transform));
            GameObject occupancy = Prefabs.At("Occupancy", stats.transform);
            Host.Build.Set(placeHolder, "_occupancyStatData", occupancy);
            Host.Build.Set(placeHolder, "_occupancySprite", Prefabs.Sprite("ShopOccupancy" + id, occupancy.transform));
            Host.Build.Set(placeHolder, "_occupancyArrow", Prefabs.At("Occupancy Arrow", occupancy.transform).transform);

            // The local y is PathPositions[0].y - position.y, which puts the entry point at world
            // y -1 on the first segment. For the shop at (-3, 1) that is -1 - 1 = -2. Local x is
            // 0, so the entry point is straight below the shop.
            EntryPointController entryPoint = Host.Build.Add<EntryPointController>(Prefabs.At("Entry Point", go.transform, 0f, PathPositions[0].y - position.y));
            // The entry point holds a reference back to its shop placeholder. In the other
            // direction, the path links below find the entry point through GetComponentInChildren.
            entryPoint.ShopPlaceHolder = placeHolder;
            return placeHolder;
        }

        private static InfluencerPlaceHolderController InfluencerPlaceHolder(int id, Vector2 position, float radius) {
            GameObject go = Prefabs.At("Influencer Place Holder " + id, null, position.x, position.y);
            InfluencerPlaceHolderController placeHolder = Host.Build.Add<InfluencerPlaceHolderController>(go);
            Host.Build.Set(placeHolder, "_id", id);
            Host.Build.Set(placeHolder, "_bg", Prefabs.Sprite("Background", go.transform).gameObject);
            // The same radius of 3 is used again in Emitter to work out where the path crosses the
            // circle.
            Host.Build.Set(placeHolder, "_radius", radius);
            return placeHolder;
        }

        /// <summary>
        /// Builds the emitter, its path with the shop and influencer links, its trail and visuals,
        /// and one emission config for each day.
        /// </summary>
        private static WalkerEmitterController Emitter(List<ShopPlaceHolderController> shops, InfluencerPlaceHolderController influencer, bool isTutorial) {
            GameObject go = Prefabs.At("Walker Emitter 1", null, EmitterPosition.x, EmitterPosition.y);
            WalkerEmitterController emitter = Host.Build.Add<WalkerEmitterController>(go);

            // The path is a component on the emitter object, and its positions are world
            // coordinates.
            PathController path = Host.Build.Add<PathController>(go);
            SetPath(path, PathPositions);
            path.EntryPointLinks = new List<LinkPathEntryPoint>();
            foreach (ShopPlaceHolderController shop in shops) {
                float x = shop.transform.position.x;
                // Each link uses segment 0 and a distance from the path's start equal to the
                // shop's world x minus -8. For the two shops that gives -3 + 8 = 5 and 3 + 8 = 11,
                // both under the segment's length of 14.
                path.EntryPointLinks.Add(new LinkPathEntryPoint { EntryPointController = shop.GetComponentInChildren<EntryPointController>(), SegmentIndex = 0, Distance = x - PathPositions[0].x });
            }
            // The path crosses the influencer's circle twice on its first segment: in, then out.
            float dy = PathPositions[0].y - InfluencerPosition.y;
            // dx = sqrt(3 * 3 - 2 * 2) = sqrt(5), about 2.236. A radius below |dy| makes the
            // argument negative, and Math.Sqrt then returns NaN.
            float dx = (float)System.Math.Sqrt(InfluencerRadius * InfluencerRadius - dy * dy);
            path.InfluencerLinks = new List<LinkPathInfluencerPlaceHolder>();
            // Crossings at 1 - 2.236 and 1 + 2.236, added in that order: entry first, then exit.
            // Their distances from x -8 are about 6.764 and 11.236. The second shop's distance of
            // 11 lies between them, and the first shop's distance of 5 comes before them.
            foreach (float x in new[] { InfluencerPosition.x - dx, InfluencerPosition.x + dx }) {
                path.InfluencerLinks.Add(new LinkPathInfluencerPlaceHolder { InfluencerPlaceHolderController = influencer, SegmentIndex = 0, Distance = x - PathPositions[0].x });
            }
            // Assigned to the field directly, while the trail below gets the path through
            // Host.Build.Set.
            emitter._pathController = path;

            PathTrailController trail = Host.Build.Add<PathTrailController>(go);
            // The trail and the emitter share the same PathController.
            Host.Build.Set(trail, "_pathController", path);
            Host.Build.Set(emitter, "_trailController", trail);

            // The interactable area is two levels below the emitter, as GameUIController looks it up.
            GameObject visual = Prefabs.At("Emitter Visual", go.transform);
            // A 1.2 by 1.2 area on the "Default" layer, under "Emitter Visual".
            Prefabs.Area("EmitterInteractableArea", visual.transform, 1.2f, 1.2f, "Default");
            // The selection visualizer starts hidden, next to the percent indicator and the number
            // sprite under the same visual.
            Host.Build.Set(emitter, "_selectionVisualizer", Prefabs.Hidden("Selection Visualizer", visual.transform));
            Host.Build.Set(emitter, "_emissionPercentIndicatorMeshRenderer", Host.Build.Add<MeshRenderer>(Prefabs.At("Emission Percent Indicator", visual.transform)));
            Host.Build.Set(emitter, "_numberSprite", Prefabs.Sprite("Number", visual.transform));

            // The detail panel starts hidden, 1.5 units above the emitter, and holds the walker
            // count, the gauge and the frequency sprites.
            GameObject details = Prefabs.Hidden("Emitter Details", go.transform, 0f, 1.5f);
            Host.Build.Set(emitter, "_detailPanel", details);
            Host.Build.Set(emitter, "_nbWalkerTextField", Host.Build.Add<TextMeshPro>(Prefabs.At("Emitter Walker Count", details.transform)));
            Host.Build.Set(emitter, "_gaugeSprite", Prefabs.Sprite("Gauge", details.transform));
            Host.Build.Set(emitter, "_frequencySprite", Prefabs.Sprite("Frequency", details.transform));

            // The tutorial's walkers walk slower: its day at normal speed outlasts its steps at 12 s and 17 s.
            emitter._dailyEmissionConfigs = new List<DailyEmissionConfig>();
            // One config per day for eight days. Walker count and money grow each day: day 0 has 5
            // walkers at 12 each, and day 7 has 12 walkers at 26 each. Delay, interval and debt
            // capacity stay the same, and speed is 1 in the tutorial and 3 elsewhere.
            for (int day = 0; day < EmissionDays; day++) {
                emitter._dailyEmissionConfigs.Add(new DailyEmissionConfig {
                    Delay = 1f, NbWalkers = 5 + day, Interval = 0.6f, WalkerMoney = 12 + 2 * day, WalkerDebtCapacity = 6, WalkerSpeed = isTutorial ? 1f : 3f
                });
            }
            // The finished emitter is returned to Build, which puts it in the game controller's
            // emitter list.
            return emitter;
        }

        /// <summary>Positions with the segments' lengths and unit vectors precomputed, as the map editor does.</summary>
        private static void SetPath(PathController path, Vector2[] positions) {
            // The position array itself is stored, not a copy.
            path.Positions = positions;
            // One length and one unit vector per segment. For the three map points the lengths are
            // 14 and 3.5, and the unit vectors are (1, 0) and (0, -1). One position gives empty
            // arrays, and an empty array makes the size -1, which throws.
            path.SegmentLength = new float[positions.Length - 1];
            path.UnitVectors = new Vector2[positions.Length - 1];
            for (int i = 0; i < positions.Length - 1; i++) {
                Vector2 segment = positions[i + 1] - positions[i];
                path.SegmentLength[i] = segment.magnitude;
                // Two equal consecutive positions give a magnitude of 0, and the division then
                // yields non-finite components.
                path.UnitVectors[i] = segment / segment.magnitude;
            }
        }

        //## The UI canvas

        private static MapUICanvasController Canvas(bool isTutorial) {
            // Builds the map's UI canvas and assigns each panel controller to a
            // MapUICanvasController property. Most panels start inactive.
            GameObject go = Host.Build.UI("Map UI Canvas");
            MapUICanvasController canvas = Host.Build.Add<MapUICanvasController>(go);
            Transform t = go.transform;

            // Top left, the manual button under the back button (keyboard and pad move between them),
            // each with its selection frame.
            GameObject frame = StandIn.Engine.Prefab("Selection Frame", null);
            // At returns the Button it is given, so `.gameObject` can be taken in the same
            // expression. Back sits at (-800, 450) and Manual 100 below it at (-800, 350).
            canvas.BackButton = At(Button("BackButton", t, canvas.OnBackButtonClick), -800f, 450f).gameObject;
            Host.Build.Set(Host.Build.Add<UISelectionVisualizer>(canvas.BackButton), "_visualizerPrefab", frame);
            canvas.ManualButton = At(Button("ManualButton", t, canvas.OnManualButtonClick), -800f, 350f).gameObject;
            Host.Build.Set(Host.Build.Add<UISelectionVisualizer>(canvas.ManualButton), "_visualizerPrefab", frame);

            // Money, completion and the summary capsule are built by their own helpers. The last
            // two also take the canvas so their buttons can call its click handlers.
            canvas.MoneyPanelUIController = MoneyPanel(t);
            canvas.CompletionPanelUIController = CompletionPanel(t, canvas);
            canvas.DailySummaryCapsuleUIController = DailySummaryCapsule(t, canvas);

            GameObject influencerSummary = Host.Build.UI("Daily Influencer Summary Panel", t);
            canvas.DailyInfluencerSummaryPanelUIController = Host.Build.Add<DailyInfluencerSummaryPanelUIController>(influencerSummary);
            // The influencer summary gets a CanvasGroup on its own object, stored as the loan
            // group, plus the daily loan profit text.
            Host.Build.Set(canvas.DailyInfluencerSummaryPanelUIController, "_loanCanvasGroup", Host.Build.Add<CanvasGroup>(influencerSummary));
            Host.Build.Set(canvas.DailyInfluencerSummaryPanelUIController, "_dailyLoanProfitTextField", Text("DailyLoanProfit", influencerSummary.transform));

            GameObject welcome = Host.Build.UI("Welcome Panel", t);
            canvas.WelcomePanelUIController = Host.Build.Add<WelcomePanelUIController>(welcome);
            Host.Build.Set(canvas.WelcomePanelUIController, "_mapTitleTextField", Text("MapTitle", welcome.transform));
            Host.Build.Set(canvas.WelcomePanelUIController, "_canvasGroup", Host.Build.Add<CanvasGroup>(welcome));

            GameObject freeShop = Host.Build.UI("Free Shop Panel", t);
            canvas.FreeShopPanelUIController = Host.Build.Add<FreeShopPanelUIController>(freeShop);
            Host.Build.Set(canvas.FreeShopPanelUIController, "_currentNbFreeShopTextField", Text("FreeShopCount", freeShop.transform));
            // Only the free shop panel gets the tutorial flag.
            Host.Build.Set(canvas.FreeShopPanelUIController, "_isTutorial", isTutorial);

            // Both panels come from the same builder and differ only in object and text names.
            // Both start inactive.
            canvas.MessagePanelUIController = MessagePanel("Message Panel", "Message", t);
            canvas.FootNotePanelUIController = MessagePanel("Foot Note Panel", "FootNote", t);

            canvas.BackPanelUIController = BackPanel(t, canvas);
            canvas.ManualPanelUIController = ManualPanel(t, canvas);
            canvas.LostAnimationPanelUIController = LostPanel(t);
            canvas.WonAnimationPanelUIController = WonPanel(t);

            canvas.InGameNavigationController = Host.Build.Add<InGameNavigationController>(Host.Build.UI("In Game Navigation", t));
            // The navigation controller is a child of the canvas, with
            // `_filterSelectableDuringDay` set to true.
            Host.Build.Set(canvas.InGameNavigationController, "_filterSelectableDuringDay", true);
            return canvas;
        }

        /// <summary>
        /// Builds the money panel. Its awaiting-action child starts inactive and carries its own
        /// CanvasGroup and cost text.
        /// </summary>
        private static MoneyPanelUIController MoneyPanel(Transform parent) {
            GameObject go = Host.Build.UI("Money Panel", parent);
            MoneyPanelUIController panel = Host.Build.Add<MoneyPanelUIController>(go);
            Host.Build.Set(panel, "_currentMoneyTextField", Text("Money", go.transform));
            Host.Build.Set(panel, "_currentTotalMoneyTextField", Text("TotalMoney", go.transform));

            GameObject awaiting = Host.Build.UI("Awaiting Action Panel", go.transform);
            awaiting.SetActive(false);
            AwaitingActionUIPanelController awaitingPanel = Host.Build.Add<AwaitingActionUIPanelController>(awaiting);
            Host.Build.Set(awaitingPanel, "_costTextField", Text("AwaitingActionCost", awaiting.transform));
            Host.Build.Set(awaitingPanel, "_canvasGroup", Host.Build.Add<CanvasGroup>(awaiting));
            Host.Build.Set(panel, "_awaitingActionController", awaitingPanel);
            return panel;
        }

        /// <summary>
        /// Builds the completion panel. Only the objective label is given a term ("map/objective").
        /// The other texts are created without one.
        /// </summary>
        private static CompletionPanelUIController CompletionPanel(Transform parent, MapUICanvasController canvas) {
            GameObject go = Host.Build.UI("Completion Panel", parent);
            CompletionPanelUIController panel = Host.Build.Add<CompletionPanelUIController>(go);
            Host.Build.Set(panel, "_gaugeImage", Host.Build.Add<CustomMaterialImage>(Host.Build.UI("Completion Gauge", go.transform)));
            Host.Build.Set(panel, "_percentTextField", Text("CompletionPercent", go.transform));
            Host.Build.Set(panel, "_currentDayTextField", Text("CurrentDay", go.transform));
            Host.Build.Set(panel, "_totalDayTextField", Text("TotalDays", go.transform));
            Host.Build.Set(panel, "_objectiveText", Text("ObjectiveLabel", go.transform, "map/objective"));
            Host.Build.Set(panel, "_objectiveTextField", Text("Objective", go.transform));

            // The rotating panel is a plain UI child of the night and day object, stored by field
            // name.
            GameObject nightAndDay = Host.Build.UI("Night And Day", go.transform);
            NightAndDayUIController nightAndDayController = Host.Build.Add<NightAndDayUIController>(nightAndDay);
            Host.Build.Set(nightAndDayController, "_rotatingPanel", Host.Build.UI("Rotating Panel", nightAndDay.transform));
            Host.Build.Set(panel, "_nightAndDayUIController", nightAndDayController);

            Button play = Button("PlayButton", go.transform, canvas.OnPlayButtonClick);
            // Here the animator goes on the play button's own object, unlike the map entry panels,
            // where it sits on a child.
            Host.Build.Set(panel, "_playButtonAnimator", Host.Build.Add<Animator>(play.gameObject));
            // The objective button is not stored. Only its click is wired to the canvas.
            Button("ObjectiveButton", go.transform, canvas.OnObjectiveDetailButtonClick);
            return panel;
        }

        /// <summary>
        /// Builds the daily summary capsule with its money texts, its star and three toggles.
        /// </summary>
        private static DailySummaryCapsuleUIController DailySummaryCapsule(Transform parent, MapUICanvasController canvas) {
            GameObject go = Host.Build.UI("Daily Summary Capsule", parent);
            DailySummaryCapsuleUIController capsule = Host.Build.Add<DailySummaryCapsuleUIController>(go);
            Host.Build.Set(capsule, "_totalMoneyTextField", Text("SummaryTotalMoney", go.transform));
            Host.Build.Set(capsule, "_totalMoneyTextFieldClone", Text("SummaryTotalMoneyClone", go.transform));
            Host.Build.Set(capsule, "_bestTotalMoneyTextField", Text("SummaryBestTotalMoney", go.transform));
            Host.Build.Set(capsule, "_dailyMoneyTextField", Text("SummaryDailyMoney", go.transform));
            Host.Build.Set(capsule, "_starImage", Host.Build.Add<Image>(Host.Build.UI("Star", go.transform)));

            List<CapsuleToggleButtonUIController> toggles = new List<CapsuleToggleButtonUIController>();
            // Three toggles in a fixed order: Revenue, Refused, Occupancy. Their buttons are named
            // RevenueButton, RefusedButton and OccupancyButton.
            foreach (CapsuleToggleType type in new[] { CapsuleToggleType.Revenue, CapsuleToggleType.Refused, CapsuleToggleType.Occupancy }) {
                // The enum's int value is copied per pass, and that copy is what the click passes
                // to the canvas.
                int value = (int)type;
                Button button = Button(type + "Button", go.transform, () => canvas.OnDailySummaryCapsuleToggleButtonClick(value));
                CapsuleToggleButtonUIController toggle = Host.Build.Add<CapsuleToggleButtonUIController>(button.gameObject);
                Host.Build.Set(toggle, "_buttonImage", Host.Build.Add<Image>(button.gameObject));
                // The on and off sprites are created in code, named for example "Revenue On" and
                // "Revenue Off".
                Host.Build.Set(toggle, "_onSprite", new Sprite { name = type + " On" });
                Host.Build.Set(toggle, "_offSprite", new Sprite { name = type + " Off" });
                Host.Build.Set(toggle, "_toggleType", type);
                toggles.Add(toggle);
            }
            Host.Build.Set(capsule, "_toggleButtons", toggles);
            return capsule;
        }

        /// <summary>
        /// Builds one inactive message panel holding a single text named `textName`.
        /// </summary>
        private static MapMessagePanelUIController MessagePanel(string name, string textName, Transform parent) {
            GameObject go = Host.Build.UI(name, parent);
            go.SetActive(false);
            MapMessagePanelUIController panel = Host.Build.Add<MapMessagePanelUIController>(go);
            Host.Build.Set(panel, "_messageTextField", Text(textName, go.transform));
            return panel;
        }

        /// <summary>
        /// Builds the back panel, which starts inactive. It holds the saved day list, the selected
        /// day details and five buttons.
        /// </summary>
        private static BackPanelUIController BackPanel(Transform parent, MapUICanvasController canvas) {
            GameObject go = Host.Build.UI("Back Panel", parent);
            go.SetActive(false);
            BackPanelUIController panel = Host.Build.Add<BackPanelUIController>(go);

            GameObject listGo = Host.Build.UI("Saved Day List", go.transform);
            SavedDayListPanelUIController list = Host.Build.Add<SavedDayListPanelUIController>(listGo);
            IsDraggingScrollRect scroll = Host.Build.Add<IsDraggingScrollRect>(Host.Build.UI("Saved Day Scroll", listGo.transform));
            // The scroll change is wired to the list before the list receives the scroll rect.
            scroll.onValueChanged.AddListener(list.OnScrollValueChanged);
            Host.Build.Set(list, "_scrollRect", scroll);

            // The layout holds the leading padding, the item template, then the add-more placeholder.
            GameObject days = Host.Build.UI("Saved Days", scroll.transform);
            // Children are added in creation order: the padding, the one saved-day item template,
            // then the add-more element, each with a LayoutElement.
            Host.Build.Set(list, "_layoutGroup", Host.Build.Add<HorizontalLayoutGroup>(days));
            Host.Build.Add<LayoutElement>(Host.Build.UI("Padding", days.transform));
            GameObject item = Host.Build.UI("Saved Day", days.transform);
            Host.Build.Add<LayoutElement>(item);
            SavedDayItemUIController itemController = Host.Build.Add<SavedDayItemUIController>(item);
            Host.Build.Set(itemController, "_dayNumberTextField", Text("SavedDayNumber", item.transform));
            Host.Build.Set(itemController, "_totalDaysTextField", Text("SavedDayTotalDays", item.transform));
            Host.Build.Add<LayoutElement>(Host.Build.UI("Add More", days.transform));

            GameObject selected = Host.Build.UI("Selected Saved Day", listGo.transform);
            SelectedSavedDayPanelUIController selectedPanel = Host.Build.Add<SelectedSavedDayPanelUIController>(selected);
            Host.Build.Set(selectedPanel, "_dayNumberText", Text("SelectedDayNumber", selected.transform));
            Host.Build.Set(selectedPanel, "_totalDaysText", Text("SelectedDayTotalDays", selected.transform));
            Host.Build.Set(selectedPanel, "_currentMoneyText", Text("SelectedDayMoney", selected.transform));
            Host.Build.Set(selectedPanel, "_currentTotalMoneyText", Text("SelectedDayTotalMoney", selected.transform));
            GameObject percentPanel = Host.Build.UI("Selected Day Completion", selected.transform);
            Host.Build.Set(selectedPanel, "_completionPercentPanel", percentPanel);
            Host.Build.Set(selectedPanel, "_percentTextField", Text("SelectedDayPercent", percentPanel.transform));
            Host.Build.Set(selectedPanel, "_gaugeImage", Host.Build.Add<CustomMaterialImage>(Host.Build.UI("Selected Day Gauge", percentPanel.transform)));
            // A plain child object serves as the selected day's selectable.
            selectedPanel.SelectableGameObject = Host.Build.UI("Selected Saved Day Selectable", selected.transform);
            // Its moves go to the back panel (SelectedSavedDaySelectionVisualizer), not to other selectables.
            Host.Build.Add<Selectable>(selectedPanel.SelectableGameObject).navigation = new Navigation { mode = Navigation.Mode.None };
            SelectedSavedDaySelectionVisualizer savedDayVisualizer = Host.Build.Add<SelectedSavedDaySelectionVisualizer>(selectedPanel.SelectableGameObject);
            // This visualizer gets its own frame prefab, separate from the one shared by the
            // top-left buttons.
            Host.Build.Set(savedDayVisualizer, "_visualizerPrefab", StandIn.Engine.Prefab("Saved Day Selection Frame", null));
            Host.Build.Set(list, "_selectedSavedDayPanelUIController", selectedPanel);
            Host.Build.Set(panel, "_savedDayListPanelUIController", list);

            // Previous and Next call the list, while Restart, Resume and Quit call the canvas.
            // Only Resume and Quit are stored on the panel.
            Button("PreviousDayButton", go.transform, list.OnMoveToPreviousButtonClick);
            Button("NextDayButton", go.transform, list.OnMoveToNextButtonClick);
            Button("RestartButton", go.transform, canvas.OnRestartButtonClick);
            Host.Build.Set(panel, "_resumeButton", Button("ResumeButton", go.transform, canvas.OnBackPanelResumeButtonClick));
            Host.Build.Set(panel, "_backToListButton", Button("QuitButton", go.transform, canvas.OnBackPanelQuitButtonClick));
            return panel;
        }

        /// <summary>
        /// Builds the manual panel, which starts inactive, with three page buttons and pages, the
        /// solution page, and the Continue and Resume buttons.
        /// </summary>
        private static ManualPanelUIController ManualPanel(Transform parent, MapUICanvasController canvas) {
            GameObject go = Host.Build.UI("Manual Panel", parent);
            go.SetActive(false);
            ManualPanelUIController panel = Host.Build.Add<ManualPanelUIController>(go);

            // A row at the bottom: the page buttons, the hint button, Continue; Resume at the top right.
            List<DiscoverableButtonUIController> buttons = new List<DiscoverableButtonUIController>();
            List<ManualPageUIController> pages = new List<ManualPageUIController>();
            for (int i = 0; i < 3; i++) {
                // `index` copies `i` for the lambda, as a `for` variable is shared by all
                // iterations.
                int index = i;
                // Page buttons sit at x -300, -100 and 100 on y -400, followed on the same row by
                // the hint button at 300 and Continue at 500.
                buttons.Add(Discoverable(At(Button("ManualPage" + (i + 1) + "Button", go.transform, () => panel.OnPageButtonClick(index)), -300f + 200f * i, -400f)));
                GameObject page = Host.Build.UI("Manual Page " + (i + 1), go.transform);
                page.SetActive(false);
                // Pages are added in the same order as their buttons, so index i passed by a
                // button matches page i. Every page starts inactive.
                pages.Add(Host.Build.Add<ManualPageUIController>(page));
            }
            Host.Build.Set(panel, "_pageButtons", buttons);
            Host.Build.Set(panel, "_pages", pages);
            Host.Build.Set(panel, "_soluceButton", Discoverable(At(Button("SoluceButton", go.transform, panel.OnSoluceButtonClick), 300f, -400f)));

            // The solution page starts inactive and holds the last page panel, the spoiler text
            // and its placeholder.
            GameObject soluce = Host.Build.UI("Soluce Page", go.transform);
            soluce.SetActive(false);
            SolucePageUIController soluceController = Host.Build.Add<SolucePageUIController>(soluce);
            Host.Build.Set(soluceController, "_lastPagePanel", Host.Build.UI("Last Page", soluce.transform));
            Host.Build.Set(soluceController, "_spoilerAlertTextField", Text("SpoilerAlert", soluce.transform));
            Host.Build.Set(soluceController, "_solucePlaceHolder", Host.Build.UI("Soluce Place Holder", soluce.transform));
            Host.Build.Set(panel, "_solucePage", soluceController);

            Host.Build.Set(panel, "_continueButton", At(Button("ContinueButton", go.transform, panel.OnContinueButtonClick), 500f, -400f));
            // The resume button at (600, 400) is not stored. Its click goes to the canvas.
            At(Button("ManualResumeButton", go.transform, canvas.OnManualPanelResumeButtonClick), 600f, 400f);
            return panel;
        }

        /// <summary>
        /// Adds the discoverable controller on the button's own object and a "Discovered" image
        /// child, stored as its image.
        /// </summary>
        private static DiscoverableButtonUIController Discoverable(Button button) {
            DiscoverableButtonUIController discoverable = Host.Build.Add<DiscoverableButtonUIController>(button.gameObject);
            Host.Build.Set(discoverable, "_discoveredImage", Host.Build.Add<Image>(Host.Build.UI("Discovered", button.transform)));
            return discoverable;
        }

        /// <summary>
        /// Builds the lost panel, which starts inactive. It has texts, a gauge, a cutscene parent
        /// and two lighting objects.
        /// </summary>
        private static LostAnimationPanelUIController LostPanel(Transform parent) {
            GameObject go = Host.Build.UI("Lost Panel", parent);
            go.SetActive(false);
            LostAnimationPanelUIController panel = Host.Build.Add<LostAnimationPanelUIController>(go);
            Host.Build.Set(panel, "_longTextField", Text("LostLongText", go.transform));
            Host.Build.Set(panel, "_sideTextField", Text("LostSideText", go.transform));
            Host.Build.Set(panel, "_currentTotalMoneyTextField", Text("LostTotalMoney", go.transform));
            Host.Build.Set(panel, "_bestTotalMoneyTextField", Text("LostBestTotalMoney", go.transform));
            Host.Build.Set(panel, "_totalMoneyGoalTextField", Text("LostMoneyGoal", go.transform));
            Host.Build.Set(panel, "_percentTextField", Text("LostPercent", go.transform));
            Host.Build.Set(panel, "_gaugeImage", Host.Build.Add<CustomMaterialImage>(Host.Build.UI("Lost Gauge", go.transform)));
            Host.Build.Set(panel, "_cutsceneParent", Host.Build.UI("Cutscene", go.transform).transform);
            Host.Build.Set(panel, "_lightings", new[] { Host.Build.UI("Lighting 1", go.transform), Host.Build.UI("Lighting 2", go.transform) });
            // Skip passes the Retry choice as an int.
            Host.Build.Set(panel, "_skipButton", Button("LostSkipButton", go.transform, () => panel.OnPlayerChoiceButtonClick((int)LostAnimationPanelUIController.LostPanelPlayerChoiceEnum.Retry)));
            // Two events, TweenClouds and then StartCutscene, both become signals at time 0 in
            // that order.
            ShowTimeline(go, panel.TweenClouds, panel.StartCutscene);
            return panel;
        }

        /// <summary>
        /// Builds the won panel, which starts inactive. It has texts, the next milestone group, the
        /// scores group and four choice buttons.
        /// </summary>
        private static WonAnimationPanelUIController WonPanel(Transform parent) {
            GameObject go = Host.Build.UI("Won Panel", parent);
            go.SetActive(false);
            WonAnimationPanelUIController panel = Host.Build.Add<WonAnimationPanelUIController>(go);
            Host.Build.Set(panel, "_longTextField", Text("WonLongText", go.transform));
            Host.Build.Set(panel, "_boxTextField", Text("WonBoxText", go.transform));
            Host.Build.Set(panel, "_footTextField", Text("WonFootText", go.transform));
            Host.Build.Set(panel, "_sideTextField", Text("WonSideText", go.transform));

            GameObject next = Host.Build.UI("Next Milestone", go.transform);
            Host.Build.Set(panel, "_nextMilestonePanel", next);
            Host.Build.Set(panel, "_nextTextField", Text("WonNextText", next.transform));
            Host.Build.Set(panel, "_nextTotalDaysGoalTextField", Text("NextTotalDays", next.transform));
            Host.Build.Set(panel, "_nextTotalMoneyGoalTextField", Text("NextMoneyGoal", next.transform));

            GameObject scores = Host.Build.UI("Won Scores", go.transform);
            Host.Build.Set(panel, "_scoresPanel", scores);
            Host.Build.Set(panel, "_currentTotalMoneyTextField", Text("WonTotalMoney", scores.transform));
            Host.Build.Set(panel, "_bestTotalMoneyTextField", Text("WonBestTotalMoney", scores.transform));
            Host.Build.Set(panel, "_totalMoneyGoalTextField", Text("WonMoneyGoal", scores.transform));
            Host.Build.Set(panel, "_cutsceneParent", Host.Build.UI("Cutscene", go.transform).transform);

            // One button a choice, each passing its WonPanelPlayerChoiceEnum value.
            Button accept = Button("AcceptButton", go.transform, () => panel.OnPlayerChoiceButtonClick((int)WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Accept));
            Host.Build.Set(panel, "_acceptButton", accept);
            // The accept and continue labels are children of their buttons, stored separately from
            // the buttons.
            Host.Build.Set(panel, "_acceptTextField", Text("AcceptLabel", accept.transform));
            Button keepPlaying = Button("WonContinueButton", go.transform, () => panel.OnPlayerChoiceButtonClick((int)WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Continue));
            Host.Build.Set(panel, "_continueButton", keepPlaying);
            Host.Build.Set(panel, "_continueTextField", Text("WonContinueLabel", keepPlaying.transform));
            Host.Build.Set(panel, "_skipButton", Button("WonSkipButton", go.transform, () => panel.OnPlayerChoiceButtonClick((int)WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Skip)));
            Host.Build.Set(panel, "_replayButton", Button("ReplayButton", go.transform, () => panel.OnPlayerChoiceButtonClick((int)WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Replay)));
            // Only StartCutscene is given, so the won timeline has a single signal.
            ShowTimeline(go, panel.StartCutscene);
            return panel;
        }

        /// <summary>
        /// An end panel's show animation, whose events start the cutscene: a timeline on the panel that
        /// plays each time it shows, on unscaled time since the game is paused then.
        /// </summary>
        private static void ShowTimeline(GameObject panel, params System.Action[] events) {
            // Each end panel carries its own director on the panel object.
            PlayableDirector director = Host.Build.Add<PlayableDirector>(panel);
            director.timeUpdateMode = DirectorUpdateMode.UnscaledGameTime;
            // The timeline lasts 0.5 seconds.
            director.duration = 0.5;
            foreach (System.Action e in events) {
                // Every event becomes a signal at time 0, added in argument order. With no events,
                // the timeline has no signals.
                director.AddSignal(0f, e);
            }
        }

        //## UI parts

        /// <summary>
        /// Places a UI part at a local position of the canvas (which stands at the origin), where
        /// keyboard and pad navigation finds it. The parts placed nowhere stand at the origin.
        /// </summary>
        private static T At<T>(T part, float x, float y) where T : Component {
            // z is set to 0. The same part is returned so the call can wrap a builder, as in
            // At(Button(...), -800f, 450f).
            part.transform.localPosition = new Vector3(x, y, 0f);
            return part;
        }
    }
}
