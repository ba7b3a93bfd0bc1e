/*
 * Checks the example's healing, armour, shop and menu rules by starting it through Session with
 * typed commands, after editing the copied inventory XML or INI. Each test opens a fresh Session,
 * so every edit starts from the shipped text, and Edit asserts that the text it replaces is there.
 * Shop and Pick build the shop and menu key sequences, and Session.Use builds the wheel sequence.
 * The assertions read the printed tickers, the player lines from "world", the text from "screen",
 * and the saved XML.
 */
using System.Linq;
using Xunit;
using static ArmorKit.Tests.Session;

namespace ArmorKit.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Enters the shop cheat, waits two ticks, runs the given commands, then appends "world" so
        /// the final player state is printed.
        /// </summary>
        static string[] Shop(params string[] commands) => new[] { "cheat hsrshpdb", "tick 2" }.Concat(commands).Concat(new[] { "world" }).ToArray();

        /// <summary>
        /// Moves the cursor down item times and then accepts, with a tick after each press; Pick(2)
        /// gives down, tick, down, tick, accept, tick, and Pick(0) only accepts.
        /// </summary>
        static string[] Pick(int item) => Enumerable.Repeat(new[] { "press FrontendDown", "tick" }, item).SelectMany(c => c).Concat(new[] { "press FrontendAccept", "tick" }).ToArray();

        [Fact]
        public void MedkitPurchase_NeedsMoneyAndRoom_RefusalSaysWhichIsMissing()
        {
            using (var game = new Session())
            {
                // No money is set, so the first buy must be refused for money.
                string output = game.Run(Shop("press FrontendAccept", "tick"));
                Assert.Contains("ticker: ~r~Not enough money~w~", output);
                // With two medkits against the default MedkitMax of 2, both buys below must report
                // the maximum, even the one made at zero money.
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"2\" value1=\"0\" />");
                output = game.Run(Shop("set Player.Money 1000", "press FrontendAccept", "tick", "set Player.Money 0", "press FrontendAccept", "tick"));
                Assert.Equal(2, Count(output, "ticker: ~r~You have Maximum Medkits~w~"));
                // The unchanged line shows that neither refused buy altered the saved counts.
                Assert.Contains("<Franklin_Inventory value0=\"2\" value1=\"0\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void Upgrades_SetFixedCaps_RefusedAtOrAboveThem_ArmourLevelTwoCharges10000()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, FranklinMax, "<Franklin_InventoryMax MedkitMax=\"8\" ArmorMax=\"2\" />");
                // Starting at MedkitMax 8 and ArmorMax 2 with 25000, the four picks must spend
                // exactly to zero and leave MedkitMax 10 and ArmorMax 8. The red tickers are the
                // refusals at the caps.
                string output = game.Run(Shop(new[] { "set Player.Money 25000" }.Concat(Pick(2)).Concat(Pick(1)).Concat(Pick(1)).Concat(Pick(2)).ToArray()));
                Assert.Contains("ticker: ~r~You have 6 slots for Medkit~w~", output);
                Assert.Contains("ticker: ~r~You have 8 slots for Medkit~w~", output);
                Assert.Contains("money 0 ", Session.Last(output, "player"));
                Assert.Contains("<Franklin_InventoryMax MedkitMax=\"10\" ArmorMax=\"8\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void Plate_LiftsToTheTopOfTheSliceArmourSitsIn_AndIsNotSpentOnAFullTier()
        {
            using (var game = new Session())
            {
                // Armour is set to 60 and ticked before dropping to 45. The first plate lifts it
                // back to 60 and the second finds the tier full, so only one of the two plates is
                // spent.
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"0\" value1=\"2\" />");
                string output = game.Run(new[] { "set Player.Character.Armor 60", "tick", "set Player.Character.Armor 45" }.Concat(Session.Use("SelectNextWeapon"))
                    .Concat(Session.Use("SelectNextWeapon")).Concat(new[] { "world" }).ToArray());
                Assert.Contains("armor 60 ", Session.Last(output, "player"));
                Assert.Contains("<Franklin_Inventory value0=\"0\" value1=\"1\" />", game.Read(Xml));
            }
        }

        [Fact]
        public void Medkit_AddsTwentyUpTo180_AboveThatSetsTo200()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"2\" value1=\"0\" />");
                // Each Use prints its own "world", and one more is appended after it, so this run
                // gives four player lines.
                string output = game.Run(new[] { "set Player.Character.Health 170" }.Concat(Session.Use("SelectPrevWeapon")).Concat(new[] { "world" })
                    .Concat(Session.Use("SelectPrevWeapon")).Concat(new[] { "world" }).ToArray());
                string[] players = Lines(output, "player");
                // Index Length-3 is the appended line after the first use: 170 plus 20 is 190. The
                // second use starts above 180 and sets 200.
                Assert.Contains("health 190/200", players[players.Length - 3]);
                Assert.Contains("health 200/200", players.Last());
            }
        }

        [Fact]
        public void WheelHealthHalf_WithNoMedkitsDoesNothing_AndThePlateStillWorks()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"0\" value1=\"1\" />");
                // No medkits and one plate. The health half is tried first and must leave health
                // and armour as they were; the armour half then lifts 25 to 40, the top of its
                // slice.
                string output = game.Run(new[] { "set Player.Character.Health 150", "set Player.Character.Armor 60", "tick", "set Player.Character.Armor 25" }
                    .Concat(Session.Use("SelectPrevWeapon")).Concat(Session.Use("SelectNextWeapon")).Concat(new[] { "world" }).ToArray());
                string[] players = Lines(output, "player");
                // players[0] is printed inside the first Use, before the armour half runs.
                Assert.Contains("health 150/200 armor 25 ", players[0]);
                Assert.Contains("anim none", players[0]);
                Assert.Contains("armor 40 ", players.Last());
            }
        }

        [Fact]
        public void CharacterLoad_CapsTheCountAtTheStoredMaximum_AndRaisesMaximaToTwo()
        {
            using (var game = new Session())
            {
                // The stored counts exceed the maxima: 5 medkits against 3, and 3 plates against
                // 1.
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"5\" value1=\"3\" />");
                game.Edit(Xml, FranklinMax, "<Franklin_InventoryMax MedkitMax=\"3\" ArmorMax=\"1\" />");
                string output = game.Run("key H down", "tick", "screen");
                // The medkit count is capped at 3. Armour is capped at its stored maximum of 1
                // before that maximum is raised to 2, which gives "1/2".
                Assert.Contains("text \"3/3\" at 655,314", output);
                Assert.Contains("text \"1/2\" at 495,314", output);
            }
        }

        [Fact]
        public void HudOffsets_LoadInOrder_AndSaveBackUnchanged()
        {
            using (var game = new Session())
            {
                // Gives all six HUD offsets distinct values, so each drawn position and the saved
                // line show whether they loaded in order.
                game.Edit(Xml, "HealthHudPosX=\"0\" HealthHudPosY=\"0\" ArmorHudPosX=\"0\" ArmorHudPosY=\"0\" InventoryHudPosX=\"0\" InventoryHudPosY=\"0\"",
                    "HealthHudPosX=\"10\" HealthHudPosY=\"20\" ArmorHudPosX=\"30\" ArmorHudPosY=\"40\" InventoryHudPosX=\"50\" InventoryHudPosY=\"60\"");
                // Holds H to draw the HUD and wheel, then opens the mod menu and navigates it so
                // the settings are saved again.
                string output = game.Run("set Player.Character.Armor 50", "key H down", "tick 2", "screen", "key H up", "cheat hsrmn", "tick", "press FrontendDown", "tick",
                    "press FrontendAccept", "tick", "press FrontendAccept", "tick", "press FrontendDown", "tick", "press FrontendDown", "tick", "press FrontendAccept", "tick");
                Assert.Contains("sprite mphackinggame/loading_window_blank size 204x40 at 19,559", output);
                Assert.Contains("sprite mphackinggame/loading_window_blank size 204x40 at 39,546", output);
                Assert.Contains("wheel_part.png size 380x128 at 559,351", output);
                // The saved line must keep the six offsets exactly as edited.
                Assert.Contains("HealthHudPosX=\"10\" HealthHudPosY=\"20\" ArmorHudPosX=\"30\" ArmorHudPosY=\"40\" InventoryHudPosX=\"50\" InventoryHudPosY=\"60\"", game.Read(Xml));
                Assert.Contains("Input is ~g~Health Hud Position", output);
            }
        }

        [Fact]
        public void Drops_NoneWhenTheRollFails_AndAPickupAtTheLimitAddsNothing()
        {
            using (var game = new Session())
            {
                // A chance of -1 makes every drop roll fail, so a dead ped leaves no prop.
                game.Edit(Ini, "Drop Medkit/Armor chance = 5", "Drop Medkit/Armor chance = -1");
                Assert.DoesNotContain("prop ", game.Run("ped 1 0 0 dead", "tick 20", "world"));
                // This Edit needs the -1 text written just above; at 100 the drop always appears.
                game.Edit(Ini, "Drop Medkit/Armor chance = -1", "Drop Medkit/Armor chance = 100");
                // Both counts equal the default maxima of 2, so the pickup must add nothing and
                // the HUD must still show 2/2.
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"2\" value1=\"2\" />");
                string output = game.Run("ped 0 0 0 dead", "key H down", "tick 3", "world", "screen");
                Assert.Contains("prop ", output);
                Assert.Contains("text \"2/2\" at 655,314", output);
                Assert.Contains("text \"2/2\" at 495,314", output);
            }
        }

        [Fact]
        public void ModSettingFloat_CancelledKeyboardIsInvalid_AndKeepsTheValue()
        {
            using (var game = new Session())
            {
                // The fifth menu entry opens the keyboard, and no text is typed, so the input
                // counts as cancelled. The error is shown and the value stays 0.5.
                string output = game.Run(new[] { "cheat hsrmn", "tick", "press FrontendAccept", "tick" }.Concat(Pick(4)).Concat(new[] { "screen" }).ToArray());
                Assert.Contains("notification: ~r~Error~w~: string is invalid.", output);
                Assert.Contains("> RegenSpeedValue  0.5", output);
            }
        }

        [Fact]
        public void MissingSound_ShowsASubtitle_AndTheMedkitStillHeals()
        {
            using (var game = new Session())
            {
                game.Edit(Xml, Franklin, "<Franklin_Inventory value0=\"1\" value1=\"0\" />");
                // Removes a shipped wav so the sound lookup fails; Run still fails the test on any
                // "aborted" or "error:" output.
                System.IO.File.Delete(System.IO.Path.Combine(game.Folder, "scripts/HSRStuff/sounds/item_plate_use/bandage_use.wav"));
                string output = game.Run(new[] { "set Player.Character.Health 150" }.Concat(Session.Use("SelectPrevWeapon")).Concat(new[] { "world" }).ToArray());
                Assert.Contains("subtitle: sound.wav is not found!", output);
                // 150 plus one medkit's 20 gives 170.
                Assert.Contains("health 170/200", Session.Last(output, "player"));
            }
        }

        [Fact]
        public void LastStand_NeedsAPistol_FallingWhileGoingDownKills_ARagdollEndsTheAim()
        {
            using (var game = new Session())
            {
                // With a rifle, health 110 must not start the last stand: health stays the same
                // and no animation plays.
                string output = game.Run("weapon give CarbineRifle", "weapon select CarbineRifle", "set Player.Character.Health 110", "tick 5", "world");
                Assert.Contains("health 110/200", Session.Last(output, "player"));
                Assert.Contains("anim none", Session.Last(output, "player"));
                // With a pistol, falling while going down must kill, and forced aim must end.
                output = game.Run("weapon give Pistol", "weapon select Pistol", "set Player.Character.Health 110", "tick 12", "set Player.Character.IsFalling true", "tick", "world");
                Assert.Contains("forcedaim False dead True", Session.Last(output, "player"));
                // After 200 ticks the aim must be forced; setting sprint stamina then triggers a
                // ragdoll that ends it.
                output = game.Run("weapon give Pistol", "weapon select Pistol", "set Player.Character.Health 110", "tick 200", "world", "set Player.RemainingSprintStamina 99", "tick", "world");
                // Cutting at the last "\nplayer " keeps only the output up to the earlier "world",
                // whose player line shows the forced aim.
                Assert.Contains("forcedaim True", Session.Last(output.Substring(0, output.LastIndexOf("\nplayer ")), "player"));
                Assert.Contains("forcedaim False dead False ragdoll True", Session.Last(output, "player"));
            }
        }
    }
}
