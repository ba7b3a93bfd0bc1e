/*
 * Runs once per game frame to replace the player's health and armor display with custom bars.
 * Armor is split into five tiers, and stored medkits and armor plates can be spent through a
 * two-sided selection wheel. It also drives a low-health last stand (the player falls into a
 * writhe pose) and a fall when sprint stamina runs out. The constructor subscribes to Tick,
 * KeyDown and KeyUp, fixes the armor tier boundaries and loads inventory and HUD offsets from the
 * shared XmlControl store. Each tick then runs in a fixed order: regeneration, stamina, last
 * stand, the gated HUD and wheel, then the kit use that the wheel queued through HealingAction.
 * Inventory counts live in Configuration, are loaded per character model, and are written back
 * after every spend.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GTA.Math;
using GTA;
using GTA.Native;
using GTA.UI;
using NAudio.Wave;

namespace ArmorKit
{
    /// <summary>
    /// Instance fields hold per-frame state machines that persist between ticks, so every stage
    /// variable below is read and advanced by exactly the method that owns it.
    /// </summary>
    public class Main : Script
    {
        /// <summary>
        /// 0 or 1: records whether HIDE_HEALTH_ARMOUR_onradar has already applied the hidden state,
        /// so its native calls run once per change of ModMenu.isBarsEnabled rather than every
        /// frame.
        /// </summary>
        private int hidebars;
        /// <summary>
        /// Tracks which vertical offset is in effect for the radar state, so OnTick rereads the
        /// stored HUD positions only when that state flips.
        /// </summary>
        private bool isRadarHiden;
        /// <summary>
        /// Reader, channel and output of the most recent ArmorSoundEffects call; every call
        /// replaces all three.
        /// </summary>
        public static WaveFileReader WavereaderDown;
        public static WaveChannel32 wavechanDown;
        public static DirectSoundOut DSODown;
        /// <summary>
        /// Single shared store for per-character inventory, maxima and HUD offsets; the static
        /// constructor creates it before any instance exists, so the instance constructor can
        /// already load from it.
        /// </summary>
        public static XmlControl xml;
        /// <summary>
        /// Which inventory is currently loaded: 0 none yet, 1 Franklin, 2 Michael, 3 Trevor, 4 any
        /// other model.
        /// </summary>
        private int initialize;
        private Ped debagPed;
        /// <summary>
        /// Hand prop shown during a kit use; created once the use clip starts (HealingAction 1 or
        /// 2) and deleted when the clip ends (3 or 4).
        /// </summary>
        private Prop HealingProp;
        /// <summary>
        /// Free copy of the held weapon left behind during the rifle path of the last stand. It
        /// becomes DropWeapon_Pickup on getting up, or is deleted when the player stops playing.
        /// </summary>
        private Prop DropWeapon;
        private Pickup DropWeapon_Pickup;
        /// <summary>
        /// Once started on getting up, it keeps Enabled true until 20000 ms of game time past its
        /// Waiter value, which blocks a new writhe for that long.
        /// </summary>
        private Timer TimerLastStand;
        /// <summary>
        /// Exhaustion stage 0–3 advanced only by StaminaRegenControl; 0 means normal.
        /// </summary>
        private int StaminaZero;
        /// <summary>
        /// Wheel state shared as a static: 0 closed, 5 open with nothing picked, 1 armor half
        /// chosen, 2 health half chosen.
        /// </summary>
        public static int selectinventory;
        /// <summary>
        /// Set once ArmorSegment has fixed a tier from nonzero armor; every tier check in the wheel
        /// and in UseKitset requires it.
        /// </summary>
        private bool InitializeArmor;
        /// <summary>
        /// Armor values at the top of each of the five segments, set once in the constructor;
        /// Tier_5 equals the configured maximum.
        /// </summary>
        private float Tier_1;
        private float Tier_2;
        private float Tier_3;
        private float Tier_4;
        private float Tier_5;
        /// <summary>
        /// 1 while the injured movement clip set is applied, so it is set and reset only once per
        /// crossing of 125 health.
        /// </summary>
        private int LHMClipToggle;
        /// <summary>
        /// Last-stand stage: 0 idle, 1 falling into an injured clip, 2 rifle path swapping to a
        /// pistol, 3 waiting for the writhe clip to end, 4 lying in the writhe aim until Jump.
        /// </summary>
        private int LHMWritheToggle;
        /// <summary>
        /// True from the first frame of stage 1 until getting up or a reset. While true, the health
        /// bar fill is gold and the injured clip set is not removed.
        /// </summary>
        private bool ExtraHealthLastStand;
        /// <summary>
        /// Kit use stage: 0 idle, 1 medkit queued, 2 plate queued, 3 medkit clip playing, 4 plate
        /// clip playing. The wheel sets 1 or 2 only from 0.
        /// </summary>
        private int HealingAction;
        /// <summary>
        /// Base pixel positions of the armor panel and its five segments; acorrectionX/Y is added
        /// to each when drawn. Segment X values step by 33 px: 30, 63, 96, 129, 162.
        /// </summary>
        public static int papX;
        public static int papX_2;
        public static int paps1X;
        public static int paps1X_bg;
        public static int paps2X;
        public static int paps2X_bg;
        public static int paps3X;
        public static int paps3X_bg;
        public static int paps4X;
        public static int paps4X_bg;
        public static int paps5X;
        public static int paps5X_bg;
        public static int papY;
        public static int papY_2;
        public static int paps1Y;
        public static int paps1Y_bg;
        public static int paps2Y;
        public static int paps2Y_bg;
        public static int paps3Y;
        public static int paps3Y_bg;
        public static int paps4Y;
        public static int paps4Y_bg;
        public static int paps5Y;
        public static int paps5Y_bg;
        public static int pafpX;
        public static int pafpY;
        /// <summary>
        /// Base pixel positions of the health panel parts, shifted by hcorrectionX/Y when drawn.
        /// </summary>
        public static int phpX;
        public static int phpX_2;
        public static int phpX_3;
        public static int phpX_4;
        public static int phpY;
        public static int phpY_2;
        public static int phpY_3;
        public static int phpY_4;
        public static int phfpX;
        public static int phfpY;
        /// <summary>
        /// Base pixel positions of the wheel halves, item icons and count texts, shifted by
        /// icorrectionX/Y when drawn.
        /// </summary>
        public static int ihbX;
        public static int ihbY;
        public static int iabX;
        public static int iabY;
        public static int ihiX;
        public static int ihiY;
        public static int iaiX;
        public static int iaiY;
        public static int ihtX;
        public static int ihtY;
        public static int iatX;
        public static int iatY;
        /// <summary>
        /// Offsets loaded by initializeHudPosition from the store; OnTick adds 132 to the two Y
        /// values while the radar check is true.
        /// </summary>
        public static int hcorrectionX;
        public static int hcorrectionY;
        public static int acorrectionX;
        public static int acorrectionY;
        public static int icorrectionX;
        public static int icorrectionY;
        /// <summary>
        /// Toggled by the cheat string in Debagger.
        /// </summary>
        public static bool Debug;
        private float po1;
        private float po2;
        private float po3;
        private float p6;
        private float p4;
        private float p5;
        /// <summary>
        /// True while Configuration.MedKitKey is held; it opens the wheel exactly like holding the
        /// horn control.
        /// </summary>
        private bool KeyAnable;
        /// <summary>
        /// 0 until a tier is fixed, then 1–5 for the highest segment earned. While armor is nonzero
        /// it only rises; it returns to 0 on death with no armor.
        /// </summary>
        private int ArmorTier = 0;
        /// <summary>
        /// Gates removeStatBarsOnMinimap; starts false.
        /// </summary>
        private bool HudPositionEnable = false;
        private int p1 = 0;
        private int p2 = 0;

        /// <summary>
        /// C# runs this before the first instance is built, so xml and every default position exist
        /// when the instance constructor calls initializeInventoryAll and initializeHudPosition.
        /// </summary>
        static Main()
        {
            Main.xml = new XmlControl();
            Main.papX = 9;
            Main.papX_2 = 14;
            Main.paps1X = 30;
            Main.paps1X_bg = 30;
            Main.paps2X = 63;
            Main.paps2X_bg = 63;
            Main.paps3X = 96;
            Main.paps3X_bg = 96;
            Main.paps4X = 129;
            Main.paps4X_bg = 129;
            Main.paps5X = 162;
            Main.paps5X_bg = 162;
            Main.papY = 506;
            Main.papY_2 = 506;
            Main.paps1Y = 527;
            Main.paps1Y_bg = 527;
            Main.paps2Y = 527;
            Main.paps2Y_bg = 527;
            Main.paps3Y = 527;
            Main.paps3Y_bg = 527;
            Main.paps4Y = 527;
            Main.paps4Y_bg = 527;
            Main.paps5Y = 527;
            Main.paps5Y_bg = 527;
            Main.pafpX = 43;
            Main.pafpY = 507;
            Main.phpX = 9;
            Main.phpX_2 = 16;
            Main.phpX_3 = 31;
            Main.phpX_4 = 31;
            Main.phpY = 539;
            Main.phpY_2 = 539;
            Main.phpY_3 = 560;
            Main.phpY_4 = 560;
            Main.phfpX = 43;
            Main.phfpY = 542;
            Main.ihbX = 509;
            Main.ihbY = 291;
            Main.iabX = 640;
            Main.iabY = 291;
            Main.ihiX = 656;
            Main.ihiY = 293;
            Main.iaiX = 496;
            Main.iaiY = 293;
            Main.ihtX = 641;
            Main.ihtY = 314;
            Main.iatX = 481;
            Main.iatY = 314;
        }

        public Main()
        {
            Tick += OnTick;
            KeyDown += OnKeyDown;
            KeyUp += OnKeyUp;
            // Boundaries are fixed 20% steps of Configuration.MaxArmorValue. For example, 100
            // gives 20, 40, 60, 80 and 100. They are computed only here, so a later change to
            // MaxArmorValue does not move them.
            this.Tier_1 = Configuration.MaxArmorValue * 0.2f;
            this.Tier_2 = Configuration.MaxArmorValue * 0.4f;
            this.Tier_3 = Configuration.MaxArmorValue * 0.6f;
            this.Tier_4 = Configuration.MaxArmorValue * 0.8f;
            this.Tier_5 = Configuration.MaxArmorValue;
            this.LHMClipToggle = 0;
            this.LHMWritheToggle = 0;
            // Created here so LowHealthMovement can read Enabled from the very first tick.
            this.TimerLastStand = new Timer(80);
            // Loading inventory and offsets before the first tick lets the first drawn frame show
            // stored counts in their stored positions.
            initializeInventoryAll();
            initializeHudPosition();
        }


        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only the configured key matters; KeyAnable stays true until the matching key-up, so
            // holding the key keeps the wheel open across frames.
            if (e.KeyCode == Configuration.MedKitKey)
                this.KeyAnable = true;
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Configuration.MedKitKey && this.KeyAnable)
                this.KeyAnable = false;
        }



        /// <summary>
        /// Main logic in variant of script execution just 1 time per one frame trough Tick event
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {


            //HIDE HEALTH AND ARMOUR ON THE RADAR
            HIDE_HEALTH_ARMOUR_onradar();

            // Called every frame to notice character switches; it reloads only when the model
            // group differs from the one recorded in initialize.
            initializeInventoryAll();

            // These three run even in cutscenes and while dead, so LowHealthMovement's reset block
            // can clear the last stand and props as soon as the player stops playing.
            HealthRegenControl();
            StaminaRegenControl();
            LowHealthMovement();


            //IF not in cutscene, player playing and not dead
            if (!Game.IsCutsceneActive && Game.Player.IsPlaying && !Game.Player.Character.IsDead && !Function.Call<bool>((Hash)4074147724792802446, new InputArgument[]
            {
                Game.Player,
                1
            }) && !Function.Call<bool>((Hash)4451006101258455776, new InputArgument[]
            {
                Game.Player.Character
            }) && GameplayCamera.IsRendering)
            {
                // The wheel reads ArmorTier and InitializeArmor before ArmorSegment updates them,
                // so a tier gained this frame affects the wheel from the next frame.
                UseInventoryHealingHud();
                Healthbar();
                ArmorSegment();


                //CHANGE HUD POSITION IF RADAR HIDDEN
                if (Function.Call<bool>((Hash)0x157F93B036700462) && !this.isRadarHiden)
                {
                    // Both Y offsets are rebuilt from the stored values plus 132. A stored 0
                    // becomes 132, for example. The flag makes this run once per transition
                    // instead of compounding every frame.
                    int[] hud_charge_position = xml.Hud_chargePosition();
                    hcorrectionY = hud_charge_position[1] + 132;
                    acorrectionY = hud_charge_position[3] + 132;
                    this.isRadarHiden = true;
                }
                if (!Function.Call<bool>((Hash)0x157F93B036700462) && this.isRadarHiden)
                {
                    // Restoring from the stored values rather than subtracting 132 keeps the
                    // offsets exact even if they were changed while the radar was hidden.
                    int[] hud_charge_position = xml.Hud_chargePosition();
                    hcorrectionY = hud_charge_position[1];
                    acorrectionY = hud_charge_position[3];
                    this.isRadarHiden = false;
                }
            }

            // Runs outside the HUD gate so a started medkit or plate use still finishes, and its
            // prop is still deleted, while the HUD is hidden.
            UseKitset();
            Debagger();

        }



        private void StaminaRegenControl()
        {
            // The three main character models get their own speech voices; isPlayer also decides
            // whether current speech is stopped before and after the fall.
            Model model = Game.Player.Character.Model;
            bool isPlayer = model == PedHash.Michael || model == PedHash.Franklin || model == PedHash.Trevor;
            // Readings from 90 up to 99 while running on foot play a warning line. The
            // !IsAmbientSpeechPlaying guard stops the line restarting every frame.
            if (Game.Player.RemainingSprintStamina >= 90f && Game.Player.RemainingSprintStamina < 99f && this.StaminaZero == 0 && Game.Player.Character.IsOnFoot && (Game.Player.Character.IsRunning || Game.Player.Character.IsSprinting) && !Game.Player.Character.IsAmbientSpeechPlaying)
            {
                if (model == PedHash.Michael)
                    Game.Player.Character.PlayAmbientSpeech("generic_out_of_my_way", "michael_normal", SpeechModifier.Force);
                else if (model == PedHash.Franklin)
                    Game.Player.Character.PlayAmbientSpeech("generic_out_of_my_way", "franklin_normal", SpeechModifier.Force);
                else if (model == PedHash.Trevor)
                    Game.Player.Character.PlayAmbientSpeech("generic_out_of_my_way", "trevor_normal", SpeechModifier.Force);
                else
                    Game.Player.Character.PlayAmbientSpeech("FIGHT", SpeechModifier.Force);
            }
            // Stage 0 to 1 at a reading of 99 or more on foot: speech is stopped, a native is
            // called on the character, and a 2000 ms ragdoll starts.
            if (Game.Player.RemainingSprintStamina >= 99f && this.StaminaZero == 0 && Game.Player.Character.IsOnFoot)
            {
                if (isPlayer)
                {
                    Game.Player.Character.StopCurrentPlayingAmbientSpeech();
                    Game.Player.Character.StopCurrentPlayingSpeech();
                }
                Function.Call(unchecked((Hash)(-4856321419903345428)), new InputArgument[]
                {
                    Game.Player.Character,
                    8, 0, 0
                });
                Game.Player.Character.Ragdoll(2000, RagdollType.Normal);
                this.StaminaZero = 1;
            }
            // Stage 1 to 2 once the ragdoll has ended; speech is cleared again so the get-up line
            // can start in a quiet state.
            if (!Game.Player.Character.IsRagdoll && this.StaminaZero == 1)
            {
                if (isPlayer)
                {
                    Game.Player.Character.StopCurrentPlayingAmbientSpeech();
                    Game.Player.Character.StopCurrentPlayingSpeech();
                }
                this.StaminaZero = 2;
            }
            // Stage 2 to 3: the get-up line plays once no other ambient speech is running. Models
            // other than the three main ones use a generic line.
            if (this.StaminaZero == 2 && !Game.Player.Character.IsAmbientSpeechPlaying)
            {
                if (model == PedHash.Michael)
                    Game.Player.Character.PlayAmbientSpeech("get_up_from_fall", "michael_normal", SpeechModifier.Force);
                else if (model == PedHash.Franklin)
                    Game.Player.Character.PlayAmbientSpeech("get_up_from_fall", "franklin_normal", SpeechModifier.Force);
                else if (model == PedHash.Trevor)
                    Game.Player.Character.PlayAmbientSpeech("get_up_from_fall", "trevor_normal", SpeechModifier.Force);
                else
                    Game.Player.Character.PlayAmbientSpeech("GAME_BED_SELF", SpeechModifier.Force);
                this.StaminaZero = 3;
            }
            // Stage 3 returns to 0 as soon as a line is heard playing or the reading falls below
            // 30. Back at 0, a reading still at 99 or more starts the fall again.
            if (this.StaminaZero == 3 && (Game.Player.Character.IsAmbientSpeechPlaying || Game.Player.RemainingSprintStamina < 30f))
            {
                this.StaminaZero = 0;
            }
        }


        /// <summary>
        /// Reapplies the regeneration settings every frame, so changes to the Configuration flags
        /// take effect on the next tick.
        /// </summary>
        private void HealthRegenControl()
        {
            // Issued on every frame the flag is set, not just once.
            if (Configuration.DisableRegeneration)
            {
                Function.Call(unchecked((Hash)(-4850266559888415130)), new InputArgument[]
                {
                    Game.Player
                });
            }
            // Exactly one of these two rate calls runs per frame: 0.06 with slow regeneration on,
            // otherwise Configuration.HealthSpeedRegeneration.
            if (Configuration.EnableSlowRegeneration)
            {
                Function.Call((Hash)6752691015583894065, new InputArgument[]
                {
                    Game.Player,
                    0.06f
                });
            }
            if (!Configuration.EnableSlowRegeneration)
            {
                Function.Call((Hash)6752691015583894065, new InputArgument[]
                {
                    Game.Player,
                    Configuration.HealthSpeedRegeneration
                });
            }
            // Passes Configuration.HealthMaxLimitRegeneration every frame, whatever the two flags
            // above are set to.
            Function.Call(unchecked((Hash)(-4357055685117756364)), new InputArgument[]
            {
                Game.Player,
                Configuration.HealthMaxLimitRegeneration
            });
        }

        /// <summary>
        /// Drives the last stand: a reset when the player is not playing, the writhe stage machine,
        /// and the injured walk. Early returns inside the stages skip the clip-set block on those
        /// frames. The last-stand timer is switched off once game time passes Waiter by 20000 ms.
        /// </summary>
        private void LowHealthMovement()
        {
            //Last stand timer control
            if(TimerLastStand.Enabled && (Game.GameTime > TimerLastStand.Waiter + 20000))
                TimerLastStand.Enabled = false;


            // Entered on every frame the player is not playing, is dead, or either native check on
            // the player is true. Everything below in this block undoes last-stand state left from
            // before.
            if (!Game.Player.IsPlaying || Game.Player.Character.IsDead ||
                Function.Call<bool>((Hash)4074147724792802446, new InputArgument[]
            {
                Game.Player,
                1
            }) || Function.Call<bool>((Hash)4451006101258455776, new InputArgument[]
            {
                Game.Player.Character
            }))
            {

                if (ExtraHealthLastStand)
                    ExtraHealthLastStand = false;
                // LHMClipToggle is zeroed here without resetting the clip set, so the limp is
                // reapplied the next time health is at or below 125.
                if (LHMWritheToggle != 0)
                {
                    LHMWritheToggle = 0;
                    LHMClipToggle = 0;
                }
                // Both the loose weapon copy and any pickup made from it are deleted and dropped,
                // so a later last stand starts with neither.
                if (DropWeapon != null && DropWeapon.Exists())
                {
                    DropWeapon.Delete();
                    DropWeapon = null;
                }
                if (DropWeapon_Pickup != null && DropWeapon_Pickup.Exists())
                {
                    DropWeapon_Pickup.Delete();
                    DropWeapon_Pickup = null;
                }
                if (TimerLastStand.Enabled)
                    TimerLastStand.Enabled = false;
                // ForcedAim set in stage 3 would otherwise outlive the last stand.
                Game.Player.ForcedAim = false;

                // Death with no armor clears the armor tier, so the next armor seen fixes it anew.
                if (Game.Player.Character.IsDead && Game.Player.Character.Armor == 0 && InitializeArmor)
                {
                    // Allows ArmorSegment's first-fix branch to choose a tier again from whatever
                    // armor the player has next.
                    InitializeArmor = false;
                    ArmorTier = 0;
                }

                // Runs on every frame this block is entered, so the zero counts are rewritten to
                // the store each of those frames. saveInventoryAll stores counts only; the zero
                // maxima stay in Configuration until initializeInventoryAll reloads on a model
                // change.
                if (Configuration.ClearInventoryAfterDeth)
                {
                    Configuration.MedkitInventary = 0;
                    Configuration.ArmorInventary = 0;
                    Configuration.MedkitInventaryMax = 0;
                    Configuration.ArmorInventaryMax = 0;
                    saveInventoryAll();
                }

            }

            // Stages 1 to 3 block all input. Stage 4 leaves controls enabled so the player can
            // aim, fire and press Jump from the ground.
            if (LHMWritheToggle >= 1 && LHMWritheToggle < 4)
            {
                Game.DisableAllControlsThisFrame();
            }


            if (LHMWritheToggle != 0)
            {
                // Set on every frame of a nonzero stage, because a reset flag applies only to the
                // frame it is set in.
                Game.Player.Character.SetResetFlag((PedResetFlags)224, true);

                // A ragdoll in any stage aborts the last stand to stage 0. ExtraHealthLastStand is
                // left as it was.
                if (Game.Player.Character.IsRagdoll)
                {
                    Game.Player.Character.Task.ClearAll();
                    Game.Player.ForcedAim = false;
                    LHMWritheToggle = 0;
                }
            }



            // WRITHE START
            if ((Game.Player.Character.Health <= 110 && LHMWritheToggle == 0 && !Game.Player.Character.IsInMeleeCombat && !TimerLastStand.Enabled
                && Game.Player.Character.IsAlive && !Game.Player.Character.IsProne && !Game.Player.Character.IsRagdoll
                && !Game.Player.Character.IsGettingUp && Game.Player.Character.IsOnFoot) && Game.Player.Character.Weapons.HasWeapon(Utilits.IsHasWeaponPistols(Game.Player.Character)))
            {

                // The condition requires health at most 110, on foot, alive, out of melee, not
                // prone, ragdolled or getting up, the last-stand timer off, and the weapon whose
                // hash Utilits.IsHasWeaponPistols returns.
                LHMWritheToggle = 1;



            }

            // Jump in stage 4 gets up, unless the get-up clip is already playing.
            if (Game.IsControlJustPressed(GTA.Control.Jump) && LHMWritheToggle == 4
                && !Utilits.IsAnimPlay(Game.Player.Character, "get_up@first_person@directional@movement@from_seated@standard", "get_up_l_0"))
            {
                if (!TimerLastStand.Enabled)
                    TimerLastStand.Start();

                // 115 is above the 110 writhe threshold yet at most 125, so the player stands
                // limping rather than at full health.
                Game.Player.Character.HealthFloat = 115f;
                Game.Player.ForcedAim = false;
                Game.Player.Character.Task.PlayAnimation(new ClipDictAndAnimNamePair("get_up@first_person@directional@movement@from_seated@standard",
                                                        "get_up_l_0"), AnimationBlendDelta.Fast, AnimationBlendDelta.Normal, 1000, AnimationFlags.None, 0f);




                if (DropWeapon != null && DropWeapon.Exists())
                {
                    // The loose copy is turned into a pickup at its own position and rotation with
                    // its model, and the prop itself is removed so only the pickup remains.
                    DropWeapon_Pickup = World.CreatePickup((PickupType)738282662, DropWeapon.Position, DropWeapon.Rotation, DropWeapon.Model, 1);
                    DropWeapon.MarkAsNoLongerNeeded();
                    DropWeapon.Delete();
                }

                if (!TimerLastStand.Enabled)
                    TimerLastStand.Start();

                // Returning here skips the clip-set block this frame; ExtraHealthLastStand is now
                // false, so the limp can be removed once health exceeds 125.
                ExtraHealthLastStand = false;
                LHMWritheToggle = 0;
                return;
            }
            else
            {
                switch (LHMWritheToggle)
                {
                    //FALL DOWN ON FLOW
                    case 1:

                        // Health jumps to 200 only on the first frame of a last stand; the flag
                        // keeps later frames of stage 1 from refilling it.
                        if (!ExtraHealthLastStand)
                        {
                            Game.Player.Character.HealthFloat = 200f;
                            ExtraHealthLastStand = true;
                        }

                        // A clip is requested only while neither injured clip is playing, so the
                        // request is not repeated each frame once one has started.
                        if (!Utilits.IsAnimPlay(Game.Player.Character, "combat@damage@normal_rifle@to_injured", "normal_to_injured") &&
                            !Utilits.IsAnimPlay(Game.Player.Character, "combat@damage@injured_pistol@to_writhe", "variation_d"))
                        {

                            // Passed as the final PlayAnimation argument of the rifle clip: 0.2
                            // when unarmed, otherwise 0.
                            float blendOut = (Utilits.IsUsingWeapon(Game.Player.Character, WeaponHash.Unarmed))
                                ? 0.2f : 0;

                            //PISTOLS - SMG
                            if ((Utilits.IsUsingWeaponGroup(Game.Player.Character, WeaponGroup.Pistol) || Utilits.IsUsingWeaponMicroSMG(Game.Player.Character)))
                                Game.Player.Character.Task.PlayAnimation("combat@damage@injured_pistol@to_writhe", "variation_d", 8f, -4f, 3200, AnimationFlags.None, 0f);

                            //OTHERS
                            if ((!Utilits.IsUsingWeaponGroup(Game.Player.Character, WeaponGroup.Pistol) && !Utilits.IsUsingWeaponMicroSMG(Game.Player.Character)))
                                Game.Player.Character.Task.PlayAnimation("combat@damage@normal_rifle@to_injured", "normal_to_injured", 8.0f, -2.0f, 2700, AnimationFlags.None, blendOut);

                        }


                        // The rifle clip past 1% means the non-pistol path: the weapon is dropped
                        // and stage 2 follows.
                        if (Utilits.GetAnimTime(Game.Player.Character, "combat@damage@normal_rifle@to_injured", "normal_to_injured") > 0.01f)
                        {

                            if (Game.Player.Character.Weapons.CurrentWeaponObject != null)
                            {
                                // The copy takes the weapon object's model, position and rotation.
                                // Attaching then detaching snaps it exactly onto the held weapon,
                                // and the held weapon is hidden so only the copy is seen falling.
                                DropWeapon = World.CreateProp(Game.Player.Character.Weapons.CurrentWeaponObject.Model,
                                    Game.Player.Character.Weapons.CurrentWeaponObject.Position, Game.Player.Character.Weapons.CurrentWeaponObject.Rotation, true, true);
                                DropWeapon.AttachTo(Game.Player.Character.Weapons.CurrentWeaponObject, Vector3.Zero, Vector3.Zero);
                                DropWeapon.Detach();
                                Game.Player.Character.Weapons.CurrentWeaponObject.IsVisible = false;
                            }



                            LHMWritheToggle = 2;

                        }
                        else if (Utilits.GetAnimTime(Game.Player.Character, "combat@damage@injured_pistol@to_writhe", "variation_d") > 0.100f)
                        {
                            // The pistol path goes straight to stage 3 once its writhe clip is 10%
                            // in, skipping the weapon drop.
                            LHMWritheToggle = 3;
                        }
                        else
                            return;

                        break;

                    //ONLY IF NOT PISTOLS
                    case 2:
                        // After 30% of the rifle clip the held weapon is shown again, and a
                        // non-pistol is swapped for the pistol. The return gives the switch a
                        // frame before the writhe clip is requested.
                        if (Utilits.GetAnimTime(Game.Player.Character, "combat@damage@normal_rifle@to_injured", "normal_to_injured") > 0.3f)
                        {



                            if (Game.Player.Character.Weapons.CurrentWeaponObject != null
                                && !Game.Player.Character.Weapons.CurrentWeaponObject.IsVisible)
                                Game.Player.Character.Weapons.CurrentWeaponObject.IsVisible = true;

                            if (!Utilits.IsUsingWeaponGroup(Game.Player.Character, WeaponGroup.Pistol) && !Utilits.IsUsingWeaponMicroSMG(Game.Player.Character))
                            {
                                Game.Player.Character.Weapons.Select(Utilits.IsHasWeaponPistols(Game.Player.Character));
                                return;
                            }

                        }

                        // The writhe clip starts with a faster 16 blend-in only once the rifle
                        // clip is no longer playing.
                        if (!Utilits.IsAnimPlay(Game.Player.Character, "combat@damage@normal_rifle@to_injured", "normal_to_injured") &&
                            !Utilits.IsAnimPlay(Game.Player.Character, "combat@damage@injured_pistol@to_writhe", "variation_d"))
                            Game.Player.Character.Task.PlayAnimation("combat@damage@injured_pistol@to_writhe",
                                "variation_d", 16f, -4f, 3200, AnimationFlags.None, 0f);


                        // Stage 3 is entered at 10% of the writhe clip; until then each frame
                        // returns early.
                        if (Utilits.GetAnimTime(Game.Player.Character, "combat@damage@injured_pistol@to_writhe", "variation_d") > 0.100f)
                        {
                            LHMWritheToggle = 3;
                        }
                        else
                            return;

                        break;

                    case 3:
                        // Falling, ragdolling or swimming while going down in stage 3 ends the
                        // last stand by killing the player.
                        if (Game.Player.Character.IsFalling || Game.Player.Character.IsRagdoll || Game.Player.Character.IsSwimming)
                        {
                            Game.Player.ForcedAim = false;
                            LHMWritheToggle = 0;
                            Game.Player.Character.Kill();
                        }
                        else
                        {
                            // The writhe pose is held only after the clip has fully finished;
                            // until then each frame returns.
                            if (Utilits.IsAnimPlay(Game.Player.Character, "combat@damage@injured_pistol@to_writhe", "variation_d"))
                                return;


                            // Forced aim plus a native call with the hash of the name
                            // SCRIPTED_GUN_TASK_WRITHE puts the player into the ground aiming
                            // state of stage 4.
                            Game.Player.ForcedAim = true;
                            Function.Call((Hash)8798111594244947200, new InputArgument[]
                            {
                                Game.Player.Character,
                                Game.GenerateHash("SCRIPTED_GUN_TASK_WRITHE"),
                                1, 1
                            });
                            LHMWritheToggle = 4;

                        }
                        break;
                }
            }


            //SPEED LAME WITH ANIM
            if (Game.Player.Character.Health <= 125 && LHMClipToggle == 0)
            {
                // Applied once at 125 health or less; LHMClipToggle stops the clip set being
                // reapplied every frame.
                Game.Player.Character.SetMovementClipSet(new ClipSet("move_injured_generic"), 0.25f);
                Game.Player.Character.SetResetFlag((PedResetFlags)200, true);
                LHMClipToggle = 1;
            }


            // Stage 1 sets health to 200, but ExtraHealthLastStand keeps the limp until getting up
            // clears it.
            if (Game.Player.Character.Health > 125 && LHMClipToggle == 1 && !ExtraHealthLastStand)
            {
                Game.Player.Character.ResetMovementClipSet(0.25f);
                LHMClipToggle = 0;
            }
        }


        /// <summary>
        /// Draws the wheel and turns a selection into a queued HealingAction. The selection state
        /// lives in selectinventory across frames.
        /// </summary>
        private void UseInventoryHealingHud()
        {
            //CHECK IS BODY ARMOR TEAR START

            bool isTear;
            // Armor counts as torn when below the ceiling of the earned tier. For example, with
            // MaxArmorValue 100 and tier 3, anything under 60 is torn. Only torn armor accepts a
            // plate.
            if ((InitializeArmor && Game.Player.Character.Armor < Tier_1 && ArmorTier == 1) ||
                (InitializeArmor && Game.Player.Character.Armor < Tier_2 && ArmorTier == 2) ||
                (InitializeArmor && Game.Player.Character.Armor < Tier_3 && ArmorTier == 3) ||
                (InitializeArmor && Game.Player.Character.Armor < Tier_4 && ArmorTier == 4) ||
                (InitializeArmor && Game.Player.Character.Armor < Tier_5 && ArmorTier == 5))
                isTear = true;
            else isTear = false;


            //INVENTORY HEALING HUD

            Point HealthBar = new Point(ihbX + icorrectionX, ihbY + icorrectionY);
            // Every wheel part is its base position plus icorrectionX/Y; the two count texts add
            // 14 px to the right.
            Point ArmorBar = new Point(iabX + icorrectionX, iabY + icorrectionY);
            Point HealthItemSprite = new Point(ihiX + icorrectionX, ihiY + icorrectionY);
            Point ArmorItemSprite = new Point(iaiX + icorrectionX, iaiY + icorrectionY);

            Point HealthTextPoint = new Point(ihtX + icorrectionX + 14, ihtY + icorrectionY);
            Point ArmorTextPoint = new Point(iatX + icorrectionX + 14, iatY + icorrectionY);







            // While the horn control or the key is held, weapon switching and firing are blocked,
            // so the wheel inputs don't also change or fire weapons.
            if (Game.IsControlPressed(GTA.Control.VehicleHorn) || (KeyAnable))
            {
                Function.Call((Hash)7495895348773880760, 19);
                Function.Call(Hash.SET_PED_CAN_SWITCH_WEAPON, new InputArgument[]
                {
                    Game.Player.Character,
                    false
                });
                Game.Player.Character.SetConfigFlag((PedConfigFlags)331, false);
                Game.DisableControlThisFrame(GTA.Control.WeaponWheelNext);
                Game.DisableControlThisFrame(GTA.Control.WeaponWheelPrev);
                Game.DisableControlThisFrame(GTA.Control.SelectNextWeapon);
                Game.DisableControlThisFrame(GTA.Control.SelectPrevWeapon);
                // 5 marks the wheel as open with nothing picked; it is set only from 0, so a
                // choice already made survives while the input stays held.
                if (selectinventory == 0)
                    selectinventory = 5;
                Game.Player.DisableFiringThisFrame();
            }

            // The wheel stays open only while the horn is held or the key is down. Releasing both
            // sets selectinventory back to 0.
            if (!Game.IsControlPressed(GTA.Control.VehicleHorn) && !(KeyAnable))
            {
                // Weapon switching is re-enabled on every frame the wheel is closed.
                Function.Call(Hash.SET_PED_CAN_SWITCH_WEAPON, new InputArgument[]
                {
                    Game.Player.Character,
                    true
                });
                selectinventory = 0;
            }

            // Attack confirms the current half. With selectinventory at 5 nothing is picked and
            // the wheel stays open.
            if (Game.IsControlJustPressed(GTA.Control.Attack) && selectinventory > 0)
            {
                if (selectinventory == 1)
                {

                    // The selected highlight is drawn only for this one confirming frame.
                    new CustomSprite("scripts/HSRStuff/UI/wheel_selected.png", new Size(380, 128), ArmorBar, Color.FromArgb(150, 255, 255, 255), 180.0f, true).Draw();
                    // Selection 1 requires a plate in stock and torn armor, then queues action 2.
                    if (Configuration.ArmorInventary != 0 && HealingAction == 0 && isTear)
                        HealingAction = 2;
                    // If the horn or key is still held, the next frame sets selectinventory back
                    // to 5, so the wheel reopens with nothing picked.
                    selectinventory = 0;
                }
                if (selectinventory == 2)
                {
                    new CustomSprite("scripts/HSRStuff/UI/wheel_selected.png", new Size(380, 128), HealthBar, Color.FromArgb(150, 255, 255, 255), 0.0f, true).Draw();
                    // Selection 2 requires a medkit in stock and health below 200, then queues
                    // action 1.
                    if (Configuration.MedkitInventary != 0 && HealingAction == 0 && Game.Player.Character.Health < 200)
                        HealingAction = 1;
                    // Like selection 1, the wheel closes even when the conditions fail and nothing
                    // is queued.
                    selectinventory = 0;
                }
            }
            else
            {
                // Each open frame redraws both halves, both item icons and both count/max texts,
                // and keeps weapon inputs, firing and aiming suppressed.
                if (selectinventory > 0)
                {
                    Game.DisableControlThisFrame(GTA.Control.SelectNextWeapon);
                    Game.DisableControlThisFrame(GTA.Control.WeaponWheelPrev);
                    Game.DisableControlThisFrame(GTA.Control.SelectPrevWeapon);
                    Game.DisableControlThisFrame(GTA.Control.WeaponWheelNext);
                    Game.Player.DisableFiringThisFrame();
                    Game.Player.ForcedAim = false;
                    Game.Player.Character.SetConfigFlag((PedConfigFlags)331, false);

                    new CustomSprite("scripts/HSRStuff/UI/wheel_part.png", new Size(380, 128), HealthBar, Color.FromArgb(255, 0, 0, 0), 0.0f, true).Draw();
                    new CustomSprite("scripts/HSRStuff/UI/wheel_part.png", new Size(380, 128), ArmorBar, Color.FromArgb(255, 0, 0, 0), 180.0f, true).Draw();
                    new CustomSprite("scripts/HSRStuff/UI/item_armor.png", new Size(64, 64), ArmorItemSprite, Color.FromArgb(255, 255, 255, 255), 0.0f, true).Draw();
                    new CustomSprite("scripts/HSRStuff/UI/item_health.png", new Size(64, 64), HealthItemSprite, Color.FromArgb(255, 255, 255, 255), 0.0f, true).Draw();

                    new TextElement(Configuration.MedkitInventary.ToString() + "/" + Configuration.MedkitInventaryMax.ToString(), HealthTextPoint, 0.6f, Color.White, GTA.UI.Font.ChaletLondon, GTA.UI.Alignment.Center).Draw();
                    new TextElement(Configuration.ArmorInventary.ToString() + "/" + Configuration.ArmorInventaryMax.ToString(), ArmorTextPoint, 0.6f, Color.White, GTA.UI.Font.ChaletLondon, GTA.UI.Alignment.Center).Draw();

                    // SelectNextWeapon picks the armor half and SelectPrevWeapon the health half;
                    // if both are held, health wins because it is checked second.
                    if (Game.IsControlPressed(GTA.Control.SelectNextWeapon) && selectinventory != 1)
                        selectinventory = 1;
                    if (Game.IsControlPressed(GTA.Control.SelectPrevWeapon) && selectinventory != 2)
                        selectinventory = 2;
                }
            }
            // The current-choice highlight is drawn last so it sits over the wheel halves.
            if (selectinventory == 1)
                new CustomSprite("scripts/HSRStuff/UI/wheel_current.png", new Size(380, 128), ArmorBar, Color.FromArgb(250, 255, 255, 255), 180.0f, true).Draw();
            if (selectinventory == 2)
                new CustomSprite("scripts/HSRStuff/UI/wheel_current.png", new Size(380, 128), HealthBar, Color.FromArgb(250, 255, 255, 255), 0.0f, true).Draw();

        }


        /// <summary>
        /// Runs the queued kit use: a clip, sound and hand prop, then the effect when the clip
        /// ends. Stages 1 and 2 wait for the clip to start; 3 and 4 wait for it to stop.
        /// </summary>
        private void UseKitset()
        {
            // In a vehicle, all controls are blocked for the whole use.
            if (HealingAction > 0 && Game.Player.Character.IsInVehicle())
            {
                Game.DisableAllControlsThisFrame();
            }
            switch (HealingAction)
            {
                case 1:
                    // The sound and clip are requested only while the clip is not yet playing, so
                    // they start once rather than every frame.
                    if (Configuration.MedkitInventary > 0 && !Utilits.IsAnimPlay(Game.Player.Character, "amb@world_human_hang_out_street@male_c@enter", "enter"))
                    {
                        ArmorSoundEffects(@"scripts/HSRStuff/sounds/item_plate_use/bandage_use.wav");
                        Game.Player.Character.Task.PlayAnimation("amb@world_human_hang_out_street@male_c@enter", "enter", 16f, -2f, 1000, AnimationFlags.UpperBodyOnly | AnimationFlags.AllowRotation | (AnimationFlags)0x100000, 0f);
                    }
                    // The prop is created only once the clip has started, then stage 3 waits for
                    // that clip to end.
                    if (Utilits.GetAnimTime(Game.Player.Character, "amb@world_human_hang_out_street@male_c@enter", "enter") > 0.001f)
                    {
                        Model model = "prop_ld_health_pack";
                        HealingProp = World.CreateProp(model, Game.Player.Character.Bones[Bone.PH_R_Hand].Position, false, true);
                        HealingProp.AttachTo(Game.Player.Character.Bones[Bone.PH_R_Hand], new Vector3(0.08f, 0.1f, 0.03f), new Vector3(-54f, 6f, 79f));
                        HealingAction = 3;
                    }
                    break;

                case 2:
                    // The same start logic as the medkit, with the plate sound.
                    if (Configuration.ArmorInventary > 0 && !Utilits.IsAnimPlay(Game.Player.Character, "amb@world_human_hang_out_street@male_c@enter", "enter"))
                    {
                        ArmorSoundEffects(@"scripts/HSRStuff/sounds/item_plate_use/plate_sound.wav");
                        Game.Player.Character.Task.PlayAnimation("amb@world_human_hang_out_street@male_c@enter", "enter", 16f, -2f, 1000, AnimationFlags.UpperBodyOnly | AnimationFlags.AllowRotation | (AnimationFlags)0x100000, 0f);
                    }
                    if (Utilits.GetAnimTime(Game.Player.Character, "amb@world_human_hang_out_street@male_c@enter", "enter") > 0.001f)
                    {
                        // The custom plate model and the stock plate model each use their own hand
                        // offset and rotation.
                        if (Configuration.CustomPropEnable == true)
                        {
                            Model model = "armorplate1";
                            HealingProp = World.CreateProp(model, Game.Player.Character.Bones[Bone.PH_R_Hand].Position, false, true);
                            HealingProp.AttachTo(Game.Player.Character.Bones[Bone.PH_R_Hand], new Vector3(0.14f, 0.07f, -0.06f), new Vector3(-20f, 45f, 34f));
                        }
                        else
                        {
                            Model model = "v_ilev_tt_plate01";
                            HealingProp = World.CreateProp(model, Game.Player.Character.Bones[Bone.PH_R_Hand].Position, false, true);
                            HealingProp.AttachTo(Game.Player.Character.Bones[Bone.PH_R_Hand], new Vector3(0.18f, 0.09f, -0.02f), new Vector3(45f, -5f, 39f));
                        }

                        HealingAction = 4;
                    }
                    break;

                case 3:
                    if (!Utilits.IsAnimPlay(Game.Player.Character, "amb@world_human_hang_out_street@male_c@enter", "enter"))
                    {
                        // The medkit gives 20 health, capped at 200: 170 becomes 190, and 190
                        // becomes 200. Then one medkit is spent and saved.
                        HealingProp.Delete();
                        if (Game.Player.Character.Health <= 180)
                        {
                            Game.Player.Character.Health += 20;
                        }
                        else if (Game.Player.Character.Health > 180)
                        {
                            Game.Player.Character.Health = 200;
                        }
                        Configuration.MedkitInventary -= 1;
                        saveInventoryAll();
                        HealingAction = 0;
                    }
                    break;

                case 4:
                    // Current armor, read each frame so the refill is based on the value when the
                    // clip ends.
                    var inArmor = Game.Player.Character.ArmorFloat;
                    if (!Utilits.IsAnimPlay(Game.Player.Character, "amb@world_human_hang_out_street@male_c@enter", "enter"))
                    {
                        HealingProp.Delete();

                        // A plate raises armor to the next tier boundary above its current value,
                        // never past the earned tier's ceiling. For example, at tier 4 with
                        // MaxArmorValue 100, armor 45 becomes 60; another plate later gives 80.
                        if (InitializeArmor && Game.Player.Character.Armor < Tier_1 && ArmorTier == 1)
                        {

                            Game.Player.Character.ArmorFloat = Tier_1;
                            Configuration.ArmorInventary -= 1;
                            saveInventoryAll();
                            HealingAction = 0;
                        }

                        else if (InitializeArmor && Game.Player.Character.Armor < Tier_2 && ArmorTier == 2)
                        {

                            if (inArmor < Tier_1)
                            {

                                Game.Player.Character.ArmorFloat = Tier_1;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_1 && inArmor <= Tier_2)
                            {

                                Game.Player.Character.ArmorFloat = Tier_2;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }
                        }
                        else if (InitializeArmor && Game.Player.Character.Armor < Tier_3 && ArmorTier == 3)
                        {

                            if (inArmor < Tier_1)
                            {
                                Game.Player.Character.ArmorFloat = Tier_1;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_1 && inArmor < Tier_2)
                            {
                                Game.Player.Character.ArmorFloat = Tier_2;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;
                            }


                            else if (inArmor >= Tier_2 && inArmor < Tier_3)
                            {
                                Game.Player.Character.ArmorFloat = Tier_3;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;
                            }
                        }
                        else if (InitializeArmor && Game.Player.Character.Armor < Tier_4 && ArmorTier == 4)
                        {
                            if (inArmor < Tier_1)
                            {

                                Game.Player.Character.ArmorFloat = Tier_1;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_1 && inArmor < Tier_2)
                            {
                                Game.Player.Character.ArmorFloat = Tier_2;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_2 && inArmor < Tier_3)
                            {
                                Game.Player.Character.ArmorFloat = Tier_3;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_3 && inArmor < Tier_4)
                            {
                                Game.Player.Character.ArmorFloat = Tier_4;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;
                            }
                        }
                        else if (InitializeArmor && Game.Player.Character.Armor < Tier_5 && ArmorTier == 5)
                        {
                            if (inArmor < Tier_1)
                            {

                                Game.Player.Character.ArmorFloat = Tier_1;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_1 && inArmor < Tier_2)
                            {
                                Game.Player.Character.ArmorFloat = Tier_2;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_2 && inArmor < Tier_3)
                            {
                                Game.Player.Character.ArmorFloat = Tier_3;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_3 && inArmor < Tier_4)
                            {
                                Game.Player.Character.ArmorFloat = Tier_4;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;

                            }


                            else if (inArmor >= Tier_4 && inArmor < Tier_5)
                            {
                                Game.Player.Character.ArmorFloat = Tier_5;
                                Configuration.ArmorInventary -= 1;
                                saveInventoryAll();
                                HealingAction = 0;
                            }
                        }
                        // Armor already at the top of the earned tier, e.g. raised by a pickup while
                        // the clip played, ends the step with no plate spent.
                        else
                            HealingAction = 0;
                    }
                    break;
            }
        }


        /// <summary>
        /// Fixes and raises ArmorTier from current armor, then draws the armor panel and segments.
        /// It runs only while the HUD gate in OnTick is open.
        /// </summary>
        private void ArmorSegment()
        {
            
            // None draws nothing in SpriteArmorBar, which is what happens while no tier is fixed.
            bodyArmor armorType = bodyArmor.None;

            var ArmorBuffer = Game.Player.Character.Armor;



            //VALIDATION
            if (!InitializeArmor && Game.Player.Character.Armor != 0 && ArmorTier == 0)
            {
                // The first tier comes from the first nonzero armor seen. With MaxArmorValue 100,
                // armor 50 gives 3 and armor 20 gives 1, because the checks are inclusive. Nothing
                // is drawn on this frame; drawing starts next frame.
                ArmorTier = (ArmorBuffer <= Tier_1) ? 1 : (ArmorBuffer <= Tier_2) ? 2 : (ArmorBuffer <= Tier_3) ? 3 : (ArmorBuffer <= Tier_4) ? 4 : 5;

                InitializeArmor = true;
            }

            else
            {

                // Afterwards the tier can only rise. For example, at tier 2, armor climbing to 70
                // makes it 4. Losing armor never lowers it.
                if (InitializeArmor && Game.Player.Character.Armor != 0 && ArmorTier == 1)
                {
                    if (ArmorBuffer > Tier_1 && ArmorBuffer <= Tier_2) ArmorTier = 2;
                    else if (ArmorBuffer > Tier_2 && ArmorBuffer <= Tier_3) ArmorTier = 3;
                    else if (ArmorBuffer > Tier_3 && ArmorBuffer <= Tier_4) ArmorTier = 4;
                    else if (ArmorBuffer > Tier_4) ArmorTier = 5;
                }

                else if (InitializeArmor && Game.Player.Character.Armor != 0 && ArmorTier == 2)
                {
                    if (ArmorBuffer > Tier_2 && ArmorBuffer <= Tier_3) ArmorTier = 3;
                    else if (ArmorBuffer > Tier_3 && ArmorBuffer <= Tier_4) ArmorTier = 4;
                    else if (ArmorBuffer > Tier_4) ArmorTier = 5;
                }

                else if (InitializeArmor && Game.Player.Character.Armor != 0 && ArmorTier == 3)
                {
                    if (ArmorBuffer > Tier_3 && ArmorBuffer <= Tier_4) ArmorTier = 4;
                    else if (ArmorBuffer > Tier_4) ArmorTier = 5;
                }

                else if (InitializeArmor && ArmorBuffer > Tier_4 && ArmorTier == 4)
                {
                    ArmorTier = 5;
                }


                // The enum members are declared in the same order as tier numbers, so tier 0 maps
                // to None.
                armorType = (ArmorTier == 1) ? bodyArmor.ExtraLight :
                    (ArmorTier == 2) ? bodyArmor.Light :
                    (ArmorTier == 3) ? bodyArmor.Meddium :
                    (ArmorTier == 4) ? bodyArmor.Heavy :
                    (ArmorTier == 5) ? bodyArmor.SupperHeavy : bodyArmor.None;


                // The panel background, icon and plate count appear only after a tier is fixed;
                // the segments follow.
                if(InitializeArmor)
                {
                    new Sprite("mphackinggame", "loading_window_blank", new Size(204, 40), new Point(papX + acorrectionX, papY + acorrectionY), Color.FromArgb(240, 55, 55, 255), 0.0f).Draw();
                    new Sprite("commonmenu", "shop_armour_icon_a", new Size(32, 32), new Point(papX_2 + acorrectionX, papY_2 + acorrectionY), Color.FromArgb(255, 255, 255, 255), 0.0f).Draw();

                    new Sprite("commonmenutu", "capture_the_flag", new Size(32, 32), new Point(pafpX + 124 + acorrectionX, pafpY - 6 + acorrectionY), Color.FromArgb(255, 255, 255, 255), 0.0f).Draw();
                    new TextElement(Configuration.ArmorInventary.ToString() + "/" + Configuration.ArmorInventaryMax.ToString(), new Point(pafpX + 129 + 11 + acorrectionX, pafpY + 4 + acorrectionY), 0.3f, Color.Red, GTA.UI.Font.ChaletLondon, GTA.UI.Alignment.Center).Draw();
                }

                SpriteArmorBar(armorType);



            }
        }


        /// <summary>
        /// Each earned segment is a 30×10 base plus an overlay whose width shows how full it is;
        /// unearned segments are not drawn at all.
        /// </summary>
        private void SpriteArmorBar(bodyArmor currentArmor)
        {
            var ArmorBuffer = Game.Player.Character.Armor;
            var AbsoluteArmorValue = 30;
            // Width within the partially filled segment. With tiers at 20% steps it grows
            // linearly. For example, MaxArmorValue 100 and armor 30 give 30 − (30 − 30·30/40)·2 =
            // 15, half of the 30 px for halfway from 20 to 40.
            var AbsoluteArmorBar = (ArmorBuffer > 0 && ArmorBuffer < Tier_1) ?
                (int)(AbsoluteArmorValue - ((AbsoluteArmorValue - (ArmorBuffer) * (AbsoluteArmorValue) / (Tier_1)) * 1)) :
                (ArmorBuffer > Tier_1 && ArmorBuffer < Tier_2) ?
                (int)(AbsoluteArmorValue - ((AbsoluteArmorValue - (ArmorBuffer) * (AbsoluteArmorValue) / (Tier_2)) * 2)) :
                (ArmorBuffer > Tier_2 && ArmorBuffer < Tier_3) ?
                (int)(AbsoluteArmorValue - ((AbsoluteArmorValue - (ArmorBuffer) * (AbsoluteArmorValue) / (Tier_3)) * 3)) :
                (ArmorBuffer > Tier_3 && ArmorBuffer < Tier_4) ?
                (int)(AbsoluteArmorValue - ((AbsoluteArmorValue - (ArmorBuffer) * (AbsoluteArmorValue) / (Tier_4)) * 4)) :
                (int)(AbsoluteArmorValue - ((AbsoluteArmorValue - (ArmorBuffer) * (AbsoluteArmorValue) / (Tier_5)) * 5));

            Size ArmorBar_1_s = new Size(0, 10);
            // Three widths: 0 for empty, the partial width, and the full 30.
            Size ArmorBar_2_s = new Size(AbsoluteArmorBar, 10);
            Size ArmorBar_3_s = new Size(AbsoluteArmorValue, 10);

            // Segment k is empty at or below the previous boundary (segment 1 only at 0), partial
            // strictly inside its range, and full at or above its own boundary. So at an exact
            // boundary the partial width is never used.
            Size TierArmor_1_s = (ArmorBuffer == 0) ? ArmorBar_1_s : (ArmorBuffer > 0 && ArmorBuffer < Tier_1) ? ArmorBar_2_s : ArmorBar_3_s;
            Size TierArmor_2_s = (ArmorBuffer <= Tier_1) ? ArmorBar_1_s : (ArmorBuffer > Tier_1 && ArmorBuffer < Tier_2) ? ArmorBar_2_s : ArmorBar_3_s;
            Size TierArmor_3_s = (ArmorBuffer <= Tier_2) ? ArmorBar_1_s : (ArmorBuffer > Tier_2 && ArmorBuffer < Tier_3) ? ArmorBar_2_s : ArmorBar_3_s;
            Size TierArmor_4_s = (ArmorBuffer <= Tier_3) ? ArmorBar_1_s : (ArmorBuffer > Tier_3 && ArmorBuffer < Tier_4) ? ArmorBar_2_s : ArmorBar_3_s;
            // Segment 5 takes the partial width for any value above Tier_4; at Tier_5 that width
            // comes out as 30.
            Size TierArmor_5_s = (ArmorBuffer <= Tier_4) ? ArmorBar_1_s : (ArmorBuffer > Tier_4) ? ArmorBar_2_s : ArmorBar_3_s;

            // b_w is the fill overlay. s_1 is the base texture of an empty segment and s_2 the
            // base of one holding any armor.
            string[] b_w = new string[2] { "import_export_warehouse", "warehouse-button-bg" };
            string[] s_1 = new string[2] { "store_instructional_buttons", "white_grad_0" };
            string[] s_2 = new string[2] { "sub_pc", "sub_pc_g9" };
            string[] TierArmor_1_d = (ArmorBuffer == 0) ? s_1 : s_2;
            string[] TierArmor_2_d = (ArmorBuffer <= Tier_1) ? s_1 : s_2;
            string[] TierArmor_3_d = (ArmorBuffer <= Tier_2) ? s_1 : s_2;
            string[] TierArmor_4_d = (ArmorBuffer <= Tier_3) ? s_1 : s_2;
            string[] TierArmor_5_d = (ArmorBuffer <= Tier_4) ? s_1 : s_2;



            Color TierArmor_1_c = Color.FromArgb(180, 255, 255, 255);
            Color TierArmor_2_c = Color.FromArgb(180, 0, 0, 102);

            // Empty segments get a dark blue base and filled ones a white base, using the same
            // thresholds as the texture choice.
            Color TierArmor_c_1_c = (ArmorBuffer == 0) ? TierArmor_2_c : TierArmor_1_c;
            Color TierArmor_c_2_c = (ArmorBuffer <= Tier_1) ? TierArmor_2_c : TierArmor_1_c;
            Color TierArmor_c_3_c = (ArmorBuffer <= Tier_2) ? TierArmor_2_c : TierArmor_1_c;
            Color TierArmor_c_4_c = (ArmorBuffer <= Tier_3) ? TierArmor_2_c : TierArmor_1_c;
            Color TierArmor_c_5_c = (ArmorBuffer <= Tier_4) ? TierArmor_2_c : TierArmor_1_c;






            // The tier decides how many segments exist (1 to 5) and the armor value decides how
            // full each one is. None has no case, so nothing is drawn.
            switch (currentArmor)
            {
                case bodyArmor.ExtraLight:
                    new Sprite(
                        TierArmor_1_d[0],
                        TierArmor_1_d[1],
                        ArmorBar_3_s,
                        new Point(paps1X + acorrectionX, paps1Y + acorrectionY),
                        TierArmor_c_1_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_1_s,
                        new Point(paps1X_bg + acorrectionX, paps1Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();


                    break;
                case bodyArmor.Light:
                    new Sprite(
                        TierArmor_1_d[0],
                        TierArmor_1_d[1],
                        ArmorBar_3_s,
                        new Point(paps1X + acorrectionX, paps1Y + acorrectionY),
                        TierArmor_c_1_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_1_s,
                        new Point(paps1X_bg + acorrectionX, paps1Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_2_d[0],
                        TierArmor_2_d[1],
                        ArmorBar_3_s,
                        new Point(paps2X + acorrectionX, paps2Y + acorrectionY),
                        TierArmor_c_2_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_2_s,
                        new Point(paps2X_bg + acorrectionX, paps2Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();


                    break;
                case bodyArmor.Meddium:
                    new Sprite(
                        TierArmor_1_d[0],
                        TierArmor_1_d[1],
                        ArmorBar_3_s,
                        new Point(paps1X + acorrectionX, paps1Y + acorrectionY),
                        TierArmor_c_1_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_1_s,
                        new Point(paps1X_bg + acorrectionX, paps1Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_2_d[0],
                        TierArmor_2_d[1],
                        ArmorBar_3_s,
                        new Point(paps2X + acorrectionX, paps2Y + acorrectionY),
                        TierArmor_c_2_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_2_s,
                        new Point(paps2X_bg + acorrectionX, paps2Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_3_d[0],
                        TierArmor_3_d[1],
                        ArmorBar_3_s,
                        new Point(paps3X + acorrectionX, paps3Y + acorrectionY),
                        TierArmor_c_3_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_3_s,
                        new Point(paps3X_bg + acorrectionX, paps3Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();


                    break;
                case bodyArmor.Heavy:
                    new Sprite(
                        TierArmor_1_d[0],
                        TierArmor_1_d[1],
                        ArmorBar_3_s,
                        new Point(paps1X + acorrectionX, paps1Y + acorrectionY),
                        TierArmor_c_1_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_1_s,
                        new Point(paps1X_bg + acorrectionX, paps1Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_2_d[0],
                        TierArmor_2_d[1],
                        ArmorBar_3_s,
                        new Point(paps2X + acorrectionX, paps2Y + acorrectionY),
                        TierArmor_c_2_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_2_s,
                        new Point(paps2X_bg + acorrectionX, paps2Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_3_d[0],
                        TierArmor_3_d[1],
                        ArmorBar_3_s,
                        new Point(paps3X + acorrectionX, paps3Y + acorrectionY),
                        TierArmor_c_3_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_3_s,
                        new Point(paps3X_bg + acorrectionX, paps3Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_4_d[0],
                        TierArmor_4_d[1],
                        ArmorBar_3_s,
                        new Point(paps4X + acorrectionX, paps4Y + acorrectionY),
                        TierArmor_c_4_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_4_s,
                        new Point(paps4X_bg + acorrectionX, paps4Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();


                    break;
                case bodyArmor.SupperHeavy:
                    new Sprite(
                        TierArmor_1_d[0],
                        TierArmor_1_d[1],
                        ArmorBar_3_s,
                        new Point(paps1X + acorrectionX, paps1Y + acorrectionY),
                        TierArmor_c_1_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_1_s,
                        new Point(paps1X_bg + acorrectionX, paps1Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_2_d[0],
                        TierArmor_2_d[1],
                        ArmorBar_3_s,
                        new Point(paps2X + acorrectionX, paps2Y + acorrectionY),
                        TierArmor_c_2_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_2_s,
                        new Point(paps2X_bg + acorrectionX, paps2Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_3_d[0],
                        TierArmor_3_d[1],
                        ArmorBar_3_s,
                        new Point(paps3X + acorrectionX, paps3Y + acorrectionY),
                        TierArmor_c_3_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_3_s,
                        new Point(paps3X_bg + acorrectionX, paps3Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_4_d[0],
                        TierArmor_4_d[1],
                        ArmorBar_3_s,
                        new Point(paps4X + acorrectionX, paps4Y + acorrectionY),
                        TierArmor_c_4_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_4_s,
                        new Point(paps4X_bg + acorrectionX, paps4Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();

                    new Sprite(
                        TierArmor_5_d[0],
                        TierArmor_5_d[1],
                        ArmorBar_3_s,
                        new Point(paps5X + acorrectionX, paps5Y + acorrectionY),
                        TierArmor_c_5_c,
                        0.0f
                        ).Draw();

                    new Sprite(
                        b_w[0],
                        b_w[1],
                        TierArmor_5_s,
                        new Point(paps5X_bg + acorrectionX, paps5Y_bg + acorrectionY),
                        Color.FromArgb(255, 255, 255, 255),
                        0.0f
                        ).Draw();
                    

                    break;
            }
        }



        /// <summary>
        /// Draws the health panel. Before drawing, it forces maximum health to 200 and clamps
        /// current health to it.
        /// </summary>
        private void Healthbar()
        {



            // Any maximum outside 200–201 is reset to 200, so the width formula below always
            // divides by about 200.
            if (Game.Player.Character.MaxHealthFloat < 200 || Game.Player.Character.MaxHealthFloat > 201)
                Game.Player.Character.MaxHealthFloat = 200;

            if (Game.Player.Character.HealthFloat > Game.Player.Character.MaxHealthFloat)
                Game.Player.Character.HealthFloat = Game.Player.Character.MaxHealthFloat;




            // Width reduces to 1.6·health − 160 at maximum 200. For example, health 200 gives 160
            // px, 150 gives 80, and 100 gives 0.
            float healthAmount = Game.Player.Character.HealthFloat * 2;


            // Below 125 health the segment background turns reddish, at the same threshold as the
            // injured walk.
            Color healthBarSegmentColor = (Game.Player.Character.HealthFloat < 125) ? Color.FromArgb(255, 102, 55, 55) : Color.FromArgb(255, 55, 55, 55);


            // Gold fill marks the extra health of a last stand.
            Color healthBarLoad = (ExtraHealthLastStand) ? Color.FromArgb(255, 255, 215, 0) : Color.FromArgb(255, 255, 255, 255);





            Size healthBarSize = new Size((int)(160 - (160 - healthAmount * 160 / Game.Player.Character.MaxHealthFloat) - 160), 10);
            // At 0 health the formula would give −160, so a zero-width size is used instead.
            Size healthBarCurrentSize = (Game.Player.Character.HealthFloat == 0) ? new Size(0, 40) : healthBarSize;






            new Sprite("mphackinggame", "loading_window_blank", new Size(204, 40), new Point(phpX + hcorrectionX, phpY + hcorrectionY), Color.FromArgb(240, 255, 55, 55), 0.0f).Draw();
            new Sprite("commonmenu", "shop_health_icon_a", new Size(32, 32), new Point(phpX_2 + hcorrectionX, phpY_2 + hcorrectionY), Color.FromArgb(255, 255, 255, 255), 0.0f).Draw();

            new Sprite("mpinvpershud", "healthsegment", new Size(170, 10), new Point(phpX_3 + hcorrectionX, phpY_3 + hcorrectionY), healthBarSegmentColor, 0.0f).Draw();
            new Sprite("mphackinggame", "loading_bar_segment", healthBarCurrentSize, new Point(phpX_4 + hcorrectionX, phpY_4 + hcorrectionY), healthBarLoad, 0.0f).Draw();

            // The medkit count/max sits beside the flag icon, offset from the health icon's
            // position.
            new Sprite("commonmenutu", "capture_the_flag", new Size(32, 32), new Point(phpX_2 + 124 + 27 + hcorrectionX, phpY_2 - 3 + hcorrectionY), Color.FromArgb(255, 255, 255, 255), 0.0f).Draw();
            new TextElement(Configuration.MedkitInventary.ToString() + "/" + Configuration.MedkitInventaryMax.ToString(), new Point(phpX_2 + 136 + 20 + 11 + hcorrectionX, phpY_2 + 6 + hcorrectionY), 0.3f, Color.Red, GTA.UI.Font.ChaletLondon, GTA.UI.Alignment.Center).Draw();



        }




        private void Debagger()
        {
            // Typing this cheat string flips the static Debug flag each time.
            if (Utilits.WasCheatStringJustEntered("hsrdb"))
            {
                Debug = !Debug;
            }
        }







        /// <summary>
        /// Does nothing unless HudPositionEnable is true. Script.Wait(0) inside the loop yields
        /// frame by frame until the minimap scaleform loads, so this script's tick is suspended
        /// meanwhile.
        /// </summary>
        private void removeStatBarsOnMinimap()
        {
            if (HudPositionEnable == true)
			{
				int scaleform = Function.Call<int>(Hash.REQUEST_SCALEFORM_MOVIE, new InputArgument[]{"minimap"});
				while (!Function.Call<bool>(Hash.HAS_SCALEFORM_MOVIE_LOADED, new InputArgument[]
				{
					"minimap"
				}))
				{
					Script.Wait(0);
				}
				Function.Call(unchecked((Hash)(-656248923347195570)), new InputArgument[]
				{
					scaleform,
					"minimap_g0"
				});
				Function.Call(unchecked((Hash)(-4336821193739516250)), new InputArgument[]
				{
					3
				});
				Function.Call(unchecked((Hash)(-4145164815407030701)), new InputArgument[0]);
			}
        }




        
        /// <summary>
        /// Caps the stored count at the stored maximum as read, before any floor of 2. For example,
        /// a stored count of 5 with a maximum of 3 loads 3.
        /// </summary>
        public void Franklin_initializeInventory()
        {
            int[] Franklin_chargeInventory = xml.Franklin_chargeInventory();
            int[] Franklin_chargeInventoryMax = xml.Franklin_chargeInventoryMax();

            if (Franklin_chargeInventory[0] > Franklin_chargeInventoryMax[0])
            {
                Configuration.MedkitInventary = Franklin_chargeInventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventary = Franklin_chargeInventory[0];
            }
            if (Franklin_chargeInventory[1] >= Franklin_chargeInventoryMax[1])
            {
                Configuration.ArmorInventary = Franklin_chargeInventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventary = Franklin_chargeInventory[1];
            }
        }

        /// <summary>
        /// Stored maxima of 2 or less load as 2. For example, 0 becomes 2 and 5 stays 5.
        /// </summary>
        public void Franklin_initializeInventoryMax()
        {
            int[] Franklin_chargeInventoryMax = xml.Franklin_chargeInventoryMax();
            if (Franklin_chargeInventoryMax[0] > 2)
            {
                Configuration.MedkitInventaryMax = Franklin_chargeInventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventaryMax = 2;
            }

            if (Franklin_chargeInventoryMax[1] > 2)
            {
                Configuration.ArmorInventaryMax = Franklin_chargeInventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventaryMax = 2;
            }
        }

        /// <summary>
        /// The same capping as Franklin's, reading Michael's stored entries.
        /// </summary>
        public void Michael_initializeInventory()
        {
            int[] Michael_chargeInventory = xml.Michael_chargeInventory();
            int[] Michael_chargeInventoryMax = xml.Michael_chargeInventoryMax();

            if (Michael_chargeInventory[0] > Michael_chargeInventoryMax[0])
            {
                Configuration.MedkitInventary = Michael_chargeInventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventary = Michael_chargeInventory[0];
            }
            if (Michael_chargeInventory[1] >= Michael_chargeInventoryMax[1])
            {
                Configuration.ArmorInventary = Michael_chargeInventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventary = Michael_chargeInventory[1];
            }
        }

        /// <summary>
        /// The same floor of 2 as Franklin's maxima, from Michael's entries.
        /// </summary>
        public void Michael_initializeInventoryMax()
        {
            int[] Michael_chargeInventoryMax = xml.Michael_chargeInventoryMax();
            if (Michael_chargeInventoryMax[0] > 2)
            {
                Configuration.MedkitInventaryMax = Michael_chargeInventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventaryMax = 2;
            }

            if (Michael_chargeInventoryMax[1] > 2)
            {
                Configuration.ArmorInventaryMax = Michael_chargeInventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventaryMax = 2;
            }
        }

        /// <summary>
        /// The same capping as Franklin's, reading Trevor's stored entries.
        /// </summary>
        public void Trevor_initializeInventory()
        {
            int[] Trevor_chargeInventory = xml.Trevor_chargeInventory();
            int[] Trevor_chargeInventoryMax = xml.Trevor_chargeInventoryMax();

            if (Trevor_chargeInventory[0] > Trevor_chargeInventoryMax[0])
            {
                Configuration.MedkitInventary = Trevor_chargeInventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventary = Trevor_chargeInventory[0];
            }
            if (Trevor_chargeInventory[1] >= Trevor_chargeInventoryMax[1])
            {
                Configuration.ArmorInventary = Trevor_chargeInventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventary = Trevor_chargeInventory[1];
            }
        }

        /// <summary>
        /// The same floor of 2 as Franklin's maxima, from Trevor's entries.
        /// </summary>
        public void Trevor_initializeInventoryMax()
        {
            int[] Trevor_chargeInventoryMax = xml.Trevor_chargeInventoryMax();
            if (Trevor_chargeInventoryMax[0] > 2)
            {
                Configuration.MedkitInventaryMax = Trevor_chargeInventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventaryMax = 2;
            }

            if (Trevor_chargeInventoryMax[1] > 2)
            {
                Configuration.ArmorInventaryMax = Trevor_chargeInventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventaryMax = 2;
            }
        }

        public void initializeInventory()
        {
            int[] chargeinventory = xml.chargeInventory();
            int[] chargeinventoryMax = xml.chargeInventoryMax();

            // For other models the count is capped against their own stored maximum, as for the
            // three main characters.
            if (chargeinventory[0] > chargeinventoryMax[0])
            {
                Configuration.MedkitInventary = chargeinventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventary = chargeinventory[0];
            }
            if (chargeinventory[1] > chargeinventoryMax[1])
            {
                Configuration.ArmorInventary = chargeinventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventary = chargeinventory[1];
            }
        }
        /// <summary>
        /// The floor of 2 for models outside the three main characters.
        /// </summary>
        public void initializeInventoryMax()
        {
            int[] chargeinventoryMax = xml.chargeInventoryMax();
            if (chargeinventoryMax[0] > 2)
            {
                Configuration.MedkitInventaryMax = chargeinventoryMax[0];
            }
            else
            {
                Configuration.MedkitInventaryMax = 2;
            }

            if (chargeinventoryMax[1] > 2)
            {
                Configuration.ArmorInventaryMax = chargeinventoryMax[1];
            }
            else
            {
                Configuration.ArmorInventaryMax = 2;
            }
        }

        /// <summary>
        /// Index 0 to 5 map to health X/Y, armor X/Y and wheel X/Y. Each branch copies the stored
        /// value, 0 included; a stored health Y of 20 gives hcorrectionY 20.
        /// </summary>
        public void initializeHudPosition()
        {
            int[] hud_charge_position = xml.Hud_chargePosition();
            if (hud_charge_position[0] != 0)
            {
                Main.hcorrectionX = hud_charge_position[0];
            }
            else
            {
                Main.hcorrectionX = 0;
            }
            if (hud_charge_position[1] != 0)
            {
                Main.hcorrectionY = hud_charge_position[1];
            }
            else
            {
                Main.hcorrectionY = 0;
            }
            if (hud_charge_position[2] != 0)
            {
                Main.acorrectionX = hud_charge_position[2];
            }
            else
            {
                Main.acorrectionX = 0;
            }
            if (hud_charge_position[3] != 0)
            {
                Main.acorrectionY = hud_charge_position[3];
            }
            else
            {
                Main.acorrectionY = 0;
            }
            if (hud_charge_position[4] != 0)
            {
                Main.icorrectionX = hud_charge_position[4];
            }
            else
            {
                Main.icorrectionX = 0;
            }
            if (hud_charge_position[5] != 0)
            {
                Main.icorrectionY = hud_charge_position[5];
            }
            else
            {
                Main.icorrectionY = 0;
            }
		}





        /// <summary>
        /// Loads script settings with caps. These maxima are capped at 2 from above, while the
        /// per-character loaders floor theirs at 2.
        /// </summary>
        public void initializeScriptConfiguration()
        {
			int[] array = xml.Script_chargeConfiguration();

			// Maximum armor is capped at 100: 150 loads as 100 and 80 as 80. The tier boundaries
			// set in the constructor are not recomputed here.
			if (array[0] <= 100)
			{
				Configuration.MaxArmorValue = array[0];
			}
			else
			{
				Configuration.MaxArmorValue = 100f;
			}
			if (array[1] <= 2)
			{
				Configuration.MedkitInventaryMax = array[1];
			}
			else
			{
				Configuration.MedkitInventaryMax = 2;
			}
			if (array[2] <= 2)
			{
				Configuration.ArmorInventaryMax = array[2];
			}
			else
			{
				Configuration.ArmorInventaryMax = 2;
			}
			// DropChance is raised to at least 1, so 0 loads as 1; the two item drop chances below
			// are capped at 1 instead.
			if (array[3] >= 1)
			{
				Configuration.DropChance = array[3];
			}
			else
			{
				Configuration.DropChance = 1;
			}
			if (array[4] <= 1)
			{
				Configuration.MedkitDropChance = array[4];
			}
			else
			{
				Configuration.MedkitDropChance = 1;
			}
			if (array[5] <= 1)
			{
				Configuration.ArmorPlateDropChance = array[5];
			}
			else
			{
				Configuration.ArmorPlateDropChance = 1;
			}
			// Custom props, disabled regeneration and slow regeneration are set from array[6],
			// array[8] and array[9].
			if(array[6] == 1)
			{
				Configuration.CustomPropEnable = true;
			}
			else
			{
				Configuration.CustomPropEnable = false;
			}



			if (array[8] == 1)
			{
				Configuration.DisableRegeneration = true;
			}
			else
			{
				Configuration.DisableRegeneration = false;
			}

			if (array[9] == 1)
			{
				Configuration.EnableSlowRegeneration = true;
			}
			else
			{
				Configuration.EnableSlowRegeneration = false;
			}
        }

        /// <summary>
        /// Inventory is reloaded only when the model group differs from initialize. A switch
        /// between two models outside the main three keeps the loaded inventory, because both map
        /// to 4.
        /// </summary>
        private void initializeInventoryAll()
        {
            Model model = Game.Player.Character.Model;
            if (model == PedHash.Franklin && initialize != 1)
            {
                // The count is loaded before the maximum, so it is capped against the raw stored
                // maximum. A stored count of 1 with a maximum of 0 loads count 0 and maximum 2.
                this.Franklin_initializeInventory();
                this.Franklin_initializeInventoryMax();
                this.initialize = 1;
            }
            if (model == PedHash.Michael && initialize != 2)
            {
                this.Michael_initializeInventory();
                this.Michael_initializeInventoryMax();
                this.initialize = 2;
            }
            if (model == PedHash.Trevor && initialize != 3)
            {
                this.Trevor_initializeInventory();
                this.Trevor_initializeInventoryMax();
                this.initialize = 3;
            }
            if (model != PedHash.Michael && model != PedHash.Franklin && model != PedHash.Trevor && initialize != 4)
            {
                this.initializeInventory();
                this.initializeInventoryMax();
                this.initialize = 4;
            }
        }
        /// <summary>
        /// Writes the current counts to the same per-model slot that initializeInventoryAll reads
        /// for this model, so a reload returns what was spent down to.
        /// </summary>
        public static void saveInventoryAll()
        {
            Model model = Game.Player.Character.Model;
            if (model == PedHash.Michael) { Main.xml.Michael_saveInventory(Configuration.MedkitInventary, Configuration.ArmorInventary); }
            if (model == PedHash.Franklin) { Main.xml.Franklin_saveInventory(Configuration.MedkitInventary, Configuration.ArmorInventary); }
            if (model == PedHash.Trevor) { Main.xml.Trevor_saveInventory(Configuration.MedkitInventary, Configuration.ArmorInventary); }
            if (model != PedHash.Michael && model != PedHash.Franklin && model != PedHash.Trevor) { Main.xml.saveInventory(Configuration.MedkitInventary, Configuration.ArmorInventary); }
        }
        /// <summary>
        /// The same per-model routing, for the maxima.
        /// </summary>
        public static void saveInventoryMaxAll()
        {
            Model model = Game.Player.Character.Model;
            if (model == PedHash.Michael) { Main.xml.Michael_saveInventoryMax(Configuration.MedkitInventaryMax, Configuration.ArmorInventaryMax); }
            if (model == PedHash.Franklin) { Main.xml.Franklin_saveInventoryMax(Configuration.MedkitInventaryMax, Configuration.ArmorInventaryMax); }
            if (model == PedHash.Trevor) { Main.xml.Trevor_saveInventoryMax(Configuration.MedkitInventaryMax, Configuration.ArmorInventaryMax); }
            if (model != PedHash.Michael && model != PedHash.Franklin && model != PedHash.Trevor) { Main.xml.saveInventoryMax(Configuration.MedkitInventaryMax, Configuration.ArmorInventaryMax); }
        }
        /// <summary>
        /// Plays a wav from disk at a volume scaled by camera mode: volumeDown * 40 / 100 in first
        /// person and volumeDown * 10 / 100 otherwise. The reader, channel and output are held in
        /// static fields that each call overwrites, and released when their playback stops.
        /// </summary>
        public static void ArmorSoundEffects(string fileLoc)
        {
            if (File.Exists(fileLoc))
            {
                // With Configuration.volumeDown at 1, first person gives a volume of 0.4 and other
                // views 0.1.
                var soundScalling = Utilits.IsFollowPedCamViewMode(Utilits.ViewMode.FIRST_PERSON) ? 40.0f : 10.0f;
                Main.WavereaderDown = new WaveFileReader(fileLoc);
                Main.wavechanDown = new WaveChannel32(WavereaderDown);
                Main.DSODown = new DirectSoundOut();
                Main.DSODown.Init(wavechanDown);
                Main.wavechanDown.Volume = Configuration.volumeDown * soundScalling / 100f;
                // Disposing the channel also closes the reader and its file.
                DirectSoundOut output = Main.DSODown;
                // Copies into locals so the stop handler disposes this call's objects, even after
                // a later call has replaced the static fields.
                WaveChannel32 channel = Main.wavechanDown;
                Main.DSODown.PlaybackStopped += (sender, e) => { output.Dispose(); channel.Dispose(); };
                Main.DSODown.Play();
            }
            else
            {
                // A missing file shows a 2500 ms subtitle instead of playing.
                GTA.UI.Screen.ShowSubtitle("sound.wav is not found!", 2500);
            }
        }
        /// <summary>
        /// Applies the native calls once when ModMenu.isBarsEnabled turns true, and one restoring
        /// call once when it turns false.
        /// </summary>
        private void HIDE_HEALTH_ARMOUR_onradar()
        {
            if (ModMenu.isBarsEnabled && this.hidebars == 0)
            {
                Function.Call((Hash)4565739922285832434, new InputArgument[]
                {
                    -1,
                    -1,
                    0
                });
                Function.Call((Hash)4565739922285832434, new InputArgument[]
                {
                    0
                });
                Function.Call((Hash)478261527885840968, new InputArgument[]
                {
                    400
                });
                Function.Call((Hash)2161407953474885033, new InputArgument[]
                {
                    false
                });
                this.hidebars = 1;
            }
            if (!ModMenu.isBarsEnabled && this.hidebars == 1)
            {
                Function.Call((Hash)2161407953474885033, new InputArgument[]
                {
                    true
                });
                this.hidebars = 0;
            }
        }

        /// <summary>
        /// Members are in tier order, so None is 0 and ExtraLight through SupperHeavy match
        /// ArmorTier values 1 to 5.
        /// </summary>
        private enum bodyArmor
        {
            None,
            ExtraLight,
            Light,
            Meddium,
            Heavy,
            SupperHeavy
        }
    }
}
