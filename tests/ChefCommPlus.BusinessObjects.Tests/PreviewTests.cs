/*
 * Checks the oven preview templates: that their button rectangles lie on the faceplate image and
 * that clicks land on the right button. OvenTemplateManager is built from a model name and a Menu,
 * and tracks one or more active templates. Tests click a button's centre, read its target id, and
 * pass that id to SetActiveTemplate to move between panels. Keypad models expose up, down, back
 * and header buttons. Touch and split models switch between panels, and each split panel shows
 * half of the full faceplate.
 */
using System.Drawing;
using System.Linq;
using ChefCommPlus.BusinessObjects;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class PreviewTests
	{
		/// <summary>
		/// Integer division, so for a 10 by 5 rectangle at (0,0) the centre is (5,2), which still
		/// lies inside.
		/// </summary>
		private static Point Centre(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

		/// <summary>
		/// Fails if any group button, group label or extra rectangle reaches past the faceplate
		/// image bounds.
		/// </summary>
		private static void AssertFits(OvenPreviewInterface template, params Rectangle[] rectangles)
		{
			Rectangle image = new Rectangle(Point.Empty, template.Faceplate.Size);
			foreach (Rectangle r in template.GroupButtons.Concat(template.GroupLabels).Concat(rectangles))
				Assert.True(image.Contains(r), r + " lies outside " + image);
		}

		[Fact]
		public void KeypadTemplatesHitTheirButtons()
		{
			foreach (string model in new[] { "I3", "NGO", "ENCORE", "G2", "NGC", "C3", "DNK", "HHB", "HHC" })
			{
				OvenTemplateManager manager = new OvenTemplateManager(model, new Menu());
				// Each group button needs a matching label on every keypad model.
				Assert.Equal(manager.GroupButtons.Count, manager.GroupLabels.Count);
				Assert.NotEmpty(manager.GroupButtons);
				AssertFits(manager, manager.UpButton, manager.DownButton, manager.BackButton, manager.TopHeader, manager.MidHeader);
				Assert.True(manager.UpButtonClicked(Centre(manager.UpButton)), model);
				Assert.False(manager.UpButtonClicked(Centre(manager.DownButton)), model);
				Assert.True(manager.DownButtonClicked(Centre(manager.DownButton)), model);
				Assert.True(manager.BackButtonClicked(Centre(manager.BackButton)), model);
				Assert.True(manager.TopHeaderClicked(Centre(manager.TopHeader)), model);
				Assert.True(manager.MidHeaderClicked(Centre(manager.MidHeader)), model);
				// A keypad model has a single active template.
				Assert.Same(manager.GetActiveTemplate(), manager.GetActiveTemplates().Single());
				Assert.Equal(0, manager.UpButtonId());
			}
			// G5 is checked only for its up and back buttons.
			OvenTemplateManager g5 = new OvenTemplateManager("G5", new Menu());
			AssertFits(g5, g5.UpButton, g5.BackButton);
			Assert.True(g5.BackButtonClicked(Centre(g5.BackButton)));
		}

		[Fact]
		public void HitsJustOutsideAButtonMiss()
		{
			OvenTemplate i3 = new OvenTemplate("I3");
			Rectangle up = i3.UpButton;
			Assert.True(i3.UpButtonClicked(up.Location));
			// Hit tests treat the right edge as outside, like Rectangle.Contains: the top-left
			// corner hits, but x equal to Right or y one above the top misses.
			Assert.False(i3.UpButtonClicked(new Point(up.Right, up.Y)));
			Assert.False(i3.UpButtonClicked(new Point(up.X, up.Y - 1)));
		}

		[Fact]
		public void TouchScreensNavigateOnTheirPanels()
		{
			OvenTemplateManager hhd = new OvenTemplateManager("HHD_PAN", new Menu());
			// HHD_PAN starts with two active panels, templates 0 and 3.
			Assert.Equal(new[] { 0, 3 }, hhd.GetActiveTemplates().Select(t => t.TemplateId));
			hhd.SetActiveTemplate((int)OvenTemplate_HHD.TemplateID.HHD_2Top);
			OvenPreviewInterface groups = hhd.GetActiveTemplate(0);
			Assert.Equal(OvenPreviewInterface.MenuPreviewType.Touch, groups.PreviewType);
			Assert.True(groups.DownButtonClicked(Centre(groups.DownButton)));
			int next = groups.DownButtonId();
			Assert.Equal((int)OvenTemplate_HHD.TemplateID.HHD_5, next);
			// HHD_5 is a full-height top panel, not a split half.
			Assert.False(hhd.IsSplitPanel(next));
			Assert.True(hhd.IsTopPanel(next));
			hhd.SetActiveTemplate(next);
			OvenPreviewInterface five = hhd.GetActiveTemplate(0);
			Assert.True(five.DownButtonClicked(Centre(five.DownButton)));
			Assert.False(five.BackButtonClicked(Point.Empty));
			hhd.SetActiveTemplate(five.DownButtonId());
			Assert.Equal(new[] { 7, 6 }, hhd.GetActiveTemplates().Select(t => t.TemplateId));
			// The swap puts template 1 in slot 0 and leaves slot 1 on template 6.
			Assert.True(hhd.SwapActiveTemplate(0, 1));
			Assert.Equal(new[] { 1, 6 }, hhd.GetActiveTemplates().Select(t => t.TemplateId));
			OvenPreviewInterface four = hhd.GetActiveTemplate(1);
			Assert.True(four.UpButtonClicked(Centre(four.UpButton)));
			Assert.Equal((int)OvenTemplate_HHD.TemplateID.HHD_2Bottom, four.UpButtonId());
			Menu menu = new Menu();
			RecipeItem row = menu.NewGroupItem().NewRecipeItem(2);
			// MenuItem(2) returns the very RecipeItem created on the menu, so templates read the
			// live menu rather than copies.
			Assert.Same(row, new OvenTemplateManager("HHD", menu).GetTemplate(4).MenuItem(2));

			OvenTemplateManager hhs = new OvenTemplateManager("HHS", new Menu());
			OvenPreviewInterface third = hhs.GetTemplate(2);
			Assert.True(third.BackButtonClicked(Centre(third.BackButton)));
			hhs.SetActiveTemplate(third.BackButtonId());
			Assert.Equal(new[] { 1 }, hhs.GetActiveTemplates().Select(t => t.TemplateId));
			Assert.Same(hhs.GetTemplate(1), hhs.GetActiveTemplate());
			// A negative index throws a plain System.Exception with this message.
			Assert.Equal("Invalid template index", Assert.Throws<System.Exception>(() => hhs.SetActiveTemplate(-1)).Message);

			OvenTemplateManager tornado = new OvenTemplateManager("TORNADO_TOUCH", new Menu());
			OvenPreviewInterface items = tornado.GetTemplate(1);
			AssertFits(items, items.TopButton);
			// The TORNADO_TOUCH item panel lays out 16 group buttons.
			Assert.Equal(16, items.GroupButtons.Count);
			Assert.True(items.TopButtonClicked(Centre(items.TopButton)));
			Assert.Equal(0, items.TopButtonId());
			tornado.SetActiveTemplate(1);
			Assert.Same(items, tornado.GetActiveTemplates().Single());
			// The top button's target id is 0, so following it returns to the first panel.
			tornado.SetActiveTemplate(items.TopButtonId());
			Assert.Equal(0, tornado.GetActiveTemplate(0).TemplateId);
		}

		[Fact]
		public void SplitScreensShowOneHalfOfTheirImage()
		{
			OvenTemplateManager hhd = new OvenTemplateManager("HHD", new Menu());
			// Template 6 supplies the full-size faceplate that the split halves are measured
			// against.
			Size full = hhd.GetTemplate(6).Faceplate.Size;
			for (int id = 0; id < 6; id++)
			{
				Assert.True(hhd.IsSplitPanel(id));
				// Split panels 0 to 2 are top halves and 3 to 5 are bottom halves.
				Assert.Equal(id < 3, hhd.IsTopPanel(id));
				OvenPreviewInterface half = hhd.GetTemplate(id);
				// Each half keeps the full width but takes half the height, using integer
				// division.
				Assert.Equal(new Size(full.Width, full.Height / 2), half.Faceplate.Size);
				AssertFits(half);
			}
		}
	}
}
