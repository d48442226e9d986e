/*
 * Declares one method, SetDirty, taking no arguments, for implementers to provide.
 */
using UpdateControls.Collections;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects {
	public interface SavedObject {
		void SetDirty();
	}
}
