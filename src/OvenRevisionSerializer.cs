using System.Windows.Forms;
using Mallardsoft.XML;

namespace ChefCommPlus.BusinessObjects
{
	public class OvenRevisionSerializer
	{
		public OvenRevisionSerializer ()
		{
		}
		
		/// <summary>
		/// Returns null for any path; the file argument is not read.
		/// </summary>
		public static OvenRevision ReadFile(string file)
		{
			OvenRevision revision =  null;
		
			return revision;
			
		}
		
		
	}
}
