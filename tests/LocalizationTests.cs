/*
 * Uses reflection to check the generated string table. Its comma-separated Names must list exactly
 * 56 ISIString fields in the order reflection returns them, and each field's key must equal its
 * field name. The audio and sprite tables must be empty.
 */
using System.Linq;
using System.Reflection;
using InfinityEngine.Localization;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void NamesListsEachStringFieldInOrderMadeFromItsOwnKey()
    {
        FieldInfo[] fields = typeof(R3.strings).GetFields().Where(f => f.FieldType == typeof(ISIString)).ToArray();
        Assert.Equal(56, fields.Length);
        Assert.Equal(fields.Select(f => f.Name), R3.strings.Names.Split(','));
        Assert.All(fields, f => Assert.Equal(f.Name, ((ISIString)f.GetValue(null)).key));
        Assert.Equal("", R3.audios.Names + R3.sprites.Names);
    }
}
