/*
 * Checks helpers of VelnedorWMI that need no WMI connection: which completion codes count as
 * errors, how names are escaped for WQL, and how driver versions given as int arrays are packed
 * and compared. Each test calls a static helper with fixed inputs and asserts the exact result.
 */
using System;
using NUnit.Framework;
using Velnedor.WMI;
using Velnedor.WMI.EFX;

namespace Velnedor.Tests
{
	/// <summary>
	/// The rules of VelnedorWMI that need no WMI: completion codes, WQL string escaping and the
	/// driver version checks.
	/// </summary>
	[TestFixture]
	public class WmiRulesTests
	{
		// EFX.IsError

		[Test]
		public void IsError_SuccessIsNoError()
		{
			Assert.That(EFX.IsError((uint)EFX.CompletionCode.Success), Is.False);
		}

		[TestCase(EFX.CompletionCode.ApplyRequiredByDriver)]
		[TestCase(EFX.CompletionCode.RebootRequiredByDriver)]
		public void IsError_ApplyOrRebootRequiredIsSuccessPendingActivation(EFX.CompletionCode cc)
		{
			// Both pending-activation codes count as success in IsError.
			Assert.That(EFX.IsError((uint)cc), Is.False);
		}

		[TestCase((uint)EFX.CompletionCode.GenericFailure)]
		[TestCase(5u)]
		[TestCase(0x20000002u)]
		public void IsError_AnyOtherCodeIsAnError(uint cc)
		{
			Assert.That(EFX.IsError(cc), Is.True);
		}

		// EFX.EscapeForWmiQuery

		[Test]
		public void Escape_DoublesEachBackslash()
		{
			// Every single backslash becomes two, including each of a leading pair; all other
			// characters pass through unchanged.
			Assert.That(EFX.EscapeForWmiQuery(@"PCI\VEN_1924&DEV_0803\4&1"), Is.EqualTo(@"PCI\\VEN_1924&DEV_0803\\4&1"));
			Assert.That(EFX.EscapeForWmiQuery(@"\\SIMHOST\root"), Is.EqualTo(@"\\\\SIMHOST\\root"));
		}

		[Test]
		public void Escape_PutsABackslashBeforeEachSingleQuote()
		{
			Assert.That(EFX.EscapeForWmiQuery("Bob's 'NIC'"), Is.EqualTo(@"Bob\'s \'NIC\'"));
		}

		[Test]
		public void Escape_TrimsSurroundingBlanks()
		{
			// The tab and spaces at both ends are removed, while the inner space stays.
			Assert.That(EFX.EscapeForWmiQuery(" \tEthernet 2  "), Is.EqualTo("Ethernet 2"));
		}

		[Test]
		public void Escape_NullNameThrows()
		{
			// Null is not checked for, so the helper fails with NullReferenceException.
			Assert.Throws<NullReferenceException>(() => EFX.EscapeForWmiQuery(null));
		}

		// Driver version (Utilities)

		[Test]
		public void MakeLongVersion_ThreePartVersionIsBuildZero()
		{
			// A three-part version is packed as if its fourth part were 0.
			Assert.That(Utilities.MakeLongVersion(new int[] { 2, 2, 18 }), Is.EqualTo(Utilities.MakeLongVersion(2, 2, 18, 0)));
		}

		[Test]
		public void MakeLongVersion_NullOrShortVersionIsZero()
		{
			Assert.That(Utilities.MakeLongVersion(null), Is.EqualTo(0UL));
			// Fewer than three parts gives 0, the same as null.
			Assert.That(Utilities.MakeLongVersion(new int[] { 4, 1 }), Is.EqualTo(0UL));
		}

		[Test]
		public void IsVersionGreaterEqual_HigherFieldOutranksAllLowerOnes()
		{
			// In the packed comparison a higher major number beats any minor, revision and build.
			Assert.That(Utilities.IsVersionGreaterEqual(new int[] { 3, 0, 0, 0 }, 2, 9, 99, 9999), Is.True);
			Assert.That(Utilities.IsVersionGreaterEqual(new int[] { 2, 9, 99, 9999 }, 3, 0, 0, 0), Is.False);
		}

		[Test]
		public void IsBuildGreaterEqual_Driver41AndUpPassesAnyBuild()
		{
			// From 4.1 on, the build number is not checked at all.
			Assert.That(Utilities.IsBuildGreaterEqual(new int[] { 4, 1, 0, 0 }, 1055), Is.True);
			Assert.That(Utilities.IsBuildGreaterEqual(new int[] { 5, 0, 0, 0 }, 1055), Is.True);
		}

		[Test]
		public void IsBuildGreaterEqual_BelowDriver41ComparesTheBuild()
		{
			// Below 4.1 the fourth part must reach the given build: 1055 passes and 1054 fails.
			Assert.That(Utilities.IsBuildGreaterEqual(new int[] { 4, 0, 9, 1055 }, 1055), Is.True);
			Assert.That(Utilities.IsBuildGreaterEqual(new int[] { 4, 0, 9, 1054 }, 1055), Is.False);
		}

		[Test]
		public void IsBuildGreaterEqual_ThreePartVersionBelow41CountsAsBuildZero()
		{
			// A missing fourth part reads as build 0, so only a required build of 0 passes.
			Assert.That(Utilities.IsBuildGreaterEqual(new int[] { 3, 2, 1 }, 0), Is.True);
			Assert.That(Utilities.IsBuildGreaterEqual(new int[] { 3, 2, 1 }, 1), Is.False);
		}

		[Test]
		public void IsAcceptibleDriverVersion_Minimum2218AnyBuild()
		{
			// The floor is 2.2.18 with any build; 2.2.17 fails even with a high build.
			Assert.That(Utilities.IsAcceptibleDriverVersion(new int[] { 2, 2, 18, 0 }), Is.True);
			Assert.That(Utilities.IsAcceptibleDriverVersion(new int[] { 2, 2, 17, 9999 }), Is.False);
		}

		[Test]
		public void IsAcceptibleDriverVersion_NoRootIsRejected()
		{
			// A null root means no version is known, so the driver is rejected.
			Assert.That(Utilities.IsAcceptibleDriverVersion((EFX_Root)null), Is.False);
		}
	}
}
