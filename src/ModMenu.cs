/*
 * Builds an in-game settings menu with LemonUI and, every frame, applies what the player changes
 * in it: mod options, HUD bar offsets, a spawned prop's attachment, and an offset camera that
 * follows the gameplay camera. The constructor wires up the menu tree and its handlers and
 * registers every menu in one pool. OnTick reapplies the radar state, runs SmoothTransitionTimer
 * to throttle held left/right look controls, and then lets AttachOption, CameraMenu and the HUD
 * methods nudge values before pool.Process draws the menus. State is shared through the static
 * Configuration and Main members and through the prop, cam and bwaiter fields. Mod options reach
 * the INI only when their submenu closes.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using LemonUI;
using LemonUI.Menus;
using NAudio.Wave;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ArmorKit
{
    /// <summary>
    /// A Script subclass, so the script runtime constructs it and raises Tick once per frame;
    /// OnTick is the only per-frame entry point, and everything else runs from it or from menu item
    /// handlers.
    /// </summary>
    public class  ModMenu : Script
    {
        /// <summary>
        /// Bone ID typed in through the Bone item. Every AttachTo call in this class casts it to
        /// Bone, except the one from the Attach prop item, so later offset edits keep using it. It
        /// starts at 0.
        /// </summary>
        int boneindex;
        #region menu
        /// <summary>
        /// Flipped by the hide-bars checkbox and set to false in the constructor. It is public
        /// static, so other code can read it without an instance.
        /// </summary>
        public static bool isBarsEnabled;
        bool isRadarEnabled;
        /// <summary>
        /// This box means "radar hidden", so its Checked value is always the inverse of
        /// isRadarEnabled.
        /// </summary>
        private static readonly NativeCheckboxItem RadarToggleMenuItem = new NativeCheckboxItem("Hide Radar", "Enable/Disable Radar", false);
        private static readonly NativeCheckboxItem HideHealthArmourAbilitybarBar = new NativeCheckboxItem("Hide default Health Armor Ability Bars", "Enable/Disable Bars", false);

        /// <summary>
        /// These static items are built when the type initializes, so their AltTitle shows the
        /// Configuration values from that moment. The Activated handlers rewrite AltTitle after
        /// each edit to keep the display current.
        /// </summary>
        private static readonly NativeItem MenuMaxArmorValue = new NativeItem("MaxArmorValue", "defalt 200", Configuration.MaxArmorValue.ToString());
        private static readonly NativeItem MenuMedkitInventaryDefault = new NativeItem("MedkitInventaryDefault", "", Configuration.MedkitInventaryMax.ToString());
        private static readonly NativeItem MenuArmorInventaryMaxDefault = new NativeItem("ArmorInventaryDefault", "", Configuration.ArmorInventaryMax.ToString());
        private static readonly NativeItem MenuDropChance = new NativeItem("DropChance", "", Configuration.DropChance.ToString());
        private static readonly NativeItem MenuMedkitDropChance = new NativeItem("Medkit drop chance", "", Configuration.MedkitDropChance.ToString());
        private static readonly NativeItem MenuArmorPlateDropChance = new NativeItem("ArmorPlate drop chance", "", Configuration.ArmorPlateDropChance.ToString());
        private static readonly NativeItem MenuRegenSpeedValue = new NativeItem("RegenSpeedValue", "defalt 1.25f", Configuration.HealthSpeedRegeneration.ToString());
        private static readonly NativeItem MenuMaxRegenValue = new NativeItem("MaxRegenValue", "defalt 0.5f", Configuration.HealthMaxLimitRegeneration.ToString());
        private static readonly NativeItem MenuVolumeEffect = new NativeItem("Global Volume effect", "defalt 0.9f", Configuration.volumeDown.ToString());

        /// <summary>
        /// Each checkbox starts from its Configuration flag. Its handler flips the flag and copies
        /// it back into Checked, so the box shows the stored setting and not a separate state.
        /// </summary>
        private static readonly NativeCheckboxItem MenuDisableRegeneration = new NativeCheckboxItem("DisableRegeneration", "Enable/Disable auto healing", Configuration.DisableRegeneration);
        private static readonly NativeCheckboxItem MenuSlowRegeneration = new NativeCheckboxItem("SlowRegeneration", "Enable/Disable slow auto healing", Configuration.EnableSlowRegeneration);
        private static readonly NativeCheckboxItem MenuClearInventoryAfterDeth = new NativeCheckboxItem("DeleteInventory items after Deth", "Enable/Disable", Configuration.ClearInventoryAfterDeth);
        private static readonly NativeCheckboxItem MenuCustomPropEnable = new NativeCheckboxItem("Custom Armor Plate", "Enable/Disable Custom model", Configuration.CustomPropEnable);

        /// <summary>
        /// Every menu that must draw and take input is added here in the constructor. pool.Process
        /// in OnTick then handles all of them once per frame.
        /// </summary>
        private readonly ObjectPool pool = new ObjectPool();

        /// <summary>
        /// The root of the tree. Its submenus and the two top-level checkboxes hang off it, and it
        /// is the menu the cheat string in OnTick opens.
        /// </summary>
        private readonly NativeMenu menu = new NativeMenu("LemonUI", "Welcome to LemonUI!");
        private readonly NativeMenu submenuModSetting = new NativeMenu("Mod Setting", "Options");

        /// <summary>
        /// Copies the current Configuration values into IniAKS under the Options, Controls and
        /// Settings sections, then calls Save once after all sixteen SetValue calls. The key
        /// strings are written exactly as given, spaces and slashes included, so any code that
        /// reads them back must use the same text.
        /// </summary>
        private void SaveSettings()
        {
            Configuration.IniAKS.SetValue("Options", "MaxArmorValue", Configuration.MaxArmorValue);
            Configuration.IniAKS.SetValue("Options", "MaxMedkitCarrier", Configuration.MedkitInventaryMax);
            Configuration.IniAKS.SetValue("Options", "ArmorkitCarrier", Configuration.ArmorInventaryMax);
            Configuration.IniAKS.SetValue("Options", "Drop Medkit/Armor chance", Configuration.DropChance);
            Configuration.IniAKS.SetValue("Options", "Medkit drop chance", Configuration.MedkitDropChance);
            Configuration.IniAKS.SetValue("Options", "ArmorPlate drop chance", Configuration.ArmorPlateDropChance);
            Configuration.IniAKS.SetValue("Options", "Enable custom prop", Configuration.CustomPropEnable);
            Configuration.IniAKS.SetValue("Options", "DisableRegeneration", Configuration.DisableRegeneration);
            Configuration.IniAKS.SetValue("Options", "EnableSlowRegeneration", Configuration.EnableSlowRegeneration);
            Configuration.IniAKS.SetValue("Options", "ClearInventoryAfterDeth", Configuration.ClearInventoryAfterDeth);
            Configuration.IniAKS.SetValue("Options", "RegenSpeedValue", Configuration.HealthSpeedRegeneration);
            Configuration.IniAKS.SetValue("Options", "MaxRegenValue", Configuration.HealthMaxLimitRegeneration);
            Configuration.IniAKS.SetValue("Controls", "Inventory", Configuration.MedKitKey);
            Configuration.IniAKS.SetValue("Controls", "UseArmorKitKey", Configuration.ArmorKitKey);
            Configuration.IniAKS.SetValue("Controls", "Enable/Disable HudControlPosition", Configuration.HudControlKey);
            Configuration.IniAKS.SetValue("Settings", "Global Volume Down", Configuration.volumeDown);
            Configuration.IniAKS.Save();
        }

        /// <summary>
        /// Builds the whole menu tree, attaches each item's handler, registers the menus in the
        /// pool, hooks OnTick, and sets the starting flags. The menu and item fields below are
        /// initialized before this body runs, so they can be used here even though they are
        /// declared later.
        /// </summary>
        public ModMenu()
        {

            menu.Add(submenuModSetting);
            // Closing this submenu is the only save point. Changes from the items below stay in
            // memory until the player backs out of it, and then all of them are written together.
            submenuModSetting.Closed += (sender, e) => SaveSettings();
            submenuModSetting.Add(MenuMaxArmorValue);
            submenuModSetting.Add(MenuMedkitInventaryDefault);
            // The numeric handlers share one pattern. Each reads text from the on-screen keyboard
            // and parses it with NumberStyles.Any under the invariant culture; on failure it shows
            // an error and keeps the old value. For example, "12" stores 12 and "1,200" stores
            // 1200, since the comma is read as a thousands separator. For Int32, "1.0" is accepted
            // as 1, while "1.5" and empty input are rejected.
            MenuMedkitInventaryDefault.Activated += (sender, item) =>
            {
                if (!Int32.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out int savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }
                // No range check is made before storing. NumberStyles.Any also allows parentheses,
                // so "(3)" is stored as -3.
                Configuration.MedkitInventaryMax = savevalue;
                MenuMedkitInventaryDefault.AltTitle = Configuration.MedkitInventaryMax.ToString();
            };

            submenuModSetting.Add(MenuArmorInventaryMaxDefault);
            MenuArmorInventaryMaxDefault.Activated += (sender, item) =>
            {
                if (!Int32.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out int savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }
                Configuration.ArmorInventaryMax = savevalue;
                MenuArmorInventaryMaxDefault.AltTitle = Configuration.ArmorInventaryMax.ToString();
            };

            submenuModSetting.Add(MenuDropChance);
            MenuDropChance.Activated += (sender, item) =>
            {
                if (!Int32.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out int savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }
                Configuration.DropChance = savevalue;
                MenuDropChance.AltTitle = Configuration.DropChance.ToString();
            };


            submenuModSetting.Add(MenuRegenSpeedValue);
            MenuRegenSpeedValue.Activated += (sender, item) =>
            {
                // The invariant culture makes "." the decimal point whatever the game's locale, so
                // "1.25" gives 1.25. "1,25" is read with the comma as a thousands separator and
                // gives 125.
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                Configuration.HealthSpeedRegeneration = savevalue;
                // ToString uses the current culture, so on some locales the displayed value shows
                // a decimal comma even though input must use a dot.
                MenuRegenSpeedValue.AltTitle = Configuration.HealthSpeedRegeneration.ToString();
            };

            submenuModSetting.Add(MenuMaxRegenValue);
            MenuMaxRegenValue.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                Configuration.HealthMaxLimitRegeneration = savevalue;
                MenuMaxRegenValue.AltTitle = Configuration.HealthMaxLimitRegeneration.ToString();
            };

            submenuModSetting.Add(MenuVolumeEffect);
            MenuVolumeEffect.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                Configuration.volumeDown = savevalue;
                MenuVolumeEffect.AltTitle = Configuration.volumeDown.ToString();
                // Main.ArmorSoundEffects is called with the plate sound file right after the new
                // volume value is stored, so the player hears a sound as soon as the setting is
                // entered.
                Main.ArmorSoundEffects(@"scripts/HSRStuff/sounds/item_plate_use/plate_sound.wav");
            };

            submenuModSetting.Add(MenuDisableRegeneration);
            MenuDisableRegeneration.Activated += (sender, item) =>
            {
                // The flag is flipped first and Checked is then assigned from it, not toggled on
                // its own, so the checkbox and the configuration cannot drift apart.
                Configuration.DisableRegeneration = !Configuration.DisableRegeneration;
                MenuDisableRegeneration.Checked = Configuration.DisableRegeneration;
            };

            submenuModSetting.Add(MenuSlowRegeneration);
            MenuSlowRegeneration.Activated += (sender, item) =>
            {
                Configuration.EnableSlowRegeneration = !Configuration.EnableSlowRegeneration;
                MenuSlowRegeneration.Checked = Configuration.EnableSlowRegeneration;
            };

            submenuModSetting.Add(MenuClearInventoryAfterDeth);
            MenuClearInventoryAfterDeth.Activated += (sender, item) =>
            {
                Configuration.ClearInventoryAfterDeth = !Configuration.ClearInventoryAfterDeth;
                MenuClearInventoryAfterDeth.Checked = Configuration.ClearInventoryAfterDeth;
            };

            submenuModSetting.Add(MenuCustomPropEnable);
            MenuCustomPropEnable.Activated += (sender, item) =>
            {
                Configuration.CustomPropEnable = !Configuration.CustomPropEnable;
                MenuCustomPropEnable.Checked = Configuration.CustomPropEnable;
            };


            // These submenus are fields initialized further down; field initializers run before
            // this constructor body, so they already exist here.
            menu.Add(submenuHudSetting);
            menu.Add(submenuMenuSetting);
            submenuMenuSetting.Add(keysens);
            // Math.Abs turns a negative entry into its positive value, so "-40" stores 40. While
            // this item stays selected, OnTick raises values below 1 to 1 and wraps values above
            // 250 to 1, so typing 300 shows 1 on the next frame.
            keysens.Activated += (sender, item) =>
            {
                if (!Int32.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out int savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                keysensitivity = Math.Abs(savevalue);
                keysens.AltTitle = keysensitivity.ToString();
            };
            submenuMenuSetting.Add(rotkeysens);

            rotkeysens.Activated += (sender, item) =>
            {
                if (!Int32.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out int savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                rotkeysensitivity = Math.Abs(savevalue);
                rotkeysens.AltTitle = rotkeysensitivity.ToString();
            };
            menu.Add(customcamera);
            customcamera.Add(submenuAttachCamera);
            customcamera.Add(submenuGameplayCamera);

            submenuAttachCamera.Add(submenuAttachSetting);
            submenuAttachCamera.Add(creatcam);
            submenuAttachCamera.Add(deletcam);
            submenuAttachSetting.Add(attachcam);
            submenuAttachSetting.Add(detachcam);
            submenuAttachSetting.Add(bonecam);
            submenuAttachSetting.Add(mposx);
            submenuAttachSetting.Add(mposy);
            submenuAttachSetting.Add(mposz);
            submenuAttachSetting.Add(mrotx);
            submenuAttachSetting.Add(mroty);
            submenuAttachSetting.Add(mrotz);


            submenuGameplayCamera.Add(creatgcam);
            // A camera is created only when none exists, so activating this item again keeps the
            // single camera. The new camera copies the gameplay camera's position, rotation and
            // field of view and becomes the rendering camera. GamplayCamOffset then lets
            // CameraMenu move it every tick.
            creatgcam.Activated += (sender, item) =>
            {
                if (cam == null)
                {
                    cam = World.CreateCamera(GameplayCamera.GetOffsetPosition(Vector3.Zero), GameplayCamera.Rotation, GameplayCamera.FieldOfView);
                    World.RenderingCamera = cam;
                    GamplayCamOffset = true;
                }

            };

            submenuGameplayCamera.Add(deletegcam);
            // The camera is deleted and both the reference and the flag are cleared, which stops
            // CameraMenu from driving it. RenderingCamera is set to null even when no camera
            // existed, which hands rendering back to the gameplay camera.
            deletegcam.Activated += (sender, item) =>
            {
                if (cam != null)
                {
                    cam.Delete();
                    cam = null;
                    GamplayCamOffset = false;
                }
                World.RenderingCamera = null;
            };
            submenuGameplayCamera.Add(gmposx);
            submenuGameplayCamera.Add(gmposy);
            submenuGameplayCamera.Add(gmposz);
            submenuGameplayCamera.Add(gmrotx);
            submenuGameplayCamera.Add(gmroty);
            submenuGameplayCamera.Add(gmrotz);

            menu.Add(submenuAttaching);
            submenuAttaching.Add(createprop);
            // Model.Request(1000) waits up to one second for the model to load. A name that cannot
            // be loaded makes it return false, which leads to the error branch.
            createprop.Activated += (sender, item) =>
            {
                string input = Game.GetUserInput(string.Empty);
                if (string.IsNullOrWhiteSpace(input))
                {
                    Notification.Show("~r~Error~w~: Input is ~r~empty~r~ try again .");
                    return;
                }
                if (new Model(input).Request(1000))
                {
                    // Only one prop is held, so one made before is deleted first.
                    if (prop != null && prop.Exists())
                        prop.Delete();
                    // The prop is spawned two units along the player's right vector, so it appears
                    // beside the player and not inside them.
                    prop = World.CreateProp(input, Game.Player.Character.Position + Game.Player.Character.RightVector * 2, true, true);//create prop
                }
                else Notification.Show("~r~Error~w~: Wrong prop ~r~Name~r~ try again .");
            };
            submenuAttaching.Add(deleteprop);
            // The reference is set to null after Delete so that every later null check in this
            // class treats the prop as gone.
            deleteprop.Activated += (sender, item) =>
            {
                if (prop != null && prop.Exists())
                {
                    prop.Delete();
                    prop = null;
                }
                else Notification.Show("~r~Error~w~: Prop is ~r~null~r~.");
            };

            submenuAttaching.Add(submenuAttachingProp);
            submenuAttachingProp.Add(attachprop);
            // This attaches to SkelRoot with zero offset and zero rotation, ignoring boneindex and
            // the stored pos/rot values. The next Bone entry or offset edit reattaches the prop
            // with the stored values.
            attachprop.Activated += (sender, item) =>
            {
                if (prop != null && prop.Exists())//attaching
                {
                    prop.AttachTo(GTA.Game.Player.Character.Bones[Bone.SkelRoot], Vector3.Zero, Vector3.Zero);
                }
                else Notification.Show("~r~Error~w~: Prop not Existed.");
            };

            submenuAttachingProp.Add(detacheprop);
            // IsAttached is checked first, so activating this on a loose prop only shows the
            // error.
            detacheprop.Activated += (sender, item) =>
            {
                if (prop != null && prop.IsAttached())//detaching
                {
                    prop.Detach();
                }
                else Notification.Show("~r~Error~w~: Prop not Attached or Existed.");
            };

            submenuAttachingProp.Add(boneattachment);
            // The parsed number is stored in boneindex and shown as the item's SelectedItem. It is
            // then cast straight to Bone, and the prop is reattached with all the stored offsets
            // and the stored rotation order.
            boneattachment.Activated += (sender, item) =>
            {
                if (!Int32.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out int boneIndex))
                {
                    Notification.Show("~r~Error~w~: BoneIndex is invalid.");
                    return;
                }
                boneindex = boneIndex;
                boneattachment.SelectedItem = boneindex;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");
            };
            submenuAttachingProp.Add(posx);
            // A typed value replaces the offset outright, while the left/right presses in
            // AttachOption move it by 0.01 per step. Reattaching is how any change takes effect.
            // The same AttachTo argument list is used everywhere, so typed and nudged values
            // behave the same.
            posx.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                pposx = savevalue;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");


            };
            submenuAttachingProp.Add(posy);
            posy.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                pposy = savevalue;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");
            };
            submenuAttachingProp.Add(posz);
            posz.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                pposz = savevalue;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");

            };
            submenuAttachingProp.Add(rotx);
            // Rotation values are typed directly. While this item is highlighted, AttachOption
            // resets values beyond ±360 to 0, so a typed 400 is replaced by 0 once AttachOption
            // next runs with the item selected.
            rotx.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                rrotx = savevalue;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");


            };
            submenuAttachingProp.Add(roty);
            roty.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                rroty = savevalue;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");
            };
            submenuAttachingProp.Add(rotz);
            rotz.Activated += (sender, item) =>
            {
                if (!Single.TryParse(Game.GetUserInput(string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out float savevalue))
                {
                    Notification.Show("~r~Error~w~: string is invalid.");
                    return;
                }

                rrotz = savevalue;
                if (prop != null)//attaching
                    prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                else Notification.Show("~r~Error~w~: Prop not Exist.");



            };
            // The rotation order is changed by left/right presses in AttachOption, not by an
            // activation handler. AttachOption also rewrites this item's title every tick.
            submenuAttachingProp.Add(rotorder);


            menu.Add(RadarToggleMenuItem);
            // isRadarEnabled is flipped, and the checkbox shows its inverse to match the "Hide
            // Radar" label. UpdateRadar applies the new value on the next tick.
            RadarToggleMenuItem.Activated += (sender, item) =>
            {
                isRadarEnabled = !isRadarEnabled;//Toggle
                RadarToggleMenuItem.Checked = !isRadarEnabled;
            };
            menu.Add(HideHealthArmourAbilitybarBar);
            // Here Checked follows isBarsEnabled directly, because both mean "bars hidden".
            HideHealthArmourAbilitybarBar.Activated += (sender, item) =>
            {
                isBarsEnabled = !isBarsEnabled;//Toggle
                HideHealthArmourAbilitybarBar.Checked = isBarsEnabled;

            };
            submenuHudSetting.Add(submenuHealthBar);
            submenuHudSetting.Add(submenuArmorBar);
            submenuHudSetting.Add(submenuInventory);

            submenuHealthBar.Add(hhpx);
            submenuHealthBar.Add(hhpy);
            submenuHealthBar.Add(hhps);
            hhps.Activated += (sender, item) =>
            {
                // All six correction values are passed in one call. Saving from any of the three
                // HUD submenus therefore hands over the current health, armor and inventory
                // offsets together, not just the open bar's pair.
                Main.xml.Hud_saveHudPosition(Main.hcorrectionX, Main.hcorrectionY, Main.acorrectionX, Main.acorrectionY, Main.icorrectionX, Main.icorrectionY);
                Notification.Show("~b~Save~b~: Input is ~g~Health Hud Position~g~");
            };
            submenuHealthBar.Add(hhpr);
            hhpr.Activated += (sender, item) =>
            {
                // Reset only zeroes the in-memory corrections. Nothing is passed to
                // Hud_saveHudPosition until a Save item is activated.
                Main.hcorrectionX = 0;
                Main.hcorrectionY = 0;
            };

            submenuArmorBar.Add(ahpx);
            submenuArmorBar.Add(ahpy);
            submenuArmorBar.Add(ahps);
            ahps.Activated += (sender, item) =>
            {
                Main.xml.Hud_saveHudPosition(Main.hcorrectionX, Main.hcorrectionY, Main.acorrectionX, Main.acorrectionY, Main.icorrectionX, Main.icorrectionY);
                Notification.Show("~b~Save~b~: Input is ~g~Armor Hud Position~g~");
            };
            submenuArmorBar.Add(ahpr);
            ahpr.Activated += (sender, item) =>
            {
                Main.acorrectionX = 0;
                Main.acorrectionY = 0;
            };

            submenuInventory.Add(ihpx);
            submenuInventory.Add(ihpy);
            submenuInventory.Add(ihps);
            ihps.Activated += (sender, item) =>
            {
                Main.xml.Hud_saveHudPosition(Main.hcorrectionX, Main.hcorrectionY, Main.acorrectionX, Main.acorrectionY, Main.icorrectionX, Main.icorrectionY);
                Notification.Show("~b~Save~b~: Input is ~g~Inventory Hud Position~g~");
            };
            submenuInventory.Add(ihpr);
            ihpr.Activated += (sender, item) =>
            {
                Main.icorrectionX = 0;
                Main.icorrectionY = 0;
            };
            #region pool
            // All thirteen menus are registered, submenus included. A menu left out of the pool
            // would not be drawn or take input when opened.
            pool.Add(menu);
            pool.Add(submenuModSetting);
            pool.Add(submenuHudSetting);
            pool.Add(submenuHealthBar);
            pool.Add(submenuArmorBar);
            pool.Add(submenuInventory);
            pool.Add(submenuMenuSetting);
            pool.Add(submenuAttachSetting);
            pool.Add(submenuGameplayCamera);
            pool.Add(customcamera);
            pool.Add(submenuAttachCamera);
            pool.Add(submenuAttaching);
            pool.Add(submenuAttachingProp);
            #endregion
            // OnTick reads bwaiter through SmoothTransitionTimer and the stepping methods, so
            // bwaiter has to be assigned by the end of this constructor, before the first tick
            // runs.
            Tick += OnTick;

            #endregion

            // The radar starts shown and the bars start visible, which matches both checkboxes
            // starting unchecked.
            isRadarEnabled = true;
            isBarsEnabled = false;

            // Created with 0 and never replaced. Its Enabled and Waiter members gate every
            // held-control step in this class.
            bwaiter = new Timer(0);
        }
        /// <summary>
        /// keysensitivity and rotkeysensitivity are waits in game milliseconds that
        /// SmoothTransitionTimer adds to bwaiter.Waiter. A smaller value means a shorter wait
        /// between steps while a control is held, which is what the "Less value more quickly"
        /// description refers to.
        /// </summary>
        NativeMenu submenuMenuSetting = new NativeMenu("Hud", "Menu Setting");
        NativeItem keysens = new NativeItem("Key sensivity", "Less value more quickly", "");
        NativeItem rotkeysens = new NativeItem("Rotation sensivity", "Less value more quickly", "");
        int keysensitivity = 70;
        int rotkeysensitivity = 50;

        #region custom camera
        NativeMenu customcamera = new NativeMenu("", "Custom Camera");

        NativeItem creatfcam = new NativeItem("Create FreeCam", "Create Custom camera", "");

        NativeMenu submenuAttachCamera = new NativeMenu("Custom Camera", "AttachCamera setting");
        NativeItem creatcam = new NativeItem("Create AttachCamera", "Create camera and attach to player", "");
        NativeItem deletcam = new NativeItem("Delete Camera", "Deleta", "");

        NativeMenu submenuAttachSetting = new NativeMenu("Attach Camera", "Attach setting");
        NativeItem attachcam = new NativeItem("Attach", "Attach to player", "");
        NativeItem detachcam = new NativeItem("Detach", "Detach", "");
        NativeItem bonecam = new NativeItem("Bone", "Chouse ped Bone index", "");
        NativeItem mposx = new NativeItem("pos X", "", "");
        NativeItem mposy = new NativeItem("pos Y", "", "");
        NativeItem mposz = new NativeItem("pos Z", "", "");
        NativeItem mrotx = new NativeItem("rot X", "", "");
        NativeItem mroty = new NativeItem("rot Y", "", "");
        NativeItem mrotz = new NativeItem("rot Z", "", "");

        float cposx = 0.0f;
        float cposy = 0.0f;
        float cposz = 0.0f;
        float crotx = 0.0f;
        float croty = 0.0f;
        float crotz = 0.0f;

        /// <summary>
        /// The gcpos values are an offset from the gameplay camera, stepped by 0.01. The gcrot
        /// values are added to the gameplay camera's rotation, stepped by 1.
        /// </summary>
        NativeMenu submenuGameplayCamera = new NativeMenu("Custom Camera", "GamplayCamera setting");
        NativeItem creatgcam = new NativeItem("Create GamplayCam", "", "");
        NativeItem deletegcam = new NativeItem("Delete GamplayCam", "", "");
        NativeItem gmposx = new NativeItem("pos X", "", "");
        NativeItem gmposy = new NativeItem("pos Y", "", "");
        NativeItem gmposz = new NativeItem("pos Z", "", "");
        NativeItem gmrotx = new NativeItem("rot X", "", "");
        NativeItem gmroty = new NativeItem("rot Y", "", "");
        NativeItem gmrotz = new NativeItem("rot Z", "", "");

        float gcposx = 0.0f;
        float gcposy = 0.0f;
        float gcposz = 0.0f;
        float gcrotx = 0.0f;
        float gcroty = 0.0f;
        float gcrotz = 0.0f;
        #endregion

        #region menu
        private readonly NativeMenu submenuHudSetting = new NativeMenu("Hud", "Hud Setting");
        private readonly NativeMenu submenuHealthBar = new NativeMenu("Hud", "Health Bar");
        private readonly NativeMenu submenuArmorBar = new NativeMenu("Hud", "Armor Bar");
        private readonly NativeMenu submenuInventory = new NativeMenu("Hud", "Inventoty menu");
        private readonly NativeMenu submenuAttaching = new NativeMenu("Attaching", "Attaching");
        private readonly NativeMenu submenuAttachingProp = new NativeMenu("Attaching", "Attaching Prop");
        /// <summary>
        /// These dynamic items only display numbers through SelectedItem. The HUD methods write the
        /// matching Main correction into them each tick while they are selected.
        /// </summary>
        NativeDynamicItem<int> hhpx = new NativeDynamicItem<int>("X", 0);
        NativeDynamicItem<int> hhpy = new NativeDynamicItem<int>("Y", 0);
        NativeDynamicItem<int> ahpx = new NativeDynamicItem<int>("X", 0);
        NativeDynamicItem<int> ahpy = new NativeDynamicItem<int>("Y", 0);
        NativeDynamicItem<int> ihpx = new NativeDynamicItem<int>("X", 0);
        NativeDynamicItem<int> ihpy = new NativeDynamicItem<int>("Y", 0);
        NativeItem hhps = new NativeItem("Save", "Save value");
        NativeItem ahps = new NativeItem("Save", "Save value");
        NativeItem ihps = new NativeItem("Save", "Save value");
        NativeItem hhpr = new NativeItem("Reset", "Reset value");
        NativeItem ahpr = new NativeItem("Reset", "Reset value");
        NativeItem ihpr = new NativeItem("Reset", "Reset value");
        NativeItem createprop = new NativeItem("Create prop", "Create prop around Player");
        NativeItem deleteprop = new NativeItem("Delete prop", "");
        NativeItem attachprop = new NativeItem("Attach prop", "");
        NativeItem detacheprop = new NativeItem("Detach prop", "");
        NativeDynamicItem<int> boneattachment = new NativeDynamicItem<int>("Bone", 0);
        NativeItem posx = new NativeItem("pos X", "", "");
        NativeItem posy = new NativeItem("pos Y", "", "");
        NativeItem posz = new NativeItem("pos Z", "", "");
        NativeItem rotx = new NativeItem("rot X", "", "");
        NativeItem roty = new NativeItem("rot Y", "", "");
        NativeItem rotz = new NativeItem("rot Z", "", "");
        NativeDynamicItem<int> rotorder = new NativeDynamicItem<int>("XYZ", 0);
        #endregion menu

        /// <summary>
        /// The single prop that every Attaching item acts on. It is null before the first creation
        /// and after deletion.
        /// </summary>
        Prop prop = null;
        /// <summary>
        /// These values are passed to every AttachTo call in this class except the one from the
        /// Attach prop item. The positions step by 0.01 and the rotations by 1 when nudged.
        /// </summary>
        float pposx = 0;
        float pposy = 0;
        float pposz = 0;
        float rrotx = 0;
        float rroty = 0;
        float rrotz = 0;
        /// <summary>
        /// AttachOption keeps this within 0..5 and casts it to EulerRotationOrder. It starts at 2,
        /// so the item first shows "YXZ".
        /// </summary>
        int rrotorder = 2;

        /// <summary>
        /// Does two jobs each tick. While the gameplay camera submenu is open, held left/right
        /// controls nudge the gc offsets. Whenever the offset camera exists, it is placed from
        /// those offsets, with position blends when the player starts or stops sprinting.
        /// </summary>
        void CameraMenu()
        {
            if (submenuAttachSetting.Visible)
            {
            }

            if (submenuGameplayCamera.Visible)
            {
                if (submenuGameplayCamera.SelectedItem == gmposx)
                {
                    // AltTitle is written before this tick's step, so the displayed value trails
                    // the real one by at most one frame.
                    gmposx.AltTitle = gcposx.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        gcposx += 0.01f;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        gcposx -= 0.01f;
                    }
                }
                if (submenuGameplayCamera.SelectedItem == gmposy)
                {
                    gmposy.AltTitle = gcposy.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        gcposy += 0.01f;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        gcposy -= 0.01f;
                    }
                }
                if (submenuGameplayCamera.SelectedItem == gmposz)
                {
                    gmposz.AltTitle = gcposz.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        gcposz += 0.01f;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        gcposz -= 0.01f;
                    }
                }

                if (submenuGameplayCamera.SelectedItem == gmrotx)
                {
                    gmrotx.AltTitle = gcrotx.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        gcrotx += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        gcrotx -= 1;
                    }
                }
                if (submenuGameplayCamera.SelectedItem == gmroty)
                {
                    gmroty.AltTitle = gcroty.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        gcroty += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        gcroty -= 1;
                    }
                }
                if (submenuGameplayCamera.SelectedItem == gmrotz)
                {
                    gmrotz.AltTitle = gcrotz.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        gcrotz += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        gcrotz -= 1;
                    }
                }
            }

            if (GamplayCamOffset && cam != null)
            {
                // The rotation follows the gameplay camera plus the offset on every tick. The
                // position set on the next line is overwritten by the switch in every state except
                // 1, so it only shows on the single frame a blend is being started.
                cam.Rotation = GameplayCamera.Rotation + new Vector3(gcrotx, gcroty, gcrotz);
                cam.Position = GameplayCamera.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                // cameraState is a small state machine. 0 means walking, 1 starts a blend, 2 blends
                // walk to run, 3 blends run to walk, and 4 means running. Starting to sprint from
                // state 0 queues a walk-to-run blend, and blendDirection = 1 picks that direction.
                if (cameraState == 0 && Game.Player.Character.IsSprinting)
                {
                    cameraState = 1;
                    blendDirection = 1;
                }
                // Dropping out of running and sprinting while in state 4 queues the run-to-walk
                // blend. blendDirection = 2 selects the branch that captures the stop endpoint.
                if (cameraState == 4 && !Game.Player.Character.IsRunning && !Game.Player.Character.IsSprinting)
                {
                    cameraState = 1;
                    blendDirection = 2;
                }

                switch (cameraState)
                {
                    case 0:
                        if (!Game.Player.Character.IsRunning && !Game.Player.Character.IsSprinting)
                            stop = GameplayCamera.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                        cam.Position = Game.Player.Character.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                        break;

                    case 1:
                        // The start time is captured in state 1. State 1 always moves on to 2 or 3
                        // in the same tick, so it lasts exactly one frame.
                        lerpTime = Environment.TickCount;
                        if (blendDirection == 1)
                        {
                            // The run endpoint is fixed at the moment the walk-to-run blend
                            // starts.
                            run = GameplayCamera.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                            cameraState = 2;
                        }
                        else
                        {
                            stop = GameplayCamera.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                            cameraState = 3;
                        }
                        // blendDirection is cleared after one use, so state 1 never runs its direction
                        // choice twice for the same trigger.
                        blendDirection = 0;
                        break;

                    case 2:
                        // Vector3.Lerp here blends from the walking position to the running one.
                        // The factor is elapsed seconds scaled by Game.TimeScale over the 3 the
                        // blend lasts, so it runs from 0 to 1; for example, 1500 ms gives 0.5.
                        cam.Position = Vector3.Lerp(stop, run, (Environment.TickCount - lerpTime) / 10000f * 10f * Game.TimeScale / 3f);
                        // The blend ends when the scaled elapsed time reaches 3. At TimeScale 1
                        // that takes 3000 ms; at 0.5 it takes 6000 ms, since 6000 / 1000 × 0.5 =
                        // 3. The camera then snaps to the player offset so the next state starts
                        // from there.
                        if ((Environment.TickCount - lerpTime) / 10000f * 10f * Game.TimeScale >= 3f)
                        {
                            cam.Position = Game.Player.Character.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                            lerpTime = Environment.TickCount;
                            cameraState = 4;
                        }
                        break;

                    case 3:
                        // The mirror of state 2: it blends from run back to stop and ends in state
                        // 0 after the same scaled 3 seconds.
                        cam.Position = Vector3.Lerp(run, stop, (Environment.TickCount - lerpTime) / 10000f * 10f * Game.TimeScale / 3f);
                        if ((Environment.TickCount - lerpTime) / 10000f * 10f * Game.TimeScale >= 3f)
                        {
                            cam.Position = Game.Player.Character.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                            lerpTime = Environment.TickCount;
                            cameraState = 0;
                        }
                        break;

                    case 4:
                        // run keeps updating while the player sprints, so a later run-to-walk
                        // blend starts from the latest sprint position.
                        if (Game.Player.Character.IsSprinting)
                            run = GameplayCamera.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                        cam.Position = Game.Player.Character.GetOffsetPosition(new Vector3(gcposx, gcposy, gcposz));
                        break;
                }
            }
        }

        /// <summary>
        /// lerpTime holds Environment.TickCount at the start of a blend. Subtracting two int tick
        /// counts still gives the right elapsed time when the counter wraps, as long as the blend
        /// is short.
        /// </summary>
        int lerpTime;
        int cameraState;
        int blendDirection;
        Vector3 stop;
        Vector3 run;
        /// <summary>
        /// Set together with bwaiter's start and cleared together with it, so a control that is
        /// still held cannot restart the wait until the current one ends.
        /// </summary>
        bool buttonpresswait = false;
        Timer bwaiter;
        /// <summary>
        /// The one offset camera, shared by the create and delete handlers and CameraMenu.
        /// GamplayCamOffset is true only while it exists.
        /// </summary>
        Camera cam;
        bool GamplayCamOffset = false;

        /// <summary>
        /// Throttles held left/right input. When idle and a look control is pressed, it starts
        /// bwaiter and marks the wait. The wait ends once Game.GameTime passes bwaiter.Waiter plus
        /// letency milliseconds. OnTick calls this before AttachOption and the HUD methods, so
        /// clearing Enabled here is what lets them apply a single step in the same tick.
        /// </summary>
        private void SmoothTransitionTimer(int letency)
        {
            if (!bwaiter.Enabled && !buttonpresswait)
            {
                if (Game.IsControlPressed(Control.ScaledLookRightOnly) || Game.IsControlPressed(Control.ScaledLookLeftOnly))
                {
                    bwaiter.Start();
                    buttonpresswait = true;
                }
            }
            // The second clause also ends the wait early when both look controls report a release
            // on the same frame.
            if ((bwaiter.Enabled && Game.GameTime > (bwaiter.Waiter + letency)) || (Game.IsControlJustReleased(Control.ScaledLookRightOnly) && Game.IsControlJustReleased(Control.ScaledLookLeftOnly)))
            {
                buttonpresswait = false;
                bwaiter.Enabled = false;
            }
        }

        /// <summary>
        /// Runs every tick. It lights an unattached prop and, while the prop submenu is open, lets
        /// held left/right controls nudge the selected offset, rotation or rotation order.
        /// </summary>
        private void AttachOption()
        {
            if (prop != null && !prop.IsAttached())
            {
                // An orange light is drawn at the prop every tick while it is set and not
                // attached, so a loose prop stays easy to find.
                World.DrawLightWithRange(prop.Position, Color.Orange, 2f, 60f);
            }

            if (submenuAttachingProp.Visible)
            {

                if (submenuAttachingProp.SelectedItem == posx)
                {
                    posx.AltTitle = pposx.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        // Each step reattaches the prop at once, so the change shows in the same
                        // frame.
                        pposx += 0.01f;                        
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                        
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        pposx -= 0.01f;                        
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    
                }

                if (submenuAttachingProp.SelectedItem == posy)
                {
                    posy.AltTitle = pposy.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        pposy += 0.01f;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        pposy -= 0.01f;

                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                }

                if (submenuAttachingProp.SelectedItem == posz)
                {
                    posz.AltTitle = pposz.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        pposz += 0.01f;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        pposz -= 0.01f;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                }

                if (submenuAttachingProp.SelectedItem == rotx)
                {
                    // The wrap check runs before the step. At 360 a step gives 361, and the next
                    // tick resets it to 0 before display, so 361 is never shown.
                    if (rrotx > 360) rrotx = 0;
                    if (rrotx < -360) rrotx = 0;
                    rotx.AltTitle = rrotx.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        rrotx += 1;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        rrotx -= 1;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                }

                if (submenuAttachingProp.SelectedItem == roty)
                {
                    if (rroty > 360) rroty = 0;
                    if (rroty < -360) rroty = 0;
                    roty.AltTitle = rroty.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        rroty += 1;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        rroty -= 1;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                }

                if (submenuAttachingProp.SelectedItem == rotz)
                {
                    if (rrotz > 360) rrotz = 0;
                    if (rrotz < -360) rrotz = 0;
                    rotz.AltTitle = rrotz.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        rrotz += 1;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        rrotz -= 1;
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                }
                if (submenuAttachingProp.SelectedItem == rotorder)
                {
                    if (rrotorder > 5) rrotorder = 5;
                    if (rrotorder < 0) rrotorder = 0;

                    // The ladder turns the index into the item title. After the clamp above only
                    // 0..5 can reach it, and 5 shows "ZYX".
                    rotorder.Title = rrotorder == 0 ? "XYZ":
                                     rrotorder == 1 ? "XZY":
                                     rrotorder == 2 ? "YXZ":
                                     rrotorder == 3 ? "YZX":
                                     rrotorder == 4 ? "ZXY":"ZYX";
                    rotorder.SelectedItem = rrotorder;

                    // JustPressed gives one step per press and ignores bwaiter, so holding the
                    // control moves the rotation order only once.
                    if (Game.IsControlJustPressed(Control.ScaledLookRightOnly))
                    {
                        rrotorder = Math.Min(rrotorder + 1, 5);
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                    else if (Game.IsControlJustPressed(Control.ScaledLookLeftOnly))
                    {
                        rrotorder = Math.Max(rrotorder - 1, 0);
                        if (prop != null)//attaching
                            prop.AttachTo(GTA.Game.Player.Character.Bones[(Bone)boneindex], new Vector3(pposx, pposy, pposz), new Vector3(rrotx, rroty, rrotz), true, false, false, false, (EulerRotationOrder)rrotorder, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. The radar is applied first, SmoothTransitionTimer runs with the wait
        /// that matches the open submenu, the stepping methods then read the timer state, and
        /// pool.Process last draws the menus with their updated titles.
        /// </summary>
        void OnTick(object sender, EventArgs e)
        {
            UpdateRadar();
            // The HUD submenus step with rotkeysensitivity as their wait.
            if (submenuHealthBar.Visible || submenuArmorBar.Visible || submenuInventory.Visible)
            {
                SmoothTransitionTimer(rotkeysensitivity);
            }
            if (submenuAttachingProp.Visible)
            {
                // The three rotation items use rotkeysensitivity, and every other prop item uses
                // keysensitivity. For example, with rotx selected and the defaults, the wait is 50
                // ms and not 70 ms.
                int waitval = (submenuAttachingProp.SelectedItem == rotx || submenuAttachingProp.SelectedItem == roty || submenuAttachingProp.SelectedItem == rotz) ? rotkeysensitivity : keysensitivity;
                SmoothTransitionTimer(waitval);
            }
            if (submenuMenuSetting.Visible)
            {
                if (submenuMenuSetting.SelectedItem == keysens)
                {
                    SmoothTransitionTimer(keysensitivity);
                    keysens.AltTitle = keysensitivity.ToString();
                    // The range is clamped before stepping. Below 1 becomes 1, and above 250 wraps
                    // to 1, so holding right at 250 moves to 251 and then shows 1 on the next
                    // tick.
                    if (keysensitivity < 1) keysensitivity = 1;
                    if (keysensitivity > 250) keysensitivity = 1;
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        keysensitivity += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        keysensitivity -= 1;
                    }
                }
                if (submenuMenuSetting.SelectedItem == rotkeysens)
                {
                    // This branch clamps before calling SmoothTransitionTimer, whereas the keysens
                    // branch clamps after. Both apply the same range.
                    if (rotkeysensitivity < 1) rotkeysensitivity = 1;
                    if (rotkeysensitivity > 250) rotkeysensitivity = 1;
                    SmoothTransitionTimer(rotkeysensitivity);
                    rotkeysens.AltTitle = rotkeysensitivity.ToString();
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        rotkeysensitivity += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        rotkeysensitivity -= 1;
                    }
                }
            }

            AttachOption();
            CameraMenu();
            HealthHud();
            ArmorHud();
            InventoryHud();
            pool.Process();
            // Guarded by !menu.Visible, so the cheat string only ever opens the menu and never
            // closes it.
            if (Game.WasCheatStringJustEntered("hsrmn") && !menu.Visible)
            {
                menu.Visible = !menu.Visible;
            }
        }

        /// <summary>
        /// While the health bar submenu is open, held controls move Main.hcorrectionX or
        /// Main.hcorrectionY by 1 per allowed step, and the selected item shows the value.
        /// </summary>
        private void HealthHud()
        {
            if (submenuHealthBar.Visible)
            {
                if (submenuHealthBar.SelectedItem == hhpx)
                {
                    // SelectedItem is written from the correction before stepping, so the display
                    // lags the value by one frame.
                    hhpx.SelectedItem = Main.hcorrectionX;
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        Main.hcorrectionX += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        Main.hcorrectionX -= 1;
                    }
                }
                if (submenuHealthBar.SelectedItem == hhpy)
                {
                    hhpy.SelectedItem = Main.hcorrectionY;
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        Main.hcorrectionY -= 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        Main.hcorrectionY += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as HealthHud for the armor bar's Main.acorrection pair.
        /// </summary>
        private void ArmorHud()
        {
            if (submenuArmorBar.Visible)
            {
                if (submenuArmorBar.SelectedItem == ahpx)
                {
                    ahpx.SelectedItem = Main.acorrectionX;
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        Main.acorrectionX += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        Main.acorrectionX -= 1;
                    }
                }
                if (submenuArmorBar.SelectedItem == ahpy)
                {
                    ahpy.SelectedItem = Main.acorrectionY;
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        Main.acorrectionY -= 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        Main.acorrectionY += 1;
                    }
                }
            }
        }

        private void InventoryHud()
        {
            if (submenuInventory.Visible)
            {
                // Main.selectinventory is set to 5 for as long as this submenu is open.
                Main.selectinventory = 5;
                if (submenuInventory.SelectedItem == ihpx)
                {
                    ihpx.SelectedItem = Main.icorrectionX;
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        Main.icorrectionX += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        Main.icorrectionX -= 1;
                    }
                }
                if (submenuInventory.SelectedItem == ihpy)
                {
                    ihpy.SelectedItem = Main.icorrectionY;
                    if (Game.IsControlPressed(Control.ScaledLookRightOnly) && !bwaiter.Enabled)
                    {
                        Main.icorrectionY += 1;
                    }
                    if (Game.IsControlPressed(Control.ScaledLookLeftOnly) && !bwaiter.Enabled)
                    {
                        Main.icorrectionY -= 1;
                    }
                }
            }
            // Reset to 0 only when the value is still 5, so a different value set elsewhere while
            // the submenu is closed is left alone.
            if (!submenuInventory.Visible && Main.selectinventory == 5) { Main.selectinventory = 0; }
        }

        /// <summary>
        /// The radar native is called every tick with the current flag, so the menu's radar choice
        /// is reapplied on every frame.
        /// </summary>
        private void UpdateRadar()
        {
            Function.Call(Hash.DISPLAY_RADAR, isRadarEnabled);
        }
    }
}
