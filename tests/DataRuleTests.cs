// Rules and error paths of the data utilities: tables, timers, text files, the shop config with its DES-coded flags.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Cryptography;
using io;
using TallaFen.Tools.Shop;
using TextTool;
using UnityEngine;
using Xunit;

public class DataRuleTests : GameTest
{
    const string Table = "id\tname\ttext\r\n1\tone\tuno\r\n2\ttwo\tdos\r\n";

    // A lookup by column name, or by index when no name is given; a miss gives an empty string.
    // An empty cell keeps the cells after it in their columns; lines may end in "\n" alone.
    [Theory]
    [InlineData(Table, "2", "text", 0, "dos")]
    [InlineData(Table, "2", null, 1, "two")]
    [InlineData(Table, "3", "text", 0, "")]
    [InlineData(Table, "1", "none", 0, "")]
    [InlineData(Table, "1", null, 3, "")]
    [InlineData("id\tname\ttext\r\n1\t\tuno\r\n", "1", "text", 0, "uno")]
    [InlineData("id\tname\ttext\n1\tone\tuno\n", "1", "text", 0, "uno")]
    [InlineData("", "1", "text", 0, "")]
    [InlineData("", "1", null, 0, "")]
    public void TableLookupsMissQuietly(string table, string id, string column, int index, string expected)
    {
        TableReader reader = new TableReader(table);
        Assert.Equal(expected, column != null ? reader.GetData(id, column) : reader.GetData(id, index));
    }

    [Fact]
    public void TableWithARepeatedIdIsRefused()
    {
        Assert.Throws<System.ArgumentException>(() => new TableReader("id\tname\r\n1\ta\r\n1\tb\r\n"));
    }

    // A timer from 0 to 10 over one second, run by steps of 0.25, 1 and 2.5 seconds, then reset and run 0.25 again.
    // A loop turns back at each end; a reverse run goes from the end value to the begin value.
    [Theory]
    [InlineData("f", false, 2.5f, 10f, 10f, true)]
    [InlineData("fr", false, 7.5f, 0f, 0f, true)]
    [InlineData("f", true, 2.5f, 7.5f, 2.5f, false)]
    [InlineData("fr", true, 7.5f, 2.5f, 7.5f, false)]
    [InlineData("v", true, 2.5f, 7.5f, 2.5f, false)]
    [InlineData("vr", false, 7.5f, 0f, 0f, true)]
    public void TimerRunsOnceLoopsOrReverses(string run, bool loop, float first, float second, float third, bool finished)
    {
        clTimerBetweenValue timer = run.StartsWith("v")
            ? new clTimerBetweenValue(1f, Vector3.zero, new Vector3(10f, 0f, 0f), loop)
            : new clTimerBetweenValue(1f, 0f, 10f, loop);
        System.Func<float, float> step = t => run == "f" ? timer.fRun(t)
            : run == "fr" ? timer.fRunReverse(t)
            : run == "v" ? timer.vRun(t).x
            : timer.vRunReverse(t).x;

        Assert.Equal(first, step(0.25f), 4);
        Assert.Equal(second, step(1f), 4);
        Assert.Equal(third, step(2.5f), 4);
        Assert.Equal(finished, timer.isFinished());
        Assert.Equal(finished ? 1 : 0, timer.miFinished);

        timer.reset();
        Assert.Equal(first, step(0.25f), 4);
    }

    // A reader that could not open reads nothing, whether from a file or from a text.
    [Theory]
    [InlineData("file", null)]
    [InlineData("file", "")]
    [InlineData("file", "missing.txt")]
    [InlineData("text", null)]
    [InlineData("text", "")]
    public void ReaderThatCannotOpenReadsNothing(string from, string source)
    {
        if (from == "file" && !string.IsNullOrEmpty(source))
        {
            source = Path.Combine(DataPath, source);
        }
        CTextFileReader reader = CTextFileReader.create();

        Assert.False(from == "file" ? reader.openFromFile(source) : reader.openFromText(source));
        Assert.False(reader.isValid());
        Assert.True(reader.isEof());
        string line;
        Assert.False(reader.readText(out line));
        Assert.Equal(string.Empty, line);
        Assert.Equal(0, reader.Position);
        Assert.Equal(0UL, reader.FileSize);
    }

    // A file is read in the encoding asked for.
    [Fact]
    public void ReaderReadsFileInTheGivenEncoding()
    {
        string file = Path.Combine(DataPath, "latin1.txt");
        File.WriteAllText(file, "caf\u00e9", System.Text.Encoding.Latin1);
        string line;
        Assert.True(CTextFileReader.createFromFile(file, System.Text.Encoding.Latin1).readText(out line));
        Assert.Equal("caf\u00e9", line);
    }

    // Writer names are relative to Application.dataPath; a folder that does not exist cannot be written.
    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("nofolder/out.txt")]
    public void WriterThatCannotOpenWritesNothing(string name)
    {
        string target = Path.Combine(DataPath, "nofolder", "out.txt");
        if (!string.IsNullOrEmpty(name))
        {
            name = Path.GetRelativePath(Application.dataPath, Path.Combine(DataPath, name));
        }

        CTextFileWriter writer = CTextFileWriter.createFromFile(name, false);
        writer.appendText("a");
        writer.writeText("b");
        writer.writeText("{0}", 1);

        Assert.Equal(string.Empty, writer.PathFileName);
        Assert.Equal(0UL, writer.FileSize);
        Assert.False(File.Exists(target));
    }

    // Opening the open file again appends to it, or starts it anew (a plain name, so that it is the same file).
    [Theory]
    [InlineData(true, "first|second")]
    [InlineData(false, "2")]
    public void WriterOpenedAgainAppendsOrStartsAnew(bool append, string expected)
    {
        string name = "again-" + System.Guid.NewGuid().ToString("N") + ".txt";
        CTextFileWriter writer = CTextFileWriter.createFromFile(name, false);
        writer.writeText("first");
        Assert.True(writer.openFromFile(name, append));
        writer.writeText(append ? "second" : "2");
        writer.close();
        string text = string.Join("|", File.ReadAllLines(Path.Combine(Application.dataPath, name)));
        File.Delete(Path.Combine(Application.dataPath, name));
        Assert.Equal(expected, text);
    }

    // ---- Shop config: each flag is stored as a DES-coded random number, even when set, odd when not.
    static string ConfigFile(string name)
    {
        return Path.Combine(Application.persistentDataPath, "Resources", "Data", name);
    }

    static int Decoded(XmlElement element, string attribute)
    {
        return int.Parse(DES.DESDecrypt(element.GetAttribute(attribute)));
    }

    static TridShopItem Item(string name, bool activated)
    {
        TridShopItem item = new GameObject(name).AddComponent<TridShopItem>();
        item.IsActivated = activated;
        return item;
    }

    [Fact]
    public void ShopConfigSavesCodedFlagsKeepsABackupAndLoadsThem()
    {
        Boot();
        TridShopItem red = Item("red", true), blue = Item("blue", false);
        Shop.Inst.IsNoAds = false;
        ShopConfigHelper.SaveConfig(new IShopItem[] { red, blue });
        Shop.Inst.IsNoAds = true;
        red.IsActivated = false;
        blue.IsActivated = true;
        ShopConfigHelper.SaveConfig(new IShopItem[] { red, blue });

        Assert.True(File.Exists(ConfigFile("LastShop.xml")));
        Assert.False(File.Exists(ConfigFile("TempShop.xml")));
        XmlDocument doc = new XmlDocument();
        doc.Load(ConfigFile("Shop.xml"));
        XmlElement root = doc.DocumentElement;
        Assert.Equal(0, Decoded(root, "ADS") % 2);
        Assert.Equal(1, Decoded((XmlElement)root.ChildNodes[0], "Price") % 2);
        Assert.Equal(0, Decoded((XmlElement)root.ChildNodes[1], "Price") % 2);
        doc.Load(ConfigFile("LastShop.xml"));
        Assert.Equal(1, Decoded(doc.DocumentElement, "ADS") % 2);

        Shop.Inst.IsNoAds = false;
        Dictionary<string, bool> loaded = ShopConfigHelper.LoadConfig();
        Assert.True(Shop.Inst.IsNoAds);
        Assert.Equal(new Dictionary<string, bool> { { "red", false }, { "blue", true } }, loaded);
    }

    // A config written by hand: "even"/"odd" stand for coded even/odd numbers, anything else is written as is.
    // Only a well-formed, decodable even number sets a flag; the backup is not read; a broken file gives nothing.
    [Theory]
    [InlineData("TempShop.xml", "even", "even", true, true)]
    [InlineData("LastShop.xml", "even", "even", false, null)]
    [InlineData("Shop.xml", "abcd", "abcd", false, false)]
    [InlineData("Shop.xml", "", "even", false, true)]
    [InlineData("Shop.xml", "4", "even", false, null)]
    [InlineData("Shop.xml", "<", "even", false, null)]
    public void ShopConfigSetsFlagsOnlyFromCodedEvenNumbers(string file, string ads, string price, bool noAds, bool? red)
    {
        Boot();
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile(file)));
        System.Func<string, string> code = v => v == "even" ? DES.DESEncrypt("4") : v == "odd" ? DES.DESEncrypt("7") : v;
        File.WriteAllText(ConfigFile(file), "<Items SelectedItem=\"\" ADS=\"" + code(ads) + "\"><Item Name=\"red\" Price=\"" + code(price) + "\" /></Items>");

        Dictionary<string, bool> loaded = ShopConfigHelper.LoadConfig();

        Assert.Equal(noAds, Shop.Inst.IsNoAds);
        Assert.Equal(red, loaded.ContainsKey("red") ? loaded["red"] : (bool?)null);
    }
}
