/*
 * Checks that GameTempData survives a save and reload through GameDataManager. A first DataInit
 * stores defaults. SaveData writes changed fields to PlayerPrefs.json inside the folder named by
 * GAME_DATA_PATH, and a later DataInit reads them back. SaveData(true) followed by DataInit
 * returns the zero defaults.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void DataInitWritesDefaultsThenReadsBackWhatSaveDataKept()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        // A new Guid folder on every run means no earlier save can feed the first DataInit.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        GameTempData.Accomplish_Level_Nums = 0;
        GameTempData.Accomplish_Level = new int[15];
        GameTempData.DataInit();
        Assert.True(GameDataManager.GetBool("DataInit"));
        Assert.Equal(new int[15], GameDataManager.GetIntArray("Accomplish_Level"));

        GameTempData.Accomplish_Level_Nums = 4;
        GameTempData.Accomplish_Level[2] = 7;
        GameTempData.SaveData();
        // The statics are cleared before DataInit so that the values 4 and 7 asserted next can
        // only have come from storage.
        GameTempData.Accomplish_Level_Nums = 0;
        GameTempData.Accomplish_Level = new int[15];
        GameTempData.DataInit();
        Assert.Equal(4, GameTempData.Accomplish_Level_Nums);
        Assert.Equal(7, GameTempData.Accomplish_Level[2]);
        Assert.Contains("Accomplish_Level", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));

        GameTempData.SaveData(true);
        GameTempData.DataInit();
        Assert.Equal(0, GameTempData.Accomplish_Level_Nums);
        Assert.Equal(new int[15], GameTempData.Accomplish_Level);
    }
}
