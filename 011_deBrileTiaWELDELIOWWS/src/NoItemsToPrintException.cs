/*
 * Exception for a print request that found nothing to print. With no flags, or with exactly
 * CurrentForm, its message is a plain localized text. Otherwise every PrintFlags value except two
 * is listed with a checked or unchecked box and its description, and the list is inserted into a
 * localized template.
 */
using System;
using System.Collections.Generic;

using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS
{
    [Serializable]
    class NoItemsToPrintException : Exception
    {
        public NoItemsToPrintException(PrintFlags? flags)
        {
            Flags = flags;
        }

        public PrintFlags? Flags { get; }

        public override string Message
        {
            get
            {
                if (Flags.HasValue)
                {
                    if (Flags != PrintFlags.CurrentForm)
                    {
                        var items = new List<string>();

                        // Enum.GetValues yields every named value of the enum, including combined
                        // ones, so a named combination becomes its own line unless it is skipped
                        // below.
                        foreach (PrintFlags item in Enum.GetValues(Flags.Value.GetType()))
                        {
                            switch (item)
                            {
                                case PrintFlags.CurrentForm:
                                    continue;
                                // The named combination of Positions and PositionBreaks gets no
                                // line of its own.
                                case PrintFlags.Positions | PrintFlags.PositionBreaks:
                                    continue;
                                default:
                                    // HasFlag is true only when all bits of item are set in Flags.
                                    var itemName = (Flags.Value.HasFlag(item)) ? " - ☑ " : " - ☐ ";

                                    itemName += item.GetDescription();
                                    items.Add(itemName);
                                    break;
                            }
                        }

                        return AppEx.AppFindString("printNoItemsToPrintUsingFlagsX", string.Join(Environment.NewLine, items));
                    }
                }

                return AppEx.AppFindString("printNoItemsToPrint");
            }
        }
    }
}
