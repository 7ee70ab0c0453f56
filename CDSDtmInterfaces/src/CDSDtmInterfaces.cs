// The interfaces the CDS device DTM (010) and the head DTM (020) cast each other's DTM objects to.
// One shared assembly, so that both sides see the same types.
using System.Runtime.InteropServices;

namespace CDSDtmInterfaces
{
	/// <summary>Children of CDS DTMs below a DTM tell it of their topology (channel path of the parent, child's system tag).</summary>
	[ComVisible(true)]
	[Guid("6B0D2C39-7E55-4C8B-9A0E-2F1C83D4A611")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICDSTopology
	{
		void OnAddChild(string channelpath, string childsystemtag);
		void OnRemoveChild(string channelpath, string childsystemtag);
		void OnAfterLoaded(string channelpath, string childsystemtag);
	}

	/// <summary>Asks a CDS DTM whether a child of that FDT name may be added below it.</summary>
	[ComVisible(true)]
	[Guid("0F3A7D5E-91C2-4B6A-8E47-5D2B9C06E722")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICDSTopologyInfo
	{
		bool AddChildPossible(string fdtname);
	}

	/// <summary>Reads a parameter of a CDS DTM's business object by name.</summary>
	[ComVisible(true)]
	[Guid("A4E1B6C2-38D9-4F07-B5A3-7C60E9D1F833")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICdsParameters
	{
		string GetParameter(string parameterName);
	}
}
