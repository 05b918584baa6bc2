/*
 * Checks that DataTableManager loads its data tables from the project's data files, and that a
 * table whose file holds an unparsable row logs an error naming both file and table and stays
 * empty. Both tests point StandInPlayer at a data root and collect the errors logged while the
 * manager works. The StandInPlayer collection keeps them from running in parallel with other tests
 * that share that player's settings.
 */
using System.Collections.Generic;
using System.IO;
using TeldeRia.Common.Manager;
using UnityEngine;
using Xunit;

[Collection("StandInPlayer")]
public class ConfigTests
{
    /// <summary>
    /// Collects only Error and Exception messages raised while action runs; the handler is removed
    /// in finally, so a throwing action cannot leave it attached to later tests.
    /// </summary>
    internal static List<string> LoggedErrors(System.Action action)
    {
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        Application.logMessageReceived += log;
        try { action(); } finally { Application.logMessageReceived -= log; }
        return errors;
    }

    // The start loads every table before the main scene; the game then reads rows by key.
    [Fact]
    public void InitLoadsEveryTableFromTheDataFilesAndRowsReadBack()
    {
        StandInPlayer.Setup(null, null);
        List<string> errors = LoggedErrors(DataTableManager.Init);
        Assert.True(errors.Count == 0, string.Join("\n", errors));

        Assert.Equal("Red robe", DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(2).Title);
        Assert.Null(DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(99));
    }

    // A row that does not parse fails its table's load, which is logged with the file; the table stays empty.
    [Fact]
    public void ATableWithAMalformedRowIsReportedAndLeftEmpty()
    {
        string repo = Application.dataPath;
        string root = Path.Combine(Path.GetTempPath(), "config-tests-" + Path.GetRandomFileName());
        string goods = "assetsbundle/config/XmlRes/gameres/Config/Goods.Xml";
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, goods)));
        // Copies the real Goods.Xml into a temporary root with Categoriy="401" turned into a word,
        // so that row cannot parse as a number.
        File.WriteAllText(Path.Combine(root, goods), File.ReadAllText(Path.Combine(repo, goods)).Replace("Categoriy=\"401\"", "Categoriy=\"robe\""));
        // Unloaded first so the Get below loads the table again from the new root instead of
        // reusing the one the other test loaded.
        DataTableManager.UnloadConfig<ConfigGoods>();
        StandInPlayer.Setup(root, null);
        try
        {
            List<string> errors = LoggedErrors(() => DataTableManager.Get<ConfigGoods>());
            Assert.Contains(errors, e => e.Contains("Goods.Xml") && e.Contains("ConfigGoods"));
            Assert.Null(DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(1));
        }
        finally
        {
            // Unloading and resetting the root again leaves the real table to be loaded by
            // whichever test runs next.
            DataTableManager.UnloadConfig<ConfigGoods>();
            StandInPlayer.Setup(null, null);
            Directory.Delete(root, true);
        }
    }
}
