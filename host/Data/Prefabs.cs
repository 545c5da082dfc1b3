// The prefabs of the map scenes (the asset files are not in the repository), built with
// Engine.Prefab: the shop with its browser and the configs of its five types, the influencer with
// Credit, Sales and Brainwash, the walker, the path trail marker, the construction smoke, the
// weather, the win and lost cutscenes and the maps' solutions. Browser items and buttons are
// picked on the "InGameUI" layer, the shop and the influencer on "Default", as GameUIController
// casts.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Host {
    internal static class Prefabs {
        /// <summary>A shop type: the cost, revenue per walker and windows (capacity added) of each level, and its dismiss time.</summary>
        private sealed class ShopData {
            public ShopTypeEnum Type;
            public int[] Costs;
            public int[] Revenues;
            public int[] Windows;
            public float DismissTime;
        }

        // The cheapest type is free-shop material; dearer ones earn more per walker but keep each
        // walker longer. The upgrades add windows, that is capacity.
        private static readonly ShopData[] ShopTypes = {
            new ShopData { Type = ShopTypeEnum.HorizontalLine, Costs = new[] { 10, 15, 25 }, Revenues = new[] { 4, 5, 6 }, Windows = new[] { 1, 1, 1 }, DismissTime = 1f },
            new ShopData { Type = ShopTypeEnum.Rectangle, Costs = new[] { 15, 20, 30 }, Revenues = new[] { 6, 7, 8 }, Windows = new[] { 1, 1, 1 }, DismissTime = 1.5f },
            new ShopData { Type = ShopTypeEnum.HalfSquare, Costs = new[] { 20, 30 }, Revenues = new[] { 8, 10 }, Windows = new[] { 2, 1 }, DismissTime = 2f },
            new ShopData { Type = ShopTypeEnum.Triangle, Costs = new[] { 30, 40 }, Revenues = new[] { 10, 12 }, Windows = new[] { 2, 2 }, DismissTime = 2.5f },
            new ShopData { Type = ShopTypeEnum.Square, Costs = new[] { 45, 60, 80, 100 }, Revenues = new[] { 14, 16, 18, 20 }, Windows = new[] { 3, 1, 1, 1 }, DismissTime = 3f }
        };

        private static readonly int[] InfluencerCosts = { 20, 15, 25 };
        private static readonly InfluencerTypeEnum[] InfluencerTypes = { InfluencerTypeEnum.Credit, InfluencerTypeEnum.Sales, InfluencerTypeEnum.Brainwash };

        public static void Fill(PrefabLibrarySO library) {
            library.ShopPrefab = Engine.Prefab("Shop", BuildShop);
            library.InfluencerPrefab = Engine.Prefab("Influencer", BuildInfluencer);
            // Each shop bought or changed leaves a copy, which destroys itself once played.
            library.ConstructionSmokeEffectPrefab = Engine.Prefab("Construction Smoke", go => {
                go.AddComponent<ParticleSystem>();
                go.AddComponent<SelfDestroyParticleSystem>();
            });
            library.RaindropPrefab = Engine.Prefab("Raindrop", go => go.AddComponent<SpriteRenderer>());
            library.ShootingStarPrefab = Engine.Prefab("Shooting Star", go => Sprite("Lead", go.transform));
            library.ThunderPrefabs = new[] { Engine.Prefab("Thunder", go => Sprite("Lightning", go.transform)) };
            library.SnowPrefab = Engine.Prefab("Snow", go => go.AddComponent<ParticleSystem>());
        }

        //## Shop

        private static void BuildShop(GameObject go) {
            ShopController shop = go.AddComponent<ShopController>();
            Area("ShopInteractableArea", go.transform, 2f, 2f, "Default");
            SpriteRenderer icon = Sprite("Shop Icon", go.transform);
            icon.gameObject.SetActive(false);
            Build.Set(shop, "_shopIcon", icon);
            Build.Set(shop, "_shopLevelIcon", Sprite("Shop Level Icon", icon.transform));
            Build.Set(shop, "_selectionVisualizer", Hidden("Selection Visualizer", go.transform));
            Build.Set(shop, "_addShopVisual", AddVisual(go.transform));

            List<ShopConfig> configs = new List<ShopConfig>();
            foreach (ShopData data in ShopTypes) {
                GameObject building = At("Shop " + data.Type, go.transform);
                ShopConfig config = building.AddComponent<ShopConfig>();
                config.ShopType = data.Type;
                config.ShopLevelConfigs = new List<ShopLevelConfig>();
                for (int level = 0; level < data.Costs.Length; level++) {
                    List<SpriteRenderer> windows = new List<SpriteRenderer>();
                    for (int w = 0; w < data.Windows[level]; w++) {
                        windows.Add(Sprite("Window " + (level + 1) + "." + (w + 1), building.transform));
                    }
                    config.ShopLevelConfigs.Add(new ShopLevelConfig { BuyingCost = data.Costs[level], RevenuePerWalker = data.Revenues[level], DismissTime = data.DismissTime, Windows = windows });
                }
                configs.Add(config);
            }
            Build.Set(shop, "_shopConfigs", configs);
            Build.Set(shop, "_shopBrowserUIController", BuildShopBrowser(go.transform));
        }

        /// <summary>
        /// Above the shop: its items in rows of three (the navigation goes up and down by three), the
        /// action buttons below them at one place (one shows at a time), the detail popups above.
        /// </summary>
        private static ShopBrowserUIController BuildShopBrowser(Transform shop) {
            GameObject go = Hidden("Shop Browser", shop);
            ShopBrowserUIController browser = go.AddComponent<ShopBrowserUIController>();

            List<ShopBrowserItemUIController> items = new List<ShopBrowserItemUIController>();
            for (int i = 0; i < ShopTypes.Length; i++) {
                GameObject itemGo = At("Shop Item " + i + " " + ShopTypes[i].Type, go.transform, i % 3 - 1f, 3.4f - i / 3);
                ShopBrowserItemUIController item = itemGo.AddComponent<ShopBrowserItemUIController>();
                Build.Set(item, "_shopType", ShopTypes[i].Type);
                Build.Set(item, "_itemIndex", i);
                Build.Set(item, "_selection", Hidden("Selection", itemGo.transform));
                Build.Set(item, "_selectionVisualizer", Hidden("Selection Visualizer", itemGo.transform));
                Area("BrowserItemInteractableArea", itemGo.transform, 0.9f, 0.9f, "InGameUI");
                items.Add(item);
            }
            Build.Set(browser, "_shopItems", items);

            GameObject buy = ActionButton("Buy Button", go.transform);
            BrowserBuyShopButtonUIController buyButton = buy.AddComponent<BrowserBuyShopButtonUIController>();
            Build.Set(buyButton, "_textField", Text("BuyCost", buy.transform));
            Build.Set(buyButton, "_freeShopTextField", Text("BuyFree", buy.transform));
            Build.Set(browser, "_buyButton", buyButton);

            GameObject upgrade = ActionButton("Upgrade Button", go.transform);
            BrowserUpgradeShopButtonUIController upgradeButton = upgrade.AddComponent<BrowserUpgradeShopButtonUIController>();
            Build.Set(upgradeButton, "_textField", Text("UpgradeCost", upgrade.transform));
            Build.Set(upgradeButton, "_maxTextField", Text("UpgradeMax", upgrade.transform, "MAX"));
            Build.Set(browser, "_upgradeButton", upgradeButton);

            GameObject exchange = ActionButton("Exchange Button", go.transform);
            BrowserActionButtonUIController exchangeButton = exchange.AddComponent<BrowserActionButtonUIController>();
            Build.Set(exchangeButton, "_textField", Text("ExchangeCost", exchange.transform));
            Build.Set(exchangeButton, "_actionType", InGameBrowserActionTypeEnum.ExchangeShop);
            Build.Set(browser, "_exchangeButton", exchangeButton);

            Build.Set(browser, "_askForExchangeConfirmationButton", Hidden("Exchange Confirmation", go.transform).AddComponent<ShopBrowserConfirmButtonUIController>());

            GameObject buyDetail = Hidden("Buy Detail", go.transform, 0f, 4.6f);
            BuyShopDetailPopupUIController buyPopup = buyDetail.AddComponent<BuyShopDetailPopupUIController>();
            Build.Set(buyPopup, "_capacityTextField", Text("BuyDetailCapacity", buyDetail.transform));
            Build.Set(buyPopup, "_revenuePerWalkerTextField", Text("BuyDetailRevenue", buyDetail.transform));
            Build.Set(buyPopup, "_dismissTimeTextField", Text("BuyDetailDismissTime", buyDetail.transform));
            Build.Set(browser, "_buyPopup", buyPopup);

            GameObject upgradeDetail = Hidden("Upgrade Detail", go.transform, 0f, 4.6f);
            UpgradeShopDetailPopupUIController upgradePopup = upgradeDetail.AddComponent<UpgradeShopDetailPopupUIController>();
            Build.Set(upgradePopup, "_capacityTextField", Text("UpgradeDetailCapacity", upgradeDetail.transform));
            Build.Set(upgradePopup, "_upgradedCapacityTextField", Text("UpgradeDetailNewCapacity", upgradeDetail.transform));
            Build.Set(upgradePopup, "_revenuePerWalkerTextField", Text("UpgradeDetailRevenue", upgradeDetail.transform));
            Build.Set(upgradePopup, "_upgradedRevenuePerWalkerTextField", Text("UpgradeDetailNewRevenue", upgradeDetail.transform));
            Build.Set(browser, "_upgradePopup", upgradePopup);

            GameObject exchangeDetail = Hidden("Exchange Detail", go.transform, 0f, 4.6f);
            ExchangeShopDetailPopupUIController exchangePopup = exchangeDetail.AddComponent<ExchangeShopDetailPopupUIController>();
            Build.Set(exchangePopup, "_capacityTextField", Text("ExchangeDetailCapacity", exchangeDetail.transform));
            Build.Set(exchangePopup, "_newCapacityTextField", Text("ExchangeDetailNewCapacity", exchangeDetail.transform));
            Build.Set(exchangePopup, "_revenuePerWalkerTextField", Text("ExchangeDetailRevenue", exchangeDetail.transform));
            Build.Set(exchangePopup, "_newRevenuePerWalkerTextField", Text("ExchangeDetailNewRevenue", exchangeDetail.transform));
            Build.Set(browser, "_exchangePopup", exchangePopup);

            SpriteRenderer delay = Sprite("Delay", go.transform, 1.2f, 1.4f);
            delay.gameObject.SetActive(false);
            Build.Set(browser, "_delaySpriteRenderer", delay);
            return browser;
        }

        private static GameObject ActionButton(string name, Transform browser) {
            GameObject go = Hidden(name, browser, 0f, 1.4f);
            Area("BrowserActionInteractableArea", go.transform, 1.6f, 0.6f, "InGameUI");
            return go;
        }

        //## Influencer

        private static void BuildInfluencer(GameObject go) {
            InfluencerController influencer = go.AddComponent<InfluencerController>();
            Area("InfluencerInteractableArea", go.transform, 1.6f, 1.6f, "Default");
            SpriteRenderer icon = Sprite("Influencer Icon", go.transform);
            icon.gameObject.SetActive(false);
            Build.Set(influencer, "_influencerIcon", icon);
            SpriteRenderer radius = Sprite("Radius Preview", go.transform);
            radius.gameObject.SetActive(false);
            Build.Set(influencer, "_radiusPreview", radius);
            Build.Set(influencer, "_selectionVisualizer", Hidden("Selection Visualizer", go.transform));
            Build.Set(influencer, "_addInfluencerVisual", AddVisual(go.transform));

            List<InfluencerConfig> configs = new List<InfluencerConfig>();
            for (int i = 0; i < InfluencerTypes.Length; i++) {
                configs.Add(new InfluencerConfig { InfluencerType = InfluencerTypes[i], BuyingCost = InfluencerCosts[i] });
            }
            Build.Set(influencer, "_influencerConfigs", configs);
            Build.Set(influencer, "_influencerBrowserUIController", BuildInfluencerBrowser(go.transform));
        }

        /// <summary>To the right of the influencer: its items in a row, the action buttons under them at one place.</summary>
        private static InfluencerBrowserUIController BuildInfluencerBrowser(Transform influencer) {
            GameObject go = Hidden("Influencer Browser", influencer);
            InfluencerBrowserUIController browser = go.AddComponent<InfluencerBrowserUIController>();

            List<InfluencerBrowserItemUIController> items = new List<InfluencerBrowserItemUIController>();
            for (int i = 0; i < InfluencerTypes.Length; i++) {
                GameObject itemGo = At("Influencer Item " + i + " " + InfluencerTypes[i], go.transform, 2f + i, 0.5f);
                InfluencerBrowserItemUIController item = itemGo.AddComponent<InfluencerBrowserItemUIController>();
                Build.Set(item, "_influencerType", InfluencerTypes[i]);
                Build.Set(item, "_itemIndex", i);
                Build.Set(item, "_selection", Hidden("Selection", itemGo.transform));
                Build.Set(item, "_selectionVisualizer", Hidden("Selection Visualizer", itemGo.transform));
                Area("BrowserItemInteractableArea", itemGo.transform, 0.9f, 0.9f, "InGameUI");
                items.Add(item);
            }
            Build.Set(browser, "_influencerItems", items);
            Build.Set(browser, "_buyButton", InfluencerButton("Buy Influencer Button", "BuyInfluencerCost", InGameBrowserActionTypeEnum.BuyInfluencer, go.transform));
            Build.Set(browser, "_exchangeButton", InfluencerButton("Exchange Influencer Button", "ExchangeInfluencerCost", InGameBrowserActionTypeEnum.ExchangeInfluencer, go.transform));
            Build.Set(browser, "_destroyButton", InfluencerButton("Destroy Influencer Button", "DestroyInfluencer", InGameBrowserActionTypeEnum.DestroyInfluencer, go.transform));
            return browser;
        }

        private static BrowserActionButtonUIController InfluencerButton(string name, string textName, InGameBrowserActionTypeEnum actionType, Transform browser) {
            GameObject go = Hidden(name, browser, 3f, -0.5f);
            Area("BrowserActionInteractableArea", go.transform, 1.6f, 0.6f, "InGameUI");
            BrowserActionButtonUIController button = go.AddComponent<BrowserActionButtonUIController>();
            Build.Set(button, "_textField", Text(textName, go.transform));
            Build.Set(button, "_actionType", actionType);
            return button;
        }

        private static AddShopVisualUIController AddVisual(Transform parent) {
            GameObject go = At("Add Visual", parent);
            AddShopVisualUIController visual = go.AddComponent<AddShopVisualUIController>();
            Build.Set(visual, "_plusVisual", Sprite("Plus", go.transform).gameObject);
            return visual;
        }

        //## Walker and trail marker

        /// <summary>The walker: its Animator, its outline (sorted by its parent's height) and its emotion bubble.</summary>
        public static GameObject Walker() {
            return Engine.Prefab("Walker", go => {
                WalkerController walker = go.AddComponent<WalkerController>();
                go.AddComponent<Animator>();
                Build.Set(walker, "_outlineRenderer", Sprite("Outline", go.transform));
                GameObject emotion = At("Emotion", go.transform, 0f, 0.6f);
                EmotionController emotionController = emotion.AddComponent<EmotionController>();
                Build.Set(emotionController, "_spriteRenderer", Sprite("Emotion Sprite", emotion.transform));
                Build.Set(walker, "_emotionController", emotionController);
            });
        }

        public static GameObject PathTrailMarker() {
            return Engine.Prefab("Path Trail Marker", go => {
                PathTrailMarkerController marker = go.AddComponent<PathTrailMarkerController>();
                SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
                sprite.sprite = new Sprite { name = "Trail" };
                Build.Set(marker, "_spriteRenderer", sprite);
            });
        }

        //## End of a map: cutscenes and solutions

        /// <summary>
        /// The win and lost cutscenes. The panel starts each once it shows, while the game is paused,
        /// so they follow unscaled time; their signals call the panel's events as the Timeline's do.
        /// </summary>
        public static void FillCutscenes(CutsceneLibrarySO library) {
            library.WinConfigs = new List<CutsceneConfig> {
                new CutsceneConfig { Prefab = Cutscene("Win Cutscene", 5f, (4.6f, () => Object.FindObjectOfType<WonAnimationPanelUIController>().ChoiceButtonsDisplayed())) }
            };
            library.LostConfigs = new List<CutsceneConfig> {
                new CutsceneConfig { Prefab = Cutscene("Lost Cutscene", 6f,
                    (4f, () => Object.FindObjectOfType<LostAnimationPanelUIController>().EnableThunderstruck()),
                    (4.6f, () => Object.FindObjectOfType<LostAnimationPanelUIController>().SkipButtonDisplayed())) }
            };
        }

        private static GameObject Cutscene(string name, float duration, params (float time, System.Action signal)[] signals) {
            return Engine.Prefab(name, go => {
                PlayableDirector director = go.AddComponent<PlayableDirector>();
                director.playOnAwake = false;
                director.timeUpdateMode = DirectorUpdateMode.UnscaledGameTime;
                director.duration = duration;
                foreach ((float time, System.Action signal) in signals) {
                    director.AddSignal(time, signal);
                }
            });
        }

        /// <summary>A map's solution for the manual: a hint on each shop placeholder of the map scene, and its steps.</summary>
        public static GameObject Solution(string name, params (int shopHintId, ShopTypeEnum type, int level)[] steps) {
            return Engine.Prefab(name, go => {
                SolucePlayerController player = go.AddComponent<SolucePlayerController>();
                List<Image> icons = new List<Image>();
                List<Image> levelIcons = new List<Image>();
                for (int id = 1; id <= 2; id++) {
                    GameObject hint = Build.UI("Soluce Hint " + id, go.transform);
                    hint.SetActive(false);
                    icons.Add(hint.AddComponent<Image>());
                    levelIcons.Add(Build.UI("Soluce Hint Level", hint.transform).AddComponent<Image>());
                }
                Build.Set(player, "_shopHintIcons", icons);
                Build.Set(player, "_shopHintLevelIcons", levelIcons);
                Build.Set(player, "_shopSteps", steps.Select(s => new SoluceShopStep { ShopHintID = s.shopHintId, ShopType = s.type, ShopUpgradeLevel = s.level }).ToList());
                Build.Set(player, "_stepTextField", Build.UI("SoluceStep", go.transform).AddComponent<TextMeshProUGUI>());
            });
        }

        //## Parts

        /// <summary>An object at a local position under parent (or at a world position).</summary>
        public static GameObject At(string name, Transform parent, float x = 0f, float y = 0f) {
            GameObject go = Build.Obj(name, parent);
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        public static GameObject Hidden(string name, Transform parent, float x = 0f, float y = 0f) {
            GameObject go = At(name, parent, x, y);
            go.SetActive(false);
            return go;
        }

        public static SpriteRenderer Sprite(string name, Transform parent, float x = 0f, float y = 0f) {
            return At(name, parent, x, y).AddComponent<SpriteRenderer>();
        }

        public static TextMeshPro Text(string name, Transform parent, string text = null) {
            TextMeshPro tmp = At(name, parent).AddComponent<TextMeshPro>();
            if (text != null) {
                tmp.text = text;
            }
            return tmp;
        }

        /// <summary>A tappable area: a box named as GameUIController looks it up, on the layer it casts.</summary>
        public static BoxCollider2D Area(string name, Transform parent, float width, float height, string layer) {
            GameObject go = At(name, parent);
            go.layer = LayerMask.NameToLayer(layer);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            return box;
        }
    }
}
