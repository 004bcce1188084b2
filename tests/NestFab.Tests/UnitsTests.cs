/*
 * Checks UnitConverter between millimetres and inches, including its result for an UNKNOWN target.
 * Also checks the label and formatting that follow UnitSystem.CurrentUnits, and that
 * CompressStrings round-trips text with non-ASCII characters.
 */
using GlobalStatic;
using UnitsHelper;
using Xunit;

namespace NestFab.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void ConverterTurnsMillimetresIntoInchesAndBack()
        {
            // 50.8 mm is 2 inches at 25.4 mm per inch; the final argument is the number of decimal
            // places compared.
            Assert.Equal(2.0, new UnitConverter(UnitSystem.UnitType.MM, UnitSystem.UnitType.INCHES).Convert(50.8), 10);
            // The second argument sets the decimal places of the returned string.
            Assert.Equal("50.80", new UnitConverter(UnitSystem.UnitType.INCHES, UnitSystem.UnitType.MM).Convert(2.0, 2));
            Assert.Equal(-10000000000000000, new UnitConverter(UnitSystem.UnitType.MM, UnitSystem.UnitType.UNKNOWN).Convert(1.0));
        }

        [Fact]
        public void CurrentUnitsSetLabelsAndConversion()
        {
            UnitSystem.CurrentUnits = UnitSystem.UnitType.INCHES;
            Assert.Equal("in", UnitSystem.CurrentUnitsLabel);
            Assert.Equal("2.000", UnitSystem.MMValToUnitValStr(50.8));

            // CurrentUnits is static, so restoring MM keeps inches from carrying into other tests.
            UnitSystem.CurrentUnits = UnitSystem.UnitType.MM;
            Assert.Equal("mm", UnitSystem.CurrentUnitsLabel);
        }

        [Fact]
        public void CompressedStringsRoundTrip()
        {
            string text = "Part 1; 矩形 200x100; quantity 5";

            Assert.Equal(text, CompressStrings.Decompress(CompressStrings.Compress(text)));
        }
    }
}
