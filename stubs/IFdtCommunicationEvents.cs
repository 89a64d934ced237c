// Stand-in for the FDT 1.x interop interface of the frame application, which this library
// does not ship: the callback is only handed on, so no member is declared.
namespace Jigfdt.Fdt100
{
	/// <summary>
	/// Callback of the frame application for communication events.
	/// </summary>
	public interface IFdtCommunicationEvents
	{
	}
}
