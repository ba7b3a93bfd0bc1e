/*
 * Runs an in-game shop menu where the player spends money on single medkits and armor plates, or
 * on upgrades that raise how many of each can be carried. The constructor builds the menu once.
 * Each item's Activated handler checks Game.Player.Money against the counts and limits held in
 * Configuration, changes them, and then asks Main to save either the counts or the limits. A
 * static ObjectPool holds the menu, and OnTick must call pool.Process every frame for the menu to
 * draw and react to input. Typing a cheat string opens the menu and toggles the Main.Debug flag.
 */
using System;
using GTA;
using GTA.Native;
using GTA.Math;
using GTA.UI;
using System.Windows.Forms;
using NAudio.Wave;
using System.Drawing;
using LemonUI;
using LemonUI.Menus;

namespace ArmorKit
{
    /// <summary>
    /// As a Script subclass it is constructed by the script host, which then raises Tick for it
    /// every frame; everything the shop needs is wired up inside the constructor.
    /// </summary>
    public class Inventory : Script
    {
        /// <summary>
        /// The pool and menu are static, so one menu is shared by every reference to Inventory. The
        /// pool draws and handles input only for menus that have been added to it.
        /// </summary>
        public static readonly ObjectPool pool = new ObjectPool();
        /// <summary>
        /// The title is empty because the banner set in the constructor replaces the header; only
        /// the subtitle text is shown.
        /// </summary>
        public static readonly NativeMenu ShopMenu = new NativeMenu("", "Extra items");

        public Inventory()
        {
            // The third argument is the alt text shown at the right of each row. The price shown
            // there is only a label; the amount actually charged is the literal in the matching
            // handler below.
            NativeItem ExtraMedKitshopitem = new NativeItem("Medkit", "A small bag or case containing medical supplies.", "$200");
            NativeItem ExtraArmorPlateshopitem = new NativeItem("ArmorPlate", "Elmon BALLISTIC PLATE STAND ALONE III++ Grade Ceramic Armor Plates are anti-piercing to provide III++ level protection to the soldier.", "$250");
            // The three armor upgrades and the three medkit bag upgrades set the carry limit to 6,
            // 8 or 10. The description text is only for display and does not affect the limit.
            NativeItem ExtraArmorPlateshopitemUpgrade1 = new NativeItem("Ind.Integ.Fight.System lv I", "Maximum carryng 6", "$5k");
            NativeItem ExtraArmorPlateshopitemUpgrade2 = new NativeItem("Ind.Integ.Fight.System lv II", "Maximum carryng 8", "$15k");
            NativeItem ExtraArmorPlateshopitemUpgrade3 = new NativeItem("Ind.Integ.Fight.System lv III", "Maximum carryng 10", "$20k");
            NativeItem ExtraMedKitshopitemUpgradeSmall = new NativeItem("Small Med Kit bag", "Maximum carryng 6","$5k");
            NativeItem ExtraMedKitshopitemUpgradeMedium = new NativeItem("Medium Med Kit bag", "Maximum carryng 8", "$10k");
            NativeItem ExtraMedKitshopitemUpgradeLarge = new NativeItem("Large Med Kit bag", "Maximum carryng 10", "$15k");

            // The banner uses the same string for the texture dictionary and the texture name,
            // drawn at a 512 by 128 size from the menu's origin.
            ShopMenu.Banner = new LemonUI.Elements.ScaledTexture(
                PointF.Empty,
                new SizeF(512f, 128f),
                "shopui_title_gunclub",
                "shopui_title_gunclub");

            // Items appear in the order they are added, so the medkit bag upgrades are listed
            // before the armor upgrades even though they are declared after them.
            ShopMenu.Add(ExtraMedKitshopitem);
            ExtraMedKitshopitem.Activated += (sender, item) =>
            {
                
                // A purchase needs at least 200 money and a count below the current limit. Money
                // is taken, the count rises by one, and saveInventoryAll stores the new counts.
                if(Game.Player.Money >= 200 && Configuration.MedkitInventary < Configuration.MedkitInventaryMax)
                {
                    Game.Player.Money -= 200;
                    Configuration.MedkitInventary += 1;
                    Main.saveInventoryAll();
                }

                else
                {
                    
                    // The limit message wins whenever the limit is reached. With 500 money and 4
                    // of 4 medkits, the first operand is true. With 100 money and 4 of 4, the
                    // second operand is true. Only with 100 money and 2 of 4 does the player see
                    // the money message.
                    string message = Game.Player.Money >= 200 || Configuration.MedkitInventary >= Configuration.MedkitInventaryMax ? "~r~You have Maximum Medkits~w~" : "~r~Not enough money~w~" ;
                    
                    GTA.UI.Notification.PostTickerForced(message, true , true);
                }


            };

            ShopMenu.Add(ExtraArmorPlateshopitem);
            ExtraArmorPlateshopitem.Activated += (sender, item) =>
            {
                // This follows the same rule as the medkit item, with a price of 250 and
                // ArmorInventary checked against ArmorInventaryMax, including the same choice of
                // failure message.
                if(Game.Player.Money >= 250 && Configuration.ArmorInventary < Configuration.ArmorInventaryMax)
                {
                    Game.Player.Money -= 250;
                    Configuration.ArmorInventary += 1;
                    Main.saveInventoryAll();
                }
                else
                {
                    
                    string message = Game.Player.Money >= 250 || Configuration.ArmorInventary >= Configuration.ArmorInventaryMax ? "~r~You have Maximum ArmorPlates~w~" : "~r~Not enough money~w~";

                    GTA.UI.Notification.PostTickerForced(message, true, true);
                }
            };

            ShopMenu.Add(ExtraMedKitshopitemUpgradeSmall);
            ExtraMedKitshopitemUpgradeSmall.Activated += (sender, item) =>
            {
               
                // An upgrade applies only while the limit is below its tier, and it sets the limit
                // straight to that tier. Tiers need not be bought in order: at a limit of 4,
                // buying the large bag sets 10, and the small and medium bags are then refused
                // with their slot message.
                if (Game.Player.Money >= 5000 && Configuration.MedkitInventaryMax < 6)
                {
                    Game.Player.Money -= 5000;
                    Configuration.MedkitInventaryMax = 6;
                    // Upgrades save the limits through saveInventoryMaxAll. The current count is
                    // left as it is, so raising a limit never adds items.
                    Main.saveInventoryMaxAll();
                }
                else
                {
                    
                    string message = Game.Player.Money >= 5000 || Configuration.MedkitInventaryMax >= 6 ? "~r~You have 6 slots for Medkit~w~" : "~r~Not enough money~w~";
                    
                    GTA.UI.Notification.PostTickerForced(message, true , true);
                }
            };

            ShopMenu.Add(ExtraMedKitshopitemUpgradeMedium);
            ExtraMedKitshopitemUpgradeMedium.Activated += (sender, item) =>
            {
                if (Game.Player.Money >= 10000 && Configuration.MedkitInventaryMax < 8)
                {
                    Game.Player.Money -= 10000;
                    Configuration.MedkitInventaryMax = 8;
                    Main.saveInventoryMaxAll();
                }
                else
                {
                  
                    string message = Game.Player.Money >= 10000 || Configuration.MedkitInventaryMax >= 8 ? "~r~You have 8 slots for Medkit~w~" : "~r~Not enough money~w~";
                    
                    GTA.UI.Notification.PostTickerForced(message, true ,  true);
                }
            };

            ShopMenu.Add(ExtraMedKitshopitemUpgradeLarge);
            ExtraMedKitshopitemUpgradeLarge.Activated += (sender, item) =>
            {
                if (Game.Player.Money >= 15000 && Configuration.MedkitInventaryMax < 10)
                {
                    Game.Player.Money -= 15000;
                    Configuration.MedkitInventaryMax = 10;
                    Main.saveInventoryMaxAll();
                }
                else
                {
                    
                    string message = Game.Player.Money >= 15000 || Configuration.MedkitInventaryMax >= 10 ? "~r~You have 10 slots for Medkit~w~" : "~r~Not enough money~w~";
                   
                    GTA.UI.Notification.PostTickerForced(message, true , true);
                }
            };


            // The armor upgrades mirror the medkit bags, charging 5000, 10000 and 15000 for limits
            // of 6, 8 and 10 on ArmorInventaryMax.
            ShopMenu.Add(ExtraArmorPlateshopitemUpgrade1);
            ExtraArmorPlateshopitemUpgrade1.Activated += (sender, item) =>
            {
                if (Game.Player.Money >= 5000 && Configuration.ArmorInventaryMax < 6)
                {
                    Game.Player.Money -= 5000;
                    Configuration.ArmorInventaryMax = 6;
                    Main.saveInventoryMaxAll();
                }
                else
                {
                    
                    string message = Game.Player.Money >= 5000 || Configuration.ArmorInventaryMax >= 6 ? "~r~You allrady have 6 slots for ArmorPlates~w~" : "~r~Not enough money~w~" ;
                    
                    GTA.UI.Notification.PostTickerForced(message, true , true);
                }
            };

            ShopMenu.Add(ExtraArmorPlateshopitemUpgrade2);
            ExtraArmorPlateshopitemUpgrade2.Activated += (sender, item) =>
            {
                if (Game.Player.Money >= 10000 && Configuration.ArmorInventaryMax < 8)
                {
                    Game.Player.Money -= 10000;
                    Configuration.ArmorInventaryMax = 8;
                    Main.saveInventoryMaxAll();
                }
                else
                {
                    
                    string message = Game.Player.Money >= 10000 || Configuration.ArmorInventaryMax >= 8 ? "~r~You allrady have 8 slots for ArmorPlates~w~" : "~r~Not enough money~w~";
                    
                    GTA.UI.Notification.PostTickerForced(message, true , true);
                }
            };

            ShopMenu.Add(ExtraArmorPlateshopitemUpgrade3);
            ExtraArmorPlateshopitemUpgrade3.Activated += (sender, item) =>
            {
                if (Game.Player.Money >= 15000 && Configuration.ArmorInventaryMax < 10)
                {
                    Game.Player.Money -= 15000;
                    Configuration.ArmorInventaryMax = 10;
                    Main.saveInventoryMaxAll();
                }
                else
                {
                   
                    string message = Game.Player.Money >= 15000 || Configuration.ArmorInventaryMax >= 10 ? "~r~You allrady have 10 slots for ArmorPlates~w~" : "~r~Not enough money~w~";
                    
                    GTA.UI.Notification.PostTickerForced(message, true , true);
                }
            };

            // The menu must be in the pool, or pool.Process will neither draw it nor handle its
            // input.
            pool.Add(ShopMenu);
            Tick += OnTick;
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Processing runs on every tick before the cheat check, so an open menu is drawn and
            // answers input each frame.
            pool.Process();
            // WasCheatStringJustEntered is true only on the tick the string is typed. With Debug
            // off, typing it opens the menu and sets Debug. With Debug on, it only clears Debug
            // and leaves the menu's visibility alone, so it never closes an open menu.
            if (Game.WasCheatStringJustEntered("hsrshpdb" ) && !Main.Debug)
            {
                ShopMenu.Visible = true;
                Main.Debug = true;
            }
            else if (Game.WasCheatStringJustEntered("hsrshpdb") && Main.Debug)
            {
                Main.Debug = false;
            }
        }
    }
}
