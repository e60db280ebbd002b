/*
 * Tests CsvUtility by saving one row of public fields and loading it back, and CodeGenerator's
 * indented output from paired Start/End calls. Also tests FileUtility's save, load, listing and
 * XOR helpers, and GamePath's address and user paths.
 */
using System.Collections.Generic;
using System.IO;
using GalriTec.Common;
using GalriTec.Common.Utility;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// One public field each of int, float and string.
    /// </summary>
    private class Row : CsvLineData
    {
        public int Id;
        public float Speed;
        public string Name;
    }

    [Fact]
    public void CsvSaveThenLoad()
    {
        var csv = CsvUtility.Save(new List<Row> { new Row { Id = 7, Speed = 2.5f, Name = "sheep" } });
        var row = Assert.Single(CsvUtility.Load<Row>(csv));
        Assert.Equal((7, 2.5f, "sheep"), (row.Id, row.Speed, row.Name));
    }

    [Fact]
    public void CodeGeneratorIndents()
    {
        // Each Start call must be closed by its matching End call in reverse order. Every level
        // indents four more spaces.
        var code = new CodeGenerator();
        code.StartClass("public", "class", "A");
        code.StartMethod("void", "B()");
        code.StartBlock("if", "(x)");
        code.WriteCodeLine("y", "=", "1");
        code.EndBlock();
        code.EndMethod();
        code.EndClass();
        // Every part, braces included, is followed by one space.
        Assert.Equal("public class A \n{ \n    void B() \n    { \n        if (x) \n        { \n            y = 1 ;\n"
                     + "        } \n    } \n} \n", code.GetCode().Replace("\r\n", "\n"));
    }

    [Fact]
    public void FilesAndPaths()
    {
        var root = Path.Combine(Application.dataPath, "FileTest");
        try
        {
            // Saving into Sub creates the missing directory.
            FileUtility.Save(Path.Combine(root, "Sub", "a.txt"), "hello");
            FileUtility.Save(Path.Combine(root, "b.csv"), "x");
            FileUtility.Save(Path.Combine(root, "c.txt"), "y");
            Assert.Equal("hello", FileUtility.Load(Path.Combine(root, "Sub", "a.txt")));
            // A missing file loads as an empty string rather than throwing.
            Assert.Equal("", FileUtility.Load(Path.Combine(root, "none.txt")));
            Assert.Equal("Sub", Assert.Single(FileUtility.GetDirectorysAtRoot(root)).Name);
            Assert.Equal("b.csv", Assert.Single(FileUtility.GetFilesAtRoot(root, ".csv")).Name);
            // Listing is not recursive: the root holds b.csv and c.txt, while a.txt inside Sub is
            // not counted.
            Assert.Equal(2, FileUtility.GetFilesAtRoot(root).Length);
        }
        finally
        {
            Directory.Delete(root, true);
        }
        Assert.NotEqual("text", FileUtility.XOREncrypt("text"));
        // XOREncrypt is its own inverse, so applying it twice restores the text.
        Assert.Equal("text", FileUtility.XOREncrypt(FileUtility.XOREncrypt("text")));

        // The backslash in the middle part is split like a separator. AddressPath joins with "/",
        // and UserPath sits under dataPath/GameData.
        var path = GamePath.Create("Configs", "Sub\\A", "b.json");
        Assert.Equal("Configs/Sub/A/b.json", path.AddressPath);
        Assert.Equal(Path.Combine(Application.dataPath, "GameData", "Configs", "Sub", "A", "b.json"), path.UserPath);
    }
}
