/*
 * An exception that carries its message together with the menu recipe that failed validation, so a
 * catch block can read back which recipe was at fault.
 */
using System;

namespace ChefCommPlus.BusinessObjects
{
    public class MenuRecipeValidationException : System.Exception
    {
        private MenuRecipe _menuRecipe;

        public MenuRecipeValidationException(string message, MenuRecipe menuRecipe)
            :
            base(message)
        {
            _menuRecipe = menuRecipe;
        }

        public MenuRecipe MenuRecipe
        {
            get
            {
                return _menuRecipe;
            }
        }
    }
}
