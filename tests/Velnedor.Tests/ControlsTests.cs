/*
 * Tests the VelnedorControls widgets by building them in real forms, calling their non-public
 * handlers through reflection, pumping the message loop and then reading their private fields. Its
 * internal static helpers (Raise, Shown, WaitFor, Field) are shared: other fixtures, such as the
 * boot ROM and cable tests, import them statically. ControlsTests holds independent tests of
 * SfNumericUpDown, BarGraphRenderer, Ip4Address and Wizard. ExpanderViewTests builds a new form
 * and node tree before each test and disposes it afterwards, so the tests share no expand or
 * select state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Velnedor.Controls;

namespace Velnedor.Tests
{
	/// <summary>
	/// VelnedorControls under Xvfb: the Sf* state controls, Ip4Address and the Wizard's Skip and
	/// NextPreHook.
	/// </summary>
	[TestFixture]
	public class ControlsTests
	{
		// Calls a control's own (protected or private) handler, as the window would.
		internal static void Raise(object target, string handler, params object[] args)
		{
			Type type = target.GetType();
			MethodInfo method;
			// A private handler is found only on the class that declares it.
			while ((method = type.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) == null)
				type = type.BaseType;
			// args is passed as the handler's own parameter list, so callers must match its
			// signature; an exception thrown inside the handler comes back wrapped in a
			// TargetInvocationException.
			method.Invoke(target, args);
		}

		internal static void Shown(Control c)
		{
			// Refresh paints synchronously, and DoEvents then handles the queued layout and paint
			// messages, so the asserts that follow see the updated positions.
			c.Refresh();
			Application.DoEvents();
		}

		// Waits for condition while the window's messages are pumped; false after the time is up.
		internal static bool WaitFor(Func<bool> condition, int seconds = 60)
		{
			// The condition is checked before any pumping, so one that is already true returns at
			// once; otherwise it is polled about every 50 ms, which is roughly 1200 polls in the
			// 60 s default.
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return true;
		}

		// A window's or control's own (private) field.
		internal static T Field<T>(object o, Type declaring, string name)
		{
			// Type.GetField does not return private fields declared on a base class, so callers
			// name the declaring type; the Wizard tests pass typeof(Wizard) because the runtime
			// type may be a subclass. The cast unboxes value-type fields such as Rectangle.
			return (T)declaring.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		internal static T Field<T>(object o, string name)
		{
			// Looks the field up on the runtime type, which is enough only when that type declares
			// it.
			return Field<T>(o, o.GetType(), name);
		}

		// Sf* state controls

		[Test]
		public void SfNumericUpDown_ReportsDirtyAndDefaultAndApplies()
		{
			SfNumericUpDown n = new SfNumericUpDown();
			int changes = 0;
			n.ValueChangedEx += delegate { changes++; };
			n.DefaultValue = 10;
			n.InitialValue = 5;
			Assert.That(n.IsDirty, Is.False, "loading is not an edit");
			Assert.That(n.IsDefault, Is.False);

			n.Value = 7;
			Assert.That(n.IsDirty, Is.True);
			// The three assignments above raise ValueChangedEx twice in total; the test fixes that
			// count.
			Assert.That(changes, Is.EqualTo(2));
			((IStateControl)n).Apply();
			Assert.That(n.IsDirty, Is.False);
			// Apply makes the current value the new baseline, so IsDirty clears and InitialValue
			// follows Value.
			Assert.That(n.InitialValue, Is.EqualTo(7));

			((IStateControl)n).UseDefault();
			Assert.That(n.GetValue(), Is.EqualTo(10));
			// The default of 10 differs from the applied baseline of 7, so the control reports
			// both default and dirty at once.
			Assert.That(n.IsDefault && n.IsDirty, Is.True);
		}

		// BarGraphRenderer

		[Test]
		public void BarGraphRenderer_TextIsMeasuredInItsFontAndLabelsSitUnderTheirBars()
		{
			using (Form owner = new Form())
			{
				owner.Show();
				BarGraphRenderer graph = new BarGraphRenderer(owner);
				graph.Caption = "Load";
				graph.BarCount = 2;
				graph.HorizontalLabels = new[] { "Tx", "Rx" };
				graph.Font = new Font(FontFamily.GenericSansSerif, 20f);
				graph.Size = new Size(200, 150);

				Size caption = Field<Rectangle>(graph, "_captionRect").Size;
				Assert.That(caption.Height, Is.GreaterThan(20), "the caption is measured in the 20 pt font");
				List<BarGraphRenderer.BarData> bars = Field<List<BarGraphRenderer.BarData>>(graph, "_bars");
				List<Rectangle> labels = Field<List<Rectangle>>(graph, "_columnLabelRects");
				for (int i = 0; i < 2; i++)
				{
					int barCentre = bars[i].Bounds.Left + bars[i].Bounds.Width / 2;
					// The centres are compared within 1 pixel because each one halves an integer
					// width; a bar at Left 20 with Width 41 centres at 40.
					Assert.That(labels[i].Left + labels[i].Width / 2, Is.EqualTo(barCentre).Within(1), "label " + i);
				}
			}
		}

		[Test]
		public void BarGraphRenderer_TheInteriorBorderInsetsTheGraphOnce()
		{
			using (Form owner = new Form())
			{
				owner.Show();
				BarGraphRenderer graph = new BarGraphRenderer(owner);
				graph.BarCount = 2;
				graph.Size = new Size(200, 150);
				Rectangle plain = Field<Rectangle>(graph, "_graphBounds");
				graph.InteriorBorder = new Size(5, 4);
				// Inflating by negative amounts shrinks every side, so a 180x130 area at (10,10)
				// becomes 170x122 at (15,14). Equality shows that the border is subtracted only
				// once.
				Assert.That(Field<Rectangle>(graph, "_graphBounds"), Is.EqualTo(Rectangle.Inflate(plain, -5, -4)));
			}
		}

		// Ip4Address

		[Test]
		public void Ip4Address_ParsesAndRoundTrips()
		{
			Ip4Address ip = new Ip4Address();
			ip.Text = "10.1.2.3";
			Assert.That(ip.Address, Is.EqualTo(0x0A010203u));
			Assert.That(ip.SuggestedIPv4Mask, Is.EqualTo("255.0.0.0"));

			ip.Address = 0xC0A80001u;
			Assert.That(ip.Text, Is.EqualTo("192.168.0.1"));
			Assert.That(ip.SuggestedIPv4Mask, Is.EqualTo("255.255.255.0"));

			ip.Text = "192.168..1";
			// An empty third field makes AnyBlank true while the other fields keep Blank false.
			Assert.That(ip.AnyBlank && !ip.Blank, Is.True);
			Assert.That(ip.Address, Is.EqualTo(0u), "an incomplete address reads as 0");
			ip.Clear();
			Assert.That(ip.Blank, Is.True);
			// Clear empties all four fields, leaving only the three dots between them.
			Assert.That(ip.Text, Is.EqualTo("..."));
		}

		[TestCase("255.255.255.0", true)]
		[TestCase("255.255.255.255", true)]
		[TestCase("255.0.255.0", false)]
		[TestCase("255.255.254.1", false)]
		[TestCase("255.255..0", false)]
		public void Ip4Address_IsValidSubnet(string text, bool valid)
		{
			Ip4Address ip = new Ip4Address();
			ip.Text = text;
			Assert.That(ip.IsValidSubnet, Is.EqualTo(valid));
		}

		[Test]
		public void Ip4Address_FieldRangeIsEnforcedOnLeaveAndEditsAreDirty()
		{
			Ip4Address ip = new Ip4Address();
			ip.InitialValue = 0x0A000001u;
			// Field 0 is limited to 1 through 223, and the range is applied when the field loses
			// focus.
			ip.SetFieldRange(0, 1, 223);
			TextBox first = (TextBox)ip.Controls[0];
			first.Text = "230";
			Raise(first, "OnLeave", EventArgs.Empty);
			Assert.That(ip.Text, Is.EqualTo("223.0.0.1"));
			Assert.That(ip.IsDirty, Is.True);
		}

		// Wizard

		class HookedWizard : Wizard
		{
			public bool Allow = true;
			public List<WizardPage> Hooked = new List<WizardPage>();

			protected override bool NextPreHook(WizardPage currentPage)
			{
				Hooked.Add(currentPage);
				// The call records every page it is given. Because of the short-circuit, the base
				// hook is consulted only while Allow is true.
				return Allow && base.NextPreHook(currentPage);
			}
		}

		class RefusingPage : WizardPage
		{
			public override bool OnBeginFinish(Wizard parent) { return false; }
		}

		[Test]
		public void Wizard_RefusedFinishKeepsCancelAndStepList()
		{
			using (Wizard wizard = new Wizard())
			{
				// With a single page, the first page is also the last, so Finish is available
				// immediately.
				wizard.Items = new List<WizardPage> { new RefusingPage() };
				wizard.Show();
				Application.DoEvents();
				Raise(wizard, "finished_Click", wizard, EventArgs.Empty);
				// The refused finish must leave Cancel and the step list enabled, so the user can
				// still leave or move.
				Assert.That(Field<Button>(wizard, typeof(Wizard), "cancel").Enabled, "Cancel");
				Assert.That(Field<ListBox>(wizard, typeof(Wizard), "actionList").Enabled, "the step list");
			}
		}

		[Test]
		public void Wizard_StepsOverSkippedPagesAndStopsWhenNextPreHookRefuses()
		{
			using (HookedWizard wizard = new HookedWizard())
			{
				WizardPage p1 = new WizardPage("one"), p2 = new WizardPage("two"), p3 = new WizardPage("three");
				p2.Skip = true;
				wizard.Items = new List<WizardPage> { p1, p2, p3 };
				wizard.Show();
				Application.DoEvents();

				Raise(wizard, "next_Click", wizard, EventArgs.Empty);
				Assert.That(p3.Visible && !p2.Visible, Is.True, "Next skips page two");
				Raise(wizard, "previous_Click", wizard, EventArgs.Empty);
				Assert.That(p1.Visible && !p2.Visible, Is.True, "Previous skips it too");

				wizard.Allow = false;
				Raise(wizard, "next_Click", wizard, EventArgs.Empty);
				Assert.That(p1.Visible && !p3.Visible, Is.True, "a refusing hook keeps the page");
				// p1 appears twice: once for the first Next and once for the refused Next.
				// Previous does not go through the hook.
				Assert.That(wizard.Hooked, Is.EqualTo(new[] { p1, p1 }));

				wizard.Allow = true;
				Raise(wizard, "next_Click", wizard, EventArgs.Empty);
				foreach (WizardPage p in new[] { p1, p3 })
				{
					// Toggling EnableNext on each page makes the wizard recompute the Next button;
					// on the last step it stays disabled.
					p.EnableNext = false;
					p.EnableNext = true;
				}
				Assert.That(Field<Button>(wizard, typeof(Wizard), "next").Enabled, Is.False, "no Next on the last step");
			}
		}
	}

	/// <summary>
	/// An ExpanderView with columns, nodes, a child and a detail, driven through its own handlers.
	/// </summary>
	[TestFixture]
	public class ExpanderViewTests
	{
		// Counts the clicks the display passes on as outside any node.
		class CountingView : ExpanderView
		{
			public int Unhandled;

			public override void UnhandledDisplayRightClick(MouseEventArgs e)
			{
				// Only clicks that the display passes on as outside every node reach this
				// override.
				Unhandled++;
			}
		}

		Form _form;
		CountingView _view;
		Control _display;
		ExpanderViewNode _a, _a1, _b;
		ExpanderViewNodeDetail _detail;

		[SetUp]
		public void SetUp()
		{
			_form = new Form();
			_form.ClientSize = new Size(600, 400);
			_view = new CountingView();
			_view.Dock = DockStyle.Fill;
			_form.Controls.Add(_view);
			ExpanderViewColumn tx = new ExpanderViewColumn("Tx", 100);
			tx.Alignment = ExpanderViewColumn.ExpanderViewColumnAlignment.ALIGN_RIGHT;
			// The Name column spans x 0 to 200, and the right-aligned Tx column spans 200 to 300.
			_view.Columns.AddRange(new[] { new ExpanderViewColumn("Name", 200), tx });

			_a = new ExpanderViewNode(_view, "a");
			_a.Items.Add(new ExpanderViewNodeItem(_a, "1,234"));
			_detail = new ExpanderViewNodeDetail(_a, 2);
			_detail.Text = XmlRenderer.Start + "line" + XmlRenderer.NewLine + "line" + XmlRenderer.End;
			_a.AddDetails(_detail);
			_a1 = new ExpanderViewNode(_view, "a1", _a);
			_a.AddChild(_a1);
			_b = new ExpanderViewNode(_view, "b");
			_view.Nodes.Add(_a);
			_view.Nodes.Add(_b);
			_form.Show();
			// The view's first child is the drawing surface whose mouse and key handlers the tests
			// raise.
			_display = _view.Controls[0];
			ControlsTests.Shown(_display);
		}

		[TearDown]
		public void TearDown()
		{
			_form.Dispose();
		}

		Point RowOf(ExpanderViewNode node, int x)
		{
			// Aims at the vertical middle of the node's row at the given x.
			return new Point(x, node.Location.Y + _view.RowHeight / 2);
		}

		void Mouse(string handler, Point p)
		{
			ControlsTests.Raise(_display, handler, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			ControlsTests.Shown(_display);
		}

		void Key(Keys key)
		{
			ControlsTests.Raise(_display, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(key));
			ControlsTests.Shown(_display);
		}

		[Test]
		public void ExpanderView_LaysOutExpandsCollapsesAndSelectsByMouseAndKeyboard()
		{
			// Node a is collapsed and takes one row, so b starts exactly one row down.
			Assert.That(_b.Location.Y, Is.EqualTo(_view.RowHeight), "collapsed rows stack");

			Mouse("OnMouseDoubleClick", RowOf(_a, 20));
			Assert.That(_a.Expanded, Is.True);
			// Expanding a pushes b down by a's detail height plus one row for the child a1.
			Assert.That(_b.Location.Y, Is.EqualTo(_view.RowHeight + _detail.SuggestedHeight + _view.RowHeight),
				"an expanded row adds its details and children");

			// A click in the second column still selects the row.
			Mouse("OnMouseClick", RowOf(_b, 250));
			Assert.That(_view.Nodes.GetSelectedNode(), Is.SameAs(_b));

			Key(Keys.Up);
			// Up from b lands on a1, the last visible row inside the expanded a.
			Assert.That(_view.Nodes.GetSelectedNode(), Is.SameAs(_a1), "Up walks into the expanded node");
			Key(Keys.Up);
			// The second Up selects a, and Left then collapses it.
			Key(Keys.Left);
			Assert.That(_a.Expanded, Is.False, "Left collapses the selected node");
			Key(Keys.Down);
			Assert.That(_view.Nodes.GetSelectedNode(), Is.SameAs(_b));
			Assert.That(_b.Location.Y, Is.EqualTo(_view.RowHeight));
		}

		[Test]
		public void ExpanderView_ARightClickOnARowIsTheRowsAndBelowTheRowsIsPassedOn()
		{
			foreach (Point p in new[] { RowOf(_b, 250), new Point(20, 300) })
			{
				ControlsTests.Raise(_display, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0));
			}
			// A right-click on b's row is handled as b's. At y 300 the point lies below both
			// collapsed rows, so only that click is passed on.
			Assert.That(_view.Unhandled, Is.EqualTo(1), "only the click below the rows");
		}

		[Test]
		public void ExpanderView_DetailGlyphOpensTheProviderPart()
		{
			Mouse("OnMouseDoubleClick", RowOf(_a, 20));
			// The detail's height is recorded while it is closed, so the growth after opening can
			// be checked.
			int closed = _detail.SuggestedHeight;
			// The glyph sits at the top left of the detail, which starts after the node's glyph.
			Mouse("OnMouseClick", new Point(ExpanderViewNode.OffsetForGlyph(Rectangle.Empty).X + 6,
				_a.Location.Y + _view.RowHeight + 2 + _detail.RowHeight / 2));
			Assert.That(_detail.Expanded, Is.True);
			Assert.That(_detail.SuggestedHeight, Is.GreaterThan(closed));
			// b starts right after a, whose height now includes the opened detail and the child.
			Assert.That(_b.Location.Y, Is.EqualTo(_a.Height));
		}

		[Test]
		public void ExpanderView_ANodePaintsWithoutColumnsAndKeepsItsOwnExpandedBorder()
		{
			// With no columns the row is measured in its text's own width.
			ExpanderView bare = new ExpanderView();
			ExpanderViewNode node = new ExpanderViewNode(bare, "no columns");
			bare.Nodes.Add(node);
			using (Bitmap bitmap = new Bitmap(300, 40))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				// The arguments are a 300x20 row at the origin plus two zero offsets; painting
				// must measure the text without any columns.
				ControlsTests.Raise(node, "PaintSummaryRow", graphics, new Rectangle(0, 0, 300, 20), 0, 0);
			}
			Assert.That(node.Items[0].Width, Is.GreaterThan(0));

			_view.ExpandedBorder = true;
			_b.ExpandedBorder = false;
			Assert.That(_b.ExpandedBorder, Is.False, "the node's own setting");
			// A node's explicit setting overrides the view's, while a node left unset follows the
			// view.
			Assert.That(_a.ExpandedBorder, Is.True, "the view's");
		}

		[Test]
		public void ExpanderView_DraggingAColumnEdgeResizesIt()
		{
			// x 200 is the right edge of the 200-wide Name column, so pressing there in the header
			// starts a resize.
			ControlsTests.Raise(_view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 200, 5, 0));
			Assert.That(_view.Cursor, Is.EqualTo(Cursors.VSplit));
			ControlsTests.Raise(_view, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 260, 5, 0));
			ControlsTests.Raise(_view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 260, 5, 0));
			Assert.That(_view.Columns[0].Width, Is.EqualTo(260));
			Assert.That(_view.Columns[1].X, Is.EqualTo(260));
			// Dragging to 260 widens Name to 260 and moves Tx to start at 260, so the total is 260
			// + 100 = 360.
			Assert.That(_view.Columns.ColumnsWidth, Is.EqualTo(360));
		}
	}
}
