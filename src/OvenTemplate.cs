/*
 * Describes one oven model's keypad face for a preview: a faceplate image from the assembly's
 * embedded resources, and the pixel rectangles of its group buttons, group labels, up, down and
 * back keys and two headers. The constructor picks the image and rectangles once, by model type.
 * After that, the properties hand the rectangles out, and the ...Clicked methods hit-test a mouse
 * point against them with Rectangle.Contains. The setters replace a rectangle, which changes what
 * the matching click test reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// Supplies OvenPreviewInterface with fixed per-model geometry; _modelType, _faceplate,
    /// _textColor and _font are used here but declared in the base.
    /// </summary>
    public class OvenTemplate : OvenPreviewInterface
    {
        /// <summary>
        /// Group key hit areas, left column top to bottom, then right column; stays null when the
        /// model type matches no constructor branch.
        /// </summary>
        private List<Rectangle> _groupButtons;
        /// <summary>
        /// In every branch this has the same count and order as _groupButtons, so entry i of each
        /// is on the same side and row.
        /// </summary>
        private List<Rectangle> _groupLabels;

        /// <summary>
        /// These stay Rectangle.Empty when no branch matches, and Contains is false for every point
        /// on an empty rectangle.
        /// </summary>
        private Rectangle _upButton;
        private Rectangle _downButton;
        private Rectangle _backButton;
        private Rectangle _topHeader;
        private Rectangle _midHeader;

        /// <summary>
        /// Related models share a branch (I3 with I3_PBLX, Encore with G2, NGC with C3 and DNK),
        /// and each branch loads its own image and lists.
        /// </summary>
        public OvenTemplate(string ovenModelID)
        {
            _modelType = OvenModel.GetModelType(ovenModelID);

            if (_modelType == OvenModel.ModelType.mtI3 ||
                _modelType == OvenModel.ModelType.mtI3_PBLX)
            {
                // GetManifestResourceStream(Type, name) prefixes the name with the namespace of
                // GetType(), so the image must be embedded under that namespace plus Images. If it
                // is not, the stream is null and Image.FromStream throws, failing the constructor.
                // The stream stays open, which GDI+ needs for as long as the image lives.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(GetType(), "Images.i3_i5-Keypad.png"));
                // Ten keys, 70 by 38: five on the left at x 43 to 44 and five on the right at x
                // 590, with rows about 51 pixels apart.
                _groupButtons = new List<Rectangle>()
                {
                    { new Rectangle(43, 47, 70, 38) },
                    { new Rectangle(43, 100, 70, 38) },
                    { new Rectangle(44, 151, 70, 38) },
                    { new Rectangle(44, 202, 70, 38) },
                    { new Rectangle(44, 253, 70, 38) },
                    { new Rectangle(590, 47, 70, 38) },
                    { new Rectangle(590, 100, 70, 38) },
                    { new Rectangle(590, 151, 70, 38) },
                    { new Rectangle(590, 202, 70, 38) },
                    { new Rectangle(590, 253, 70, 38) }
                };
                // Labels fill the gap between the button columns: the left ones span 138 to 350
                // (138 + 212), and the right ones start at 355 and end at 567, clear of the
                // buttons at 590.
                _groupLabels = new List<Rectangle>()
                {
                    { new Rectangle(138, 47, 212, 38) },
                    { new Rectangle(138, 100, 212, 38) },
                    { new Rectangle(138, 151, 212, 38) },
                    { new Rectangle(138, 202, 212, 38) },
                    { new Rectangle(138, 253, 212, 38) },
                    { new Rectangle(355, 47, 212, 38) },
                    { new Rectangle(355, 100, 212, 38) },
                    { new Rectangle(355, 151, 212, 38) },
                    { new Rectangle(355, 202, 212, 38) },
                    { new Rectangle(355, 253, 212, 38) }
                };
                // Contains includes the left and top edges but not the right and bottom, so up
                // covers x 284 to 324 and y 289 to 314. A click at x 325 to 329 hits neither up
                // nor back, which starts at 330.
                _upButton = new Rectangle(284, 289, 41, 26);
                _downButton = new Rectangle(373, 289, 41, 26);
                _backButton = new Rectangle(330, 289, 41, 26);
                _topHeader = new Rectangle(284, 25, 200, 26);
                _midHeader = new Rectangle(310, 151, 130, 26);
            }
            else if (_modelType == OvenModel.ModelType.mtNGO)
            {
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(GetType(), "Images.i1_NGO_Keypad.png"));
                // NGO has eight keys, 80 by 50, four per side at x 283 and x 784.
                _groupButtons = new List<Rectangle>()
                {
                    { new Rectangle(283, 40, 80, 50) },
                    { new Rectangle(283, 100, 80, 50) },
                    { new Rectangle(283, 160, 80, 50) },
                    { new Rectangle(283, 219, 80, 50) },
                    { new Rectangle(784, 40, 80, 50) },
                    { new Rectangle(784, 100, 80, 50) },
                    { new Rectangle(784, 160, 80, 50) },
                    { new Rectangle(784, 219, 80, 50) }
                };
                _groupLabels = new List<Rectangle>()
                {
                    { new Rectangle(382, 42, 190, 48) },
                    { new Rectangle(382, 102, 190, 48) },
                    { new Rectangle(382, 162, 190, 48) },
                    { new Rectangle(382, 221, 190, 48) },
                    { new Rectangle(577, 42, 190, 48) },
                    { new Rectangle(577, 102, 190, 48) },
                    { new Rectangle(577, 162, 190, 48) },
                    { new Rectangle(577, 221, 190, 48) }
                };
                // Up, down and back run left to right along y 285, each 80 by 29.
                _upButton = new Rectangle(375, 285, 80, 29);
                _downButton = new Rectangle(473, 285, 80, 29);
                _backButton = new Rectangle(595, 285, 80, 29);
                _topHeader = new Rectangle(477, 25, 200, 29);
                _midHeader = new Rectangle(512, 140, 130, 26);
            }
            else if (_modelType == OvenModel.ModelType.mtEncore ||
                     _modelType == OvenModel.ModelType.mtG2)
            {
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(GetType(), "Images.Encore_Keypad.png"));
                _groupButtons = new List<Rectangle>()
                {
                    { new Rectangle(200, 30, 65, 40) },
                    { new Rectangle(200, 76, 65, 40) },
                    { new Rectangle(200, 124, 65, 40) },
                    { new Rectangle(200, 171, 65, 40) },
                    { new Rectangle(618, 30, 65, 40) },
                    { new Rectangle(618, 76, 65, 40) },
                    { new Rectangle(618, 124, 65, 40) },
                    { new Rectangle(618, 171, 65, 40) }
                };
                _groupLabels = new List<Rectangle>()
                {
                    { new Rectangle(286, 42, 140, 40) },
                    { new Rectangle(286, 90, 140, 40) },
                    { new Rectangle(286, 136, 140, 40) },
                    { new Rectangle(286, 185, 140, 40) },
                    { new Rectangle(445, 42, 140, 40) },
                    { new Rectangle(445, 90, 140, 40) },
                    { new Rectangle(445, 136, 140, 40) },
                    { new Rectangle(445, 185, 140, 40) }
                };
                _upButton = new Rectangle(285, 234, 53, 32);
                _downButton = new Rectangle(356, 234, 53, 32);
                _backButton = new Rectangle(463, 233, 53, 32);
                _topHeader = new Rectangle(381, 25, 200, 29);
                _midHeader = new Rectangle(381, 109, 130, 26);
            }
            else if(_modelType == OvenModel.ModelType.mtG5)
            {
                // G5 has its own image but the same rectangles as the Encore branch, so a geometry
                // change meant for both must be made in both branches.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(GetType(), "Images.G5_Keypad.png"));
                _groupButtons = new List<Rectangle>()
                {
                    { new Rectangle(200, 30, 65, 40) },
                    { new Rectangle(200, 76, 65, 40) },
                    { new Rectangle(200, 124, 65, 40) },
                    { new Rectangle(200, 171, 65, 40) },
                    { new Rectangle(618, 30, 65, 40) },
                    { new Rectangle(618, 76, 65, 40) },
                    { new Rectangle(618, 124, 65, 40) },
                    { new Rectangle(618, 171, 65, 40) }
                };
                _groupLabels = new List<Rectangle>()
                {
                    { new Rectangle(286, 42, 140, 40) },
                    { new Rectangle(286, 90, 140, 40) },
                    { new Rectangle(286, 136, 140, 40) },
                    { new Rectangle(286, 185, 140, 40) },
                    { new Rectangle(445, 42, 140, 40) },
                    { new Rectangle(445, 90, 140, 40) },
                    { new Rectangle(445, 136, 140, 40) },
                    { new Rectangle(445, 185, 140, 40) }
                };
                _upButton = new Rectangle(285, 234, 53, 32);
                _downButton = new Rectangle(356, 234, 53, 32);
                _backButton = new Rectangle(463, 233, 53, 32);
                _topHeader = new Rectangle(381, 25, 200, 29);
                _midHeader = new Rectangle(381, 109, 130, 26);
            }
            else if (_modelType == OvenModel.ModelType.mtNGC ||
                     _modelType == OvenModel.ModelType.mtC3 ||
                     _modelType == OvenModel.ModelType.mtDNK)
            {
                // This panel is taller: group rows run from y 95 to y 341, and the navigation keys
                // sit at y 444 below them.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(GetType(), "Images.C3-and-NGC-Keypad.png"));

                _groupButtons = new List<Rectangle>()
                {
                    // top
                    new Rectangle(30, 95, 69, 45), // top 1
                    new Rectangle(30, 180, 69, 45), // top 2
                    new Rectangle(30, 260, 69, 45), // top 3
                    new Rectangle(30, 341, 69, 45), // top 4

                    // mid
                    new Rectangle(300, 97, 69, 45), // top 5
                    new Rectangle(300, 180, 69, 45), // top 6
                    new Rectangle(300, 260, 69, 45), // top 7
                    new Rectangle(300, 341, 69, 45) // top 8
                };

                // The label columns nearly meet: left labels end at 199 (122 + 77) and right
                // labels start at 203, between the button columns at 30 and 300.
                _groupLabels = new List<Rectangle>()
                {
                    // top
                    new Rectangle(122, 95, 77, 45), // text top 1
                    new Rectangle(122, 180, 77, 45),
                    new Rectangle(122, 260, 77, 45),
                    new Rectangle(122, 341, 77, 45),

                    // mid
                    new Rectangle(203, 95, 77, 45), // text top 5
                    new Rectangle(203, 180, 77, 45),
                    new Rectangle(203, 260, 77, 45),
                    new Rectangle(203, 341, 77, 45)
                };

                // Here down is left of up (x 110 versus 231), with back between them at 170.
                _downButton = new Rectangle(110, 444, 55, 37);
                _upButton = new Rectangle(231, 444, 55, 37);
                _backButton = new Rectangle(170, 444, 55, 37);

                _topHeader = new Rectangle(110, 25, 171, 37);
                _midHeader = new Rectangle(110, 220, 171, 37);
            }
            else if(_modelType == OvenModel.ModelType.mtHHB)
            {
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(GetType(), "Images.HHB-Keypad.png"));

                _groupButtons = new List<Rectangle>()
                {
                    // left
                    new Rectangle(100, 70, 75, 46),
                    new Rectangle(100, 138, 75, 46),
                    new Rectangle(100, 208, 75, 46),

                    // right
                    new Rectangle(624, 70, 75, 46),
                    new Rectangle(624, 138, 75, 46),
                    new Rectangle(624, 208, 75, 46)
                };

                _groupLabels = new List<Rectangle>()
                {
                    // left
                    new Rectangle(212, 70, 172, 46),
                    new Rectangle(212, 138, 172, 46),
                    new Rectangle(212, 208, 172, 46),

                    // mid
                    new Rectangle(416, 70, 172, 46),
                    new Rectangle(416, 138, 172, 46),
                    new Rectangle(416, 208, 172, 46)
                };

                // Left to right the order is down, back, up.
                _downButton = new Rectangle(303, 276, 57, 34);
                _backButton = new Rectangle(363, 276, 57, 34);
                _upButton = new Rectangle(423, 276, 57, 34);

                _topHeader = new Rectangle(303, 25, 120, 34);
                _midHeader = new Rectangle(303, 138, 120, 34);
            }
            else if(_modelType == OvenModel.ModelType.mtHHC)
            {
                // The resource name contains spaces and must match the embedded name exactly.
                _faceplate = Image.FromStream(Assembly.GetExecutingAssembly()
               .GetManifestResourceStream(GetType(), "Images.HHC keypad numbered.png"));

                // Keys are 115 by 58 with the right column at x 880; with the back key this
                // geometry reaches x 1165 (1055 + 110).
                _groupButtons = new List<Rectangle>()
               {
                   // left
                   new Rectangle(172, 94, 115, 58),
                   new Rectangle(172, 190, 115, 58),
                   new Rectangle(172, 285, 115, 58),

                   // mid
                   new Rectangle(880, 94, 115, 58),
                   new Rectangle(880, 190, 115, 58),
                   new Rectangle(880, 285, 115, 58)
               };

                _groupLabels = new List<Rectangle>()
               {
                   // left
                   new Rectangle(325, 94, 172, 58),
                   new Rectangle(325, 190, 172, 58),
                   new Rectangle(325, 285, 172, 58),

                   // mid
                   new Rectangle(670, 94, 172, 58),
                   new Rectangle(670, 190, 172, 58),
                   new Rectangle(670, 285, 172, 58)
               };

                // Up and down are stacked at the left edge (up at y 96, down at y 237), and back
                // is a 110-pixel square at the top right.
                _downButton = new Rectangle(50, 237, 103, 104);
                _backButton = new Rectangle(1055, 40, 110, 110);
                _upButton = new Rectangle(50, 96, 103, 104);

                // These header values repeat the HHB branch exactly.
                _topHeader = new Rectangle(303, 25, 120, 34);
                _midHeader = new Rectangle(303, 138, 120, 34);
            }

            // Runs after the branch chain, so every template starts with aqua text, even one whose
            // model type matched no branch.
            _textColor = Color.Aqua;
        }

        #region OvenPreviewInterface Methods

        /// <summary>
        /// Returns the image loaded in the constructor; every caller gets the same instance.
        /// </summary>
        public override System.Drawing.Image Faceplate
        {
            get { return _faceplate; }
        }

        public override Font Font
        {
            // Nothing in this class assigns _font, so this returns whatever the base holds until a
            // caller sets it.
            get { return _font; }
            set { _font = value; }
        }

        public override Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        public override StringFormat StringFormat
        {
            // Each read builds a new StringFormat, so no two callers share one.
            get { return new StringFormat(); } // Currently unused
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller's edits change this template's hit areas;
        /// null for an unmatched model type.
        /// </summary>
        public override IList<Rectangle> GroupButtons { get { return _groupButtons; } }

        public override IList<Rectangle> GroupLabels { get { return _groupLabels; } }

        /// <summary>
        /// True only when the point lies inside _upButton, with the top and left edges counted and
        /// the bottom and right not.
        /// </summary>
        public override bool UpButtonClicked(Point mouse)
        {
            return _upButton.Contains(mouse);
        }

        public override Rectangle TopButton
        {
            // This template has no top key: the getter always returns Rectangle.Empty and the
            // setter discards its value.
            get { return Rectangle.Empty; } // Not Applicable
            set { }
        }

        public override Rectangle UpButton
        {
            get { return _upButton; }
            // UpButtonClicked reads the same field, so a new rectangle here moves its hit area.
            set { _upButton = value; }
        }

        public override bool DownButtonClicked(Point mouse)
        {
            return _downButton.Contains(mouse);
        }

        public override Rectangle DownButton
        {
            get { return _downButton; }
            set { _downButton = value; }
        }

        public override bool BackButtonClicked(Point mouse)
        {
            return _backButton.Contains(mouse);
        }

        public override Rectangle BackButton
        {
            get { return _backButton; }
            set { _backButton = value; }
        }

        /// <summary>
        /// Header tests are independent of the group lists, so a point inside a header may also lie
        /// inside a group rectangle.
        /// </summary>
        public override bool TopHeaderClicked(Point mouse)
        {
            return _topHeader.Contains(mouse);
        }

        public override Rectangle TopHeader
        {
            get { return _topHeader; }
            set { _topHeader = value; }
        }

        public override bool MidHeaderClicked(Point mouse)
        {
            return _midHeader.Contains(mouse);
        }

        public override Rectangle MidHeader
        {
            get { return _midHeader; }
            set { _midHeader = value; }
        }

        #endregion
    }
}
