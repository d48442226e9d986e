/*
 * Describes the touch-screen preview for one of three HHS screens, chosen by the TemplateID passed
 * to the constructor. The constructor loads the matching faceplate image from embedded resources
 * and fills the hit-rectangle lists for group buttons, labels and the top, back and header
 * controls. After construction, those lists change only through the Font, TextColor and rectangle
 * setters. Click tests scan a rectangle list and remember the position of the hit. The paired
 * TopButtonId or BackButtonId then turns that position into the TemplateID stored beside it, so
 * each Id call belongs after a Clicked call that returned true. Up, down and mid-header rectangles
 * are always empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Reflection;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenTemplate_HHS : OvenPreviewInterface
    {
        /// <summary>
        /// The declared order fixes the ints that TemplateId and the button Id methods return:
        /// HHS_1 is 0, HHS_2 is 1 and HHS_3 is 2.
        /// </summary>
        public enum TemplateID
        {
            HHS_1,
            HHS_2,
            HHS_3
        };

        TemplateID _templateId;

        List<Rectangle> _groupButtons = new List<Rectangle>();
        List<Rectangle> _groupLabels = new List<Rectangle>();
        /// <summary>
        /// Each rectangle list is paired by index with the Ids list of the same name: _topButton[i]
        /// belongs to _topButtonIds[i].
        /// </summary>
        List<Rectangle> _topButton = new List<Rectangle>();
        List<TemplateID> _topButtonIds = new List<TemplateID>();
        List<Rectangle> _backButton = new List<Rectangle>();
        List<TemplateID> _backButtonIds = new List<TemplateID>();
        List<Rectangle> _topHeader = new List<Rectangle>();
        List<TemplateID> _topHeaderIds = new List<TemplateID>();
        /// <summary>
        /// Fixed per template in the constructor and returned by GroupButtonId.
        /// </summary>
        private int _groupButtonId = 0;
        /// <summary>
        /// Position of the rectangle hit by the last TopButtonClicked call; read by TopButtonId.
        /// </summary>
        private int _topButtonActiveId = 0;
        private int _backButtonActiveId = 0;

        /// <summary>
        /// Centered alignment returned by the StringFormat property; callers get this instance, not
        /// a copy.
        /// </summary>
        StringFormat _sf = new StringFormat();

        public OvenTemplate_HHS(TemplateID templateId)
        {
            _menuPreviewType = OvenPreviewInterface.MenuPreviewType.Touch;
            _templateId = templateId;

            _sf.Alignment = StringAlignment.Center;
            _sf.LineAlignment = StringAlignment.Center;

            // HHS_1 has four 68x40 buttons in a column at x 78, each with a 136-wide label to its
            // right at x 175, in rows 47 apart starting at y 207. It has no top, back or header
            // rectangles.
            if (_templateId == TemplateID.HHS_1)
            {
                _menuLevel = 0;
                // GetManifestResourceStream(Type, string) looks up the name under the namespace of
                // this type, so the image must be embedded under that namespace.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHS_Menu_Select.png"));
                _groupButtons = new List<Rectangle>(new Rectangle[] { new Rectangle(78, 207, 68, 40), new Rectangle(78, 254, 68, 40),
                    new Rectangle(78, 301, 68, 40), new Rectangle(78, 348, 68, 40) });
                _groupLabels = new List<Rectangle>(new Rectangle[] { new Rectangle(175, 207, 136, 40), new Rectangle(175, 254, 136, 40),
                    new Rectangle(175, 301, 136, 40), new Rectangle(175, 348, 136, 40) });
                _groupButtonId = 1;
            }
            else if (TemplateID.HHS_2 == _templateId)
            {
                // HHS_2 has ten 20x20 buttons at x 312 and 186x28 labels at x 100, with the label
                // rows 54 apart from y 90. It also has one header rectangle and one top-button
                // rectangle tied to HHS_1.
                _menuLevel = 1;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHS_Group_Select.png"));
                _groupButtons = new List<Rectangle>(new Rectangle[] {   new Rectangle(312, 94, 20, 20),
	                                                                    new Rectangle(312, 149, 20, 20),
	                                                                    new Rectangle(312, 204, 20, 20),
	                                                                    new Rectangle(312, 258, 20, 20),
                                                                        new Rectangle(312, 313, 20, 20),
	                                                                    new Rectangle(312, 368, 20, 20),
	                                                                    new Rectangle(312, 423, 20, 20),
	                                                                    new Rectangle(312, 476, 20, 20),
                                                                        new Rectangle(312, 531, 20, 20),
	                                                                    new Rectangle(312, 586, 20, 20)
	            });
                _groupLabels = new List<Rectangle>(new Rectangle[] {   new Rectangle(100, 90, 186, 28),
	                                                                    new Rectangle(100, 144, 186, 28),
	                                                                    new Rectangle(100, 198, 186, 28),
	                                                                    new Rectangle(100, 252, 186, 28),
                                                                        new Rectangle(100, 306, 186, 28),
	                                                                    new Rectangle(100, 360, 186, 28),
	                                                                    new Rectangle(100, 414, 186, 28),
	                                                                    new Rectangle(100, 468, 186, 28),
                                                                        new Rectangle(100, 522, 186, 28),
	                                                                    new Rectangle(100, 576, 186, 28)
	            });
                _topHeader = new List<Rectangle>(new Rectangle[] {   new Rectangle(30, 22, 170, 20) });
                _groupButtonId = 2;
                _topButton.Add(new Rectangle(16, 674, 30, 30));
                _topButtonIds.Add(OvenTemplate_HHS.TemplateID.HHS_1);
            }
            else if (TemplateID.HHS_3 == _templateId)
            {
                // HHS_3 uses the same ten-row layout as HHS_2 but has no header. Its top rectangle
                // maps to HHS_1 and its back rectangle maps to HHS_2.
                _menuLevel = 2;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHS_Item_Select.png"));
                _groupButtons = new List<Rectangle>(new Rectangle[] {   new Rectangle(312, 94, 20, 20),
	                                                                new Rectangle(312, 149, 20, 20),
	                                                                new Rectangle(312, 204, 20, 20),
	                                                                new Rectangle(312, 258, 20, 20),
                                                                    new Rectangle(312, 313, 20, 20),
	                                                                new Rectangle(312, 368, 20, 20),
	                                                                new Rectangle(312, 423, 20, 20),
	                                                                new Rectangle(312, 476, 20, 20),
                                                                    new Rectangle(312, 531, 20, 20),
	                                                                new Rectangle(312, 586, 20, 20)
	            });
                _groupLabels = new List<Rectangle>(new Rectangle[] {   new Rectangle(100, 90, 186, 28),
	                                                                new Rectangle(100, 144, 186, 28),
	                                                                new Rectangle(100, 198, 186, 28),
	                                                                new Rectangle(100, 252, 186, 28),
                                                                    new Rectangle(100, 306, 186, 28),
	                                                                new Rectangle(100, 360, 186, 28),
	                                                                new Rectangle(100, 414, 186, 28),
	                                                                new Rectangle(100, 468, 186, 28),
                                                                    new Rectangle(100, 522, 186, 28),
	                                                                new Rectangle(100, 576, 186, 28)
	            });
                _topButton.Add(new Rectangle(16, 674, 30, 30));
                _topButtonIds.Add(OvenTemplate_HHS.TemplateID.HHS_1);
                _backButton.Add(new Rectangle(26, 14, 153, 30));
                _backButtonIds.Add(OvenTemplate_HHS.TemplateID.HHS_2);
            }

            // Set after the branches so every template gets the same default text color; Font is
            // not assigned here.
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

        public override IList<System.Drawing.Rectangle> GroupButtons
        {
            get { return _groupButtons; }
        }

        public override IList<System.Drawing.Rectangle> GroupLabels
        {
            get { return _groupLabels; }
        }

        public override int GroupButtonId()
        {
            return _groupButtonId;
        }

        /// <summary>
        /// Resets the stored position, then counts the rectangles that miss until one contains the
        /// point. On a hit, the count is the index of that rectangle and the method returns true.
        /// With no hit, the count ends equal to the list length and the method returns false.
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
        /// Reads and replaces only the first rectangle, so it needs a non-empty list, which only
        /// HHS_2 and HHS_3 provide.
        /// </summary>
        public override System.Drawing.Rectangle TopButton
        {
            get { return _topButton[0]; }
            set { _topButton[0] = value; }
        }

        /// <summary>
        /// Runs the same scan as TopButtonClicked over the back rectangles, which only HHS_3 has,
        /// so the other templates always get false.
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
        /// Keeps no position, since there is only one header rectangle and it exists only for
        /// HHS_2; the other templates always get false.
        /// </summary>
        public override bool TopHeaderClicked(Point mouse)
        {
            bool clicked = false;
            foreach (Rectangle rect in _topHeader)
            {
                if (rect.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
            }
            return clicked;
        }
        /// <summary>
        /// Like TopButton, this touches only index 0, which exists only for HHS_2.
        /// </summary>
        public override System.Drawing.Rectangle TopHeader
        {
            get { return _topHeader[0]; }
            set { _topHeader[0] = value; }
        }

        /// <summary>
        /// Indexes with the position left by TopButtonClicked, so call it only after that call
        /// returned true; for HHS_2 and HHS_3 a hit yields 0, the int of HHS_1.
        /// </summary>
        public override int TopButtonId()
        {
            return (int)_topButtonIds[_topButtonActiveId];
        }

        /// <summary>
        /// After a BackButtonClicked hit on HHS_3, this returns 1, the int of HHS_2.
        /// </summary>
        public override int BackButtonId()
        {
            return (int)_backButtonIds[_backButtonActiveId];
        }

        /// <summary>
        /// This template has no up, down or mid-header control: each getter returns an empty
        /// Rectangle and each setter discards its value.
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
