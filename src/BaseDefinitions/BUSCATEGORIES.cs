using System;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Bus categories (protocols) of the FDT frame.
	/// </summary>
	public enum BUSCATEGORIES
	{
		fdtcoHart
	}
}
