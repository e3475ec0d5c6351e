using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using Velnedor.Sam;
using static Velnedor.Tests.ControlsTests;

namespace Velnedor.Tests
{
    /// <summary>
    /// VelnedorSam's small classes with rules: the saved view state (SerialWrite, SerialRead), the
    /// "don't ask again" box of YesNoDialog, the Sam-side Utilities' IPv4 and MAC rules, NodeBase's
    /// number format and ReportBuilder's text. Their members are internal; they are called through
    /// reflection as the other VelnedorSam tests do.
    /// </summary>
    [TestFixture]
    public class SamBasicsTests
    {
        static readonly Assembly Sam = typeof(SerialRead).Assembly;
        static readonly Type Utilities = Sam.GetType("Velnedor.Sam.Utilities");

        // Calls an internal member, choosing the overload by the arguments' types.
        static object Call(object target, Type type, string name, params object[] args)
        {
            MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
                                               null, Array.ConvertAll(args, a => a.GetType()), null);
            return method.Invoke(target, args);
        }

        // Adapter keys no node makes: the nodes' keys start with a host name, which has no spaces.
        const string AdapterA = "Velnedor Tests A_PORT_1.1.1";
        const string AdapterB = "Velnedor Tests B_PORT_1.2.1";
        const string GlobalValue = "VelnedorTestsValue";

        [Test]
        public void SerialWriteThenSerialReadGivesEachAdapterItsOwnValues()
        {
            string program = (string)typeof(SerialRead).GetProperty("ProgramKey", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string[] created = { program, program + @"\Global", program + @"\Adapters" };
            created = Array.FindAll(created, k => Registry.CurrentUser.OpenSubKey(k) == null);
            try
            {
                // As TopLevelControl.Shutdown and PortNode.Shutdown write them.
                object writer = Activator.CreateInstance(Sam.GetType("Velnedor.Sam.SerialWrite"), true);
                Call(writer, writer.GetType(), "StartGlobal");
                Call(writer, writer.GetType(), "PutValue", GlobalValue, 250);
                Call(writer, writer.GetType(), "EndGlobal");
                Call(writer, writer.GetType(), "StartAdapter", AdapterA);
                Call(writer, writer.GetType(), "PutValue", "LoadGraph", false);
                Call(writer, writer.GetType(), "PutValue", "SnrGraph", true);
                Call(writer, writer.GetType(), "EndAdapter");
                Call(writer, writer.GetType(), "StartAdapter", AdapterB);
                Call(writer, writer.GetType(), "PutValue", "LoadGraph", true);
                Call(writer, writer.GetType(), "PutValue", "SnrGraph", false);
                Call(writer, writer.GetType(), "EndAdapter");
                Call(writer, writer.GetType(), "Close");

                // As TopLevelControl's InitExpanderView and PortNode.InitialiseGraphs read them.
                SerialRead reader = new SerialRead();
                Call(reader, typeof(SerialRead), "MoveToAdapter", AdapterA);
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", "LoadGraph", true), Is.False);
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", "SnrGraph", false), Is.True);
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", "TemperatureGraph", true), Is.True, "never saved: the default");
                Call(reader, typeof(SerialRead), "MoveToAdapter", AdapterB);
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", "LoadGraph", false), Is.True);
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", "SnrGraph", true), Is.False);
                Call(reader, typeof(SerialRead), "MoveToGlobal");
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", GlobalValue, 100), Is.EqualTo(250));
                Assert.That(Call(reader, typeof(SerialRead), "GetValue", "SnrGraph", true), Is.True, "adapter values are not global");
            }
            finally
            {
                using (RegistryKey adapters = Registry.CurrentUser.OpenSubKey(program + @"\Adapters", true))
                {
                    adapters.DeleteSubKeyTree(AdapterA, false);
                    adapters.DeleteSubKeyTree(AdapterB, false);
                }
                using (RegistryKey global = Registry.CurrentUser.OpenSubKey(program + @"\Global", true))
                {
                    global.DeleteValue(GlobalValue, false);
                }
                // The keys the test made, deepest first.
                for (int i = created.Length - 1; i >= 0; i--)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(created[i], false);
                }
            }
        }

        /// <summary>
        /// Shows the dialog modally as its callers do; once shown, the user unticks the box (its own
        /// click handler) if asked to, and presses the button. Bounded: closed after 20 s.
        /// </summary>
        static DialogResult Answer(YesNoDialog dialog, bool untick, string button, out bool offered)
        {
            bool shown = false;
            dialog.Shown += delegate
            {
                CheckBox box = Field<CheckBox>(dialog, "_showAgain");
                shown = box.Visible;
                if (untick)
                {
                    ControlsTests.Raise(box, "OnClick", EventArgs.Empty);
                }
                Field<Button>(dialog, button).PerformClick();
            };
            using (Timer guard = new Timer { Interval = 20000 })
            {
                guard.Tick += delegate { dialog.Close(); };
                guard.Start();
                DialogResult result = dialog.ShowDialog();
                offered = shown;
                return result;
            }
        }

        [Test]
        public void UntickingShowThisWarningInFutureIsWhatTheCallerReads()
        {
            // As NetworkAdapterNode asks before deleting a VLAN; it then stores ShowWarningInFuture
            // in the view's PromptOnRemove, and asks again only while that is true.
            bool offered;
            YesNoDialog asked = new YesNoDialog("Confirm Action", "Do you really want to delete this VLAN?", true);
            Assert.That(Answer(asked, true, "_no", out offered), Is.EqualTo(DialogResult.No));
            Assert.That(offered, "the box is offered");
            Assert.That(asked.ShowWarningInFuture, Is.False);

            // Left ticked, the prompt stays.
            YesNoDialog kept = new YesNoDialog("Confirm Action", "Do you really want to delete this VLAN?", true);
            Assert.That(Answer(kept, false, "_yes", out offered), Is.EqualTo(DialogResult.Yes));
            Assert.That(kept.ShowWarningInFuture, Is.True);
        }

        [Test]
        public void AWarnOnSettingOffersTheBoxOnlyUntilTheUserHasChosen()
        {
            MethodInfo showWarning = Sam.GetType("Velnedor.Sam.Const").GetMethod("ShowWarning", BindingFlags.Static | BindingFlags.NonPublic);
            bool offered;

            // Not chosen yet (0): RootViewControl asks with the box, then saves the choice.
            Assert.That(showWarning.Invoke(null, new object[] { 0 }), Is.True);
            YesNoDialog first = new YesNoDialog("Delete this team", "Do you really want to delete this team?", 0);
            Assert.That(Answer(first, true, "_yes", out offered), Is.EqualTo(DialogResult.Yes));
            Assert.That(offered, "the box is offered");
            int saved = first.ShowWarningInFuture ? 1 : 2;   // RootViewControl.cs:1836
            Assert.That(showWarning.Invoke(null, new object[] { saved }), Is.False, "not asked again");

            // Chosen to keep warning (1): asked, without the box.
            Assert.That(showWarning.Invoke(null, new object[] { 1 }), Is.True);
            YesNoDialog again = new YesNoDialog("Delete this team", "Do you really want to delete this team?", 1);
            Assert.That(Answer(again, false, "_no", out offered), Is.EqualTo(DialogResult.No));
            Assert.That(offered, Is.False, "no box once chosen");
        }

        [Test]
        public void IsValidIPv4AddressTakesClassAToCHostAddressesOnly()
        {
            // The first octet is the top byte, as Ip4Address.Address gives it.
            Func<uint, object> valid = a => Call(null, Utilities, "IsValidIPv4Address", a);
            Assert.That(valid(0x01000000u), Is.True, "1.0.0.0");
            Assert.That(valid(0x0A000102u), Is.True, "10.0.1.2");
            Assert.That(valid(0xC0A80001u), Is.True, "192.168.0.1");
            Assert.That(valid(0xDFFFFFFFu), Is.True, "223.255.255.255");
            Assert.That(valid(0x00000000u), Is.False, "0.0.0.0");
            Assert.That(valid(0x00FFFFFFu), Is.False, "0.255.255.255");
            Assert.That(valid(0xE0000001u), Is.False, "224.0.0.1, multicast");
            Assert.That(valid(0xFFFFFFFFu), Is.False, "255.255.255.255");
        }

        [Test]
        public void AnIP4AddressIsCheckedAgainOnceItsBoxesAreEdited()
        {
            IP4address address = new IP4address();
            address.Address = 0xC0A80A05u;
            Assert.That(address.IsValid, Is.True, "as set");
            Field<TextBox>(address, "by0").Text = "";
            Assert.That(address.IsValid, Is.False, "a box left empty");

            IP4address mask = new IP4address();
            mask.IsSubnetMask = true;
            mask.Address = 24;
            Field<TextBox>(mask, "by2").Text = "0";
            Assert.That(mask.IsValid, Is.False, "255.0.255.0 is no mask");
        }

        [Test]
        public void MacAddressShowsSixUpperCaseHexPairs()
        {
            Assert.That(Call(null, Utilities, "MacAddress", new byte[] { 0x00, 0x0f, 0x53, 0xab, 0x01, 0xff }),
                        Is.EqualTo("00-0F-53-AB-01-FF"));
            Assert.That(Call(null, Utilities, "MacAddress", new byte[] { 0x00, 0x0f, 0x53, 0xab, 0x01 }),
                        Is.Empty, "not six bytes");
        }

        [Test]
        public void CompareMacAddressOrdersByTheFirstDifferingByte()
        {
            Func<byte[], byte[], int> compare = (a, b) => (int)Call(null, Utilities, "CompareMacAddress", a, b);
            byte[] low = { 0x00, 0x0f, 0x53, 0x00, 0x00, 0xff };
            byte[] high = { 0x00, 0x0f, 0x53, 0x01, 0x00, 0x00 };
            Assert.That(compare(low, high), Is.LessThan(0));
            Assert.That(compare(high, low), Is.GreaterThan(0));
            Assert.That(compare(low, (byte[])low.Clone()), Is.EqualTo(0), "equal addresses");
            Assert.That(compare(new byte[] { 0x7f }, new byte[] { 0x80 }), Is.LessThan(0), "bytes are unsigned");
            Assert.That(compare(new byte[] { 0x00, 0x0f }, low), Is.LessThan(0), "the shorter first when the rest is equal");
        }

        [Test]
        public void FormatNumberAlwaysKeepsAboutThreeSignificantDigits()
        {
            Type node = Sam.GetType("Velnedor.Sam.NodeBase");
            Assert.That(Call(null, node, "FormatNumberAlways", 123456789.0), Is.EqualTo("123M"));
        }

        [Test]
        public void ReportBuilderWritesBracesAsTextAndBulletsAsListItems()
        {
            ReportBuilder text = new ReportBuilder("t", ReportBuilder.ReportFormat.Text);
            Call(text, typeof(ReportBuilder), "Line", "VLAN {5}");
            Assert.That(text.ToString(), Does.StartWith("VLAN {5}"));
            ReportBuilder html = new ReportBuilder("t", ReportBuilder.ReportFormat.HTML);
            Call(html, typeof(ReportBuilder), "Bullet", "Port 1");
            Assert.That(html.ToString(), Does.StartWith("<LI>Port 1</LI>"));
        }
    }
}
