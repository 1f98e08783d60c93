/*
 * Pins the expected behaviour of Utility's string checks, its centring helper and its per-user
 * registry values, each read with a default that stands in for a missing value.
 */
using Microsoft.Win32;
using WellaVia.Core;
using Xunit;

namespace WellaVia.Tests.UI
{
	public class UtilityTests
	{
		[Theory]
		[InlineData("101", true)]
		[InlineData("007", true)]
		[InlineData("5/6", false)]
		[InlineData("-3", false)]
		[InlineData("1a", false)]
		[InlineData("", false)]
		[InlineData(null, false)]
		public void IsNumericAcceptsDigitsOnly(string text, bool expected)
		{
			Assert.Equal(expected, Utility.IsNumeric(text));
		}

		[Fact]
		public void IsEmptyMeansNullOrNoCharacters()
		{
			Assert.True(Utility.IsEmpty(null));
			Assert.True(Utility.IsEmpty(string.Empty));
			Assert.False(Utility.IsEmpty(" "));
		}

		[Fact]
		public void CenterMinZeroCentresAndNeverGoesBelowZero()
		{
			// The offset is (outer - inner) / 2: (100 - 40) / 2 = 30, while (100 - 140) / 2 = -20
			// is clamped to 0; the double overload keeps the fraction, as 2.5 shows.
			Assert.Equal(30, Utility.CenterMinZero(40, 100));
			Assert.Equal(0, Utility.CenterMinZero(140, 100));
			Assert.Equal(2.5, Utility.CenterMinZero(5.0, 10.0));
			Assert.Equal(0.0, Utility.CenterMinZero(15.0, 10.0));
		}

		[Fact]
		public void UserValuesRoundTripAndMissingOnesGiveTheDefault()
		{
			string product = "WellaViaTestProduct";
			try
			{
				// These reads come before any write, so the defaults show what a missing value
				// gives.
				Assert.Equal(-1, Utility.GetUserApplicationRegistryInt(product, "LastWidth", -1));
				Assert.Null(Utility.GetUserApplicationRegistryString(product, "LastCheckForUpdates", null));

				Utility.SetUserApplicationRegistryInt(product, "LastWidth", 1280);
				Utility.SetUserApplicationRegistryBool(product, "LastMaximized", true);
				Utility.SetUserApplicationRegistryString(product, "LastCheckForUpdates", "2026-12-10");

				Assert.Equal(1280, Utility.GetUserApplicationRegistryInt(product, "LastWidth", -1));
				Assert.True(Utility.GetUserApplicationRegistryBool(product, "LastMaximized", false));
				Assert.Equal("2026-12-10", Utility.GetUserApplicationRegistryString(product, "LastCheckForUpdates", null));
				// The test writes nothing machine-wide, so this read takes the missing-value path.
				Assert.Null(Utility.GetLocalMachineApplicationRegistryString(product, "InstallDirectory", null));
			}
			finally
			{
				// Passing false lets the clean-up succeed even when an assertion failed before
				// anything was written.
				Registry.CurrentUser.DeleteSubKeyTree("Software\\Weltalix\\WellaVia\\" + product, false);
			}
		}
	}
}
