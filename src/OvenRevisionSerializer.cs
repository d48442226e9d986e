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
		/// Reads a file in the oven data format and returns the first revision it holds, or null
		/// when it holds none.
		/// </summary>
		public static OvenRevision ReadFile(string file)
		{
			OvenRevision revision =  null;
			string version;
			using (System.IO.Stream stream = System.IO.File.OpenRead(file))
				foreach (OvenModel model in OvenModelSerializier.ReadFile(stream, out version))
					if (revision == null && model.Revisions.Count > 0)
						revision = model.Revisions[0];
			return revision;
			
		}
		
		
	}
}
