/*
 * Describes ten touch menu preview layouts, each chosen by the TemplateID passed to the
 * constructor. The constructor loads that layout's faceplate image from embedded resources and
 * fills in fixed rectangles for group buttons, group labels and navigation buttons. The four- and
 * five-row templates, HHD_1 to HHD_3 in top and bottom forms, use an image holding two stacked
 * halves, and FixImage crops it to the half the template names; the ten-row templates keep the
 * whole image. A caller first passes a point to a ...Clicked method, which records the position of
 * the hit rectangle, then reads the target template from the matching ...ButtonId method; that
 * recorded position is the only state shared between the two calls. MenuItem and
 * TranslateMenuIndex map a row to an item of the parent group, but only for HHD_2Bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;
using System.Drawing;


using UpdateControls.XAML;

using ChefCommPlus.Measures;


namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// Implements the OvenPreviewInterface overrides for one fixed layout; fields used here but not
    /// declared here, such as _faceplate, _menuLevel, _font, _textColor and _parentGroupIndex, are
    /// inherited.
    /// </summary>
    public class OvenTemplate_HHD : OvenPreviewInterface
    {
        /// <summary>
        /// TemplateId and the ...ButtonId methods cast these members to int, which gives their
        /// default values in declaration order: HHD_1Top is 0, HHD_1Bottom is 3 and HHD_7 is 9.
        /// Reordering or inserting members therefore changes every number a caller receives.
        /// </summary>
        public enum TemplateID
        {
            HHD_1Top,
            HHD_2Top,
            HHD_3Top,

            HHD_1Bottom,
            HHD_2Bottom,
            HHD_3Bottom,

            HHD_4,
            HHD_5,
            HHD_6,
            HHD_7,
        };

        /// <summary>
        /// Fixed at construction; it decides the constructor branch and the behaviour of
        /// TranslateMenuIndex and MenuItem.
        /// </summary>
        private TemplateID _templateId;
        /// <summary>
        /// The group button and label lists are paired by position, so entry i of _groupLabels is
        /// the label rectangle in the same row as button i. Each template gives both lists the same
        /// count: four, five or ten.
        /// </summary>
        private List<Rectangle> _groupButtons = new List<Rectangle>();
        private List<Rectangle> _groupLabels = new List<Rectangle>();
        /// <summary>
        /// Each navigation rectangle list has a parallel ...Ids list, and the rectangle at position
        /// i maps to the TemplateID at position i. Additions must always go to both lists together.
        /// </summary>
        private List<Rectangle> _topButton = new List<Rectangle>();
        private List<TemplateID> _topButtonIds = new List<TemplateID>();
        private List<Rectangle> _upButton = new List<Rectangle>();
        private List<TemplateID> _upButtonIds = new List<TemplateID>();
        private List<Rectangle> _downButton = new List<Rectangle>();
        private List<TemplateID> _downButtonIds = new List<TemplateID>();
        private List<Rectangle> _backButton = new List<Rectangle>();
        private List<TemplateID> _backButtonIds = new List<TemplateID>();
        /// <summary>
        /// The header lists have no id lists, and no constructor branch adds rectangles to them.
        /// </summary>
        private List<Rectangle> _topHeader = new List<Rectangle>();
        private List<TemplateID> _topHeaderIds = new List<TemplateID>();
        private List<Rectangle> _midHeader = new List<Rectangle>();
        private List<TemplateID> _midHeaderIds = new List<TemplateID>();

        /// <summary>
        /// _split marks layouts whose resource image holds two halves, and the expanded templates
        /// HHD_4 to HHD_7 clear it. _top picks the upper half; the Bottom templates clear it, and
        /// it is only read when _split is true.
        /// </summary>
        private bool _split = true;
        private bool _top = true;
        /// <summary>
        /// Value returned by GroupButtonId: 1, 4, 2, 5, 8 or 9 for HHD_1Top, HHD_1Bottom, HHD_2Top,
        /// HHD_2Bottom, HHD_4 and HHD_5. The item templates leave it at 0.
        /// </summary>
        private int _groupButtonId = 0;
        /// <summary>
        /// Each active id holds the position of the rectangle hit by the last matching ...Clicked
        /// call, and the matching ...ButtonId method reads it. After a miss it equals the list's
        /// count, so an id method should only be called after its click test returned true.
        /// </summary>
        private int _topButtonActiveId = 0;
        private int _upButtonActiveId = 0;
        private int _downButtonActiveId = 0;
        private int _backButtonActiveId = 0;

        private StringFormat _sf = new StringFormat();

        public OvenTemplate_HHD(TemplateID templateId)
        {
            // Set once before the branches, because every template is a touch preview.
            _menuPreviewType = OvenPreviewInterface.MenuPreviewType.Touch;
            _templateId = templateId;
            // Both alignments start at Center. The item templates later change only Alignment, so
            // LineAlignment stays Center in every layout.
            _sf.Alignment = StringAlignment.Center;
            _sf.LineAlignment = StringAlignment.Center;
            // Menu-level templates have four rows and no navigation buttons, so every click test
            // returns false for them.
            if (_templateId == TemplateID.HHD_1Top)
            {
                _menuLevel = 0;
                // GetManifestResourceStream with a Type scopes the name by that type's namespace,
                // so the resource looked up is
                // ChefCommPlus.BusinessObjects.Images.HHD_Menu_Select.png.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Menu_Select.png"));
                // Rows sit 46 to 47 pixels apart (Y 94, 141, 188, 234). The labels start 6 to 10
                // pixels lower and step by 48.
                _groupButtons = new List<Rectangle> { new Rectangle(76, 94, 71, 41), new Rectangle(76, 141, 71, 41), new Rectangle(76, 188, 71, 41), new Rectangle(76, 234, 71, 41) };
                _groupLabels = new List<Rectangle> { new Rectangle(164, 100, 136, 38), new Rectangle(164, 148, 136, 38), new Rectangle(164, 196, 136, 38), new Rectangle(164, 244, 136, 38) };
                _groupButtonId = 1;
            }
            else if (TemplateID.HHD_1Bottom == _templateId)
            {
                _menuLevel = 0;
                // Uses the same rectangles as HHD_1Top; only _top and _groupButtonId differ,
                // because FixImage moves the crop to the lower half.
                _top = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Menu_Select.png"));
                _groupButtons = new List<Rectangle> { new Rectangle(76, 94, 71, 41), new Rectangle(76, 141, 71, 41), new Rectangle(76, 188, 71, 41), new Rectangle(76, 234, 71, 41) };
                _groupLabels = new List<Rectangle> { new Rectangle(164, 100, 136, 38), new Rectangle(164, 148, 136, 38), new Rectangle(164, 196, 136, 38), new Rectangle(164, 244, 136, 38) };
                _groupButtonId = 4;
            }
            else if (TemplateID.HHD_2Top == _templateId)
            {
                _menuLevel = 1;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Group_Select_5050.png"));
                // Five 20-by-20 buttons at X 350, 42 to 44 pixels apart, with their labels to the
                // left at X 186.
                _groupButtons = new List<Rectangle> { new Rectangle(350, 86, 20, 20), new Rectangle(350, 128, 20, 20), new Rectangle(350, 172, 20, 20), new Rectangle(350, 216, 20, 20), new Rectangle(350, 260, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(186, 74, 148, 40), new Rectangle(186, 118, 148, 40), new Rectangle(186, 162, 148, 40), new Rectangle(186, 206, 148, 40), new Rectangle(186, 250, 148, 40) };
                _topButton.Add(new Rectangle(15, 312, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Top); 
                // The down button leads to the ten-row HHD_5; HHD_2Bottom's own down button leads
                // to HHD_4 instead.
                _downButton.Add(new Rectangle(380, 24, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_5);
                _groupButtonId = 2;
            }
            else if (TemplateID.HHD_2Bottom == _templateId)
            {
                _menuLevel = 1;
                _top = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Group_Select_5050.png"));
                _groupButtons = new List<Rectangle> { new Rectangle(350, 86, 20, 20), new Rectangle(350, 128, 20, 20), new Rectangle(350, 172, 20, 20), new Rectangle(350, 216, 20, 20), new Rectangle(350, 260, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(186, 74, 148, 40), new Rectangle(186, 118, 148, 40), new Rectangle(186, 162, 148, 40), new Rectangle(186, 206, 148, 40), new Rectangle(186, 250, 148, 40) };
                _topButton.Add(new Rectangle(15, 312, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Bottom);
                _downButton.Add(new Rectangle(380, 24, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_4);
                _groupButtonId = 5;
            }
            else if (TemplateID.HHD_3Top == _templateId)
            {
                _menuLevel = 2;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Item_Select_5050.png"));
                // Near puts item text at the leading edge of its label rectangle, while the text
                // stays centred vertically.
                _sf.Alignment = StringAlignment.Near;
                _groupButtons = new List<Rectangle> { new Rectangle(350, 86, 20, 20), new Rectangle(350, 128, 20, 20), new Rectangle(350, 172, 20, 20), new Rectangle(350, 216, 20, 20), new Rectangle(350, 260, 20, 20) };
                // Labels sit two pixels lower than in HHD_2Top, while the buttons keep the same
                // positions.
                _groupLabels = new List<Rectangle> { new Rectangle(186, 76, 148, 40), new Rectangle(186, 120, 148, 40), new Rectangle(186, 164, 148, 40), new Rectangle(186, 208, 148, 40), new Rectangle(186, 252, 148, 40) };
                _topButton.Add(new Rectangle(15, 312, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Top);
                _downButton.Add(new Rectangle(380, 24, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_7);
                // Item templates add a back button that returns to the level-1 template of the
                // same half.
                _backButton.Add(new Rectangle(24, 82, 82, 32));
                _backButtonIds.Add(TemplateID.HHD_2Top);
            }
            else if (TemplateID.HHD_3Bottom == _templateId)
            {
                _menuLevel = 2;
                _top = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Item_Select_5050.png"));
                _sf.Alignment = StringAlignment.Near;
                _groupButtons = new List<Rectangle> { new Rectangle(350, 86, 20, 20), new Rectangle(350, 128, 20, 20), new Rectangle(350, 172, 20, 20), new Rectangle(350, 216, 20, 20), new Rectangle(350, 260, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(186, 76, 148, 40), new Rectangle(186, 120, 148, 40), new Rectangle(186, 164, 148, 40), new Rectangle(186, 208, 148, 40), new Rectangle(186, 252, 148, 40) };
                _topButton.Add(new Rectangle(15, 312, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Bottom);
                _downButton.Add(new Rectangle(380, 24, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_6);
                _backButton.Add(new Rectangle(24, 82, 82, 32));
                _backButtonIds.Add(TemplateID.HHD_2Bottom);
            }
            else if (TemplateID.HHD_4 == _templateId)
            {
                // Expanded templates keep the whole image, so their coordinates run past Y 700.
                // Each has two top buttons: the first leads to HHD_1Top and the second to
                // HHD_1Bottom, and TopButtonClicked decides which one was hit.
                _menuLevel = 1;
                _split = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Group_Select_Bottom_Expanded.png"));
                // Ten rows 42 to 44 pixels apart, starting at Y 220. HHD_5 and HHD_7 start near Y
                // 97 instead.
                _groupButtons = new List<Rectangle> { new Rectangle(342, 220, 20, 20), new Rectangle(342, 262, 20, 20), new Rectangle(342, 306, 20, 20), new Rectangle(342, 350, 20, 20), new Rectangle(342, 394, 20, 20), new Rectangle(342, 438, 20, 20), new Rectangle(342, 482, 20, 20), new Rectangle(342, 526, 20, 20), new Rectangle(342, 570, 20, 20), new Rectangle(342, 614, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(170, 208, 160, 40), new Rectangle(170, 252, 160, 40), new Rectangle(170, 296, 160, 40), new Rectangle(170, 340, 160, 40), new Rectangle(170, 384, 160, 40), new Rectangle(170, 428, 160, 40), new Rectangle(170, 472, 160, 40), new Rectangle(170, 516, 160, 40), new Rectangle(170, 560, 160, 40), new Rectangle(170, 604, 160, 40) };
                _groupButtonId = 8;
                _topButton.Add(new Rectangle(16, 66, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Top);
                _topButton.Add(new Rectangle(16, 674, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Bottom);
                _downButton.Add(new Rectangle(374, 14, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_5);
                // Up returns to the split HHD_2Bottom and down goes to HHD_5, whose own down
                // button leads back here.
                _upButton.Add(new Rectangle(374, 144, 30, 30));
                _upButtonIds.Add(TemplateID.HHD_2Bottom);
            }
            else if (TemplateID.HHD_5 == _templateId)
            {
                _menuLevel = 1;
                _split = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Group_Select_Top_Expanded.png"));
                _groupButtons = new List<Rectangle> { new Rectangle(346, 97, 20, 20), new Rectangle(346, 141, 20, 20), new Rectangle(346, 185, 20, 20), new Rectangle(346, 229, 20, 20), new Rectangle(346, 273, 20, 20), new Rectangle(346, 317, 20, 20), new Rectangle(346, 361, 20, 20), new Rectangle(346, 405, 20, 20), new Rectangle(346, 449, 20, 20), new Rectangle(346, 493, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(175, 88, 160, 40), new Rectangle(175, 132, 160, 40), new Rectangle(175, 176, 160, 40), new Rectangle(175, 220, 160, 40), new Rectangle(175, 264, 160, 40), new Rectangle(175, 308, 160, 40), new Rectangle(175, 352, 160, 40), new Rectangle(175, 396, 160, 40), new Rectangle(175, 440, 160, 40), new Rectangle(175, 484, 160, 40) };
                _groupButtonId = 9;
                _topButton.Add(new Rectangle(18, 553, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Top);
                _topButton.Add(new Rectangle(18, 670, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Bottom);
                _upButton.Add(new Rectangle(375, 21, 30, 30));
                _upButtonIds.Add(TemplateID.HHD_2Top);
                _downButton.Add(new Rectangle(375, 614, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_4);
            }
            else if (TemplateID.HHD_6 == _templateId)
            {
                // Item counterpart of HHD_4, with the same top, up and down rectangles. Here up
                // leads to HHD_3Bottom, down to HHD_7 and back to HHD_4.
                _menuLevel = 2;
                _split = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Item_Select_Bottom_Expanded.png"));
                _sf.Alignment = StringAlignment.Near;
                _groupButtons = new List<Rectangle> { new Rectangle(330, 220, 20, 20), new Rectangle(330, 262, 20, 20), new Rectangle(330, 306, 20, 20), new Rectangle(330, 350, 20, 20), new Rectangle(330, 394, 20, 20), new Rectangle(330, 438, 20, 20), new Rectangle(330, 482, 20, 20), new Rectangle(330, 526, 20, 20), new Rectangle(330, 570, 20, 20), new Rectangle(330, 614, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(166, 214, 160, 40), new Rectangle(166, 258, 160, 40), new Rectangle(166, 302, 160, 40), new Rectangle(166, 346, 160, 40), new Rectangle(166, 390, 160, 40), new Rectangle(166, 434, 160, 40), new Rectangle(166, 478, 160, 40), new Rectangle(166, 522, 160, 40), new Rectangle(166, 566, 160, 40), new Rectangle(166, 610, 160, 40) };
                _topButton.Add(new Rectangle(16, 66, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Top);
                _topButton.Add(new Rectangle(16, 674, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Bottom);
                _backButton.Add(new Rectangle(14, 210, 82, 32));
                _backButtonIds.Add(TemplateID.HHD_4);
                _upButton.Add(new Rectangle(374, 144, 30, 30));
                _upButtonIds.Add(TemplateID.HHD_3Bottom);
                _downButton.Add(new Rectangle(374, 14, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_7);
            }
            else if (TemplateID.HHD_7 == _templateId)
            {
                // Item counterpart of HHD_5, with matching top, up and down rectangles. Here back
                // returns to HHD_5.
                _menuLevel = 2;
                _split = false;
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "Images.HHD_Item_Select_Top_Expanded.png"));
                _sf.Alignment = StringAlignment.Near;
                _groupButtons = new List<Rectangle> { new Rectangle(346, 97, 20, 20), new Rectangle(346, 141, 20, 20), new Rectangle(346, 185, 20, 20), new Rectangle(346, 229, 20, 20), new Rectangle(346, 273, 20, 20), new Rectangle(346, 317, 20, 20), new Rectangle(346, 361, 20, 20), new Rectangle(346, 405, 20, 20), new Rectangle(346, 449, 20, 20), new Rectangle(346, 493, 20, 20) };
                _groupLabels = new List<Rectangle> { new Rectangle(175, 86, 160, 40), new Rectangle(175, 130, 160, 40), new Rectangle(175, 174, 160, 40), new Rectangle(175, 218, 160, 40), new Rectangle(175, 262, 160, 40), new Rectangle(175, 306, 160, 40), new Rectangle(175, 350, 160, 40), new Rectangle(175, 394, 160, 40), new Rectangle(175, 438, 160, 40), new Rectangle(175, 482, 160, 40) };
                _backButton.Add(new Rectangle(15, 87, 82, 32));
                _backButtonIds.Add(TemplateID.HHD_5);
                _topButton.Add(new Rectangle(18, 553, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Top);
                _topButton.Add(new Rectangle(18, 670, 30, 30));
                _topButtonIds.Add(TemplateID.HHD_1Bottom);
                _upButton.Add(new Rectangle(375, 21, 30, 30));
                _upButtonIds.Add(TemplateID.HHD_3Top);
                _downButton.Add(new Rectangle(375, 614, 30, 30));
                _downButtonIds.Add(TemplateID.HHD_6);
            }

            // Applied after every branch, so all templates start with this colour until the
            // TextColor setter changes it.
            _textColor = Color.Aqua;
            // Must run last, because cropping reads _faceplate, _split and _top, which the branch
            // above has just set.
            FixImage();
        }

        private void FixImage()
        {
            // The expanded templates skip this, so their rectangles use full-image coordinates.
            if (_split)
            {
                Bitmap b = (Bitmap)_faceplate;
                // The top half is Height - halfHeight rows, so for an odd height the extra row goes
                // to the top half. For example, a height of 701 gives halfHeight = 350, a top half
                // of 351 rows and a bottom half starting at Y = 350.
                int halfHeight = b.Height / 2;
                Rectangle r = new Rectangle(0, 0, b.Width, b.Height - halfHeight);
                // Bottom variants take the same-sized rectangle starting at halfHeight, so both
                // halves share the group button and label coordinates below.
                if (!_top) r.Y = halfHeight;
                // Clone copies the pixels into a new bitmap, so the button rectangles are in the
                // coordinates of the half image, not the full resource. The full image is then
                // disposed.
                Bitmap half = b.Clone(r, b.PixelFormat);
                b.Dispose();
                // From here on, Faceplate returns the cropped copy.
                _faceplate = half;
            }
        }

        #region Properties 

        public override int TemplateId
        {
            // Returns the enum's underlying value, for example 6 for HHD_4.
            get { return (int)_templateId; }
        }

        public override Image Faceplate
        {
            get { return _faceplate; }
        }

        public override Font Font
        {
            get { return _font; }
            // No constructor branch assigns _font, so the font comes only through this setter or
            // the base type.
            set {  _font = value; }
        }

        public override Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        public override StringFormat StringFormat
        {
            // Returns the same instance each time, so a caller's changes to it affect every label
            // drawn later with this template.
            get { return _sf; }
        }

        public override IList<Rectangle> GroupButtons
        {
            // Returns the internal list itself, so changes made through it alter this template's
            // layout.
            get { return _groupButtons; }
        }

        public override IList<Rectangle> GroupLabels
        {
            get { return _groupLabels; }
        }

        #endregion Properties

        public override int GroupButtonId()
        {
            return _groupButtonId;
        }

        /// <summary>
        /// Scans the top buttons in list order, and the first rectangle containing the point wins.
        /// Rectangle.Contains includes the left and top edges but not the right and bottom ones, so
        /// (16, 674, 30, 30) accepts X 16 to 45 and Y 674 to 703.
        /// </summary>
        public override bool TopButtonClicked(Point mouse)
        {
            bool clicked = false;
            // Reset before the scan, so each call counts from zero rather than continuing from an
            // earlier click.
            _topButtonActiveId = 0;
            foreach (Rectangle r in _topButton)
            {
                if (r.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
                // Counts only misses, so at a hit the counter equals the hit's position. For
                // example, in HHD_4 a click at (20, 680) misses the first rectangle, the counter
                // becomes 1, the second rectangle is hit, and TopButtonId then returns 3, the
                // value of HHD_1Bottom.
                _topButtonActiveId++;
            }
            return clicked;
        }

        /// <summary>
        /// Reads and replaces only the first rectangle, so the second top button of the expanded
        /// templates cannot be reached through this property.
        /// </summary>
        public override Rectangle TopButton
        {
            get { return _topButton[0]; }
            set { _topButton[0] = value; }
        }

        /// <summary>
        /// Same scan as TopButtonClicked, here over the up buttons; every template has at most one
        /// of them.
        /// </summary>
        public override bool UpButtonClicked(Point mouse)
        {
            bool clicked = false;
            _upButtonActiveId = 0;
            foreach (Rectangle r in _upButton)
            {
                if (r.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
                _upButtonActiveId++;
            }
            return clicked;
        }

        public override Rectangle UpButton
        {
            get { return _upButton[0]; }
            set { _upButton[0] = value; }
        }

        /// <summary>
        /// Same scan over the down buttons, storing the hit position in _downButtonActiveId.
        /// </summary>
        public override bool DownButtonClicked(Point mouse)
        {
            bool clicked = false;
            _downButtonActiveId = 0;
            foreach (Rectangle r in _downButton)
            {
                if (r.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
                _downButtonActiveId++;
            }
            return clicked;
        }

        public override Rectangle DownButton
        {
            get 
            { return _downButton[0]; }
            set { _downButton[0] = value; }
        }

        /// <summary>
        /// Same scan over the back buttons, which only the item templates define.
        /// </summary>
        public override bool BackButtonClicked(Point mouse)
        {
            bool clicked = false;
            _backButtonActiveId = 0;
            foreach (Rectangle r in _backButton)
            {
                if (r.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
                _backButtonActiveId++;
            }
            return clicked;
        }

        public override Rectangle BackButton
        {
            get { return _backButton[0]; }
            set { _backButton[0] = value; }
        }

        /// <summary>
        /// Unlike the button tests, this records no position, since headers have no id list. With
        /// _topHeader empty, the loop finds nothing and the method returns false.
        /// </summary>
        public override bool TopHeaderClicked(Point mouse)
        {
            bool clicked = false;
            foreach (Rectangle r in _topHeader)
            {
                if (r.Contains(mouse))
                { 
                    clicked = true;
                    break;
                }
            }
            return clicked;
        }

        public override Rectangle TopHeader
        {
            get { return _topHeader[0]; }
            set { _topHeader[0] = value; }
        }

        /// <summary>
        /// Same as TopHeaderClicked; _midHeader is also empty, so this returns false.
        /// </summary>
        public override bool MidHeaderClicked(Point mouse)
        {
            bool clicked = false;
            foreach (Rectangle r in _midHeader)
            {
                if (r.Contains(mouse))
                {
                    clicked = true;
                    break;
                }
            }
            return clicked;
        }

        public override Rectangle MidHeader
        {
            get { return _midHeader[0]; }
            set { _midHeader[0] = value; }
        }

        /// <summary>
        /// Maps the position recorded by UpButtonClicked to the target's int value. In HHD_6, a hit
        /// on its one up button gives 5, the value of HHD_3Bottom.
        /// </summary>
        public override int UpButtonId()
        {
            return (int)_upButtonIds[_upButtonActiveId];
        }

        public override int DownButtonId()
        {
            // In HHD_2Top, a hit on the down button gives 7, the value of HHD_5.
            return (int)_downButtonIds[_downButtonActiveId];
        }

        public override int TopButtonId()
        {
            return (int)_topButtonIds[_topButtonActiveId];
        }

        public override int BackButtonId()
        {
            // In HHD_3Top, a hit on the back button gives 1, the value of HHD_2Top.
            return (int)_backButtonIds[_backButtonActiveId];
        }

        /// <summary>
        /// Folds row indexes only for HHD_2Bottom when the parent group index is above 3. There,
        /// indexes 5 to 9 wrap to 0 to 4, so 7 gives 2, while 4 and below pass through. Every other
        /// template, and parent groups 0 to 3, get the index back unchanged.
        /// </summary>
        public override int TranslateMenuIndex(int menuIndex)
        {
            if (TemplateID.HHD_2Bottom == _templateId)
            {
                if (_parentGroupIndex > 3)
                {
                    if (menuIndex > 4)
                    {
                        // The remainder keeps the result within 0 to 4 for any index above 4; for
                        // example, 10 gives 0.
                        return (menuIndex % 5);
                    }
                    else
                    {
                        return menuIndex;
                    }
                }
                else return menuIndex;
            }
            else return menuIndex;
        }

        /// <summary>
        /// Only HHD_2Bottom resolves a row to an item; every other template returns null, and so
        /// does a null group. The group is read from the static OvenPreviewInterface._menu at
        /// _parentGroupIndex, so both must be set before this is called.
        /// </summary>
        public override Item MenuItem(int index)
        {
            if (TemplateID.HHD_2Bottom == _templateId)
            {
                // The row's item of the parent group, folded by TranslateMenuIndex: for example,
                // with a parent group above 3, index 9 gives item 4.
                int groupIndex = _parentGroupIndex;
                int itemIndex = TranslateMenuIndex(index);
                GroupItem g = (GroupItem) OvenPreviewInterface._menu.SubItems[groupIndex];
                if (g != null)
                {
                    return g.SubItems[itemIndex];
                }
            }
            return null;
        }
    }
}
