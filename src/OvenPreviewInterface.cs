using System.Collections.Generic;
using System.Drawing;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// This is the abstract parent class that represents all of the graphical
    /// aspects of an oven model.  This class is for holding all of the information
    /// necessary for the oven user interface.  Each oven model has its own subclass
    /// that implements the functionality of that class.
    /// </summary>
    public abstract class OvenPreviewInterface
    {    
        /// <summary>
        /// Basic is pinned to 0 so it is also the default value of the enum.
        /// </summary>
        public enum MenuPreviewType
        {
            Basic = 0,
            Touch
        }

        /// <summary>
        /// Static, so setting Menu on any instance or subclass changes the menu seen by every
        /// preview.
        /// </summary>
        protected static ChefCommPlus.BusinessObjects.Menu _menu;
        protected MenuPreviewType _menuPreviewType = MenuPreviewType.Basic;
        /// <summary>
        /// Defaults to the first group; TemplateId of -1 means the item is shown without any card.
        /// </summary>
        protected int _parentGroupIndex = 0;  // 0 based
        protected int _menuLevel = 0;  // 0 based
        protected Item _item = null;
        protected Image _faceplate;
        protected Font _font;
        protected Color _textColor;
        protected OvenModel.ModelType _modelType;

        protected OvenPreviewInterface() { }

        public abstract Image Faceplate { get; }
        public abstract Font Font { get; set; }
        public abstract Color TextColor { get; set; }
        public abstract StringFormat StringFormat { get; }
        public abstract IList<Rectangle> GroupButtons { get; }
        public abstract IList<Rectangle> GroupLabels { get; }

        public MenuPreviewType PreviewType
        {
            get { return _menuPreviewType; }
        }
        
        /// <summary>
        /// Write only, so subclasses reach the shared menu through the _menu field.
        /// </summary>
        public static ChefCommPlus.BusinessObjects.Menu Menu
        {
            set { ChefCommPlus.BusinessObjects.OvenPreviewInterface._menu = value; }
        }

        public ChefCommPlus.BusinessObjects.Item Item
        {
            get { return _item; }
            set { _item = value; }
        }

        // template ID is for those classes that represent a card as it should be displayed
        // if this value is -1, it means don't use the card at all just display the item
        public virtual int TemplateId
        {
            get { return -1; }
        }

        // parent group index is for those groups that needs to know who its parent is (i.e., for keeping track of
        // which group button was pressed to get to this group above)
        public virtual int ParentGroupIndex
        {
            get { return _parentGroupIndex; }
            set { _parentGroupIndex = value; }
        }

        // menu level is 0 based and tells which level of the menu hierarchy this card is for
        public virtual int MenuLevel
        {
            get { return _menuLevel; }
        }

        // gives the index of which group button was pressed

// for now these are all virtual rather than abstract so that we don't have to
// implement all of them
        public virtual int GroupButtonId()
        {
            // The base class supports no group buttons and reports 0, the same value used to mean
            // an unsupported button.
            return 0;
        }

        // these clicked events all return false if the oven type doesn't support it
        public virtual bool TopButtonClicked(Point mouse)
        {
            // Default hit tests never match, so a subclass that adds a button has to override both
            // its rectangle and this test.
            return false;
        }

        public virtual bool UpButtonClicked(Point mouse)
        {
            return false;
        }

        public virtual bool DownButtonClicked(Point mouse)
        {
            return false;
        }

        public virtual bool BackButtonClicked(Point mouse)
        {
            return false;
        }

        public virtual bool TopHeaderClicked(Point mouse)
        {
            return false;
        }

        public virtual bool MidHeaderClicked(Point mouse)
        {
            return false;
        }

        // the following methods returns the button index needed for the chefcomm+
        // protocol button ID to let the oven know which button was pressed on the
        // display.  returns 0 if the oven type doesn't support this button
        public virtual int UpButtonId()
        {
            // Zero tells callers the button has no protocol identifier on this model, so nothing
            // should be sent to the oven.
            return 0;
        }

        public virtual int DownButtonId()
        {
            return 0;
        }

        public virtual int TopButtonId()
        {
            return 0;
        }

        public virtual int BackButtonId()
        {
            return 0;
        }

        // following abstract members are the properties that need implementation for
        // only those oven models that supports that button.  should return Rectangle.Empty
        // if the oven doesn't support the given button
        public abstract Rectangle TopButton { get; set; }
        public abstract Rectangle UpButton { get; set; }
        public abstract Rectangle DownButton { get; set; }
        public abstract Rectangle BackButton { get; set; }
        public abstract Rectangle TopHeader { get; set; }
        public abstract Rectangle MidHeader { get; set; }

        // there are a few oven settings that may change the order
        // of the menu that Java should display - this function allows 
        // those oven definitions to return alternate indices for the menu

        public virtual int TranslateMenuIndex(int menuIndex)
        {
            // Identity by default; subclasses override it when an oven setting reorders the menu.
            return menuIndex;
        }

        public virtual Item MenuItem(int index)
        {
            // Null by default means this preview has no item at the given index.
            return null;
        }
    }
}
