/*
 * Owns one cookbook file and loads its cookbook lazily on first access, parsing either full recipe
 * details or only headers, as chosen at construction. A missing file gives a new, empty cookbook.
 * For a header-only cookbook, LoadDetails fills one recipe's details by parsing the file again.
 */
using System;
using Mallardsoft.XML;
using System.IO;

namespace ChefCommPlus.BusinessObjects
{
	public class CookbookProvider
	{
		private string _fileName;
		private RecipeSourceType _recipeSourceType;
		private bool _loadRecipeDetails;
		private Cookbook _cookbook = null;
	
		public CookbookProvider(string fileName, RecipeSourceType recipeSourceType, bool loadRecipeDetails)
		{
			_fileName = fileName;
			_recipeSourceType = recipeSourceType;
			_loadRecipeDetails = loadRecipeDetails;
		}

		public RecipeSourceType RecipeSourceType
		{
			get { return _recipeSourceType; }
		}
		
		public string FileName {
			get { return _fileName; }
		}

		public Cookbook Cookbook
		{
			get {
				// If a parse throws, _cookbook stays null and the next access tries again.
				if (_cookbook == null) {
					using (Stream stream = FileUtil.OpenDataFileStream(_fileName)) {
						if (stream == null) {
							// OpenDataFileStream gave no stream, which using accepts; the new
							// cookbook is stamped version 1.0 and the current time.
							_cookbook = new Cookbook(this, "1.0", DateTime.Now);
						} else if (_loadRecipeDetails) {
							CookbookParserFull cookbookParserFull = new CookbookParserFull(this);
							cookbookParserFull.Parse(stream);
							_cookbook = cookbookParserFull.Cookbook;
						} else {
							CookbookParserHeaders cookbookParserHeaders = new CookbookParserHeaders(this);
							cookbookParserHeaders.Parse(stream);
							_cookbook = cookbookParserHeaders.Cookbook;
						}
						// A freshly loaded cookbook counts as unchanged, whatever the building
						// calls did to Dirty.
						_cookbook.Dirty = false;
					}
				}
				return _cookbook;
			}
		}
		
		/// <summary>
		/// Reading Cookbook first forces the lazy load, so _cookbook is set before it is handed to
		/// the details parser.
		/// </summary>
		public void LoadDetails(RecipeHeader recipeHeader, RecipeDetail recipeDetail) {
			// Reading details is no change: Dirty is kept as it was before the load.
			bool dirty = Cookbook.Dirty;
			using (Stream stream = FileUtil.OpenDataFileStream(_fileName)) {
				// Each call reopens and rescans the whole file to find one recipe.
				CookbookParserDetails cookbookParserDetails = new CookbookParserDetails(_cookbook, recipeHeader, recipeDetail);
				cookbookParserDetails.Parse(stream);
			}
			_cookbook.Dirty = dirty;
		}
	}
}
