/*
 * Exercises GBbas.Rellena_CodigoCliente and IniFile with xUnit facts, the IniFile ones against a
 * temporary file. Each file test writes fixed lines, asserts the values read back, then deletes
 * the file.
 */
using System.IO;
using JalviRen;
using Xunit;

public class JalviRenTests
{
    [Fact]
    public void RellenaCodigoClientePadsTheKeyAndRefusesTenCharactersAndNull()
    {
        // The dotted input is expected to become a ten-character key, while input already ten long
        // and null both expect an empty string.
        Assert.Equal("4300001234", GBbas.Rellena_CodigoCliente("12.34"));
        Assert.Equal("", GBbas.Rellena_CodigoCliente("4300001234"));
        Assert.Equal("", GBbas.Rellena_CodigoCliente(null));
    }

    [Fact]
    public void IniFileReadsAKeyOfASectionAndGivesEmptyForAMissingKey()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "[EMPRESA]", "10=B12345678", "[RETO]", "formato autorizado = A" });

        IniFile ini = new IniFile(path);

        // Key and section are looked up regardless of case, and key "10" sits under EMPRESA, so
        // asking RETO for it expects empty.
        Assert.Equal("A", ini.Read("Formato Autorizado", "reto"));
        Assert.Equal("", ini.Read("10", "RETO"));
        File.Delete(path);
    }

    [Fact]
    public void IniFileWritesAValueThatReadsBack()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "[RETO]", "bultos=0", "[Ventas]", "tipo_pred_rectificativa=G" });
        IniFile ini = new IniFile(path);

        ini.Write("bultos", "1", "RETO");
        ini.Write("activdenominacioncomun", "1", "RETO");

        Assert.Equal("1", ini.Read("bultos", "RETO"));
        Assert.Equal("1", ini.Read("activdenominacioncomun", "RETO"));
        // A fresh IniFile over the same path shows the writes left the Ventas section readable.
        Assert.Equal("G", new IniFile(path).Read("tipo_pred_rectificativa", "Ventas"));
        File.Delete(path);
    }
}
