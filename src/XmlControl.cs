/*
 * Reads and writes one XML settings file in the scripts folder. The file holds medkit and armor
 * counts and limits for several characters, a menu key, HUD positions and script options. The
 * constructor loads the file once into configXml, and every method then works on that in-memory
 * tree. Readers find a named child of the root and parse its attributes with int.Parse; writers
 * overwrite attribute values and save the whole tree back to the same path. Every method catches
 * any exception, shows its message as a subtitle for 2500 ms, and returns false, null or a fixed
 * default instead of throwing.
 */
using System;
using System.Text;
using System.Xml.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Native;


namespace ArmorKit
{
    /// <summary>
    /// Each instance keeps its own loaded tree, and each save writes that whole tree. If two
    /// instances save in turn, the second file write replaces everything the first one wrote.
    /// </summary>
    public class XmlControl
    {
        StringBuilder result;
        /// <summary>
        /// This is the root element of the loaded file. Lookups use Element, so they only find
        /// direct children of the root. If the first load fails it stays null.
        /// </summary>
        XElement configXml;
        

        /// <summary>
        /// The file is loaded at construction, so the other methods can be called right away.
        /// </summary>
        public XmlControl()
        {
            readXml();
        }

 
        /// <summary>
        /// Calling this again reloads the file from disk and drops any change made in the tree but
        /// not yet saved. The path is relative, so it resolves against the process working
        /// directory. If loading fails, configXml keeps its previous value. On the first load that
        /// value is null, and every later method then fails inside its own try and shows that
        /// error.
        /// </summary>
        public void readXml()
        {
            try
            {
                result = new StringBuilder();
                configXml = XElement.Load(@"./scripts/TELMELINInventory.xml");
            }
            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
            }
        }

        public bool whitepos(string pos)
        {
            bool opcion = false;
            try
            {
                // Each call adds a new vector3 child with pos as its value attribute, so calling
                // it twice with the same text adds two identical elements. The whole tree is then
                // written back and a confirmation subtitle is shown.
                XElement element = new XElement("vector3", new XAttribute("value", pos));
                configXml.Add(element);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                 GTA.UI.Screen.ShowSubtitle("Changes saved successfully", 2500);
                // The assignment inside return sets opcion to true and returns it in one step. The
                // catch path returns the untouched false.
                return opcion = true;
            }
            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        /// <summary>
        /// Only the existing attributes of TELMELINInventory are updated. If that element or either
        /// attribute is missing, a NullReferenceException is caught, false is returned, and the
        /// file is not saved.
        /// </summary>
        public bool saveInventory(int medkit, int armorplate)
        {
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("TELMELINInventory");
                // Values are written as plain decimal text so that the int.Parse calls in
                // chargeInventory can read them back.
                element.Attribute("value0").Value = "" + medkit;
                element.Attribute("value1").Value = "" + armorplate;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;

            }
            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        /// <summary>
        /// This writes the carry limits to MedkitMax and ArmorMax of TELMELINInventoryMax. If
        /// MedkitMax exists but ArmorMax is missing, MedkitMax is already changed in memory when
        /// the exception hits. The file is not saved then, but the next successful save of any
        /// method writes that changed value.
        /// </summary>
        public bool saveInventoryMax(int medkitMax, int armorplateMax)
        {
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("TELMELINInventoryMax");
                element.Attribute("MedkitMax").Value = "" + medkitMax;
                element.Attribute("ArmorMax").Value = "" + armorplateMax;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;

            }
            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        /// <summary>
        /// Returns a two-slot array with the medkit limit at index 0 and the armor limit at index
        /// 1. A missing element or attribute, or text int.Parse cannot read such as 6.5 or abc,
        /// returns null, so callers must check for null before indexing.
        /// </summary>
        public int[] chargeInventoryMax()
        {
            int[] MedkitArmorplateMax = new int[2];
            try
            {
                XElement element = configXml.Element("TELMELINInventoryMax");
                MedkitArmorplateMax[0] = int.Parse(element.Attribute("MedkitMax").Value);
                MedkitArmorplateMax[1] = int.Parse(element.Attribute("ArmorMax").Value);
                // After reading, it saves the unchanged tree back to the file. A failed write
                // therefore makes this read return null as well.
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplateMax;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        /// <summary>
        /// The layout matches chargeInventoryMax but reads from TELMELINInventory: the medkit count
        /// comes from value0 into index 0 and the armor count from value1 into index 1.
        /// </summary>
        public int[] chargeInventory()
        {
            int[] MedkitArmorplate = new int[2];
            try
            {
                XElement element = configXml.Element("TELMELINInventory");
                MedkitArmorplate[0] = int.Parse(element.Attribute("value0").Value);
                MedkitArmorplate[1] = int.Parse(element.Attribute("value1").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplate;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        /// <summary>
        /// Parses the value attribute of keyMenu. On any failure it falls back to 73 instead of
        /// null, so callers always get a number. Unlike the other readers, it does not save the
        /// tree.
        /// </summary>
        public int chargeKeyMenu()
        {
            try
            {
                XElement element = configXml.Element("keyMenu");
                return int.Parse(element.Attribute("value").Value);
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return 73;
            }
        }

       //Charge Franklin Inventory Max
        public int[] Franklin_chargeInventoryMax()
        {
            // Each character has its own pair of elements, prefixed Franklin_, Michael_ or
            // Trevor_. They use the same attribute names and the same array layout as the TELMELIN
            // readers and writers, so one character's values never touch another's.
            int[] MedkitArmorplateMax = new int[2];
            try
            {
                XElement element = configXml.Element("Franklin_InventoryMax");
                MedkitArmorplateMax[0] = int.Parse(element.Attribute("MedkitMax").Value);
                MedkitArmorplateMax[1] = int.Parse(element.Attribute("ArmorMax").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplateMax;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Charge Franklin Inventory
        public int[] Franklin_chargeInventory()
        {
            int[] MedkitArmorplate = new int[2];
            try
            {
                XElement element = configXml.Element("Franklin_Inventory");
                MedkitArmorplate[0] = int.Parse(element.Attribute("value0").Value);
                MedkitArmorplate[1] = int.Parse(element.Attribute("value1").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplate;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Save Franklin Inventory
        public bool Franklin_saveInventory(int medkit, int armorplate)
        {
            // Like saveInventory, this returns false without saving if Franklin_Inventory or one
            // of its attributes is missing.
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Franklin_Inventory");
                element.Attribute("value0").Value = "" + medkit;
                element.Attribute("value1").Value = "" + armorplate;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        /// <summary>
        /// This mirrors saveInventoryMax on Franklin_InventoryMax, with the same partial in-memory
        /// update when ArmorMax is missing.
        /// </summary>
        public bool Franklin_saveInventoryMax(int medkitMax, int armorplateMax)
        {
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Franklin_InventoryMax");
                element.Attribute("MedkitMax").Value = "" + medkitMax;
                element.Attribute("ArmorMax").Value = "" + armorplateMax;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        //Charge Michael Inventory Max
        public int[] Michael_chargeInventoryMax()
        {
            // This reads Michael_InventoryMax the same way. If only the Franklin elements exist in
            // the file, this returns null rather than borrowing another character's values.
            int[] MedkitArmorplateMax = new int[2];
            try
            {
                XElement element = configXml.Element("Michael_InventoryMax");
                MedkitArmorplateMax[0] = int.Parse(element.Attribute("MedkitMax").Value);
                MedkitArmorplateMax[1] = int.Parse(element.Attribute("ArmorMax").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplateMax;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Charge Michael Inventory
        public int[] Michael_chargeInventory()
        {
            int[] MedkitArmorplate = new int[2];
            try
            {
                XElement element = configXml.Element("Michael_Inventory");
                MedkitArmorplate[0] = int.Parse(element.Attribute("value0").Value);
                MedkitArmorplate[1] = int.Parse(element.Attribute("value1").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplate;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Save Michael Inventory
        public bool Michael_saveInventory(int medkit, int armorplate)
        {
            // The counts are written to value0 and value1 of Michael_Inventory, which is where
            // Michael_chargeInventory reads them back.
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Michael_Inventory");
                element.Attribute("value0").Value = "" + medkit;
                element.Attribute("value1").Value = "" + armorplate;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        /// <summary>
        /// This writes Michael's limits to MedkitMax and ArmorMax. The limits are stored as given,
        /// with no check against the counts.
        /// </summary>
        public bool Michael_saveInventoryMax(int medkitMax, int armorplateMax)
        {
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Michael_InventoryMax");
                element.Attribute("MedkitMax").Value = "" + medkitMax;
                element.Attribute("ArmorMax").Value = "" + armorplateMax;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        //Charge Trevor Inventory Max
        public int[] Trevor_chargeInventoryMax()
        {
            // This reads Trevor_InventoryMax with the same index layout: the medkit limit at index
            // 0 and the armor limit at index 1.
            int[] MedkitArmorplateMax = new int[2];
            try
            {
                XElement element = configXml.Element("Trevor_InventoryMax");
                MedkitArmorplateMax[0] = int.Parse(element.Attribute("MedkitMax").Value);
                MedkitArmorplateMax[1] = int.Parse(element.Attribute("ArmorMax").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplateMax;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Charge Trevor Inventory
        public int[] Trevor_chargeInventory()
        {
            int[] MedkitArmorplate = new int[2];
            try
            {
                XElement element = configXml.Element("Trevor_Inventory");
                MedkitArmorplate[0] = int.Parse(element.Attribute("value0").Value);
                MedkitArmorplate[1] = int.Parse(element.Attribute("value1").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return MedkitArmorplate;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Save Trevor Inventory
        public bool Trevor_saveInventory(int medkit, int armorplate)
        {
            // The counts go to Trevor_Inventory. Any number is accepted, including negatives,
            // since the value is only turned into text.
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Trevor_Inventory");
                element.Attribute("value0").Value = "" + medkit;
                element.Attribute("value1").Value = "" + armorplate;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        /// <summary>
        /// This mirrors the other limit writers on Trevor_InventoryMax and returns true only after
        /// the file is written.
        /// </summary>
        public bool Trevor_saveInventoryMax(int medkitMax, int armorplateMax)
        {
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Trevor_InventoryMax");
                element.Attribute("MedkitMax").Value = "" + medkitMax;
                element.Attribute("ArmorMax").Value = "" + armorplateMax;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        //Save Hud Position
        public bool Hud_saveHudPosition(int hhpx, int hhpy,int ahpx,int ahpy,int ihpx,int ihpy)
        {
            // The parameters come as x and y pairs for the health, armor and inventory HUDs in
            // that order, matching the slots Hud_chargePosition fills. All six attributes are set
            // before the single save. A missing attribute stops the method there, and nothing
            // reaches the file.
            bool opcion = false;
            try
            {
                XElement element = configXml.Element("Hud_Position");
                element.Attribute("HealthHudPosX").Value = "" + hhpx;
                element.Attribute("HealthHudPosY").Value = "" + hhpy;
                element.Attribute("ArmorHudPosX").Value = "" + ahpx;
                element.Attribute("ArmorHudPosY").Value = "" + ahpy;
                element.Attribute("InventoryHudPosX").Value = "" + ihpx;
                element.Attribute("InventoryHudPosY").Value = "" + ihpy;
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return opcion = true;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return opcion;
            }
        }

        //Charge Hud Position
        public int[] Hud_chargePosition()
        {
            // The six slots hold consecutive pairs: health 0/1, armor 2/3 and inventory 4/5.
            int[] hudPostion = new int[6];
            // One bad attribute makes the whole result null, not a partly filled array.
            try
            {
                XElement element = configXml.Element("Hud_Position");
                hudPostion[0] = int.Parse(element.Attribute("HealthHudPosX").Value);
                hudPostion[1] = int.Parse(element.Attribute("HealthHudPosY").Value);
                hudPostion[2] = int.Parse(element.Attribute("ArmorHudPosX").Value);
                hudPostion[3] = int.Parse(element.Attribute("ArmorHudPosY").Value);
                hudPostion[4] = int.Parse(element.Attribute("InventoryHudPosX").Value);
                hudPostion[5] = int.Parse(element.Attribute("InventoryHudPosY").Value);
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return hudPostion;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

        //Charge config
        public int[] Script_chargeConfiguration()
        {
            // Callers read options by position, so they must use the same index as each assignment
            // below; for example, config[11] holds RegenSpeedValue. Flags such as
            // DisableRegeneration are parsed as integers, so the file must store digits such as 0
            // or 1. A value of true or false fails int.Parse, and the method returns null.
            int[] config = new int[18];
            try
            {
                XElement element = configXml.Element("Script_Config");
                config[0] = int.Parse(element.Attribute("MaxArmorValue").Value);
                config[1] = int.Parse(element.Attribute("MaxMedkitCarrier").Value);
                config[2] = int.Parse(element.Attribute("ArmorkitCarrier").Value);
                config[3] = int.Parse(element.Attribute("Drop Medkit/Armor chance").Value);
                config[4] = int.Parse(element.Attribute("Medkit drop chance").Value);
                config[5] = int.Parse(element.Attribute("ArmorPlate drop chance").Value);
                config[6] = int.Parse(element.Attribute("Enable custom prop").Value);
                config[7] = int.Parse(element.Attribute("Enable custom prop").Value);
                config[8] = int.Parse(element.Attribute("DisableRegeneration").Value);
                config[9] = int.Parse(element.Attribute("EnableSlowRegeneration").Value);
                config[10] = int.Parse(element.Attribute("ClearInventoryAfterDeth").Value);
                config[11] = int.Parse(element.Attribute("RegenSpeedValue").Value);
                config[12] = int.Parse(element.Attribute("MaxRegenValue").Value);
                config[13] = int.Parse(element.Attribute("UseMedKit").Value);
                config[14] = int.Parse(element.Attribute("UseArmorKitKey").Value);
                config[15] = int.Parse(element.Attribute("Enable/Disable HudControlPosition").Value);
                config[16] = int.Parse(element.Attribute("Global Volume Down").Value);
                config[17] = int.Parse(element.Attribute("").Value);
                // The array is returned only after the save succeeds. Any exception at any step
                // returns null.
                configXml.Save(@"./scripts/TELMELINInventory.xml");
                return config;
            }

            catch (Exception e)
            {
                GTA.UI.Screen.ShowSubtitle(e.Message, 2500);
                return null;
            }
        }

    }
}
