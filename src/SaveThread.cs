/*
 * Keeps the player's persistent progress in one SaveGameData value and moves it to and from a
 * single XML file in a storage container named LootOrDie2. ResetSaveData fills the fixed-size
 * inventory, equipment and vault arrays with empty entries and sets the other fields to starting
 * values. Load then overwrites that state from the file if one exists, and Save writes the current
 * state back. Both block on the asynchronous container open and report their outcome through the
 * LoadingDone, SavingDone and errorFound flags rather than by throwing.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace LootorDie2
{
    public class SaveThread
    {
        /// <summary>
        /// Handle of the most recent container open. Load and Save both overwrite it and close its
        /// wait handle once the container is obtained.
        /// </summary>
        public IAsyncResult result;
        bool errorFound_p;
        /// <summary>
        /// Set by Load or Save when any exception occurs. Nothing in this class sets it back to
        /// false after a failure, so it stays true until a caller clears it.
        /// </summary>
        public bool errorFound
        {
            get { return errorFound_p; }
            set { errorFound_p = value; }
        } 
        bool LoadingDone_p;
        public bool LoadingDone
        {
            get { return LoadingDone_p; }
            set { LoadingDone_p = value; }
        }
        bool SavingDone_p;
        public bool SavingDone
        {
            get { return SavingDone_p; }
            set { SavingDone_p = value; }
        }

        /// <summary>
        /// XmlSerializer writes and reads this struct as a whole, so every public field becomes an
        /// element in the save file; renaming a field means existing files no longer fill it.
        /// </summary>
        public struct SaveGameData
        {
            public int prestige;
            public int planet_selector;
            public int highest_level;
            public int dust;
            public int gems;
            public inventory_entry[] my_inventory; //40 entries
            public inventory_entry[] my_equipment; //5 entries
            public inventory_entry[] my_vault; //25 entries
            public DateTime questdate;
            public int[] quest; //3 entries
        }
        /// <summary>
        /// One item slot, shared by all three arrays; Load treats a slot whose name comes back null
        /// as empty.
        /// </summary>
        public struct inventory_entry
        {
            public string type;
            public int which;
            public string name;
            public string flavor;
            public int life;
            public int armor;
            public int damage;
            public string passive;
            public int passive_amount;
        }

        /// <summary>
        /// Save_Data is a struct held in a field, so array elements are assigned in place through
        /// it. Copying Save_Data into a local would share the arrays but not the scalar fields.
        /// </summary>
        public SaveGameData Save_Data = new SaveGameData();
        public SaveThread()
        {
            errorFound = false;
            ResetSaveData();
        }

        public void ResetSaveData()
        {
            // Also clears LoadingDone and SavingDone, so calling this before a new Load or Save
            // lets the caller wait for fresh completion flags.
            LoadingDone = false;
            SavingDone = false;
            Save_Data.prestige = 0;
            Save_Data.planet_selector = 0;
            // The lengths 40, 5 and 25 fix how many slots Load copies. New arrays are allocated
            // here, so a reference to the old arrays held elsewhere keeps the old contents.
            Save_Data.my_inventory = new inventory_entry[40];
            Save_Data.my_equipment = new inventory_entry[5];
            Save_Data.my_vault = new inventory_entry[25];

            Save_Data.gems = 0;
            Save_Data.dust = 0;
            Save_Data.highest_level = 1;
            for (int i = 0; i < 25; i++)
            {
                // Slots get empty strings instead of the null a new struct array holds, so code
                // reading name, type or passive finds a string rather than null.
                Save_Data.my_vault[i].armor = 0;
                Save_Data.my_vault[i].damage = 0;
                Save_Data.my_vault[i].flavor = "";
                Save_Data.my_vault[i].life = 0;
                Save_Data.my_vault[i].name = "";
                Save_Data.my_vault[i].passive = "";
                Save_Data.my_vault[i].passive_amount = 0;
                Save_Data.my_vault[i].type = "";
                Save_Data.my_vault[i].which = 0;
            }
            for (int i = 0; i < 40; i++)
            {
                Save_Data.my_inventory[i].armor = 0;
                Save_Data.my_inventory[i].damage = 0;
                Save_Data.my_inventory[i].flavor = "";
                Save_Data.my_inventory[i].life = 0;
                Save_Data.my_inventory[i].name = "";
                Save_Data.my_inventory[i].passive = "";
                Save_Data.my_inventory[i].passive_amount = 0;
                Save_Data.my_inventory[i].type = "";
                Save_Data.my_inventory[i].which = 0;
            }
            for (int i = 0; i < Save_Data.my_equipment.Count(); i++)
            {
                Save_Data.my_equipment[i].armor = 0;
                Save_Data.my_equipment[i].damage = 0;
                Save_Data.my_equipment[i].flavor = "";
                Save_Data.my_equipment[i].life = 0;
                Save_Data.my_equipment[i].name = "";
                Save_Data.my_equipment[i].passive = "";
                Save_Data.my_equipment[i].passive_amount = 0;
                Save_Data.my_equipment[i].type = "";
                Save_Data.my_equipment[i].which = 0;
            }
            // A fresh save takes the current local time as questdate and starts all three quest
            // values at 1.
            Save_Data.questdate = System.DateTime.Now;
            Save_Data.quest = new int[3];
            Save_Data.quest[0] = 1;
            Save_Data.quest[1] = 1;
            Save_Data.quest[2] = 1;
        }

        public void do_nothing() { }
        public void Load(ContentManager Content, StorageDevice d)
        {
            StorageContainer container = null;
            try
            {
                SaveGameData my_data = new SaveGameData();
                // Waiting on the handle makes the open synchronous: the calling thread blocks here
                // until the storage device has opened the container.
                result = d.BeginOpenContainer("LootOrDie2", null, null);
                result.AsyncWaitHandle.WaitOne();
                container = d.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();
                // With no file, Save_Data keeps whatever it already held, normally the defaults
                // from ResetSaveData, and LoadingDone is still set.
                if (container.FileExists("LootOrDie2"))
                {
                    XmlSerializer serializer;
                    using (Stream stream = container.OpenFile("LootOrDie2", FileMode.Open, FileAccess.Read))
                    {
                        serializer = new XmlSerializer(typeof(SaveGameData));
                        // The file is deserialized into a local, so a throw here leaves Save_Data
                        // untouched; the copy below then writes into Save_Data slot by slot.
                        my_data = (SaveGameData)serializer.Deserialize(stream);
                    }
                    Save_Data.prestige = my_data.prestige;
                    Save_Data.planet_selector = my_data.planet_selector;
                    Save_Data.gems = my_data.gems;
                    Save_Data.dust = my_data.dust;
                    Save_Data.highest_level = my_data.highest_level;
                    // Reads exactly 40 inventory slots from the file's array. A file with fewer
                    // entries, or none, throws here, and the catch reports it as errorFound with
                    // the earlier scalar fields already copied.
                    for (int i = 0; i < 40; i++)
                    {
                        // A null name marks an empty slot, which gets the same blank values
                        // ResetSaveData uses.
                        if (my_data.my_inventory[i].name != null)
                        {
                            Save_Data.my_inventory[i].armor = my_data.my_inventory[i].armor;
                            Save_Data.my_inventory[i].damage = my_data.my_inventory[i].damage;
                            Save_Data.my_inventory[i].flavor = my_data.my_inventory[i].flavor;
                            Save_Data.my_inventory[i].life = my_data.my_inventory[i].life;
                            Save_Data.my_inventory[i].name = my_data.my_inventory[i].name;
                            Save_Data.my_inventory[i].passive = my_data.my_inventory[i].passive;
                            Save_Data.my_inventory[i].passive_amount = my_data.my_inventory[i].passive_amount;
                            Save_Data.my_inventory[i].type = my_data.my_inventory[i].type;
                            Save_Data.my_inventory[i].which = my_data.my_inventory[i].which;
                        }
                        else
                        {
                            Save_Data.my_inventory[i].armor = 0;
                            Save_Data.my_inventory[i].damage = 0;
                            Save_Data.my_inventory[i].flavor = "";
                            Save_Data.my_inventory[i].life = 0;
                            Save_Data.my_inventory[i].name = "";
                            Save_Data.my_inventory[i].passive = "";
                            Save_Data.my_inventory[i].passive_amount = 0;
                            Save_Data.my_inventory[i].type = "";
                            Save_Data.my_inventory[i].which = 0;
                        }
                    }
                    for (int i = 0; i < Save_Data.my_equipment.Count(); i++)
                    {
                        if (my_data.my_equipment[i].name != null)
                        {
                            Save_Data.my_equipment[i].armor = my_data.my_equipment[i].armor;
                            Save_Data.my_equipment[i].damage = my_data.my_equipment[i].damage;
                            Save_Data.my_equipment[i].flavor = my_data.my_equipment[i].flavor;
                            Save_Data.my_equipment[i].life = my_data.my_equipment[i].life;
                            Save_Data.my_equipment[i].name = my_data.my_equipment[i].name;
                            Save_Data.my_equipment[i].passive = my_data.my_equipment[i].passive;
                            Save_Data.my_equipment[i].passive_amount = my_data.my_equipment[i].passive_amount;
                            Save_Data.my_equipment[i].type = my_data.my_equipment[i].type;
                            Save_Data.my_equipment[i].which = my_data.my_equipment[i].which;
                        }
                        else
                        {
                            Save_Data.my_equipment[i].armor = 0;
                            Save_Data.my_equipment[i].damage = 0;
                            Save_Data.my_equipment[i].flavor = "";
                            Save_Data.my_equipment[i].life = 0;
                            Save_Data.my_equipment[i].name = "";
                            Save_Data.my_equipment[i].passive = "";
                            Save_Data.my_equipment[i].passive_amount = 0;
                            Save_Data.my_equipment[i].type = "";
                            Save_Data.my_equipment[i].which = 0;
                        }
                    }
                    for (int i = 0; i < Save_Data.my_vault.Count(); i++)
                    {
                        // Unlike the other two arrays, the vault tolerates a file with no vault
                        // element at all: every slot is then blanked.
                        if (my_data.my_vault != null && my_data.my_vault[i].name != null)
                        {
                            Save_Data.my_vault[i].armor = my_data.my_vault[i].armor;
                            Save_Data.my_vault[i].damage = my_data.my_vault[i].damage;
                            Save_Data.my_vault[i].flavor = my_data.my_vault[i].flavor;
                            Save_Data.my_vault[i].life = my_data.my_vault[i].life;
                            Save_Data.my_vault[i].name = my_data.my_vault[i].name;
                            Save_Data.my_vault[i].passive = my_data.my_vault[i].passive;
                            Save_Data.my_vault[i].passive_amount = my_data.my_vault[i].passive_amount;
                            Save_Data.my_vault[i].type = my_data.my_vault[i].type;
                            Save_Data.my_vault[i].which = my_data.my_vault[i].which;
                        }
                        else
                        {
                            Save_Data.my_vault[i].armor = 0;
                            Save_Data.my_vault[i].damage = 0;
                            Save_Data.my_vault[i].flavor = "";
                            Save_Data.my_vault[i].life = 0;
                            Save_Data.my_vault[i].name = "";
                            Save_Data.my_vault[i].passive = "";
                            Save_Data.my_vault[i].passive_amount = 0;
                            Save_Data.my_vault[i].type = "";
                            Save_Data.my_vault[i].which = 0;
                        }
                    }
                    // quest is copied element by element into the array ResetSaveData allocated,
                    // which needs at least three entries in the file's quest array.
                    Save_Data.questdate = my_data.questdate;
                    Save_Data.quest[0] = my_data.quest[0];
                    Save_Data.quest[1] = my_data.quest[1];
                    Save_Data.quest[2] = my_data.quest[2];
                }
                // LoadingDone is set only after the container is disposed, so a true flag means
                // both the load and the container close finished.
                container.Dispose();
                LoadingDone = true;
            }
            catch (System.Exception)
            {
                // container is still null if opening failed, hence the conditional dispose.
                container?.Dispose();
                errorFound = true;
            }
        }

        public void Save(ContentManager Content, StorageDevice d)
        {
            StorageContainer container = null;
            try
            {
                result = d.BeginOpenContainer("LootOrDie2", null, null);
                result.AsyncWaitHandle.WaitOne();
                container = d.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();
                // An existing file is deleted and recreated rather than opened for writing, so no
                // bytes from a longer earlier save remain after the new XML.
                if (container.FileExists("LootOrDie2"))
                {
                    container.DeleteFile("LootOrDie2");
                }
                using (Stream stream = container.CreateFile("LootOrDie2"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                    // Writes the whole Save_Data, blank slots included, so after ResetSaveData the
                    // file carries 40, 5 and 25 entries for Load to read back.
                    serializer.Serialize(stream, Save_Data);
                }
                container.Dispose();
                // As in Load, success is reported only by this flag, set after the container is
                // disposed; failures go to errorFound instead.
                SavingDone = true;
            }
            catch (System.Exception)
            {
                container?.Dispose();
                errorFound = true;
            }
        }
    }
}
