/*
 * Checks that enum fields store a value as its number, not its name. A single enum field and an
 * enum list field are saved and loaded. The single field is then pointed at a type name that does
 * not resolve, and after that at another enum type; the stored number is read through whichever
 * type is current. Enums whose underlying type differs from the field's storage type are rejected.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using Xunit;
using static BGDatabase.Tests.Fields.FieldTestUtil;

namespace BGDatabase.Tests.Fields
{
    /// <summary>
    /// Rain is 5, which in FieldTestLetters is F, so the retyping step below reads Rain back as F.
    /// </summary>
    public enum FieldTestWeather
    {
        Sun,
        Rain = 5
    }

    public enum FieldTestLetters
    {
        A,
        B,
        C,
        D,
        E,
        F
    }

    /// <summary>
    /// Byte-based, so its underlying type differs from the int the field stores.
    /// </summary>
    public enum FieldTestSmall : byte
    {
        One = 1
    }

    public class EnumFieldTests
    {
        [Fact]
        public void EnumValuesKeepTheirNumbersWhenTheEnumTypeIsMissingOrChanged()
        {
            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, "Enums");
            var field = new BGFieldEnum(meta, "weather", typeof(FieldTestWeather));
            var list = new BGFieldEnumList(meta, "forecast", typeof(FieldTestWeather)) { Mode = BGFieldEnumListModeEnum.LimitedMultiply };
            // A rejected constructor must leave no half-added field on the table.
            Assert.Throws<BGException>(() => new BGFieldEnum(meta, "small", typeof(FieldTestSmall)));
            Assert.False(meta.HasField("small"));
            var row = meta.NewEntity();
            field[row.Index] = FieldTestWeather.Rain;
            list[row.Index] = new List<Enum> { FieldTestWeather.Rain, FieldTestWeather.Sun, FieldTestWeather.Rain };

            var loaded = SaveAndLoad(repo);
            var loadedField = Field<BGFieldEnum>(loaded, "Enums", "weather");
            var loadedList = Field<BGFieldEnumList>(loaded, "Enums", "forecast");
            Assert.Equal(FieldTestWeather.Rain, loadedField[0]);
            Assert.Equal(new List<Enum> { FieldTestWeather.Rain, FieldTestWeather.Sun, FieldTestWeather.Rain }, loadedList[0]);
            Assert.Equal(BGFieldEnumListModeEnum.LimitedMultiply, loadedList.Mode);

            // With an unresolvable type name, the field keeps the name and the stored number, but
            // the value reads as null and EnumType throws until a type is set.
            loadedField.ConfigFromString("Renamed.Weather");
            Assert.Null(loadedField.EnumTypeNullable);
            Assert.Equal("Renamed.Weather", loadedField.EnumTypeName);
            Assert.Null(loadedField[0]);
            Assert.Throws<BGException>(() => loadedField.EnumType);
            loadedField.EnumType = typeof(FieldTestLetters);
            Assert.Equal(FieldTestLetters.F, loadedField[0]);
            Assert.Throws<BGException>(() => loadedField.EnumType = typeof(FieldTestSmall));
            Assert.NotNull(BGFieldEnumA<int>.GetErrorForEnumType(typeof(FieldTestSmall), typeof(int)));
            Assert.Null(BGFieldEnumA<byte>.GetErrorForEnumType(typeof(FieldTestSmall), typeof(byte)));
        }
    }
}
