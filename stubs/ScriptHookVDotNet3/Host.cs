// Stand-in of the game's side for running ArmorKit outside the game: frames, printed output and a
// small command reader that sets up the world and the input, and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public static class Host
    {
        static readonly List<string> drawn = new List<string>();
        static readonly HashSet<Control> pressedOnce = new HashSet<Control>();

        public static void Print(string line) => Console.WriteLine(line);

        internal static void Draw(string item) => drawn.Add(item);

        public static void BeginFrame() => drawn.Clear();

        /// <summary>Ends a frame: game time moves on, and one-frame input (presses, releases, cheats) is over.</summary>
        public static void EndFrame()
        {
            Game.GameTime += Game.FrameTime;
            Game.JustPressed.Clear();
            Game.JustReleased.Clear();
            Game.Cheats.Clear();
            foreach (Control control in pressedOnce)
                Release(control);
            pressedOnce.Clear();
        }

        /// <summary>Runs one command line of the game's side; see the README for the commands.</summary>
        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
            try
            {
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "": break;
                    case "set": Set(words[1], rest.Substring(words[1].Length).Trim()); break;
                    case "hold": Hold(Parse<Control>(words[1])); break;
                    case "press": pressedOnce.Add(Hold(Parse<Control>(words[1]))); break;
                    case "release": Release(Parse<Control>(words[1])); break;
                    case "cheat": Game.Cheats.Add(rest); break;
                    case "input": Game.UserInputs.Enqueue(rest); break;
                    case "missing": World.KnownModels.Remove(rest); break;
                    case "ped":
                        var ped = new Ped(new Model("a_m_y_business_01"), new Vector3(Number(words[1]), Number(words[2]), Number(words[3])));
                        if (words.Length > 4 && words[4] == "dead")
                            ped.Kill();
                        World.Peds.Add(ped);
                        break;
                    case "weapon":
                        WeaponHash weapon = Parse<WeaponHash>(words[2]);
                        if (words[1] == "give")
                            Game.Player.Character.Weapons.Give(weapon);
                        else
                            Game.Player.Character.Weapons.Select(weapon);
                        break;
                    case "screen":
                        Print("screen:");
                        drawn.ForEach(item => Print("  " + item));
                        break;
                    case "world": PrintWorld(); break;
                    case "calls":
                        foreach (var call in Function.Calls)
                            Print(string.Format("call 0x{0:X16}{1} ({2})", (ulong)call.Key, Enum.IsDefined(typeof(Hash), call.Key) ? " " + call.Key : "", string.Join(", ", call.Value.Select(a => a.ToString()))));
                        break;
                    default: Print("error: unknown command " + words[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException || e is InvalidCastException || e is MissingMemberException)
            {
                Print("error: " + line + ": " + e.Message);
            }
        }

        static Control Hold(Control control)
        {
            if (Game.Held.Add(control))
                Game.JustPressed.Add(control);
            return control;
        }

        static void Release(Control control)
        {
            Game.Held.Remove(control);
            Game.JustReleased.Add(control);
        }

        static T Parse<T>(string name) => (T)Enum.Parse(typeof(T), name, true);

        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>Sets a stand-in property by its path from Game, World or GameplayCamera, e.g. Player.Character.Health.</summary>
        static void Set(string path, string value)
        {
            string[] names = path.Split('.');
            object target = null;
            PropertyInfo property = new[] { typeof(Game), typeof(World), typeof(GameplayCamera) }
                .Select(type => type.GetProperty(names[0], BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(p => p != null);
            for (int i = 1; i < names.Length && property != null; i++)
            {
                target = property.GetValue(target);
                property = target.GetType().GetProperty(names[i]);
            }
            if (property == null || !property.CanWrite)
                throw new MissingMemberException("no settable " + path);
            Type type = property.PropertyType;
            string[] xyz = value.Split(',');
            property.SetValue(target,
                type == typeof(Model) ? new Model(value) :
                type == typeof(Vector3) ? new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2])) :
                type.IsEnum ? Enum.Parse(type, value, true) :
                Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }

        static void PrintWorld()
        {
            Player player = Game.Player;
            Ped me = player.Character;
            Print(string.Format(CultureInfo.InvariantCulture,
                "player {0} health {1}/{2} armor {3} money {4} at {5} stamina {6} forcedaim {7} dead {8} ragdoll {9} speech {10} anim {11} clipset {12} weapons {13} time {14}",
                me.Model, me.HealthFloat, me.MaxHealthFloat, me.ArmorFloat, player.Money, me.Position, player.RemainingSprintStamina, player.ForcedAim,
                me.IsDead, me.IsRagdoll, me.IsAmbientSpeechPlaying ? me.Speech : "none", me.Anim, me.MovementClipSet ?? "none", me.Weapons, Game.GameTime));
            World.Peds.Where(p => p.Exists()).ToList().ForEach(p => Print("ped " + p + (p.IsDead ? " dead" : "")));
            World.Props.Where(p => p.Exists()).ToList().ForEach(p => Print("prop " + p));
            World.Pickups.Where(p => p.Exists()).ToList().ForEach(p => Print("pickup " + p.Model + " at " + p.Position));
            Print("blips " + string.Join(", ", World.Blips.GroupBy(b => b.Sprite).Select(g => g.Count() + " " + g.Key)));
            World.Cameras.ForEach(c => Print("camera at " + c.Position + " rotation " + c.Rotation + (World.RenderingCamera == c ? " rendering" : "")));
            Print("radar " + (World.RadarShown ? "shown" : "hidden") + " interior " + World.InteriorId + " cutscene " + Game.IsCutsceneActive);
        }
    }
}
