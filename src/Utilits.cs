using System;
using GTA;
using GTA.Native;

namespace ArmorKit
{
    /// <summary>
    /// Shared helpers for the scripts: random rolls, weapon checks, animation state read through
    /// natives, cheat strings and the follow-ped camera mode.
    /// </summary>
    public static class Utilits
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Pistol-group weapons, in the order a drawn pistol is chosen.
        /// </summary>
        private static readonly WeaponHash[] pistols =
        {
            WeaponHash.Pistol, WeaponHash.CombatPistol, WeaponHash.APPistol, WeaponHash.Pistol50, WeaponHash.SNSPistol, WeaponHash.HeavyPistol
        };

        /// <summary>
        /// Follow-ped camera view modes as the game numbers them.
        /// </summary>
        public enum ViewMode
        {
            THIRD_PERSON_NEAR = 0,
            THIRD_PERSON_MEDIUM = 1,
            THIRD_PERSON_FAR = 2,
            CINEMATIC = 3,
            FIRST_PERSON = 4
        }

        // A whole number from min up to, but not including, max.
        public static int rndINT(int min, int max) => random.Next(min, max);

        public static float rndFLOAT(float min, float max) => min + (float)random.NextDouble() * (max - min);

        /// <summary>
        /// The first pistol-group weapon the ped has, or 0 (no weapon) when it has none.
        /// </summary>
        public static WeaponHash IsHasWeaponPistols(Ped ped)
        {
            foreach (WeaponHash pistol in pistols)
                if (ped.Weapons.HasWeapon(pistol))
                    return pistol;
            return 0;
        }

        public static bool IsUsingWeapon(Ped ped, WeaponHash weapon) => ped.Weapons.Current.Hash == weapon;

        public static bool IsUsingWeaponGroup(Ped ped, WeaponGroup group) => ped.Weapons.Current.Group == group;

        public static bool IsUsingWeaponMicroSMG(Ped ped) => IsUsingWeapon(ped, WeaponHash.MicroSMG);

        public static bool IsAnimPlay(Ped ped, string animDict, string animName) => Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, ped, animDict, animName, 3);

        /// <summary>
        /// How far the clip has played, from 0 to 1.
        /// </summary>
        public static float GetAnimTime(Ped ped, string animDict, string animName) => Function.Call<float>(Hash.GET_ENTITY_ANIM_CURRENT_TIME, ped, animDict, animName);

        public static bool WasCheatStringJustEntered(string cheat) => Game.WasCheatStringJustEntered(cheat);

        public static bool IsFollowPedCamViewMode(ViewMode mode) => Function.Call<int>(Hash.GET_FOLLOW_PED_CAM_VIEW_MODE) == (int)mode;
    }
}
