// Stand-in of ScriptHookVDotNet v3's script host and game state for running ArmorKit outside the
// game: scripts, time, input, the player, the gameplay camera and the ini settings, with only the
// members ArmorKit, its helpers and the LemonUI replacement call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;

namespace GTA
{
    /// <summary>
    /// Unlike ScriptHookVDotNet, scripts here have no loop or fiber of their own. Tick and key
    /// events fire only when the host calls RaiseTick or RaiseKey. Wait moves game time and returns
    /// at once, so no frame passes during a wait, where in the game other frames and scripts go on
    /// running.
    /// </summary>
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        /// <summary>Moves game time on by the given milliseconds and returns.</summary>
        public static void Wait(int ms) => Game.GameTime += ms;

        // The host's side: raised by the example once per frame and per keyboard event.
        public void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);

        public void RaiseKey(KeyEventArgs e, bool down) => (down ? KeyDown : KeyUp)?.Invoke(this, e);
    }

    public static class Game
    {
        public const int FrameTime = 33;
        internal static readonly HashSet<Control> Held = new HashSet<Control>();
        internal static readonly HashSet<Control> JustPressed = new HashSet<Control>();
        internal static readonly HashSet<Control> JustReleased = new HashSet<Control>();
        internal static readonly HashSet<string> Cheats = new HashSet<string>();
        internal static readonly Queue<string> UserInputs = new Queue<string>();

        public static Player Player { get; } = new Player();
        public static int GameTime { get; set; }
        public static bool IsCutsceneActive { get; set; }
        public static float TimeScale { get; set; } = 1f;

        public static bool IsControlPressed(Control control) => Held.Contains(control);
        public static bool IsControlJustPressed(Control control) => JustPressed.Contains(control);
        public static bool IsControlJustReleased(Control control) => JustReleased.Contains(control);

        // Disabling a control stops the game acting on it, not scripts reading it.
        public static void DisableControlThisFrame(Control control) { }
        public static void DisableAllControlsThisFrame() { }

        public static bool WasCheatStringJustEntered(string cheat) => Cheats.Contains(cheat);

        /// <summary>The next queued answer of the on-screen keyboard, or "" as a cancelled keyboard gives.</summary>
        public static string GetUserInput(string defaultText) => UserInputs.Count > 0 ? UserInputs.Dequeue() : "";

        /// <summary>The game's joaat hash of a lower-cased name.</summary>
        public static int GenerateHash(string input)
        {
            uint hash = 0;
            foreach (char c in input.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return unchecked((int)hash);
        }
    }

    public sealed class Player
    {
        /// <summary>
        /// Character is the same object for the whole run, whereas in the game a change of player
        /// model gives the player a new ped.
        /// </summary>
        public Ped Character { get; } = new Ped(new Model("player_one"), Vector3.Zero) { IsPlayer = true };
        public int Money { get; set; }
        public bool IsPlaying => !Character.IsDead;
        public float RemainingSprintStamina { get; set; }
        public bool ForcedAim { get; set; }

        /// <summary>
        /// The body is empty, so firing is never blocked; in ScriptHookVDotNet this stops the
        /// player firing for the current frame.
        /// </summary>
        public void DisableFiringThisFrame() { }
    }

    public static class GameplayCamera
    {
        /// <summary>The follow-ped camera view mode: 4 is first person.</summary>
        public static int ViewMode { get; set; } = 1;
        /// <summary>
        /// The position is always 3 behind and 1 above the player's ped in world axes, whatever the
        /// rotation; the real property reads the camera's actual position.
        /// </summary>
        public static Vector3 Position => Game.Player.Character.Position + new Vector3(0f, -3f, 1f);
        public static Vector3 Rotation { get; set; }
        public static float FieldOfView { get; set; } = 50f;
        public static bool IsRendering => World.RenderingCamera == null;

        /// <summary>
        /// The offset is added in world axes, while ScriptHookVDotNet applies it relative to the
        /// camera's rotation. For example, an offset of 0,5,0 here always points along world Y.
        /// </summary>
        public static Vector3 GetOffsetPosition(Vector3 offset) => Position + offset;
    }

    /// <summary>Reads and writes a real ini file: [Section] lines and "key = value" lines.</summary>
    public sealed class ScriptSettings
    {
        readonly string path;
        readonly List<KeyValuePair<string, List<string[]>>> sections = new List<KeyValuePair<string, List<string[]>>>();

        ScriptSettings(string path)
        {
            this.path = path;
        }

        public static ScriptSettings Load(string path)
        {
            var settings = new ScriptSettings(path);
            if (!File.Exists(path))
                return settings;
            List<string[]> section = settings.Section("");
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = settings.Section(line.Substring(1, line.Length - 2).Trim());
                else if (equals > 0 && !line.StartsWith(";"))
                    section.Add(new[] { line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim() });
            }
            return settings;
        }

        List<string[]> Section(string name)
        {
            foreach (var section in sections)
                if (string.Equals(section.Key, name, StringComparison.OrdinalIgnoreCase))
                    return section.Value;
            var added = new List<string[]>();
            sections.Add(new KeyValuePair<string, List<string[]>>(name, added));
            return added;
        }

        static string[] Entry(List<string[]> entries, string name) => entries.FirstOrDefault(e => string.Equals(e[0], name, StringComparison.OrdinalIgnoreCase));

        public T GetValue<T>(string section, string name, T defaultValue)
        {
            string[] entry = Entry(Section(section), name);
            try
            {
                if (entry != null)
                    return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), entry[1], true) : (T)Convert.ChangeType(entry[1], typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException) { }
            catch (ArgumentException) { }
            return defaultValue;
        }

        public void SetValue<T>(string section, string name, T value)
        {
            string text = value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
            List<string[]> entries = Section(section);
            string[] entry = Entry(entries, name);
            if (entry != null)
                entry[1] = text;
            else
                entries.Add(new[] { name, text });
        }

        public bool Save()
        {
            var lines = new List<string>();
            foreach (var section in sections.Where(s => s.Key != "" || s.Value.Count > 0))
            {
                if (section.Key != "")
                    lines.Add("[" + section.Key + "]");
                lines.AddRange(section.Value.Select(entry => entry[0] + " = " + entry[1]));
                lines.Add("");
            }
            File.WriteAllLines(path, lines);
            // This always returns true and lets a failed write throw, whereas ScriptHookVDotNet's
            // Save catches a failed write and returns false.
            return true;
        }
    }

    public enum Control
    {
        Jump,
        Attack,
        Context,
        VehicleHorn,
        SelectNextWeapon,
        SelectPrevWeapon,
        WeaponWheelNext,
        WeaponWheelPrev,
        ScaledLookLeftOnly,
        ScaledLookRightOnly,
        FrontendUp,
        FrontendDown,
        FrontendAccept,
        FrontendCancel,
    }

    // Model hashes are the game's joaat hashes of the model names (player_zero, player_one, player_two).
    public enum PedHash
    {
        Michael = 225514697,
        Franklin = -1692214353,
        Trevor = -1686040670,
    }

    public enum WeaponHash
    {
        Unarmed = -1569615261,
        Pistol = 453432689,
        CombatPistol = 1593441988,
        APPistol = 584646201,
        Pistol50 = -1716589765,
        SNSPistol = -1076751822,
        HeavyPistol = -771403250,
        MicroSMG = 324215364,
        CarbineRifle = -2084633992,
    }

    public enum WeaponGroup
    {
        Unarmed = -1609580060,
        Pistol = 416676503,
        SMG = -957766203,
        AssaultRifle = 970310034,
    }

    public enum Bone
    {
        SkelRoot = 0,
        PH_R_Hand = 28422,
    }

    public enum BlipSprite { Store = 52, Hospital = 61 }

    public enum BlipColor { White = 0 }

    public enum BlipDisplayType { }

    public enum PickupType { MoneyCase = -562499202, HealthSnack = 483577702 }

    [Flags]
    public enum PickupPlacementFlags { None = 0, SnapToGround = 1, OnObject = 2, Upright = 4 }

    [Flags]
    public enum AnimationFlags { None = 0, UpperBodyOnly = 16, AllowRotation = 32 }

    public enum RagdollType { Normal = 0 }

    public enum SpeechModifier { Force = 3 }

    public enum PedResetFlags { }

    public enum PedConfigFlags { }

    public enum EulerRotationOrder { }

    public struct AnimationBlendDelta
    {
        public AnimationBlendDelta(float value)
        {
            Value = value;
        }

        public float Value { get; }
        public static AnimationBlendDelta Normal => new AnimationBlendDelta(8f);
        public static AnimationBlendDelta Fast => new AnimationBlendDelta(16f);
    }

    public struct ClipDictAndAnimNamePair
    {
        public ClipDictAndAnimNamePair(string clipDictionary, string clipName)
        {
            ClipDictionary = clipDictionary;
            ClipName = clipName;
        }

        public string ClipDictionary { get; }
        public string ClipName { get; }
    }

    public sealed class ClipSet
    {
        public ClipSet(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public struct Model
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public Model(int hash)
        {
            Hash = hash;
        }

        public Model(string name) : this(Game.GenerateHash(name))
        {
            lock (names)
                names[Hash] = name;
        }

        public int Hash { get; }

        /// <summary>Succeeds for the models the stand-in world knows.</summary>
        public bool Request(int timeout)
        {
            int hash = Hash;
            return World.KnownModels.Any(name => Game.GenerateHash(name) == hash);
        }

        public static implicit operator Model(string name) => new Model(name);
        public static implicit operator Model(PedHash hash) => new Model((int)hash);
        public static explicit operator PedHash(Model model) => (PedHash)model.Hash;
        public static bool operator ==(Model left, Model right) => left.Hash == right.Hash;
        public static bool operator !=(Model left, Model right) => left.Hash != right.Hash;
        public override bool Equals(object obj) => obj is Model model && model.Hash == Hash;
        public override int GetHashCode() => Hash;

        public override string ToString()
        {
            lock (names)
                return names.TryGetValue(Hash, out string name) ? name : Enum.IsDefined(typeof(PedHash), Hash) ? ((PedHash)Hash).ToString() : Hash.ToString(CultureInfo.InvariantCulture);
        }
    }
}
