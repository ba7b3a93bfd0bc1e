/*
 * Reads the mod's options, gameplay limits and control keys from an INI file into static fields
 * that the other scripts read directly. Loading happens once, in the constructor, which the script
 * host runs when it creates this script. Until then every field holds its type default, such as
 * zero, false or Keys.None. Each GetValue call returns its third argument when the key is missing,
 * so a missing or partial file still gives working values.
 */
using GTA;
using System.Windows.Forms;

namespace ArmorKit
{
    public class Configuration : Script
    {
        /// <summary>
        /// Settings object for the loaded INI file, kept after loading.
        /// </summary>
        public static ScriptSettings IniAKS;
        public static float HealthSpeedRegeneration;
        public static float HealthMaxLimitRegeneration;
        public static float MaxArmorValue;
        public static float MaxMedkitValue;
        /// <summary>
        /// Compared by PickupManager against a random roll, once for each dead ped.
        /// </summary>
        public static int DropChance; //  pickup drop chance chance
        public static int MedkitDropChance; //drop chance
        public static int ArmorPlateDropChance; //drop chance

        public static Keys MedKitKey;
        public static Keys ArmorKitKey;
        public static Keys HudControlKey;
        public static int ArmorInventaryMax; // armor value pickup
        public static int MedkitInventaryMax;
        public static bool DisableRegeneration;// true-enable false-disable
        public static bool EnableSlowRegeneration;
        public static bool ClearInventoryAfterDeth;
        public static float volumeDown;

        public static bool CustomPropEnable;

        /// <summary>
        /// Current carried count, not read from the INI, so it starts at zero; PickupManager raises
        /// it up to ArmorInventaryMax.
        /// </summary>
        public static int ArmorInventary; // armor value pickup
        /// <summary>
        /// Current carried count, starting at zero and raised by PickupManager up to
        /// MedkitInventaryMax.
        /// </summary>
        public static int MedkitInventary;

        public Configuration()
        {
            // The path is relative to the game's working directory.
            IniAKS = ScriptSettings.Load("scripts/HealingSystemRebuildMod.ini");

            MaxArmorValue = IniAKS.GetValue<float>("Options", "MaxArmorValue", 100.0f);
            MedkitInventaryMax = IniAKS.GetValue<int>("Options", "MaxMedkitCarrier", 2);
            ArmorInventaryMax = IniAKS.GetValue<int>("Options", "ArmorkitCarrier", 2);
            DropChance = IniAKS.GetValue<int>("Options", "Drop Medkit/Armor chance", 5);
            MedkitDropChance = IniAKS.GetValue<int>("Options", "Medkit drop chance", 100);
            ArmorPlateDropChance = IniAKS.GetValue<int>("Options", "ArmorPlate drop chance", 100);

            CustomPropEnable = IniAKS.GetValue<bool>("Options", "Enable custom prop", true); // включает кастомный обьект брони

            DisableRegeneration = IniAKS.GetValue<bool>("Options", "DisableRegeneration", false);
            EnableSlowRegeneration = IniAKS.GetValue<bool>("Options", "EnableSlowRegeneration", false);
            ClearInventoryAfterDeth = IniAKS.GetValue<bool>("Options", "ClearInventoryAfterDeth", false);

            HealthSpeedRegeneration = IniAKS.GetValue<float>("Options", "RegenSpeedValue", 0.5f);
            HealthMaxLimitRegeneration = IniAKS.GetValue<float>("Options", "MaxRegenValue", 0.25f);

            MedKitKey = IniAKS.GetValue<Keys>("Controls", "Inventory", Keys.H);
            ArmorKitKey = IniAKS.GetValue<Keys>("Controls", "UseArmorKitKey", Keys.J);
            HudControlKey = IniAKS.GetValue<Keys>("Controls", "Enable/Disable HudControlPosition", Keys.K);
            volumeDown = IniAKS.GetValue<float>("Settings", "Global Volume Down", 0.9f);
        }
    }

}
