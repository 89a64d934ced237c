using System;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Functions shared by the communication components.
	/// </summary>
	public class BaseFunctions
	{
		private const string cstrHartCategoryGUID = "036D1498-387B-11D4-86E1-00E0987270B9";

		/// <summary>
		/// Returns the FDT protocol id of a bus category, upper case and without braces.
		/// </summary>
		public static string GetCategoryGUID(BUSCATEGORIES busCategory)
		{
			string strGUID = null;

			switch(busCategory)
			{
				case BUSCATEGORIES.fdtcoHart:
					strGUID = cstrHartCategoryGUID;
					break;
			}

			return(strGUID);
		}
	}
}
