/*
 * Runs each ArmorKit feature end to end through a Session: a test edits the saved XML inventory or
 * the INI settings, passes Run a script of commands such as key, hold, press, set, tick, cheat,
 * input, screen, world and calls, and matches the returned text. Draws come back in the formats of
 * Sprite.Draw and TextElement.Draw, so colours read alpha first, and notifications, tickers and
 * help lines keep their prefixes. Screens and Worlds split the output per dump, and the tests read
 * the first dump as index 1. A later Run on the same Session sees the files an earlier one wrote.
 */
using System.Linq;
using Xunit;
using static ArmorKit.Tests.Session;

namespace ArmorKit.Tests
{
    /// <summary>One short test a job of the design, driven from the example as a user types it.</summary>
    public class JobTests
    {
        [Fact]
        public void Start_LoadsSettingsAndTheCharactersSavedInventory()
        {
            using (var game = new Session())
            {
                // Franklin gets 3 medkits and 1 plate with maxima 4 and 3 (value0 holds medkits
                // and value1 plates, as the use tests show), so the open wheel reads 3/4 at x 655
                // and 1/3 at x 495.
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"3\" value1=\"1\" />");
                game.Edit(Xml, FranklinMax, "<Franklin_InventoryMax MedkitMax=\"4\" ArmorMax=\"3\" />");
                // An offset of 5 moves the counter box from its default x of 9, seen in the HUD
                // test, to the 14 checked below.
                game.Edit(Xml, "HealthHudPosX=\"0\"", "HealthHudPosX=\"5\"");
                // The configured speed reaches the call with hash 0x5DB660B38DD98A31 as its second
                // argument, 0.7 here in place of 0.5.
                game.Edit(Ini, "RegenSpeedValue = 0.5", "RegenSpeedValue = 0.7");
                // H is the Inventory key in the shipped INI, so holding it opens the wheel whose
                // counters the screen dump shows.
                string output = game.Run("key H down", "tick 3", "screen", "calls");
                Assert.Contains("started Configuration, Inventory, Main, MarketBlips, ModMenu, PickupManager", output);
                Assert.Contains("text \"3/4\" at 655,314", output);
                Assert.Contains("text \"1/3\" at 495,314", output);
                Assert.Contains("sprite mphackinggame/loading_window_blank size 204x40 at 14,539", output);
                Assert.Contains("call 0x5DB660B38DD98A31 (player, 0.7)", output);
            }
        }

        [Fact]
        public void Hud_DrawsHealthArmourAndCounters_AndMovesDownWhenTheRadarIsHidden()
        {
            using (var game = new Session())
            {
                // Health 120 and armour 50 are shown first; the hsrmn cheat then opens the mod
                // menu, and FrontendAccept after two FrontendUp presses ticks the Hide Radar box.
                string output = game.Run("set Player.Character.Health 120", "set Player.Character.Armor 50", "tick 2", "screen",
                    "cheat hsrmn", "tick", "press FrontendUp", "tick", "press FrontendUp", "tick", "press FrontendAccept", "tick 4", "screen");
                // Cutting at the last "screen:" keeps only the first dump, taken before the radar
                // was hidden.
                string first = output.Substring(0, output.LastIndexOf("screen:"));
                // Colours read alpha, red, green, blue, so 255,102,55,55 is an opaque dark red.
                Assert.Contains("sprite mpinvpershud/healthsegment size 170x10 at 31,560 color 255,102,55,55", first);
                Assert.Contains("sprite mphackinggame/loading_bar_segment size 32x10 at 31,560", first);
                Assert.Contains("text \"0/2\" at 183,545", first);
                Assert.Contains("sprite mphackinggame/loading_window_blank size 204x40 at 9,506", first);
                Assert.Contains("text \"0/2\" at 183,511", first);
                // Armour 50 shows three tier segments; the tier test shows 30 giving two and 70
                // giving four.
                Assert.Equal(3, Count(first, "warehouse-button-bg"));
                string hidden = Session.LastScreen(output);
                Assert.Contains("Hide Radar  [x]", hidden);
                // With the radar hidden both counter boxes move down by 132 (539 to 671 and 506 to
                // 638), while x stays 9.
                Assert.Contains("sprite mphackinggame/loading_window_blank size 204x40 at 9,671", hidden);
                Assert.Contains("sprite mphackinggame/loading_window_blank size 204x40 at 9,638", hidden);
            }
        }

        [Fact]
        public void Wheel_OpensWithTheKeyOrTheHorn_AndHighlightsTheChosenHalf()
        {
            using (var game = new Session())
            {
                // The wheel opens twice: first with H while SelectNextWeapon is held, then with
                // the horn while SelectPrevWeapon is held; letting go of H and the control in
                // between closes it.
                string output = game.Run("key H down", "hold SelectNextWeapon", "tick", "screen", "release SelectNextWeapon", "key H up", "tick 2", "screen",
                    "hold VehicleHorn", "hold SelectPrevWeapon", "tick", "screen");
                string[] screens = Session.Screens(output);
                // The next side draws its highlight at x 640 turned 180 degrees, the previous side
                // at x 509 unturned, so the held control decides which half lights up.
                Assert.Contains("wheel_current.png size 380x128 at 640,291 color 250,255,255,255 rotation 180", screens[1]);
                Assert.Contains("text \"0/2\" at 655,314", screens[1]);
                // No wheel segment is drawn once H is up, which shows the wheel closed.
                Assert.DoesNotContain("wheel_part.png", screens[2]);
                Assert.Contains("wheel_current.png size 380x128 at 509,291 color 250,255,255,255 rotation 0", screens[3]);
            }
        }

        [Fact]
        public void Medkit_HealsTwentyAndSavesTheCount()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"2\" value1=\"0\" />");
                // Session.Use gives the commands that use the item on the side of the given
                // control: the previous side for the medkit here, the next side for the plate
                // below.
                string output = game.Run(new[] { "set Player.Character.Health 150" }.Concat(Session.Use("SelectPrevWeapon")).Concat(new[] { "world", "screen" }).ToArray());
                // An attached prop prints at its owner's position plus the offset, so with the
                // player at the origin the pack shows its right-hand offset 0.08,0.1,0.03.
                Assert.Contains("prop prop_ld_health_pack at 0.08,0.1,0.03 rotation 0,0,0 attached to player_one PH_R_Hand", output);
                Assert.Contains("anim amb@world_human_hang_out_street@male_c@enter/enter", output);
                // The use plays a sound, and its file must be found, or this message would be
                // printed.
                Assert.DoesNotContain("sound.wav is not found!", output);
                // A medkit adds 20, so health 150 becomes 170 of 200.
                Assert.Contains("player player_one health 170/200", Session.Last(output, "player"));
                Assert.Contains("text \"1/2\" at 183,545", Session.LastScreen(output));
                Assert.Contains("<Franklin_Inventory value0=\"1\" value1=\"0\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void ArmourPlate_LiftsArmourToTheTopOfItsSliceAndSavesTheCount()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"0\" value1=\"1\" />");
                // Armour 60 on the first tick fixes a tier past 40; after a drop to 25 the plate
                // lifts armour to 40, the top of the slice holding 25.
                string output = game.Run(new[] { "set Player.Character.Armor 60", "tick", "set Player.Character.Armor 25" }.Concat(Session.Use("SelectNextWeapon")).Concat(new[] { "world" }).ToArray());
                Assert.Contains("prop armorplate1", output);
                Assert.Contains("armor 40 ", Session.Last(output, "player"));
                Assert.Contains("<Franklin_Inventory value0=\"0\" value1=\"0\" />", game.Read(Xml));
                // Armour that reaches the top of the tier while the plate goes on spends no plate, and the next item use still works.
                game.Edit(Xml, "<Franklin_Inventory value0=\"0\" value1=\"0\" />", "<Franklin_Inventory value0=\"1\" value1=\"1\" />");
                output = game.Run(new[] { "set Player.Character.Health 150", "set Player.Character.Armor 90", "tick", "set Player.Character.Armor 50", "key H down", "hold SelectNextWeapon", "tick",
                    "release SelectNextWeapon", "press Attack", "tick 3", "set Player.Character.Armor 100", "key H up", "tick 40" }.Concat(Session.Use("SelectPrevWeapon")).Concat(new[] { "world" }).ToArray());
                // Health 150 plus 20 from the medkit gives 170, and armour stays at the 100 set by
                // hand.
                Assert.Contains("health 170/200 armor 100 ", Session.Last(output, "player"));
                // The medkit count falls from 1 to 0 while the plate count stays at 1.
                Assert.Contains("<Franklin_Inventory value0=\"0\" value1=\"1\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void ArmourTier_IsFixedByTheFirstArmour_OnlyRises_AndDeathWithoutArmourClearsIt()
        {
            using (var game = new Session())
            {
                // Armour 30, then 70, then 10, then death with no armour, then armour 10 after
                // revival; the three screen dumps follow the second, fourth and last of these
                // steps.
                string output = game.Run("set Player.Character.Armor 30", "tick 2", "screen", "set Player.Character.Armor 70", "tick", "set Player.Character.Armor 10", "tick", "screen",
                    "set Player.Character.Armor 0", "set Player.Character.Health 0", "tick", "set Player.Character.Health 200", "set Player.Character.Armor 10", "tick 2", "screen");
                string[] screens = Session.Screens(output);
                // Armour 30 shows 2 segments; 70 raises that to 4, which stays after the drop to
                // 10; after death cleared the tier, armour 10 shows 1.
                Assert.Equal(2, Count(screens[1], "warehouse-button-bg"));
                Assert.Equal(4, Count(screens[2], "warehouse-button-bg"));
                Assert.Equal(1, Count(screens[3], "warehouse-button-bg"));
            }
        }

        [Fact]
        public void Regeneration_GetsTheConfiguredSpeedAndLimit_SlowOrDisabled()
        {
            using (var game = new Session())
            {
                string output = game.Run("tick", "calls");
                Assert.Contains("call 0x5DB660B38DD98A31 (player, 0.5)", output);
                Assert.Contains("call 0xC388A0F065F5BC34 (player, 0.25)", output);
                Assert.DoesNotContain("0xBCB06442F7E52666", output);
                // Slow regeneration puts 0.06 into the same call in place of 0.5, and disabling
                // adds the one-argument call on the player.
                game.Edit(Ini, "EnableSlowRegeneration = False", "EnableSlowRegeneration = True");
                game.Edit(Ini, "DisableRegeneration = False", "DisableRegeneration = True");
                output = game.Run("tick", "calls");
                Assert.Contains("call 0x5DB660B38DD98A31 (player, 0.06)", output);
                Assert.Contains("call 0xBCB06442F7E52666 (player)", output);
            }
        }

        [Fact]
        public void Stamina_WarnsWhileRunning_CollapsesAt99_ThenAGetUpLineFollows()
        {
            using (var game = new Session())
            {
                // Stamina 95 while running gives only the warning line, 99 knocks the player down
                // without a line, and after 61 ticks at 20 the fall is over and the get-up line
                // plays.
                string output = game.Run("set Player.RemainingSprintStamina 95", "set Player.Character.IsRunning true", "tick", "world",
                    "set Player.RemainingSprintStamina 99", "tick", "world", "set Player.RemainingSprintStamina 20", "tick 61", "world");
                // Lines gives the player line of each of the three world dumps, in order.
                string[] players = Lines(output, "player");
                Assert.Contains("speech generic_out_of_my_way", players[0]);
                Assert.Contains("ragdoll True speech none", players[1]);
                Assert.Contains("ragdoll False speech get_up_from_fall", players[2]);
            }
        }

        [Fact]
        public void LastStand_FallsDropsTheRifleDrawsAPistolAimsAndGetsUpOnJump()
        {
            using (var game = new Session())
            {
                // Health 110 with the rifle in hand starts the last stand, and 200 ticks pass
                // lying down before Jump.
                string output = game.Run("weapon give Pistol", "weapon give CarbineRifle", "weapon select CarbineRifle", "set Player.Character.Health 110", "tick", "screen",
                    "tick 200", "world", "press Jump", "tick 2", "world");
                // The colour, alpha 255 with 255,215,0, is the gold bar drawn in the last stand.
                Assert.Contains("loading_bar_segment size 160x10 at 31,560 color 255,255,215,0", output);
                // Everything before the final player line belongs to the dump taken while lying,
                // before Jump.
                string lying = output.Substring(0, output.LastIndexOf("\nplayer "));
                Assert.Contains("health 200/200", Session.Last(lying, "player"));
                Assert.Contains("forcedaim True", Session.Last(lying, "player"));
                Assert.Contains("in hand Pistol", Session.Last(lying, "player"));
                Assert.Contains("prop w_carbinerifle", lying);
                // A second Run on the same Session repeats the fall with a pistol and checks the
                // call recorded with the player model and these arguments.
                Assert.Contains("call 0x7A192BE16D373D00 (player_one, -594373203, 1, 1)", game.Run("weapon give Pistol", "set Player.Character.Health 110", "tick 200", "calls"));
                // The final player line comes from the dump after Jump: health 115, aim released
                // and the injured walk set.
                string up = Session.Last(output, "player");
                Assert.Contains("health 115/200", up);
                Assert.Contains("forcedaim False", up);
                Assert.Contains("clipset move_injured_generic", up);
                Assert.Contains("pickup w_carbinerifle", output);
            }
        }

        [Fact]
        public void Death_DropsLastStandAndItsWeapon_AndClearsTheInventoryWhenSet()
        {
            using (var game = new Session())
            {
                // With clearing on, both counts of 2 fall to 0 when the player dies during the
                // last stand.
                game.Edit(Ini, "ClearInventoryAfterDeth = False", "ClearInventoryAfterDeth = True");
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"2\" value1=\"2\" />");
                string output = game.Run("weapon give Pistol", "weapon give CarbineRifle", "weapon select CarbineRifle", "set Player.Character.Health 110", "tick 200",
                    "set Player.Character.Health 0", "tick", "world");
                Assert.Contains("forcedaim False dead True", Session.Last(output, "player"));
                // Props follow the player line in a world dump, so this checks only the props of
                // the last dump, taken after death.
                Assert.DoesNotContain("prop w_carbinerifle", output.Substring(output.LastIndexOf("\nplayer ")));
                Assert.Contains("<Franklin_Inventory value0=\"0\" value1=\"0\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void Characters_KeepTheirOwnCountsAndMaxima()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"1\" value1=\"0\" />");
                game.Edit(Xml, "<Michael_Inventory value0=\"0\"", "<Michael_Inventory value0=\"2\"");
                game.Edit(Xml, "<Trevor_InventoryMax MedkitMax=\"2\"", "<Trevor_InventoryMax MedkitMax=\"6\"");
                game.Edit(Xml, "<Trevor_Inventory value0=\"0\"", "<Trevor_Inventory value0=\"3\"");
                game.Edit(Xml, "<TELMELINInventory value0=\"0\"", "<TELMELINInventory value0=\"2\"");
                // Each model reads its own entry: player_one shows Franklin's 1/2, player_zero
                // Michael's 2/2, player_two Trevor's 3/6, a_m_y_business_01 TELMELINInventory's
                // 2/2, and Franklin's 1/2 returns at the end.
                string output = game.Run("tick", "screen", "set Player.Character.Model player_zero", "tick 2", "screen", "set Player.Character.Model player_two", "tick 2", "screen",
                    "set Player.Character.Model a_m_y_business_01", "tick 2", "screen", "set Player.Character.Model player_one", "tick 2", "screen");
                string[] screens = Session.Screens(output);
                Assert.Contains("text \"1/2\" at 183,545", screens[1]);
                Assert.Contains("text \"2/2\" at 183,545", screens[2]);
                Assert.Contains("text \"3/6\" at 183,545", screens[3]);
                Assert.Contains("text \"2/2\" at 183,545", screens[4]);
                Assert.Contains("text \"1/2\" at 183,545", screens[5]);
            }
        }

        [Fact]
        public void Drops_OneRollADeadHuman_PickedUpOnFootWithin155_LeftDropsBeyond80Deleted()
        {
            using (var game = new Session())
            {
                // At a chance of 100 every dead human drops something, so only the kind of item is
                // left to chance.
                game.Edit(Ini, "Drop Medkit/Armor chance = 5", "Drop Medkit/Armor chance = 100");
                // Dead peds at x 5 and 60 and a living one at x 8; the living ped drops nothing,
                // so two drop props are expected.
                string output = game.Run("ped 5 0 0 dead", "ped 60 0 0 dead", "ped 8 0 0", "tick 5", "world", "key H down", "tick", "screen",
                    "set Player.Character.Position 5,0,0", "tick 2", "screen", "set Player.Character.Position -30,0,0", "tick", "world");
                string before = output.Substring(0, output.IndexOf("screen:"));
                Assert.Equal(2, Count(before, "prop prop_ld_health_pack") + Count(before, "prop armorplate1"));
                string[] screens = Session.Screens(output);
                Assert.Contains("text \"0/2\" at 655,314", screens[1]);
                Assert.Contains("text \"0/2\" at 495,314", screens[1]);
                // The item dropped at x 5 is random, so exactly one of the two counters rises from
                // 0 to 1 after the player steps onto it.
                Assert.True(screens[2].Contains("text \"1/2\" at 655,314") ^ screens[2].Contains("text \"1/2\" at 495,314"));
                // Props follow the player line in a world dump, so this takes only the props of
                // the dump after the move to -30,0,0.
                string after = output.Substring(output.LastIndexOf("\nplayer "));
                Assert.Equal(1, Count(after, "prop prop_ld_health_pack") + Count(after, "prop armorplate1"));
                // A plate model the game lacks drops no plate, and the scripts go on.
                output = game.Run(new[] { "missing armorplate1" }.Concat(Enumerable.Range(1, 12).Select(x => "ped " + x + " 0 0 dead")).Concat(new[] { "tick 2", "world" }).ToArray());
                Assert.DoesNotContain("prop armorplate1", output);
                Assert.Contains("prop prop_ld_health_pack", output);
            }
        }

        [Fact]
        public void StoreCounter_GetsFourPlatesAndAHealthPackInside_RemovedOnLeaving()
        {
            using (var game = new Session())
            {
                // Eleven store interiors, each entered and then left, with a world dump after each
                // step, so dump 2i+1 is inside store i and dump 2i+2 comes after leaving it.
                int[] stores = { 94978, 37122, 62978, 30722, 35586, 29698, 59138, 34818, 115458, 48130, 80386 };
                string output = game.Run(stores.SelectMany(id => new[] { "set InteriorId " + id, "tick", "world", "set InteriorId 0", "tick", "world" }).ToArray());
                string[] worlds = Worlds(output);
                // In interior 94978 the plates lie at x 169-something and the health pack at
                // 1695.57,3753.52,34.71, next to the spot the shop test stands on.
                Assert.Equal(4, Count(worlds[1], "prop armorplate1 at 169"));
                Assert.Equal(1, Count(worlds[1], "prop prop_ld_health_pack at 1695.57,3753.52,34.71"));
                for (int i = 0; i < stores.Length; i++)
                {
                    Assert.Equal(4, Count(worlds[2 * i + 1], "prop armorplate1 at "));
                    Assert.Equal(1, Count(worlds[2 * i + 1], "prop prop_ld_health_pack at "));
                    Assert.DoesNotContain("prop ", worlds[2 * i + 2]);
                }
            }
        }

        [Fact]
        public void ShopCounter_ShowsHelp_ContextTogglesTheShop_WalkingAwayClosesIt()
        {
            using (var game = new Session())
            {
                // The player stands at 1696.2,3753.99 in interior 94978; moving to 1690,3750 is
                // about 7.4 away, which closes the open shop without Context.
                string output = game.Run("set InteriorId 94978", "set Player.Character.Position 1696.2,3753.99,34.71", "tick", "press Context", "tick 5", "screen",
                    "press Context", "tick 2", "screen", "press Context", "tick 2", "set Player.Character.Position 1690,3750,34.71", "tick 2", "screen");
                Assert.Contains("help: Press Context to by items", output);
                string[] screens = Session.Screens(output);
                Assert.Contains("menu  / Extra items", screens[1]);
                Assert.DoesNotContain("Extra items", screens[2]);
                Assert.DoesNotContain("Extra items", screens[3]);
            }
        }

        [Fact]
        public void ShopPurchases_TakeMoneyAndSaveCountsAndMaxima()
        {
            using (var game = new Session())
            {
                // The 5200 given is exactly what these purchases cost in all, so a price change
                // breaks the money 0 check.
                string output = game.Run("set Player.Money 5200", "cheat hsrshpdb", "tick 2", "press FrontendAccept", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick",
                    "press FrontendAccept", "tick", "press FrontendAccept", "tick", "world");
                Assert.Contains("money 0 ", Session.Last(output, "player"));
                Assert.Contains("ticker: ~r~You have 6 slots for Medkit~w~", output);
                Assert.Contains("<Franklin_Inventory value0=\"1\" value1=\"0\" />", game.Read(Xml));
                Assert.Contains("<Franklin_InventoryMax MedkitMax=\"6\" ArmorMax=\"2\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void Cheats_ShopCheatOpensAndKeepsTheShop_AgainOrDebugCheatClosesIt()
        {
            using (var game = new Session())
            {
                // The shop stays open over the ten ticks, hsrshpdb toggles it on each use, and
                // hsrdb also closes it.
                string output = game.Run("cheat hsrshpdb", "tick 10", "screen", "cheat hsrshpdb", "tick 2", "screen", "cheat hsrshpdb", "tick 5", "screen", "cheat hsrdb", "tick 2", "screen");
                string[] screens = Session.Screens(output);
                Assert.Contains("Extra items", screens[1]);
                Assert.DoesNotContain("Extra items", screens[2]);
                Assert.Contains("Extra items", screens[3]);
                Assert.DoesNotContain("Extra items", screens[4]);
            }
        }

        [Fact]
        public void ModMenu_TypedNumbersCheckboxesVolumeRadarAndBars_SavedOnLeavingModSetting()
        {
            using (var game = new Session())
            {
                // Removing the Inventory line lets the checks below show that saving writes the
                // key back with H.
                game.Edit(Ini, "Inventory = H", "");
                // The word forty is refused with an error notification and 40 taken next; later
                // 0.5 goes into the volume field, and FrontendCancel leaves Mod Setting, which
                // writes the INI.
                string output = game.Run("cheat hsrmn", "tick", "press FrontendAccept", "tick",
                    "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "input forty", "press FrontendAccept", "tick",
                    "input 40", "press FrontendAccept", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick",
                    "press FrontendAccept", "tick", "press FrontendUp", "tick", "input 0.5", "press FrontendAccept", "tick", "screen",
                    "press FrontendCancel", "tick", "press FrontendUp", "tick", "press FrontendAccept", "tick", "tick", "screen", "calls");
                Assert.Contains("notification: ~r~Error~w~: string is invalid.", output);
                Assert.DoesNotContain("sound.wav is not found!", output);
                string settings = Session.Screens(output)[1];
                Assert.Contains("DropChance  40", settings);
                Assert.Contains("DisableRegeneration  [x]", settings);
                string ini = game.Read(Ini);
                Assert.Contains("Drop Medkit/Armor chance = 40", ini);
                Assert.Contains("DisableRegeneration = True", ini);
                Assert.Contains("Global Volume Down = 0.5", ini);
                Assert.Contains("Inventory = H", ini);
                Assert.Contains("Hide default Health Armor Ability Bars  [x]", Session.LastScreen(output));
                Assert.Contains("call 0x1DFEDD15019315A9 (False)", output);
            }
        }

        [Fact]
        public void HudPlacement_StepsAnOffset_SaveWritesIt_ResetZeroes_RestartRestores()
        {
            using (var game = new Session())
            {
                // Twelve ticks of right look step the X offset to 4, moving the health icon from
                // 16 to 20; Save writes 4 to the XML and Reset puts the icon back at 16.
                string output = game.Run("cheat hsrmn", "tick", "press FrontendDown", "tick", "press FrontendAccept", "tick", "press FrontendAccept", "tick",
                    "hold ScaledLookRightOnly", "tick 12", "release ScaledLookRightOnly", "tick", "screen", "press FrontendDown", "tick", "press FrontendDown", "tick",
                    "press FrontendAccept", "tick", "press FrontendDown", "tick", "press FrontendAccept", "tick 2", "screen");
                Assert.Contains("> X  < 4 >", output);
                Assert.Contains("shop_health_icon_a size 32x32 at 20,539", output);
                Assert.Contains("shop_health_icon_a size 32x32 at 16,539", Session.LastScreen(output));
                Assert.Contains("<Hud_Position HealthHudPosX=\"4\" HealthHudPosY=\"0\"", game.Read(Xml));
                // A fresh Run reads the saved 4 back, so the icon is at 20 again despite the
                // reset.
                Assert.Contains("shop_health_icon_a size 32x32 at 20,539", game.Run("tick", "screen"));
            }
        }

        [Fact]
        public void MapMarkers_EightHospitalsAndNineteenStoresPlacedOnce()
        {
            using (var game = new Session())
                Assert.Contains("blips 8 Hospital, 19 Store", Session.Last(game.Run("tick 3", "world"), "blips"));
        }

        [Fact]
        public void MenuSetting_SensitivityTypedOrSteppedWithLeftAndRight()
        {
            using (var game = new Session())
            {
                // The typed -30 shows as 30, and ten ticks of right look raise it by at least one
                // step, so any value from 31 to 39 passes.
                string output = game.Run("cheat hsrmn", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendAccept", "tick",
                    "input -30", "press FrontendAccept", "tick 2", "screen", "hold ScaledLookRightOnly", "tick 10", "release ScaledLookRightOnly", "tick 2", "screen");
                Assert.Contains("> Key sensivity  30", Session.Screens(output)[1]);
                Assert.Matches("> Key sensivity  3[1-9]", Session.LastScreen(output));
            }
        }

        [Fact]
        public void CustomCamera_CreatesAnOffsetCameraThatFollowsAndBlends_DeleteRemovesIt()
        {
            using (var game = new Session())
            {
                // Ten ticks of right look put the camera 0.1 along x, sprinting moves it to -3 in
                // y and 1 in z, and the final Accept deletes it so no camera is listed.
                string output = game.Run("cheat hsrmn", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendAccept", "tick",
                    "press FrontendDown", "tick", "press FrontendAccept", "tick", "press FrontendAccept", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick",
                    "hold ScaledLookRightOnly", "tick 10", "release ScaledLookRightOnly", "tick", "world", "set Player.Character.IsSprinting true", "tick 2", "world",
                    "press FrontendUp", "tick", "press FrontendAccept", "tick", "world");
                string[] worlds = Worlds(output);
                Assert.Contains("camera at 0.1,0,0 rotation 0,0,0 rendering", worlds[1]);
                Assert.Contains("camera at 0.1,-3,1 rotation 0,0,0 rendering", worlds[2]);
                Assert.DoesNotContain("camera", worlds[3]);
            }
        }

        [Fact]
        public void Attaching_CreatesAttachesPlacesAndDeletesAProp()
        {
            using (var game = new Session())
            {
                // Accept with no input gives the empty-input error and nope_prop the wrong-name
                // one; prop_tool_box_04 is then created at 2,0,0.
                string output = game.Run("cheat hsrmn", "tick", "press FrontendUp", "tick", "press FrontendUp", "tick", "press FrontendUp", "tick", "press FrontendAccept", "tick",
                    "press FrontendAccept", "tick", "input nope_prop", "press FrontendAccept", "tick", "input prop_tool_box_04", "press FrontendAccept", "tick", "world",
                    "press FrontendUp", "tick", "press FrontendAccept", "tick", "press FrontendAccept", "tick", "world", "press FrontendDown", "tick", "press FrontendAccept", "tick", "world",
                    "press FrontendDown", "tick", "input 28422", "press FrontendAccept", "tick", "press FrontendDown", "tick", "input 0.5", "press FrontendAccept", "tick",
                    "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick",
                    "press ScaledLookRightOnly", "tick 2", "screen", "world", "press FrontendCancel", "tick", "press FrontendUp", "tick", "press FrontendAccept", "tick", "world");
                Assert.Contains("notification: ~r~Error~w~: Input is ~r~empty~r~ try again .", output);
                Assert.Contains("notification: ~r~Error~w~: Wrong prop ~r~Name~r~ try again .", output);
                string[] worlds = Worlds(output);
                // The trailing newline proves nothing follows the rotation, since Entity.ToString
                // adds attachment text only while attached.
                Assert.Contains("prop prop_tool_box_04 at 2,0,0 rotation 0,0,0\n", worlds[1]);
                Assert.Contains("prop prop_tool_box_04 at 0,0,0 rotation 0,0,0 attached to player_one SkelRoot offset 0,0,0", worlds[2]);
                // After Detach the prop keeps the position it had while attached, here the
                // player's 0,0,0.
                Assert.Contains("prop prop_tool_box_04 at 0,0,0 rotation 0,0,0\n", worlds[3]);
                Assert.Contains("> YZX", worlds[3]);
                Assert.Contains("Bone  < 28422 >", worlds[3]);
                // Bone 28422 shows as PH_R_Hand, the YZX rotation order reaches AttachTo as order
                // 3, and the typed 0.5 becomes the x offset.
                Assert.Contains("attached to player_one PH_R_Hand order 3 offset 0.5,0,0", worlds[4]);
                Assert.DoesNotContain("prop_tool_box_04", worlds[5]);
            }
        }
    }
}
