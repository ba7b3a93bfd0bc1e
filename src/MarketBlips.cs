/*
 * Places hospital and store markers on the map once when the script starts. Then, on every frame,
 * it spawns four plate props and one health-pack prop in whichever of eleven known interiors the
 * player is in, and removes all of them once no interior scene is active. It also lets the player
 * toggle a shop menu with the context control when standing within one unit of a counter point.
 * The constructor fills the counter list and creates the markers; Tick calls OnTick, which calls
 * AmunitionDrawMark, which first runs ShopCustomItems and then checks proximity. The prop fields
 * and the CanUseShop flag with its anchor position carry state between frames, while the menus
 * live in Inventory. PlayerCash stands apart from this flow and reads a character's cash stat.
 */
using System;
using System.Collections.Generic;
using System.Media;
using GTA;
using GTA.UI;
using GTA.Math;
using GTA.Native;

namespace ArmorKit
{
   /// <summary>
   /// Derives from the script host's Script base, so the host creates it once and then raises Tick
   /// on each game frame; all work after construction happens through that event.
   /// </summary>
   public class MarketBlips : Script
    {
        //Hospital List
        Blip Hospital;
        Blip Hospital2;
        Blip Hospital3;
        Blip Hospital4;
        Blip Hospital5;
        Blip Hospital6;
        Blip Hospital7;
        Blip Hospital8;

        //Ammunation List
        Blip shop;
        Blip shop2;
        Blip shop3;
        Blip shop4;
        Blip shop5;
        Blip shop6;
        Blip shop7;
        Blip shop8;
        Blip shop9;
        Blip shop10;
        Blip shop11;
        Blip shop12;
        Blip shop13;
        Blip shop14;
        Blip shop15;
        Blip shop16;
        Blip shop17;
        Blip shop18;
        Blip shop19;

        private Vector3 Hospital1Loc;
        private Vector3 Hospital2Loc;
        private Vector3 Hospital3Loc;
        private Vector3 Hospital4Loc;
        private Vector3 Hospital5Loc;
        private Vector3 Hospital6Loc;
        private Vector3 Hospital7Loc;
        private Vector3 Hospital8Loc;

        /// <summary>
        /// Counter points checked each frame by AmunitionDrawMark, filled with eleven fixed
        /// positions by AmunitionAddPlace during construction. Each point sits within about a unit
        /// of one prop group spawned in ShopCustomItems; for example, (1696.2, 3753.99) lies beside
        /// the SS group.
        /// </summary>
        List<Vector3> AmmunationBayPlace = new List<Vector3>();
        /// <summary>
        /// Set when the player comes within one unit, ignoring height, of a counter point during an
        /// interior scene. While it is true the context control toggles the shop menu; while it is
        /// false any visible pool menu is hidden unless debug mode is on.
        /// </summary>
        bool CanUseShop = false;
        /// <summary>
        /// The player's position when CanUseShop was switched on.
        /// </summary>
        Vector3 CanUseShopPosition;
        /// <summary>
        /// Props spawned by ShopCustomItems, five per interior: the first four use the plate model
        /// chosen from configuration and the fifth is a health pack. A null field means the prop
        /// still has to be created. The removal pass sets fields back to null so the group is
        /// spawned again on the next interior visit.
        /// </summary>
        Prop PHitem = null;
        Prop PHitem2 = null;
        Prop PHitem3 = null;
        Prop PHitem4 = null;
        Prop PHitem5 = null;

        Prop SSitem = null;
        Prop SSitem2 = null;
        Prop SSitem3 = null;
        Prop SSitem4 = null;
        Prop SSitem5 = null;


        Prop CFitem = null;
        Prop CFitem2 = null;
        Prop CFitem3 = null;
        Prop CFitem4 = null;
        Prop CFitem5 = null;

        Prop HKitem = null;
        Prop HKitem2 = null;
        Prop HKitem3 = null;
        Prop HKitem4 = null;
        Prop HKitem5 = null;

        Prop CHitem = null;
        Prop CHitem2 = null;
        Prop CHitem3 = null;
        Prop CHitem4 = null;
        Prop CHitem5 = null;

        Prop LMitem = null;
        Prop LMitem2 = null;
        Prop LMitem3 = null;
        Prop LMitem4 = null;
        Prop LMitem5 = null;

        Prop TMitem = null;
        Prop TMitem2 = null;
        Prop TMitem3 = null;
        Prop TMitem4 = null;
        Prop TMitem5 = null;

        Prop GCitem = null;
        Prop GCitem2 = null;
        Prop GCitem3 = null;
        Prop GCitem4 = null;
        Prop GCitem5 = null;

        Prop PBitem = null;
        Prop PBitem2 = null;
        Prop PBitem3 = null;
        Prop PBitem4 = null;
        Prop PBitem5 = null;

        Prop MWitem = null;
        Prop MWitem2 = null;
        Prop MWitem3 = null;
        Prop MWitem4 = null;
        Prop MWitem5 = null;

        Prop LSitem = null;
        Prop LSitem2 = null;
        Prop LSitem3 = null;
        Prop LSitem4 = null;
        Prop LSitem5 = null;

        /// <summary>
        /// Hooks the per-frame handler, fills the counter list and places the map markers once.
        /// </summary>
        public MarketBlips()
        {
            // From here on OnTick runs every frame, reading AmmunationBayPlace and the prop
            // fields.
            Tick += OnTick;
            // Replaces the list from the field initializer with a fresh empty one, so
            // AmunitionAddPlace must run after this line; anything added before it would be
            // dropped with the old list.
            AmmunationBayPlace = new List<Vector3>();
          
            // Fills the counter list, then creates eight hospital blips and nineteen store blips;
            // the three calls share no state, so their relative order does not matter.
            AmunitionAddPlace();
            HospitalBlips();
            ShopsBlips();
        }

        /// <summary>
        /// Per-frame entry point raised by the script host; all spawning, cleanup and menu handling
        /// runs through AmunitionDrawMark.
        /// </summary>
        public void OnTick(object sender, EventArgs e)
        {
            AmunitionDrawMark();
        }

        /// <summary>
        /// Creates one hospital blip at each of eight fixed world positions; each position is a
        /// local declared here and is handed with its matching Blip field to BlipHospital.
        /// </summary>
        private void HospitalBlips()
        {
            Vector3 Hospital1Loc = new Vector3(296.713f, -1450.629f, 28.96661f);
            Vector3 Hospital2Loc = new Vector3(-450.0113f, -352.9503f, 33.50173f);
            Vector3 Hospital3Loc = new Vector3(357.3362f, -590.7087f, 27.78715f);
            Vector3 Hospital4Loc = new Vector3(1841.933f, 3675.389f, 33.27562f);
            Vector3 Hospital5Loc = new Vector3(-679.3041f, 313.5576f, 82.08417f);
            Vector3 Hospital6Loc = new Vector3(-249.6749f, 6331.075f, 31.42619f);
            Vector3 Hospital7Loc = new Vector3(1147.825f, -1527.752f, 34.38478f);
            Vector3 Hospital8Loc = new Vector3(-874.4335f, -309.6683f, 38.53272f);

            // The Blip fields have not been assigned at this point, so each call sees null and
            // creates a blip.
            BlipHospital(Hospital, Hospital1Loc);
            BlipHospital(Hospital2, Hospital2Loc);
            BlipHospital(Hospital3, Hospital3Loc);
            BlipHospital(Hospital4, Hospital4Loc);
            BlipHospital(Hospital5, Hospital5Loc);
            BlipHospital(Hospital6, Hospital6Loc);
            BlipHospital(Hospital7, Hospital7Loc);
            BlipHospital(Hospital8, Hospital8Loc);
        }
        /// <summary>
        /// Same pattern as HospitalBlips for nineteen store positions, each passed with its Blip
        /// field to BlipShop.
        /// </summary>
        private void ShopsBlips()
        {
            Vector3 Shops1 = new Vector3(29.25f, -1348.3f, 29.49f);
            Vector3 Shops2 = new Vector3(-52.28f, -1755.81f, 29.42f);
            Vector3 Shops3 = new Vector3(1159.49f, -325.65f, 69.2f);
            Vector3 Shops4 = new Vector3(2558.39f, 385.35f, 108.62f);
            Vector3 Shops5 = new Vector3(-1822.99f, 788.92f, 138.19f);
            Vector3 Shops6 = new Vector3(-3039.61f, 589.2f, 7.9f);
            Vector3 Shops7 = new Vector3(-3241.11f, 1004.56f, 12.83f);
            Vector3 Shops8 = new Vector3(376.89f, 324.55f, 103.56f);
            Vector3 Shops9 = new Vector3(-711.79f, -915.49f, 19.21f);
            Vector3 Shops10 = new Vector3(544.33f, 2671.67f, 42.15f);
            Vector3 Shops11 = new Vector3(2681.05f, 3283f, 55.24f);
            Vector3 Shops12 = new Vector3(1964.55f, 3741.63f, 32.34f);
            Vector3 Shops13 = new Vector3(1699.64f, 4928.73f, 42.06f);
            Vector3 Shops14 = new Vector3(1731.6f, 6412.34f, 35.03f);
            Vector3 Shops15 = new Vector3(1140.3f, -981.03f, 46.42f);
            Vector3 Shops16 = new Vector3(-1225.89f, -903.44f, 12.33f);
            Vector3 Shops17 = new Vector3(-1490.4f, -382.61f, 40.17f);
            Vector3 Shops18 = new Vector3(-2972.75f, 390.73f, 15.05f);
            Vector3 Shops19 = new Vector3(1166.33f, 2704.54f, 38.16f);

            BlipShop(shop, Shops1);
            BlipShop(shop2, Shops2);
            BlipShop(shop3, Shops3);
            BlipShop(shop4, Shops4);
            BlipShop(shop5, Shops5);
            BlipShop(shop6, Shops6);
            BlipShop(shop7, Shops7);
            BlipShop(shop8, Shops8);
            BlipShop(shop9, Shops9);
            BlipShop(shop10, Shops10);
            BlipShop(shop11, Shops11);
            BlipShop(shop12, Shops12);
            BlipShop(shop13, Shops13);
            BlipShop(shop14, Shops14);
            BlipShop(shop15, Shops15);
            BlipShop(shop16, Shops16);
            BlipShop(shop17, Shops17);
            BlipShop(shop18, Shops18);
            BlipShop(shop19, Shops19);
        }
        /// <summary>
        /// Creates a white, non-flashing, short-range blip with the store sprite and the label
        /// "Store" at blippos when the supplied blip is null; a non-null blip leaves everything as
        /// it is.
        /// </summary>
        private void BlipShop(Blip blip, Vector3 blippos)
        {
            if (blip == null)
            {
                blip = World.CreateBlip(blippos);
                blip.Sprite = BlipSprite.Store;
                blip.Color = BlipColor.White;
                blip.Name = "Store";
                blip.DisplayType = (BlipDisplayType)4;
                blip.IsShortRange = true;
                blip.IsFlashing = false;
            }
        }
        /// <summary>
        /// Hospital counterpart of BlipShop, with the same null guard and settings but the hospital
        /// sprite and the label "Hospital".
        /// </summary>
        private void BlipHospital(Blip blip, Vector3 blippos)
        {
            if (blip == null)
            {
                blip = World.CreateBlip(blippos);
                blip.Sprite = BlipSprite.Hospital;
                blip.Color = BlipColor.White;
                blip.Name = "Hospital";
                blip.DisplayType = (BlipDisplayType)4;
                blip.IsShortRange = true;
                blip.IsFlashing = false;
            }
        }
        /// <summary>
        /// Adds the eleven counter points in no required order, since AmunitionDrawMark tests every
        /// entry each frame. A second call would add duplicates, which would only repeat the same
        /// distance checks.
        /// </summary>
        private void AmunitionAddPlace()
        {


            AmmunationBayPlace.Add(new Vector3(1696.2f, 3753.99f, 34.71f));
            AmmunationBayPlace.Add(new Vector3(-327.92f, 6077.8f, 31.45f));
            AmmunationBayPlace.Add(new Vector3(2570.38f, 300.16f, 108.73f));
            AmmunationBayPlace.Add(new Vector3(-3167.51f, 1083.1f, 20.84f));
            AmmunationBayPlace.Add(new Vector3(-1310.99f, -390.38f, 36.7f));
            AmmunationBayPlace.Add(new Vector3(247.41f, -45.7f, 69.94f));
            AmmunationBayPlace.Add(new Vector3(844.82f, -1027.62f, 28.19f));
            AmmunationBayPlace.Add(new Vector3(17.69f, -1111.8f, 29.8f));
            AmmunationBayPlace.Add(new Vector3(812.57f, -2151.35f, 29.62f));
            AmmunationBayPlace.Add(new Vector3(-1115.72f, 2692.42f, 18.55f));
            AmmunationBayPlace.Add(new Vector3(-664.66f, -941.2f, 21.83f));

        }

        /// <summary>
        /// Spawns and removes the plate and health-pack props. During an interior scene it compares
        /// the player's interior id with eleven fixed ids and creates any missing prop of the
        /// matching group; otherwise it deletes every prop that still exists. Because it runs on
        /// every frame, the null checks keep each prop from being created more than once per visit.
        /// </summary>
        private void ShopCustomItems()
        {
            // Model name for the four plate props of every group, read from
            // Configuration.CustomPropEnable on each call; a change to the setting affects only
            // props created afterwards, because existing props are not replaced.
            string PLATE = Configuration.CustomPropEnable ? "armorplate1" : "v_ilev_tt_plate01";
         
                // Read before the interior-scene check but compared only inside it.
                int interior = Function.Call<int>(Hash.GET_INTERIOR_FROM_ENTITY, Game.Player.Character);
            // Spawning happens only while the game reports an interior scene; the removal pass
            // below uses the negated result of the same native call.
            if (Function.Call<bool>(Hash.IS_INTERIOR_SCENE))
            {

                // Each block is an independent if on the interior id, so on a given frame at most
                // one block matches and only its group is spawned. This group sits beside the
                // first counter point, (1696.2, 3753.99).
                if (interior == 94978)
            {

                // This guard repeats for every prop: a non-null field means the prop already
                // exists for this visit. If CreateProp yields null, the field stays null and the
                // next frame tries again.
                if (SSitem == null)
                { 
                            // The two false arguments are the dynamic and place-on-ground options
                            // of CreateProp, so the prop keeps the exact position and rotation
                            // written here rather than being dropped to the ground.
                            SSitem = World.CreateProp(PLATE, new Vector3(1696.458f, 3753.082f, 34.592968f), new Vector3(-90f, -157.0906f, 0), false, false);
                }
                if (SSitem2 == null)
                {
                    SSitem2 = World.CreateProp(PLATE, new Vector3(1696.3185f, 3753.4084f, 34.63296f), new Vector3(90, -41.80779f, 0), false, false);
                }

                if (SSitem3 == null)
                {
                    SSitem3 = World.CreateProp(PLATE, new Vector3(1695.9712f, 3753.5986f, 34.592968f), new Vector3(-90f, -114.50982f, 0), false, false);
                }
                if (SSitem4 == null)
                {
                    SSitem4 = World.CreateProp(PLATE, new Vector3(1695.6599f, 3753.968f, 34.592968f), new Vector3(-90f, -179.8919f, 0), false, false);
                }

                if (SSitem5 == null)
                {
                    // The fifth prop of each group always uses the health-pack model, whatever
                    // Configuration.CustomPropEnable says.
                    SSitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(1695.5646f, 3753.5205f, 34.70704f), new Vector3(0, 0, 138.0297f), false, false);
                }
            }
            // Group beside the counter point (-327.92, 6077.8).
            if (interior == 37122)
            {
                if (PBitem == null)
                {
                    PBitem = World.CreateProp(PLATE, new Vector3(-328.8959f, 6077.729f, 31.334747f), new Vector3(-90f, -135.9864f, 0), false, false);
                }
                if (PBitem2 == null)
                {
                    PBitem2 = World.CreateProp(PLATE, new Vector3(-327.91495f, 6077.064f, 31.374748f), new Vector3(90, -44.0135f, 0), false, false);
                }

                if (PBitem3 == null)
                {
                    PBitem3 = World.CreateProp(PLATE, new Vector3(-328.51553f, 6077.816f, 31.344748f), new Vector3(-90f, -135.98651f, 0), false, false);
                }
                if (PBitem4 == null)
                {
                            PBitem4 = World.CreateProp(PLATE, new Vector3(-328.43546f, 6077.514f, 31.45475f), new Vector3(-20f, 9.08566f, -134.01349f), false, false);
                }

                if (PBitem5 == null)
                {
                    PBitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(-328.31534f, 6077.4067f, 31.44884f), new Vector3(0, 0, 135.98657f), false, false);
                }
            }

            // Group beside the counter point (2570.38, 300.16).
            if (interior == 62978)
            {
                if (TMitem == null)
                {
                    TMitem = World.CreateProp(PLATE, new Vector3(2570.975f, 299.78687f, 108.614685f), new Vector3(-90, 91.47f, 0), false, false);
                }
                if (TMitem2 == null)
                {
                    TMitem2 = World.CreateProp(PLATE, new Vector3(2570.975f, 300.17725f, 108.614685f), new Vector3(-90, 52.4764f, 0), false, false);
                }

                if (TMitem3 == null)
                {
                    TMitem3 = World.CreateProp(PLATE, new Vector3(2570.975f, 300.51758f, 108.65469f), new Vector3(89.646675f, 90.5228f, 6.7453f), false, false);
                }
                if (TMitem4 == null)
                {
                    TMitem4 = World.CreateProp(PLATE, new Vector3(2570.955f, 300.8479f, 108.664696f), new Vector3(-65.02f, 0, -4.4765f), false, false);
                }

                if (TMitem5 == null)
                {
                    TMitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(2570.975f, 301.12817f, 108.72879f), new Vector3(0, 0, -91.4769f), false, false);
                }
            }
            // Group beside the counter point (-3167.51, 1083.1).
            if (interior == 30722)
            {
                if (CHitem == null)
                {
                    CHitem = World.CreateProp(PLATE, new Vector3(-3167.705f, 1082.51f, 20.726f), new Vector3(-89.38f, 179.99f, -31.7058f), false, false);
                }
                if (CHitem2 == null)
                {
                    CHitem2 = World.CreateProp(PLATE, new Vector3(-3166.858f, 1082.36f, 20.766f), new Vector3(88.03f, 4.2705f, 79.816f), false, false);
                }

                if (CHitem3 == null)
                {
                    CHitem3 = World.CreateProp(PLATE, new Vector3(-3167.138f, 1082.25f, 20.766f), new Vector3(90, -20.991741f, 0), false, false);
                }
                if (CHitem4 == null)
                {
                    CHitem4 = World.CreateProp(PLATE, new Vector3(-3167.233f, 1082.54f, 20.735f), new Vector3(-90, -78.668f, 0), false, false);
                }

                if (CHitem5 == null)
                {
                    CHitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(-3168.127f, 1082.68f, 20.84f), new Vector3(0, 0, 150.3746f), false, false);
                }

            }
            // Group beside the counter point (-1310.99, -390.38).
            if (interior == 35586)
            {

                if (MWitem == null)
                {
                    MWitem = World.CreateProp(PLATE, new Vector3(-1311.5708f, -389.66766f, 36.583435f), new Vector3(-90, -13.656798f, 0), false, false);
                }
                if (MWitem2 == null)
                {
                    MWitem2 = World.CreateProp(PLATE, new Vector3(-1311.2672f, -389.72104f, 36.583435f), new Vector3(-90f, 13.8952f, 0), false, false);
                }

                if (MWitem3 == null)
                {
                    MWitem3 = World.CreateProp(PLATE, new Vector3(-1310.9172f, -389.7963f, 36.62343f), new Vector3(90, -11.343476f, 0), false, false);
                }
                if (MWitem4 == null)
                {
                    MWitem4 = World.CreateProp(PLATE, new Vector3(-1310.5408f, -389.86896f, 36.58343f), new Vector3(-90f, 31.51668f, 0), false, false);
                }

                if (MWitem5 == null)
                {
                    MWitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(-1310.308f, -390.06882f, 36.68472f), new Vector3(0, 0, -4.08726f), false, false);
                }

            }

            // Group beside the counter point (247.41, -45.7).
            if (interior == 29698)
            {
                if (HKitem == null)
                {
                    HKitem = World.CreateProp(PLATE, new Vector3(248.154f, -45.24f, 69.828f), new Vector3(-86.706215f, 68.55634f, -6.1293f), false, false);
                }
                if (HKitem2 == null)
                {
                    HKitem2 = World.CreateProp(PLATE, new Vector3(247.83f, -45.28f, 69.828f), new Vector3(-86.7062f, 68.5563f, 6.129f), false, false);
                }

                if (HKitem3 == null)
                {
                    HKitem3 = World.CreateProp(PLATE, new Vector3(247.519f, -44.96f, 69.862f), new Vector3(89.29f, 69.022f, -6.49063f), false, false);
                }
                if (HKitem4 == null)
                {
                    HKitem4 = World.CreateProp(PLATE, new Vector3(247.074f, -44.99f, 69.828f), new Vector3(-88.48f, 64.63f, 2.018f), false, false);
                }

                if (HKitem5 == null)
                {
                    HKitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(247.9535f, -45.02f, 69.932f), new Vector3(-0.05f, 0.13f, -9.07f), false, false);
                }

            }

            // Group beside the counter point (844.82, -1027.62).
            if (interior == 59138)
            {
                if (LMitem == null)
                {
                    LMitem = World.CreateProp(PLATE, new Vector3(845.3652f, -1027.887f, 28.08252f), new Vector3(-89.4195f, -179.99f, 77.56261f), false, false);
                }
                if (LMitem2 == null)
                {
                    LMitem2 = World.CreateProp(PLATE, new Vector3(845.3652f, -1027.4569f, 28.08252f), new Vector3(-90, 92.42745f, 0), false, false);
                }

                if (LMitem3 == null)
                {
                    LMitem3 = World.CreateProp(PLATE, new Vector3(845.3552f, -1027.0966f, 28.09752f), new Vector3(-85.47584f, -8.11781f, -2.4373577f), false, false);
                }
                if (LMitem4 == null)
                {
                    LMitem4 = World.CreateProp(PLATE, new Vector3(845.3352f, -1026.9164f, 28.12252f), new Vector3(90, -92.43742f, 0), false, false);
                }

                if (LMitem5 == null)
                {
                    LMitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(845.6155f, -1028.2877f, 28.196617f), new Vector3(0, 0, -92.437416f), false, false);
                }
            }

            // Group beside the counter point (-1115.72, 2692.42).
            if (interior == 34818)
            {

                if (GCitem == null)
                {
                    GCitem = World.CreateProp(PLATE, new Vector3(-1115.6532f, 2691.499f, 18.47181f), new Vector3(90, -140.92906f, 0), false, false);
                }
                if (GCitem2 == null)
                {
                    GCitem2 = World.CreateProp(PLATE, new Vector3(-1115.8333f, 2691.8293f, 18.44181f), new Vector3(-90, -176.92976f, 0), false, false);
                }

                if (GCitem3 == null)
                {
                    GCitem3 = World.CreateProp(PLATE, new Vector3(-1116.0836f, 2692.1597f, 18.44181f), new Vector3(-90, -126.9199f, 0), false, false);
                }
                if (GCitem4 == null)
                {
                    GCitem4 = World.CreateProp(PLATE, new Vector3(-1116.514f, 2692.2698f, 18.52181f), new Vector3(-41.0499f, -4.528475f, 126.92984f), false, false);
                }

                if (GCitem5 == null)
                {
                    GCitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(-1116.6141f, 2692.1697f, 18.545902f), new Vector3(0, 0, 126.92985f), false, false);
                }
            }

            // Group beside the counter point (-664.66, -941.2).
            if (interior == 115458)
            {
                if (LSitem == null)
                {
                    LSitem = World.CreateProp(PLATE, new Vector3(-665.2546f, -941.80756f, 21.716835f), new Vector3(-90, 178.27425f, 0), false, false);
                }
                if (LSitem2 == null)
                {
                    LSitem2 = World.CreateProp(PLATE, new Vector3(-665.2088f, -941.4972f, 21.716835f), new Vector3(-90, -90f, 0), false, false);
                }

                if (LSitem3 == null)
                {
                    LSitem3 = World.CreateProp(PLATE, new Vector3(-665.3527f, -941.20184f, 21.746836f), new Vector3(90, -1.0345176f, 0), false, false);
                }
                if (LSitem4 == null)
                {
                    LSitem4 = World.CreateProp(PLATE, new Vector3(-665.2171f, -940.8902f, 21.716835f), new Vector3(-90, 179.87874f, 0), false, false);
                }

                if (LSitem5 == null)
                {
                    LSitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(-665.5233f, -940.6423f, 21.830927f), new Vector3(0, 0, 47.433594f), false, false);
                }

            }

            // Group beside the counter point (17.69, -1111.8); the order of these blocks is
            // unrelated to the order of AmmunationBayPlace.
            if (interior == 48130)
            {
                if (PHitem == null)
                {
                    PHitem = World.CreateProp(PLATE, new Vector3(16.9591f, -1112.193f, 29.68f), new Vector3(-90, -96.5249f, 0), false, false);
                }
                if (PHitem2 == null)
                {
                    PHitem2 = World.CreateProp(PLATE, new Vector3(17.0491f, -1111.943f, 29.68f), new Vector3(-90, -26.5249f, 0), false, false);
                }

                if (PHitem3 == null)
                {
                    PHitem3 = World.CreateProp(PLATE, new Vector3(17.1472f, -1111.7f, 29.68f), new Vector3(-89.05f, 180, -104.8f), false, false);
                }
                if (PHitem4 == null)
                {
                    PHitem4 = World.CreateProp(PLATE, new Vector3(17.29f, -1111.396f, 29.71f), new Vector3(90, -79.767f, 0), false, false);
                }

                if (PHitem5 == null)
                {
                    // Unlike the other health packs, this one is spawned with zero rotation.
                    PHitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(17.29f, -1111f, 29.8f), new Vector3(0, 0, 0), false, false);
                }
            }

            // Group beside the counter point (812.57, -2151.35).
            if (interior == 80386)
            {
                if (CFitem == null)
                {
                    CFitem = World.CreateProp(PLATE, new Vector3(813.25226f, -2150.6145f, 29.506678f), new Vector3(-90, 64.86903f, 0), false, false);
                }
                if (CFitem2 == null)
                {
                    CFitem2 = World.CreateProp(PLATE, new Vector3(813.16705f, -2150.962f, 29.536678f), new Vector3(90, -88.31105f, 0), false, false);
                }

                if (CFitem3 == null)
                {
                    CFitem3 = World.CreateProp(PLATE, new Vector3(813.20514f, -2151.3472f, 29.536678f), new Vector3(90, 116.29793f, 0), false, false);
                }
                if (CFitem4 == null)
                {
                    CFitem4 = World.CreateProp(PLATE, new Vector3(813.0951f, -2151.843f, 29.506678f), new Vector3(-90, 143.88618f, 0), false, false);
                }

                if (CFitem5 == null)
                {
                    CFitem5 = World.CreateProp("prop_ld_health_pack", new Vector3(813.3611f, -2151.9937f, 29.616123f), new Vector3(0, 0, -143.88617f), false, false);
                }
            }
            }

            // Runs on every frame with no active interior scene and removes all fifty-five props,
            // from every group rather than just the last one visited. Props from one interior
            // therefore remain while the player moves into another interior without an interior
            // scene ending in between, because this branch is skipped whenever any interior scene
            // is active.
            if (!Function.Call<bool>(Hash.IS_INTERIOR_SCENE))
            {

                // Deletes a prop only if it still exists and then clears the field, which is what
                // lets the guards above create the group again on the next visit; the same pair of
                // steps repeats for each field.
                if (SSitem != null && SSitem.Exists())
                {
                    SSitem.Delete();
                    SSitem = null;
                }
                if (SSitem2 != null && SSitem2.Exists())
                {
                    SSitem2.Delete();
                    SSitem2 = null;
                }


                if (SSitem3 != null && SSitem3.Exists())
                {
                    SSitem3.Delete();
                    SSitem3 = null;
                }

                if (SSitem4 != null && SSitem4.Exists())
                {
                    SSitem4.Delete();
                    SSitem4 = null;
                }


                if (SSitem5 != null && SSitem5.Exists())
                {
                    SSitem5.Delete();
                    SSitem5 = null;
                }
                if (PBitem != null && PBitem.Exists())
                {
                    PBitem.Delete();
                    PBitem = null;
                }
                if (PBitem2 != null && PBitem2.Exists())
                {
                    PBitem2.Delete();
                    PBitem2 = null;
                }


                if (PBitem3 != null && PBitem3.Exists())
                {
                    PBitem3.Delete();
                    PBitem3 = null;
                }

                if (PBitem4 != null && PBitem4.Exists())
                {
                    PBitem4.Delete();
                    PBitem4 = null;
                }


                if (PBitem5 != null && PBitem5.Exists())
                {
                    PBitem5.Delete();
                    PBitem5 = null;
                }
                if (TMitem != null && TMitem.Exists())
                {
                    TMitem.Delete();
                    TMitem = null;
                }
                if (TMitem2 != null && TMitem2.Exists())
                {
                    TMitem2.Delete();
                    TMitem2 = null;
                }


                if (TMitem3 != null && TMitem3.Exists())
                {
                    TMitem3.Delete();
                    TMitem3 = null;
                }
                if (TMitem4 != null && TMitem4.Exists())
                {
                    TMitem4.Delete();
                    TMitem4 = null;
                }


                if (TMitem5 != null && TMitem5.Exists())
                {
                    TMitem5.Delete();
                    TMitem5 = null;
                }
                if (CHitem != null && CHitem.Exists())
                {
                    CHitem.Delete();
                    CHitem = null;
                }
                if (CHitem2 != null && CHitem2.Exists())
                {
                    CHitem2.Delete();
                    CHitem2 = null;
                }


                if (CHitem3 != null && CHitem3.Exists())
                {
                    CHitem3.Delete();
                    CHitem3 = null;
                }
                if (CHitem4 != null && CHitem4.Exists())
                {
                    CHitem4.Delete();
                    CHitem4 = null;
                }


                if (CHitem5 != null && CHitem5.Exists())
                {
                    CHitem5.Delete();
                    CHitem5 = null;
                }
                if (MWitem != null && MWitem.Exists())
                {
                    MWitem.Delete();
                    MWitem = null;
                }
                if (MWitem2 != null && MWitem2.Exists())
                {
                    MWitem2.Delete();
                    MWitem2 = null;
                }


                if (MWitem3 != null && MWitem3.Exists())
                {
                    MWitem3.Delete();
                    MWitem3 = null;
                }
                if (MWitem4 != null && MWitem4.Exists())
                {
                    MWitem4.Delete();
                    MWitem4 = null;
                }


                if (MWitem5 != null && MWitem5.Exists())
                {
                    MWitem5.Delete();
                    MWitem5 = null;
                }
                if (HKitem != null && HKitem.Exists())
                {
                    HKitem.Delete();
                    HKitem = null;
                }
                if (HKitem2 != null && HKitem2.Exists())
                {
                    HKitem2.Delete();
                    HKitem2 = null;
                }


                if (HKitem3 != null && HKitem3.Exists())
                {
                    HKitem3.Delete();
                    HKitem3 = null;
                }
                if (HKitem4 != null && HKitem4.Exists())
                {
                    HKitem4.Delete();
                    HKitem4 = null;
                }


                if (HKitem5 != null && HKitem5.Exists())
                {
                    HKitem5.Delete();
                    HKitem5 = null;
                }
                if (LMitem != null && LMitem.Exists())
                {
                    LMitem.Delete();
                    LMitem = null;
                }
                if (LMitem2 != null && LMitem2.Exists())
                {
                    LMitem2.Delete();
                    LMitem2 = null;
                }


                if (LMitem3 != null && LMitem3.Exists())
                {
                    LMitem3.Delete();
                    LMitem3 = null;
                }
                if (LMitem4 != null && LMitem4.Exists())
                {
                    LMitem4.Delete();
                    LMitem4 = null;
                }


                if (LMitem5 != null && LMitem5.Exists())
                {
                    LMitem5.Delete();
                    LMitem5 = null;
                }
                if (GCitem != null && GCitem.Exists())
                {
                    GCitem.Delete();
                    GCitem = null;
                }
                if (GCitem2 != null && GCitem2.Exists())
                {
                    GCitem2.Delete();
                    GCitem2 = null;
                }


                if (GCitem3 != null && GCitem3.Exists())
                {
                    GCitem3.Delete();
                    GCitem3 = null;
                }
                if (GCitem4 != null && GCitem4.Exists())
                {
                    GCitem4.Delete();
                    GCitem4 = null;
                }


                if (GCitem5 != null && GCitem5.Exists())
                {
                    GCitem5.Delete();
                    GCitem5 = null;
                }
                if (PHitem != null && PHitem.Exists())
                {
                    PHitem.Delete();
                    PHitem = null;
                }
                if (PHitem2 != null && PHitem2.Exists())
                {
                    PHitem2.Delete();
                    PHitem2 = null;
                }


                if (PHitem3 != null && PHitem3.Exists())
                {
                    PHitem3.Delete();
                    PHitem3 = null;
                }
                if (PHitem4 != null && PHitem4.Exists())
                {
                    PHitem4.Delete();
                    PHitem4 = null;
                }


                if (PHitem5 != null && PHitem5.Exists())
                {
                    PHitem5.Delete();
                    PHitem5 = null;
                }

                if (CFitem != null && CFitem.Exists())
                {
                    CFitem.Delete();
                    CFitem = null;
                }
                if (CFitem2 != null && CFitem2.Exists())
                {
                    CFitem2.Delete();
                    CFitem2 = null;
                }


                if (CFitem3 != null && CFitem3.Exists())
                {
                    CFitem3.Delete();
                    CFitem3 = null;
                }
                if (CFitem4 != null && CFitem4.Exists())
                {
                    CFitem4.Delete();
                    CFitem4 = null;
                }


                if (CFitem5 != null && CFitem5.Exists())
                {
                    CFitem5.Delete();
                    CFitem5 = null;
                }

                if (LSitem != null && LSitem.Exists())
                {
                    LSitem.Delete();
                    LSitem = null;
                }

                if (LSitem2 != null && LSitem2.Exists())
                {
                    LSitem2.Delete();
                    LSitem2 = null;
                }

                if (LSitem3 != null && LSitem3.Exists())
                {
                    LSitem3.Delete();
                    LSitem3 = null;
                }

                if (LSitem4 != null && LSitem4.Exists())
                {
                    LSitem4.Delete();
                    LSitem4 = null;
                }

                if (LSitem5 != null && LSitem5.Exists())
                {
                    LSitem5.Delete();
                    LSitem5 = null;
                }

            }


        }


        /// <summary>
        /// Per-frame worker: refreshes the props, arms or clears CanUseShop from the player's
        /// distance to the counter points, then handles the context control and hides menus while
        /// the flag is off. The interior-scene check gates only the arming and clearing; the
        /// control handling and menu hiding below run on every frame.
        /// </summary>
        private void AmunitionDrawMark()
        {
            // Runs before the proximity checks, so props are spawned or removed even when no
            // counter point is near.
            ShopCustomItems();
            
                if (Function.Call<bool>(Hash.IS_INTERIOR_SCENE))
                {
                
                    // Every entry is visited on each frame; there is no early exit after a match.
                    foreach (Vector3 markLoc in AmmunationBayPlace)
                    {

                        // DistanceTo2D ignores height, so a point matches from above or below as
                        // long as the horizontal distance is small.
                        if (markLoc.DistanceTo2D(Game.Player.Character.Position) < 10f)
                        {

                            // Arms the flag only when it is off, so CanUseShopPosition stays at
                            // the spot where the player first came within one unit until the check
                            // below clears it. Example: arming 0.8 units from a counter and then
                            // moving 0.9 units straight away leaves the player 1.7 units from the
                            // counter but still armed, because the reset measures from the anchor,
                            // not from the counter.
                            if (markLoc.DistanceTo2D(Game.Player.Character.Position) <= 1f && !CanUseShop)
                            {
                                // The prompt, with the context control's name inserted by the
                                // format string, is drawn for this frame only, on the frame that
                                // arms the flag; while CanUseShop stays true this branch is
                                // skipped.
                                GTA.UI.Screen.ShowHelpTextThisFrame(String.Format("Press {0} to by items", GTA.Control.Context));
                                CanUseShop = true;
                                // Anchor for the reset check below; it holds the player's
                                // position, not the counter point's.
                                CanUseShopPosition = Game.Player.Character.Position;

                            }
                        }

                            // This check runs for every counter point, not just the matched one.
                            // It clears CanUseShop whenever the player is more than 1 unit from
                            // CanUseShopPosition.
                            if (CanUseShopPosition.DistanceTo2D(Game.Player.Character.Position) > 1f && CanUseShop)
                            {

                                // After clearing, a later frame can arm again with a new anchor if
                                // the player is still within one unit of a counter.
                                CanUseShop = false;

                            }

                    }
                }


                    // Evaluated on every frame, inside or outside an interior scene, while the
                    // loop above is the only place that clears the flag and it runs only during an
                    // interior scene.
                    if (CanUseShop)
                    {

                         
                        // IsControlJustPressed is true only on the frame the control goes down, so
                        // holding it does not flip the menu on and off each frame.
                        if (Game.IsControlJustPressed(GTA.Control.Context))
                        {
                            // Toggle: if any menu in Inventory.pool is showing, all of them are
                            // hidden; otherwise the shop menu is opened, so a second press closes
                            // the shop menu or whichever submenu is open.
                            if (Inventory.pool.AreAnyVisible)
                            {
                                Inventory.pool.HideAll();
                            }
                            else
                            {
                                Inventory.ShopMenu.Visible = true;
                            }
                        }


                    }

                // Walking away closes menus: while the flag is off, any visible pool menu is
                // hidden on each frame.
                if (!CanUseShop)
                {
                    // This covers every menu in Inventory.pool, not only the shop menu, so with
                    // Main.Debug off no pool menu stays open while CanUseShop is false.
                    if (Inventory.pool.AreAnyVisible && !Main.Debug)
                    {
                        Inventory.pool.HideAll();
                    }
                }
            

        }
        /// <summary>
        /// Returns the total-cash stat for a model that is one of the three story characters and 0
        /// for any other model; unsafe is needed because the native writes its result through a
        /// pointer to a local.
        /// </summary>
        public unsafe int PlayerCash(Model model)
        {

            // The comparison is by model hash, so any ped using one of these three models gets
            // that character's cash.
            if (model == PedHash.Michael || model == PedHash.Franklin || model == PedHash.Trevor)
            {
                int pHash = 0;
                // Michael reads SP0_TOTAL_CASH, Franklin SP1_TOTAL_CASH and Trevor SP2_TOTAL_CASH;
                // the enclosing if guarantees that one case matches, so pHash is never left at 0
                // when the native is called.
                switch ((PedHash)model)
                {
                    case PedHash.Michael:
                        pHash = Game.GenerateHash("SP0_TOTAL_CASH");
                        break;
                    case PedHash.Franklin:
                        pHash = Game.GenerateHash("SP1_TOTAL_CASH");
                        break;
                    case PedHash.Trevor:
                        pHash = Game.GenerateHash("SP2_TOTAL_CASH");
                        break;

                }
                // Starts at 0, so 0 is returned if the native leaves the value unwritten; the
                // native's own return value is discarded.
                int cashout = 0;
                // The pointer refers to a stack local that stays valid for the whole call, and the
                // native writes the stat value into it.
                Function.Call(Hash.STAT_GET_INT, pHash, &cashout,-1);
                return cashout;
            }
            else
                return 0;
        }

    }
    }
