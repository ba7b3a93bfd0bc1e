/*
 * Spawns medkit and armor pickups near dead peds and credits them to the player's inventory counts
 * when the player walks over them. Each tick, dead human peds on foot within 80 units of the
 * player get one chance roll. A hit drops a medkit or an armor prop near the body. The prop is
 * recorded in pickupQueue with kind 1 or 2. The same tick then checks each queued prop: it is
 * collected at close range, deleted once the player is more than 80 units away, or dropped from
 * the queue once it no longer exists. SetPedDropProp makes sure each body is rolled only once.
 */
using System.Collections.Generic;

using GTA;
using GTA.Math;
using GTA.Native;
using System;
using LemonUI;
using LemonUI.Menus;
using System.Linq;
using System.Windows.Forms;

namespace ArmorKit
{
    public class PickupManager : Script
    {
        /// <summary>
        /// Peds already rolled for a drop; entries are pruned once the ped no longer exists.
        /// </summary>
        List<Ped> SetPedDropProp;
        /// <summary>
        /// Maps each spawned prop to its kind: 1 for a medkit, 2 for an armor kit.
        /// </summary>
        Dictionary<Prop, int> pickupQueue;
        public PickupManager()
        {
            Tick += OnTick;
            pickupQueue = new Dictionary<Prop, int>();
            SetPedDropProp = new List<Ped>();
        }


        public void OnTick(object sender, EventArgs e)
        {
            PedsDropProp();
            PickupDictionaryTask();
        }

        void PedsDropProp()
        {
            Ped[] nearbyEnemy = World.GetNearbyPeds(Game.Player.Character, 80);
            foreach (Ped npc in nearbyEnemy)
            {
                // The Contains check stops the same body from rolling again on later ticks.
                if (npc.Exists() && npc.IsHuman && npc.IsDead && npc.IsOnFoot && !npc.IsPlayer && !SetPedDropProp.Contains(npc))
                {
                    if (Utilits.rndINT(0, 100) <= Configuration.DropChance) //Chance for medkit or armorkit, a higher "Configuration.DropChance" value drops more often
                    {

                        if (npc.IsDead)
                        {
                            if (!SetPedDropProp.Contains(npc))
                            {

                                // A second roll decides which of the two pickups the body drops.
                                if (Utilits.rndINT(0, 10) >= 5)
                                    CREATE_MedKit_PICKUP(npc);
                                else
                                    CREATE_Armor_PICKUP(npc);
                            }

                        }

                    }

                    // The ped is added whether or not the roll hit, so a failed roll is not
                    // retried on the next tick.
                    SetPedDropProp.Add(npc);
                    npc.MarkAsNoLongerNeeded();
                }



            }

            // Removes peds the game has deleted, so the list does not keep growing.
            for (int i = 0; i < SetPedDropProp.Count; i++)
            {
                Ped p = SetPedDropProp[i];
                if (!p.Exists())
                {
                    SetPedDropProp.RemoveAt(i);
                }

            }


        }

        void PickupDictionaryTask()
        {
            // Iterates over a copy, because removing from a Dictionary while enumerating it
            // directly throws.
            foreach (var kv in pickupQueue.ToList())
            {
                Prop prop = kv.Key;
                int val = kv.Value;
                if (prop != null && prop.Exists())
                {

                    if (val == 1) //Medkit
                    {
                        // The 2D distance ignores height, so a prop sitting a little above or
                        // below the player is still collected; the player must be on foot.
                        if (prop.Position.DistanceTo2D(Game.Player.Character.Position) <= 1.55f && Game.Player.Character.IsOnFoot)
                        {
                            pickupQueue.Remove(prop);
                            // If the inventory is already full, the entry is still removed, so
                            // that prop is no longer tracked as a pickup.
                            if (Configuration.MedkitInventary < Configuration.MedkitInventaryMax)
                                Configuration.MedkitInventary += 1;
                        }
                        else
                    if (prop.Position.DistanceTo(Game.Player.Character.Position) > 80)
                        {
                            pickupQueue.Remove(prop);
                            prop.Delete();
                        }
                    }
                    if (val == 2) //Armorkit
                    {
                        if (prop.Position.DistanceTo2D(Game.Player.Character.Position) <= 1.55f && Game.Player.Character.IsOnFoot)
                        {
                            pickupQueue.Remove(prop);
                            if (Configuration.ArmorInventary < Configuration.ArmorInventaryMax)
                                Configuration.ArmorInventary += 1;
                            // Ends the loop for this tick; any remaining entries are checked on
                            // the next tick.
                            break;
                        }
                        else
                        if (prop.Position.DistanceTo(Game.Player.Character.Position) > 80)
                        {
                            pickupQueue.Remove(prop);
                            prop.Delete();
                        }
                    }
                }
                else
                {
                    // The prop is null or gone, so only the stale entry is removed.
                    pickupQueue.Remove(prop);
                }


            }


        }


        public void CREATE_MedKit_PICKUP(Ped enemyped)
        {
            // A random radius of 0.4 to 1.3 units scatters the drop around the body.
            Vector3 prop_position = enemyped.Position.Around(Utilits.rndFLOAT(0.4f, 1.3f));

            Model propmodel = new Model("prop_ld_health_pack");
            // Blocks this script, yielding one frame per attempt, until the model loads.
            while (!propmodel.Request(1000))
            {
                Script.Wait(0);
            }
            Prop prop = World.CreateAmbientPickup(PickupType.MoneyCase, prop_position, PickupPlacementFlags.None, -1, propmodel);
            // The guard avoids the exception that Dictionary.Add throws on a duplicate key.
            if (!pickupQueue.ContainsKey(prop)) pickupQueue.Add(key: prop, value: 1);

            // The game may now clean the prop up; the queue still tracks it until one of the
            // removal cases applies.
            prop.MarkAsNoLongerNeeded();
        }

        public void CREATE_Armor_PICKUP(Ped enemyped)
        {

            // Picks the custom armor model or the stock plate model, based on the INI option.
            string type = Configuration.CustomPropEnable ? "armorplate1" : "v_ilev_tt_plate01";


            Vector3 prop_position = enemyped.Position.Around(Utilits.rndFLOAT(0.4f, 1.3f));

            Model propmodel = new Model(type);
            // A model that does not load within the timeout, such as a custom plate that is not
            // installed, drops nothing.
            if (!propmodel.Request(1000))
            {
                return;
            }

            // A random choice between resting on an object and standing upright, both snapped to
            // the ground.
            PickupPlacementFlags flag = (Utilits.rndINT(0, 5) >= 3) ? PickupPlacementFlags.OnObject | PickupPlacementFlags.SnapToGround : PickupPlacementFlags.SnapToGround | PickupPlacementFlags.Upright; //min 3 


            Prop prop = World.CreateAmbientPickup(PickupType.HealthSnack, prop_position, flag, -1, propmodel);
            // A random rotation on each axis makes every plate lie differently.
            prop.Rotation = new Vector3(Utilits.rndFLOAT(-290f, 290f), Utilits.rndFLOAT(-290f, 290f), Utilits.rndFLOAT(-290f, 290f));
            if (!pickupQueue.ContainsKey(prop)) pickupQueue.Add(key: prop, value: 2);
            prop.MarkAsNoLongerNeeded();
        }

    }
}
