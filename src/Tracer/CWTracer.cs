using System;

namespace ZenbeFen.Tracer
{
	/// <summary>
	/// Tracer that the base framework hands to the parameter readers.
	/// </summary>
	public class CWTracer
	{
	}
}
