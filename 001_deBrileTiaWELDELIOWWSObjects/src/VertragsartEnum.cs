/*
 * Contract kinds as single bits that combine, e.g. LohnArbeit | Jahresvertrag = 5.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
	[Flags()]
	[MappableEnum]
	public enum VertragsartEnum
	{
		None = 0,
		LohnArbeit = 1,
		Aktion = 2,
		Jahresvertrag = 4,
		Sonstiges = 8
	}
}
