/*
 * Describes the touch-screen preview for one of two Tornado Touch screens, chosen by the
 * TemplateID given to the constructor. The constructor loads the matching embedded faceplate and
 * fills the hit-rectangle lists. Both screens use a four-by-four grid of group buttons with a
 * label strip under each button. Only TornadoTouch_2 gets a top-button rectangle, and neither
 * screen gets a back rectangle. A click test remembers the index of the rectangle hit, and the
 * paired Id method turns that index into the TemplateID stored beside it, so the Id call belongs
 * after a click test that returned true. Header, up, down and mid-header rectangles are always
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Reflection;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenTemplate_TornadoTouch : OvenPreviewInterface
    {
        /// <summary>
        /// The declared order gives TornadoTouch_1 the int 0 and TornadoTouch_2 the int 1; these
        /// are the values TemplateId and TopButtonId return.
        /// </summary>
        public enum TemplateID
        {
            TornadoTouch_1,
            TornadoTouch_2
        };

        /// <summary>
        /// Lets TemplateId report which screen this instance draws; nothing changes it after
        /// construction.
        /// </summary>
        TemplateID _templateId;

        List<Rectangle> _groupButtons = new List<Rectangle>();
        List<Rectangle> _groupLabels = new List<Rectangle>();
        /// <summary>
        /// Matched by index with _topButtonIds, just as _backButton is matched with _backButtonIds.
        /// </summary>
        List<Rectangle> _topButton = new List<Rectangle>();
        List<TemplateID> _topButtonIds = new List<TemplateID>();
        /// <summary>
        /// No constructor branch adds to the back lists, so they stay empty for both templates.
        /// </summary>
        List<Rectangle> _backButton = new List<Rectangle>();
        List<TemplateID> _backButtonIds = new List<TemplateID>();
        /// <summary>
        /// Returned by GroupButtonId: set to 1 for TornadoTouch_1 and left at 0 for TornadoTouch_2.
        /// </summary>
        private int _groupButtonId = 0;
        /// <summary>
        /// Index of the rectangle found by the last TopButtonClicked call; TopButtonId reads it.
        /// </summary>
        private int _topButtonActiveId = 0;
        private int _backButtonActiveId = 0;

        /// <summary>
        /// A single StringFormat centered both ways, returned as is by the StringFormat property.
        /// </summary>
        StringFormat _sf = new StringFormat();

        public OvenTemplate_TornadoTouch(TemplateID templateId)
        {
            // Both screens set the same touch preview type; _menuLevel then differs per branch, 1
            // or 2.
            _menuPreviewType = OvenPreviewInterface.MenuPreviewType.Touch;
            _templateId = templateId;

            _sf.Alignment = StringAlignment.Center;
            _sf.LineAlignment = StringAlignment.Center;

            // TornadoTouch_1 has sixteen 108x108 buttons in columns at x 9, 128, 246 and 364 and
            // rows at y 144, 274, 405 and 535. Each 13-high label starts 112 below the top of its
            // button, e.g. 144 + 112 = 256. This screen has no top or back rectangle.
            if (_templateId == TemplateID.TornadoTouch_1)
            {
                _menuLevel = 1;
                // GetManifestResourceStream(Type, string) resolves the name relative to this
                // type's namespace, so the image must be embedded under that namespace.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.Elrotia_Tornado_Touch_Group_Select.jpg"));
                _groupButtons = new List<Rectangle>(new Rectangle[] {   new Rectangle(9, 144, 108, 108),
	                                                                    new Rectangle(128, 144, 108, 108),
	                                                                    new Rectangle(246, 144, 108, 108),
	                                                                    new Rectangle(364, 144, 108, 108),
                                                                        new Rectangle(9, 274, 108, 108),
	                                                                    new Rectangle(128, 274, 108, 108),
	                                                                    new Rectangle(246, 274, 108, 108),
	                                                                    new Rectangle(364, 274, 108, 108),
                                                                        new Rectangle(9, 405, 108, 108),
	                                                                    new Rectangle(128, 405, 108, 108),
	                                                                    new Rectangle(246, 405, 108, 108),
	                                                                    new Rectangle(364, 405, 108, 108),
                                                                        new Rectangle(9, 535, 108, 108),
	                                                                    new Rectangle(128, 535, 108, 108),
	                                                                    new Rectangle(246, 535, 108, 108),
	                                                                    new Rectangle(364, 535, 108, 108)
	            });
                _groupLabels = new List<Rectangle>(new Rectangle[] {   new Rectangle(9, 256, 108, 13),
	                                                                    new Rectangle(128, 256, 108, 13),
	                                                                    new Rectangle(246, 256, 108, 13),
	                                                                    new Rectangle(364, 256, 108, 13),
                                                                        new Rectangle(9, 386, 108, 13),
	                                                                    new Rectangle(128, 386, 108, 13),
	                                                                    new Rectangle(246, 386, 108, 13),
	                                                                    new Rectangle(364, 386, 108, 13),
                                                                        new Rectangle(9, 517, 108, 13),
	                                                                    new Rectangle(128, 517, 108, 13),
	                                                                    new Rectangle(246, 517, 108, 13),
	                                                                    new Rectangle(364, 517, 108, 13),
                                                                        new Rectangle(9, 647, 108, 13),
	                                                                    new Rectangle(128, 647, 108, 13),
	                                                                    new Rectangle(246, 647, 108, 13),
	                                                                    new Rectangle(364, 647, 108, 13)
	            });
                _groupButtonId = 1;
            }
            else if (TemplateID.TornadoTouch_2 == _templateId)
            {
                // TornadoTouch_2 keeps the same button grid but places each label 108 below the
                // top of its button (144 + 108 = 252), 4 higher than on TornadoTouch_1. It also
                // adds one top rectangle tied to TornadoTouch_1.
                _menuLevel = 2;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.Elrotia_Tornado_Touch_Item_Select.jpg"));
                _groupButtons = new List<Rectangle>(new Rectangle[] {   new Rectangle(9, 144, 108, 108),
	                                                                    new Rectangle(128, 144, 108, 108),
	                                                                    new Rectangle(246, 144, 108, 108),
	                                                                    new Rectangle(364, 144, 108, 108),
                                                                        new Rectangle(9, 274, 108, 108),
	                                                                    new Rectangle(128, 274, 108, 108),
	                                                                    new Rectangle(246, 274, 108, 108),
	                                                                    new Rectangle(364, 274, 108, 108),
                                                                        new Rectangle(9, 405, 108, 108),
	                                                                    new Rectangle(128, 405, 108, 108),
	                                                                    new Rectangle(246, 405, 108, 108),
	                                                                    new Rectangle(364, 405, 108, 108),
                                                                        new Rectangle(9, 535, 108, 108),
	                                                                    new Rectangle(128, 535, 108, 108),
	                                                                    new Rectangle(246, 535, 108, 108),
	                                                                    new Rectangle(364, 535, 108, 108)
	            });
                _groupLabels = new List<Rectangle>(new Rectangle[] {   new Rectangle(9, 252, 108, 13),
	                                                                    new Rectangle(128, 252, 108, 13),
	                                                                    new Rectangle(246, 252, 108, 13),
	                                                                    new Rectangle(364, 252, 108, 13),
                                                                        new Rectangle(9, 382, 108, 13),
	                                                                    new Rectangle(128, 382, 108, 13),
	                                                                    new Rectangle(246, 382, 108, 13),
	                                                                    new Rectangle(364, 382, 108, 13),
                                                                        new Rectangle(9, 513, 108, 13),
	                                                                    new Rectangle(128, 513, 108, 13),
	                                                                    new Rectangle(246, 513, 108, 13),
	                                                                    new Rectangle(364, 513, 108, 13),
                                                                        new Rectangle(9, 643, 108, 13),
	                                                                    new Rectangle(128, 643, 108, 13),
	                                                                    new Rectangle(246, 643, 108, 13),
	                                                                    new Rectangle(364, 643, 108, 13)
	            });
                _topButton.Add(new Rectangle(18, 22, 94, 27));
                _topButtonIds.Add(OvenTemplate_TornadoTouch.TemplateID.TornadoTouch_1);

            }

            // Applied after either branch so both templates start with the same text color; Font
            // is not assigned here.
            _textColor = Color.Aqua;
        }

        public override int TemplateId
        {
            get
            {
                return (int)_templateId;
            }
        }

        public override System.Drawing.Image Faceplate
        {
            get
            {
                return _faceplate;
            }
        }

        /// <summary>
        /// Plain accessors over fields this class does not declare, so the storage is inherited.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        public override System.Drawing.Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
            }
        }

        public override StringFormat StringFormat
        {
            get
            {
                return _sf;
            }
        }

        /// <summary>
        /// Returns the list itself, so any change a caller makes is seen by every later reader.
        /// </summary>
        public override IList<System.Drawing.Rectangle> GroupButtons
        {
            get { return _groupButtons; }
        }

        /// <summary>
        /// Uses the same indexes as GroupButtons: label i sits under button i in the grid.
        /// </summary>
        public override IList<System.Drawing.Rectangle> GroupLabels
        {
            get { return _groupLabels; }
        }

        public override int GroupButtonId()
        {
            return _groupButtonId;
        }

        /// <summary>
        /// Resets the index, then advances it past each rectangle that misses; on a hit it stops at
        /// that rectangle's index and returns true. Missing all of them leaves the index at the
        /// list length (1 for TornadoTouch_2, 0 for TornadoTouch_1) and returns false.
        /// </summary>
        public override bool TopButtonClicked(Point mouse)
        {
            bool clicked = false;
            _topButtonActiveId = 0;
            foreach (Rectangle rect in _topButton)
            {
                if (rect.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
                _topButtonActiveId++;
            }
            return clicked;
        }

        /// <summary>
        /// Gets or replaces the rectangle at index 0, so it needs a non-empty list; only
        /// TornadoTouch_2 has one.
        /// </summary>
        public override System.Drawing.Rectangle TopButton
        {
            get { return _topButton[0]; }
            set { _topButton[0] = value; }
        }

        /// <summary>
        /// Because the back list is empty for both templates, the loop never runs and the result is
        /// always false.
        /// </summary>
        public override bool BackButtonClicked(Point mouse)
        {
            bool clicked = false;
            _backButtonActiveId = 0;
            foreach (Rectangle rect in _backButton)
            {
                if (rect.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
                _backButtonActiveId++;
            }
            return clicked;
        }

        public override System.Drawing.Rectangle BackButton
        {
            get { return _backButton[0]; }
            set { _backButton[0] = value; }
        }

        /// <summary>
        /// These screens have no header: the getter returns an empty Rectangle and the setter
        /// ignores its value.
        /// </summary>
        public override System.Drawing.Rectangle TopHeader
        {
            get { return new Rectangle(); }
            set { }
        }

        /// <summary>
        /// Turns the index left by TopButtonClicked into the int of the stored TemplateID; call it
        /// only after a hit, which on TornadoTouch_2 yields 0 for TornadoTouch_1.
        /// </summary>
        public override int TopButtonId()
        {
            return (int)_topButtonIds[_topButtonActiveId];
        }

        public override int BackButtonId()
        {
            return (int)_backButtonIds[_backButtonActiveId];
        }

        /// <summary>
        /// Up, down and mid-header are also absent: the getters return an empty Rectangle and the
        /// setters do nothing.
        /// </summary>
        public override System.Drawing.Rectangle UpButton
        {
            get
            {
                return new Rectangle();
            }
            set { }
        }

        public override System.Drawing.Rectangle DownButton
        {
            get
            {
                return new Rectangle();
            }
            set { }
        }

        public override System.Drawing.Rectangle MidHeader
        {
            get
            {
                return new Rectangle();
            }
            set { }
        }
    }
}
