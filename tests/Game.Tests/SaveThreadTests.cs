/*
 * Round-trip tests for SaveThread: one test fills a SaveGameData with distinctive values, saves
 * through one SaveThread and loads through a second, then checks that each value came back. The
 * other test loads from empty storage and expects the default profile. Both tests get their
 * storage from Device, which gives each call a fresh temporary data directory, so a save from
 * another test cannot leak in.
 */
using System;
using System.IO;
using LootorDie2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace Game.Tests
{
    public class SaveThreadTests
    {
        /// <summary>
        /// Setting XDG_DATA_HOME before opening the device is what gives each call its own empty
        /// storage. The Begin/End selector pair is called back to back, so the device is obtained
        /// synchronously.
        /// </summary>
        static StorageDevice Device()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            return StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(PlayerIndex.One, null, null));
        }

        [Fact]
        public void SavedProgressLoadsBack()
        {
            StorageDevice device = Device();
            var saver = new SaveThread();
            saver.Save_Data.prestige = 2;
            saver.Save_Data.planet_selector = 3;
            saver.Save_Data.highest_level = 17;
            saver.Save_Data.dust = 420;
            saver.Save_Data.gems = 5;
            // Only these three slots are set. Every other slot keeps its default value, which is
            // checked for inventory slot 0 below.
            saver.Save_Data.my_inventory[7].name = "Bag Gun";
            saver.Save_Data.my_inventory[7].damage = 12;
            saver.Save_Data.my_equipment[2].name = "Worn Helm";
            saver.Save_Data.my_equipment[2].armor = 4;
            saver.Save_Data.my_vault[24].name = "Vault Legs";
            saver.Save_Data.my_vault[24].passive_amount = 9;
            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            saver.Save_Data.questdate = date;
            saver.Save_Data.quest = new[] { 4, 5, 6 };
            // Save and Load are called directly on the test thread with a null first argument. The
            // Done flags are asserted straight afterwards, so each call is expected to finish
            // before it returns.
            saver.Save(null, device);
            Assert.True(saver.SavingDone);

            var loader = new SaveThread();
            loader.Load(null, device);
            Assert.True(loader.LoadingDone);
            Assert.False(loader.errorFound);
            SaveThread.SaveGameData d = loader.Save_Data;
            Assert.Equal((2, 3, 17, 420, 5), (d.prestige, d.planet_selector, d.highest_level, d.dust, d.gems));
            Assert.Equal(("Bag Gun", 12), (d.my_inventory[7].name, d.my_inventory[7].damage));
            Assert.Equal(("Worn Helm", 4), (d.my_equipment[2].name, d.my_equipment[2].armor));
            Assert.Equal(("Vault Legs", 9), (d.my_vault[24].name, d.my_vault[24].passive_amount));
            // A slot that was never touched reads back with an empty name, not null.
            Assert.Equal("", d.my_inventory[0].name);
            Assert.Equal(date, d.questdate);
            Assert.Equal(new[] { 4, 5, 6 }, d.quest);
        }

        [Fact]
        public void LoadingWithoutSaveFileKeepsFreshProfile()
        {
            var loader = new SaveThread();
            loader.Load(null, Device());
            Assert.True(loader.LoadingDone);
            Assert.False(loader.errorFound);
            // With no save file, loading reports no error and keeps the fresh defaults: prestige
            // 0, highest_level 1, dust 0 and quest counters of 1.
            Assert.Equal((0, 1, 0), (loader.Save_Data.prestige, loader.Save_Data.highest_level, loader.Save_Data.dust));
            Assert.Equal(new[] { 1, 1, 1 }, loader.Save_Data.quest);
        }
    }
}
