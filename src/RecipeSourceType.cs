/*
 * Names three recipe sources; their integer values run 0 to 2 in order.
 */
using UpdateControls.Collections;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects {
	public enum RecipeSourceType {
    rstMenu,
		rstMasterCookbook,
		rstLocalCookbook
  }
}
