// The host's typed commands, in place of mouse, keyboard and screen: wait S, click NAME,
// press ACTION, tap X Y, show, quit. A wrong command or a missing target prints one line on
// standard error and the run goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.DeAudio;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Host {
    /// <summary>
    /// Drives the game from text. Start boots it once, each Execute runs one command and steps the
    /// engine where that command needs a frame, and Quit ends it; Execute returning false tells the
    /// caller to stop reading commands.
    /// </summary>
    public sealed class Shell {
        /// <summary>
        /// Created in Start if it is absent and handed to the engine as its persistent data path.
        /// </summary>
        private readonly string _dataDir;
        /// <summary>
        /// Output of show only; every error goes to standard error instead.
        /// </summary>
        private readonly TextWriter _out;

        public Shell(string dataDir, TextWriter output) {
            _dataDir = dataDir;
            _out = output;
        }

        /// <summary>Boots the game: the loading screen, as the player does at launch.</summary>
        public void Start() {
            Directory.CreateDirectory(_dataDir);
            Engine.Reset();
            Engine.PersistentDataPath = _dataDir;
            Scenes.RegisterAll();
            // Rewired's UI input module reads the actions by name.
            foreach (FieldInfo action in typeof(RewiredConsts.Action).GetFields(BindingFlags.Public | BindingFlags.Static)) {
                ActionFeed.RegisterAction(action.Name, (int)action.GetRawConstantValue());
            }
            // The loading scene is loaded last, once the data path, the scenes and the actions are
            // in place.
            Engine.LoadFirstScene(Scenes.Loading);
        }

        /// <summary>Runs one command; false once the game has quit.</summary>
        public bool Execute(string line) {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps: "
            // click  Play   Now " gives click, Play, Now.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // A blank line or a line starting with # does nothing but report whether the game has
            // already quit.
            if (words.Length == 0 || words[0].StartsWith("#")) {
                return !Engine.QuitRequested;
            }
            switch (words[0]) {
                case "wait":
                    float seconds;
                    // The invariant culture makes "0.5" parse whatever the machine's locale;
                    // NumberStyles.Float also accepts a sign and an exponent.
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
                        Console.Error.WriteLine("wait: expected a number of seconds");
                        break;
                    }
                    Engine.Run(seconds);
                    break;
                case "click":
                    // A name can hold spaces; the words are rejoined with single spaces, so "click
                    // Play Now" looks for "Play Now".
                    Click(string.Join(" ", words.Skip(1)));
                    break;
                case "press":
                    // Any other word count passes an empty name on to Press.
                    Press(words.Length == 2 ? words[1] : "");
                    break;
                case "tap":
                    Tap(words);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    // quit returns false at once and runs no frame; shutting the game down is left
                    // to Quit.
                    return false;
                default:
                    Console.Error.WriteLine("unknown command: " + words[0]);
                    break;
            }
            // Other commands report whether the game asked to quit while they ran, such as a click
            // on a quit button.
            return !Engine.QuitRequested;
        }

        /// <summary>Ends the run as the player does: OnApplicationQuit, then every object is destroyed.</summary>
        public void Quit() {
            Engine.Shutdown();
        }

        private void Click(string name) {
            // Only buttons that click could press are searched, and when two share a name the
            // first one LiveComponents gives wins.
            Button button = ClickableButtons().FirstOrDefault(b => b.gameObject.name == name);
            if (button == null) {
                Console.Error.WriteLine("click: no clickable button named '" + name + "'");
                return;
            }
            // The handlers are invoked directly rather than through pointer events; the frame that
            // follows lets their effects run.
            button.onClick.Invoke();
            Engine.Step();
        }

        // A Rewired action by its RewiredConsts.Action name: its button down and its axis at 1 for one
        // frame, at -1 when the name has a leading minus (-UIHorizontal moves left).
        private void Press(string action) {
            // Every leading minus is trimmed, so "-UIHorizontal" gives axis -1 with action
            // UIHorizontal.
            float axis = action.StartsWith("-") ? -1f : 1f;
            action = action.TrimStart('-');
            FieldInfo field = typeof(RewiredConsts.Action).GetField(action, BindingFlags.Public | BindingFlags.Static);
            // IsLiteral rules out static fields that aren't constants, on which
            // GetRawConstantValue throws.
            if (field == null || !field.IsLiteral) {
                Console.Error.WriteLine("press: no action named '" + action + "'");
                return;
            }
            ActionFeed.Press((int)field.GetRawConstantValue(), axis);
            Engine.Step();
        }

        private static IEnumerable<Button> ClickableButtons() {
            // Both click and show use this filter, so the buttons show lists are the ones click
            // can find at that moment.
            return Engine.LiveComponents().OfType<Button>().Where(b => b.isActiveAndEnabled && b.IsInteractable());
        }

        private void Show() {
            _out.WriteLine("scenes: " + string.Join(", ", Engine.LoadedScenes().Select(s => s.Name))
                + " (active: " + (Engine.ActiveScene != null ? Engine.ActiveScene.Name : "none") + ")");
            foreach (Component c in Engine.LiveComponents()) {
                string text = null;
                // A TMP text with no visible characters allowed is skipped; legacy Text has no
                // such check.
                if (c is TMP_Text tmp && tmp.maxVisibleCharacters > 0) {
                    text = tmp.text;
                } else if (c is Text legacy) {
                    text = legacy.text;
                }
                // Line breaks become spaces so that each text stays on one output line.
                if (!string.IsNullOrWhiteSpace(text) && IsVisible(c)) {
                    _out.WriteLine("text " + c.gameObject.name + ": " + text.Replace("\n", " "));
                }
                // The images (one without a sprite shows its colour) and the sprite renderers that show a sprite,
                // with the sprite's name, and the gauge's fill and the scale where they aren't 1.
                string sprite = c is Image image ? image.sprite?.name : (c as SpriteRenderer)?.sprite?.name;
                if ((c is Image || !string.IsNullOrEmpty(sprite)) && IsVisible(c)) {
                    string line = "image " + c.gameObject.name + (string.IsNullOrEmpty(sprite) ? "" : ": " + sprite);
                    // The fill comes from the gauge material's _Percent and is 1 otherwise:
                    // _Percent 0.456 prints " fill 0.46", while 1 prints nothing.
                    float fill = c is CustomMaterialImage gauge && gauge.CustomMaterial != null ? gauge.CustomMaterial.GetFloat("_Percent") : 1f;
                    if (fill != 1f) {
                        line += string.Format(CultureInfo.InvariantCulture, " fill {0:0.##}", fill);
                    }
                    Vector3 scale = c.transform.lossyScale;
                    // Uses the world scale; z is ignored, so a scale of (0.5, 1, 2) prints " scale
                    // 0.5 1".
                    if (scale.x != 1f || scale.y != 1f) {
                        line += string.Format(CultureInfo.InvariantCulture, " scale {0:0.##} {1:0.##}", scale.x, scale.y);
                    }
                    _out.WriteLine(line);
                }
                if (c is Animator animator && animator.isActiveAndEnabled && animator.CurrentState != null) {
                    _out.WriteLine("animator " + c.gameObject.name + ": " + animator.CurrentState);
                }
            }
            // The buttons line is printed even when it is empty.
            List<string> buttons = ClickableButtons().Select(b => b.gameObject.name).ToList();
            _out.WriteLine("buttons: " + string.Join(", ", buttons));
            foreach (Collider2D area in Engine.LiveComponents().OfType<Collider2D>().Where(a => a.isActiveAndEnabled)) {
                // The collider's centre in the world, with rotation ignored: position (2, 1),
                // offset (0.5, 0) and scale (2, 2) give "at 3 1".
                Vector3 p = area.transform.position + Vector3.Scale(area.offset, area.transform.lossyScale);
                _out.WriteLine(string.Format(CultureInfo.InvariantCulture, "area {0} in {1} at {2:0.##} {3:0.##}",
                    area.gameObject.name, ParentPath(area.transform), p.x, p.y));
            }
            foreach (PlayableDirector director in Engine.LiveComponents().OfType<PlayableDirector>().Where(d => d.isActiveAndEnabled && d.state == PlayState.Playing)) {
                _out.WriteLine("timeline " + director.gameObject.name);
            }
            // The last clip PlayingClips gives for the music group stands for the current music.
            AudioClip music = DeAudioManager.PlayingClips(DeAudioGroupId.MUSIC).LastOrDefault();
            if (music != null) {
                _out.WriteLine("music " + music.name);
            }
            if (ScriptableObjectsManager.Audio != null && ScriptableObjectsManager.Audio.Mixer.CurrentSnapshot != null) {
                _out.WriteLine("snapshot " + ScriptableObjectsManager.Audio.Mixer.CurrentSnapshot.name);
            }
            if (Camera.main != null) {
                Vector3 eye = Camera.main.transform.position;
                _out.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera {0:0.##} {1:0.##} size {2:0.##}", eye.x, eye.y, Camera.main.orthographicSize));
            }
        }

        // Shown on screen: active, enabled, not transparent, not scaled to nothing, and under no
        // transparent CanvasGroup.
        private static bool IsVisible(Component c) {
            SpriteRenderer renderer = c as SpriteRenderer;
            // c must be a SpriteRenderer or a Graphic, since anything else fails the cast; Show
            // only passes texts, images and sprite renderers.
            if (renderer != null ? !renderer.enabled || !renderer.gameObject.activeInHierarchy || renderer.color.a <= 0f
                    : !((Graphic)c).isActiveAndEnabled || ((Graphic)c).color.a <= 0f) {
                return false;
            }
            // Walks from c itself up to the root: a zero x or y local scale on any of them hides
            // it, and a CanvasGroup counts only while it is enabled.
            for (Transform t = c.transform; t != null; t = t.parent) {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (t.localScale.x == 0f || t.localScale.y == 0f || (group != null && group.enabled && group.alpha <= 0f)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Ancestor names from the root down, without t itself: a collider under Map/Shops/Slot
        /// gives "Map/Shops/Slot", one at the root "(no parent)".
        /// </summary>
        private static string ParentPath(Transform t) {
            List<string> names = new List<string>();
            for (Transform p = t.parent; p != null; p = p.parent) {
                names.Insert(0, p.name);
            }
            return names.Count > 0 ? string.Join("/", names) : "(no parent)";
        }

        // Presses and releases the mouse at a world point of the map, a frame each, through Camera.main.
        private void Tap(string[] words) {
            float x, y;
            if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
                Console.Error.WriteLine("tap: expected a world point X Y");
                return;
            }
            if (Camera.main == null) {
                Console.Error.WriteLine("tap: no main camera");
                return;
            }
            // The action feed is switched to the mouse before the press is fed.
            ActionFeed.UseMouse();
            // The point is taken at z 0 and turned into a screen point through the main camera;
            // press and release each get their own frame, so the game sees the button go down and
            // then up.
            MouseFeed.Press(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)));
            Engine.Step();
            MouseFeed.Release();
            Engine.Step();
        }
    }
}
