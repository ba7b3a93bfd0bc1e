// Stand-in of ScriptHookVDotNet v3's GTA.Native for running ArmorKit outside the game. The natives
// that ArmorKit reads back answer from the stand-in world; every call is recorded with its last
// arguments and any other call returns its type's default.
using System.Collections.Generic;
using System.Linq;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        DISPLAY_RADAR = 0xA0EBB943C300E693,
        IS_RADAR_HIDDEN = 0x157F93B036700462,
        GET_INTERIOR_FROM_ENTITY = 0x2107BA504071A6BB,
        IS_INTERIOR_SCENE = 0xBC72B5D7A1CBD54D,
        IS_ENTITY_PLAYING_ANIM = 0x1F0B79228E461EC9,
        GET_ENTITY_ANIM_CURRENT_TIME = 0x346D81500D088F42,
        GET_FOLLOW_PED_CAM_VIEW_MODE = 0x8D4D46230B2C353A,
        SET_PED_CAN_SWITCH_WEAPON = 0xED7F7EFE9FABF340,
        STAT_GET_INT = 0x767FBC2AC802EF3D,
        REQUEST_SCALEFORM_MOVIE = 0x11FE353CF9733E6F,
        HAS_SCALEFORM_MOVIE_LOADED = 0x85F01B8D5B90570E,
    }

    public sealed class InputArgument
    {
        public readonly object Value;

        InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(string value) => new InputArgument(value);
        public static implicit operator InputArgument(Entity value) => new InputArgument(value);
        public static implicit operator InputArgument(Player value) => new InputArgument(value);
        /// <summary>
        /// The pointer is only recorded as a number and no native writes through it here. So an out
        /// value, such as the int passed to STAT_GET_INT, keeps whatever the caller set before the
        /// call, unlike in the game.
        /// </summary>
        public static unsafe implicit operator InputArgument(int* value) => new InputArgument((long)value);

        public override string ToString() => Value is string ? "\"" + Value + "\"" : Value is Entity entity ? entity.Model.ToString() : Value is Player ? "player" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", Value);
    }

    public static class Function
    {
        /// <summary>The last arguments of every native called, by hash, in the order first called.</summary>
        public static readonly Dictionary<Hash, InputArgument[]> Calls = new Dictionary<Hash, InputArgument[]>();

        public static void Call(Hash hash, params InputArgument[] arguments) => Call<object>(hash, arguments);

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            Calls[hash] = arguments;
            object[] value = arguments.Select(argument => argument.Value).ToArray();
            switch (hash)
            {
                case Hash.DISPLAY_RADAR:
                    World.RadarShown = (bool)value[0];
                    break;
                case Hash.IS_RADAR_HIDDEN:
                    return (T)(object)!World.RadarShown;
                case Hash.GET_INTERIOR_FROM_ENTITY:
                    return (T)(object)World.InteriorId;
                case Hash.IS_INTERIOR_SCENE:
                    return (T)(object)(World.InteriorId != 0);
                case Hash.IS_ENTITY_PLAYING_ANIM:
                    return (T)(object)((Ped)value[0]).IsPlayingAnim((string)value[1], (string)value[2]);
                case Hash.GET_ENTITY_ANIM_CURRENT_TIME:
                    return (T)(object)((Ped)value[0]).AnimTime((string)value[1], (string)value[2]);
                case Hash.GET_FOLLOW_PED_CAM_VIEW_MODE:
                    return (T)(object)GameplayCamera.ViewMode;
            }
            return default(T);
        }
    }
}
