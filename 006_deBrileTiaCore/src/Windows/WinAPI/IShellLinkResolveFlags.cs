/*
 * Flag values for resolving shell links, typed as uint to match the native parameter. Each value
 * is a single bit except SLR_NO_UI_WITH_MSG_PUMP, which is 0x101 and so includes SLR_NO_UI.
 */
using System;

namespace de.BrileTia.Core.Windows.WinAPI
{
	[Flags]
	public enum IShellLinkResolveFlags: uint
	{
		SLR_NO_UI					= 0x0000000001,
		SLR_ANY_MATCH				= 0x0000000002,
		SLR_UPDATE					= 0x0000000004,
		SLR_NOUPDATE				= 0x0000000008,
		SLR_NOSEARCH				= 0x0000000010,
		SLR_NOTRACK					= 0x0000000020,
		SLR_NOLINKINFO				= 0x0000000040,
		SLR_INVOKE_MSI				= 0x0000000080,
		SLR_NO_UI_WITH_MSG_PUMP		= 0x0000000101,
		SLR_OFFER_DELETE_WITHOUT_FILE = 0x0000000200,
		SLR_KNOWNFOLDER				= 0x0000000400,
		SLR_MACHINE_IN_LOCAL_TARGET	= 0x0000000800,
		SLR_UPDATE_MACHINE_AND_SID	= 0x0000001000,
	}
}
