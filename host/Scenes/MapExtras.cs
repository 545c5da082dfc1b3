// The map extras, in world units as the rest of the layout (host/Scenes/MapScene.cs):
//   - the light area at (7.5, 3), on "Default": a tap shows a light sentence in the footnote panel;
//   - the calendar events' animated sequences (GameUIController._defaultMapAnimatedSequence and
//     _halloweenMapAnimatedSequence), each a timeline with its sound, started by a tap at
//     (-6.5, 3.5) on the layer "MapAnimated_" + the current calendar event;
//   - on MAP_A, the map of MAP_001_Specials: its clouds, their snow and the river, its souvenir
//     timeline started by a tap at (7.5, -3) on "MapSpecials", and the souvenir panel it shows.
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Host {
    internal static class MapExtras {
        public static void Build(string sceneName, GameUIController gameUI, Transform canvas) {
            Prefabs.Area("LightInteractableArea", Prefabs.At("Light", null, 7.5f, 3f).transform, 1f, 1f, "Default");
            Host.Build.Set(gameUI, "_defaultMapAnimatedSequence", Sequence(CalendarSpecialEventTypeEnum.Default));
            Host.Build.Set(gameUI, "_halloweenMapAnimatedSequence", Sequence(CalendarSpecialEventTypeEnum.Halloween));
            if (sceneName == "MAP_A") {
                Souvenir(canvas);
            }
        }

        private static GameObject Sequence(CalendarSpecialEventTypeEnum calendarEvent) {
            string layer = "MapAnimated_" + calendarEvent;
            GameObject go = Prefabs.At(layer + " Sequence", null, -6.5f, 3.5f);
            Prefabs.Area(layer, go.transform, 1f, 1f, layer);
            PlayableWithSoundController sequence = Host.Build.Add<PlayableWithSoundController>(go);
            Host.Build.Set(sequence, "_playableDirector", Timeline(go, 3f));
            Host.Build.Set(sequence, "_sound", Sound(layer));
            Host.Build.Set(sequence, "_delay", 0.5f);
            return go;
        }

        private static void Souvenir(Transform canvas) {
            GameObject panelGo = Host.Build.UI("Souvenir Panel", canvas);
            panelGo.SetActive(false);
            SouvenirPanelUIController panel = Host.Build.Add<SouvenirPanelUIController>(panelGo);
            Host.Build.Set(panel, "_title", Host.Build.Add<TextMeshProUGUI>(Host.Build.UI("SouvenirTitle", panelGo.transform)));
            Host.Build.Add<Button>(Host.Build.UI("SouvenirCloseButton", panelGo.transform)).onClick.AddListener(panel.OnButtonClick);

            GameObject go = Host.Build.Obj("MAP_001 Specials");
            MAP_001_Specials specials = Host.Build.Add<MAP_001_Specials>(go);
            Prefabs.Area("Souvenir Area", Prefabs.At("Souvenir", go.transform, 7.5f, -3f).transform, 1f, 1f, "MapSpecials");
            GameObject timeline = Prefabs.Hidden("Souvenir Timeline", go.transform);
            Host.Build.Set(specials, "_director", Timeline(timeline, 5f));
            Host.Build.Set(specials, "_achievementSouvenir", AchievementEnum.Map001Souvenir);
            Host.Build.Set(specials, "_souvenirPanelUIController", panel);
            Host.Build.Set(specials, "_sound", Sound("Souvenir"));
            Host.Build.Set(specials, "_delay", 1f);

            Host.Build.Set(specials, "_bigCloud", Prefabs.Sprite("Big Cloud", go.transform, 0f, 4f).transform);
            for (int i = 1; i <= 2; i++) {
                Transform cloud = Prefabs.Sprite("Small Cloud " + i, go.transform, 4f * i - 6f, 3f).transform;
                Host.Build.Set(specials, "_smallCloud" + i, cloud);
                Host.Build.Set(specials, "_smallCloud" + i + "Snow", Prefabs.Hidden("Snow", cloud));
                Host.Build.Set(specials, "_smallCloud" + i + "SouvenirPosition", Prefabs.At("Small Cloud " + i + " Souvenir Position", go.transform, 6f, 1f - 2f * i).transform);
            }
            Host.Build.Set(specials, "_riverTop", Host.Build.Add<MeshRenderer>(Prefabs.At("River Top", go.transform, 6f, -2f)).gameObject);
            Host.Build.Set(specials, "_riverBottom", Host.Build.Add<MeshRenderer>(Prefabs.At("River Bottom", go.transform, 6f, -4f)).gameObject);
        }

        private static PlayableDirector Timeline(GameObject go, float duration) {
            PlayableDirector director = Host.Build.Add<PlayableDirector>(go);
            director.playOnAwake = false;
            director.duration = duration;
            return director;
        }

        private static Sound Sound(string clip) {
            Sound sound = new Sound();
            sound.Clip.clip = new AudioClip { name = clip, length = 3f };
            return sound;
        }
    }
}
